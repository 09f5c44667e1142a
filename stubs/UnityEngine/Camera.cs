// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic view onto the world, used for coordinate
// conversion only; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Screen pixels have (0, 0) at the bottom left and are Screen.width x Screen.height. The camera looks down +z from
	/// transform.position without rotation; orthographicSize is half the visible height in world units. The same
	/// mapping is used when orthographic is false.
	/// </summary>
	public class Camera : Behaviour
	{
		// Every Camera ever made, in creation order; destroyed ones are dropped on lookup.
		static readonly List<Camera> registry = new List<Camera>();

		[SerializeField]
		bool orthographicValue;

		[SerializeField]
		float orthographicSizeValue = 5f;

		[SerializeField]
		Color backgroundColorValue = new Color(0.19f, 0.3f, 0.47f, 0f);

		public float farClipPlane = 1000f;

		public Camera()
		{
			registry.Add(this);
		}

		/// <summary>
		/// The first enabled Camera, in creation order, on an active GameObject tagged "MainCamera"; null when none.
		/// </summary>
		public static Camera main
		{
			get
			{
				Prune();
				foreach (Camera c in registry)
				{
					if (c.isActiveAndEnabled && c.gameObject.CompareTag("MainCamera"))
					{
						return c;
					}
				}
				return null;
			}
		}

		static void Prune()
		{
			registry.RemoveAll(c => c.isDestroyed);
		}

		public bool orthographic
		{
			get { return orthographicValue; }
			set { orthographicValue = value; }
		}

		/// <summary>
		/// Half the visible height in world units.
		/// </summary>
		public float orthographicSize
		{
			get { return orthographicSizeValue; }
			set { orthographicSizeValue = value; }
		}

		public Color backgroundColor
		{
			get { return backgroundColorValue; }
			set { backgroundColorValue = value; }
		}

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		/// <summary>
		/// pixelWidth / pixelHeight.
		/// </summary>
		public float aspect
		{
			get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; }
		}

		// World units per screen pixel.
		float UnitsPerPixel
		{
			get { return pixelHeight == 0 ? 0f : 2f * orthographicSizeValue / pixelHeight; }
		}

		Vector3 CameraPosition
		{
			get { return ReferenceEquals(gameObject, null) ? Vector3.zero : transform.position; }
		}

		/// <summary>
		/// Screen pixels of a world point; z is the point's distance in front of the camera (world z - camera z).
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 cam = CameraPosition;
			float upp = UnitsPerPixel;
			if (upp == 0f)
			{
				return new Vector3(pixelWidth / 2f, pixelHeight / 2f, position.z - cam.z);
			}
			return new Vector3(
				(position.x - cam.x) / upp + pixelWidth / 2f,
				(position.y - cam.y) / upp + pixelHeight / 2f,
				position.z - cam.z);
		}

		/// <summary>
		/// World point under a screen position; its z is the input z (distance in front of the camera) + camera z.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 cam = CameraPosition;
			float upp = UnitsPerPixel;
			return new Vector3(
				cam.x + (position.x - pixelWidth / 2f) * upp,
				cam.y + (position.y - pixelHeight / 2f) * upp,
				position.z + cam.z);
		}

		/// <summary>
		/// Ray from the world point under the screen position on the camera's plane (z = camera z), pointing along +z.
		/// Reduced to 2D (as Physics2D.Raycast takes it) the direction is zero: a point test.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
			return new Ray(origin, new Vector3(0f, 0f, 1f));
		}
	}
}
