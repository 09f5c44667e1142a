using UnityEngine;


namespace Base
{
	/// <summary>
	/// Base of the framework's and the game's behaviours. It declares no engine messages, so
	/// derived classes are free to declare their own Awake, Start or Update with any access.
	/// The helpers below act on this object.
	/// </summary>
	public class BaseMonoBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Shows this object at once and fades it in, as BaseExtensions.TransitionIn does.
		/// </summary>
		public void TransitionIn()
		{
			BaseExtensions.TransitionIn(gameObject);
		}

		/// <summary>
		/// Fades this object out and then deactivates it, as BaseExtensions.TransitionOut does.
		/// </summary>
		public void TransitionOut()
		{
			BaseExtensions.TransitionOut(gameObject);
		}

		/// <summary>
		/// Sets the world position, or the local position when local is true.
		/// </summary>
		public void ChangePos(float x, float y, float z, bool local = false)
		{
			if(local)
				transform.localPosition = new Vector3(x, y, z);
			else
				transform.position = new Vector3(x, y, z);
		}

		/// <summary>
		/// Sets the x and y scale and keeps z. With local false the values are the world size
		/// (lossy scale), so the parent's scale is divided out; with true they are the local scale.
		/// </summary>
		public void ChangeScaleXY(float x, float y, bool local = false)
		{
			Vector3 scale = transform.localScale;

			if(!local && transform.parent != null)
			{
				Vector3 parentScale = transform.parent.lossyScale;

				if(parentScale.x != 0)
					x /= parentScale.x;

				if(parentScale.y != 0)
					y /= parentScale.y;
			}

			transform.localScale = new Vector3(x, y, scale.z);
		}

		/// <summary>
		/// Sets the alpha of this object's sprite colour and mesh material colour, keeping their red,
		/// green and blue.
		/// </summary>
		public void ChangeColorAlpha(float alpha)
		{
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();

			if(sprite != null)
			{
				Color c = sprite.color;
				c.a = alpha;
				sprite.color = c;
			}

			MeshRenderer mesh = GetComponent<MeshRenderer>();
			if(mesh != null)
				mesh.material.color = new Color(mesh.material.color.r, mesh.material.color.g, mesh.material.color.b, alpha);
		}

		/// <summary>
		/// Moves the object so that its 2D centre (the position's x and y) is at p; z is kept.
		/// </summary>
		public void SetCenter2D(Vector3 p)
		{
			transform.position = new Vector3(p.x, p.y, transform.position.z);
		}
	}
}
