// Stand-in for the Unity engine (UnityEngine.Renderer, SpriteRenderer, MeshRenderer, ParticleSystemRenderer, Sprite,
// Material):
// what would be drawn and in which order, kept as plain data; nothing is drawn.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		bool enabledValue = true;

		[SerializeField]
		int sortingOrderValue;

		[SerializeField]
		Material sharedMaterialValue;

		// This renderer's own copy of the shared material, made on first use of `material`; not copied by Instantiate.
		[NonSerialized]
		Material ownMaterial;

		public bool enabled
		{
			get { return enabledValue; }
			set { enabledValue = value; }
		}

		/// <summary>
		/// Order within the sorting layer: higher is drawn on top.
		/// </summary>
		public int sortingOrder
		{
			get { return sortingOrderValue; }
			set { sortingOrderValue = value; }
		}

		/// <summary>
		/// This renderer's own material: on first read a copy of sharedMaterial (or a new white one) that then becomes
		/// the shared one too, so changing it affects this renderer only.
		/// </summary>
		public Material material
		{
			get
			{
				if (ownMaterial == null)
				{
					ownMaterial = sharedMaterialValue == null ? new Material() : new Material(sharedMaterialValue);
					sharedMaterialValue = ownMaterial;
				}
				return ownMaterial;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField]
		Sprite spriteValue;

		[SerializeField]
		Color colorValue = Color.white;

		[SerializeField]
		bool flipXValue;

		public Sprite sprite
		{
			get { return spriteValue; }
			set { spriteValue = value; }
		}

		/// <summary>
		/// Tint (default white).
		/// </summary>
		public Color color
		{
			get { return colorValue; }
			set { colorValue = value; }
		}

		public bool flipX
		{
			get { return flipXValue; }
			set { flipXValue = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	/// <summary>
	/// An image by name only (no pixels). The host makes placeholders with Sprite.Create(name).
	/// </summary>
	public class Sprite : Object
	{
		public static Sprite Create(string name)
		{
			Sprite s = new Sprite();
			s.name = name;
			return s;
		}

		public override string ToString()
		{
			return name + " (UnityEngine.Sprite)";
		}
	}

	/// <summary>
	/// Surface settings by name and colour only (default white).
	/// </summary>
	public class Material : Object
	{
		[SerializeField]
		Color colorValue = Color.white;

		public Material()
		{
			name = "Default-Material";
		}

		/// <summary>
		/// A copy of source (name and colour).
		/// </summary>
		public Material(Material source)
		{
			if (source != null)
			{
				name = source.name;
				colorValue = source.colorValue;
			}
		}

		public Color color
		{
			get { return colorValue; }
			set { colorValue = value; }
		}
	}
}
