// Stand-in for the Unity engine (UnityEngine.Collider, BoxCollider, CapsuleCollider, Rigidbody): 3D shapes as
// axis-aligned boxes for Physics.CheckBox; there is no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A 3D shape at transform.position scaled by transform.lossyScale (rotation ignored). Physics queries see it while
	/// it is enabled on an active GameObject.
	/// </summary>
	public class Collider : Component
	{
		// Every 3D collider ever made, in creation order; destroyed ones are dropped on query.
		static readonly List<Collider> registry = new List<Collider>();

		[SerializeField]
		bool enabledValue = true;

		public Collider()
		{
			registry.Add(this);
		}

		internal static List<Collider> Live()
		{
			registry.RemoveAll(c => c.isDestroyed);
			return registry;
		}

		public bool enabled
		{
			get { return enabledValue; }
			set { enabledValue = value; }
		}

		// Enabled, attached and on an active GameObject.
		internal bool IsLive
		{
			get { return enabledValue && !isDestroyed && !ReferenceEquals(gameObject, null) && gameObject.activeInHierarchy; }
		}

		/// <summary>
		/// World-space axis-aligned box around the shape.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				if (ReferenceEquals(gameObject, null))
				{
					return new Bounds();
				}
				return WorldBounds(transform.position, transform.lossyScale);
			}
		}

		internal virtual Bounds WorldBounds(Vector3 position, Vector3 lossyScale)
		{
			return new Bounds(position, Vector3.zero);
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}
	}

	/// <summary>
	/// A box of the given size (default 1 x 1 x 1) around the object.
	/// </summary>
	public class BoxCollider : Collider
	{
		[SerializeField]
		Vector3 sizeValue = new Vector3(1f, 1f, 1f);

		internal override Bounds WorldBounds(Vector3 position, Vector3 lossyScale)
		{
			return new Bounds(position, Vector3.Scale(Abs(sizeValue), Abs(lossyScale)));
		}
	}

	/// <summary>
	/// A capsule around the object: `height` along the axis given by `direction` (0 x, 1 y, 2 z; default y),
	/// `radius` across it (defaults 2 and 0.5). Its bounds are the box around it.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		[SerializeField]
		float radiusValue = 0.5f;

		[SerializeField]
		float heightValue = 2f;

		[SerializeField]
		int directionValue = 1;

		internal override Bounds WorldBounds(Vector3 position, Vector3 lossyScale)
		{
			Vector3 scale = Abs(lossyScale);
			int axis = directionValue < 0 || directionValue > 2 ? 1 : directionValue;
			// The radius scales with the larger of the two cross-axis scales.
			float cross = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (i != axis)
				{
					cross = Math.Max(cross, scale[i]);
				}
			}
			float r = Math.Abs(radiusValue) * cross;
			float along = Math.Max(Math.Abs(heightValue) * scale[axis], 2f * r);
			Vector3 size = new Vector3(2f * r, 2f * r, 2f * r);
			size[axis] = along;
			return new Bounds(position, size);
		}
	}

	/// <summary>
	/// Physics body settings, stored only.
	/// </summary>
	public class Rigidbody : Component
	{
		[SerializeField]
		bool isKinematicValue;

		public bool isKinematic
		{
			get { return isKinematicValue; }
			set { isKinematicValue = value; }
		}
	}

	/// <summary>
	/// 3D queries against the colliders' axis-aligned bounds (orientation is ignored).
	/// </summary>
	public static class Physics
	{
		public const int AllLayers = ~0;

		// Boxes must overlap by more than this on every axis: touching faces do not count.
		const float OverlapTolerance = 1e-5f;

		/// <summary>
		/// True when the box overlaps the bounds of an enabled collider on an active GameObject in a layer of the mask.
		/// </summary>
		public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
		{
			return OverlapBox(center, halfExtents, orientation, layerMask).Length > 0;
		}

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
		{
			Vector3 h = Collider.Abs(halfExtents);
			Vector3 lo = center - h;
			Vector3 hi = center + h;
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Collider.Live())
			{
				if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0)
				{
					continue;
				}
				Bounds b = c.bounds;
				Vector3 blo = b.min;
				Vector3 bhi = b.max;
				bool overlap = true;
				for (int i = 0; i < 3 && overlap; i++)
				{
					float amount = Math.Min(hi[i], bhi[i]) - Math.Max(lo[i], blo[i]);
					overlap = amount > OverlapTolerance;
				}
				if (overlap)
				{
					found.Add(c);
				}
			}
			return found.ToArray();
		}
	}
}
