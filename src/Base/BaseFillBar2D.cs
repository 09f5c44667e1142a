using UnityEngine;
using UnityEngine.UI;


namespace Base
{
	/// <summary>
	/// A bar whose fill grows from 0 to full width: the fill object's x scale is the percent. The
	/// fill is drawn by a sprite in the world or by a UI image inside a panel.
	/// </summary>
	public class BaseFillBar2D : MonoBehaviour
	{
		/// <summary>
		/// The fill is drawn by one of these; its object is the one scaled along x.
		/// </summary>
		public SpriteRenderer fillSprite;
		public Image fillImage;

		float value;

		/// <summary>
		/// Fill fraction, 0 (empty) to 1 (full); values outside are clamped.
		/// </summary>
		public float percent
		{
			get { return value; }
			set
			{
				this.value = float.IsNaN(value) ? 0f : Mathf.Clamp01(value);

				Transform t = FillTransform();

				if(t != null)
				{
					Vector3 scale = t.localScale;
					t.localScale = new Vector3(this.value, scale.y, scale.z);
				}
			}
		}

		public void SetColor(Color color)
		{
			if(fillSprite != null)
				fillSprite.color = color;

			if(fillImage != null)
				fillImage.color = color;
		}

		/// <summary>
		/// Makes the root of the bar's hierarchy (the instantiated bar object) a child of element,
		/// keeping its local position, rotation and scale, so the bar moves with the element.
		/// </summary>
		public void SetParent(GameObject element)
		{
			transform.root.SetParent(element.transform, false);
		}

		Transform FillTransform()
		{
			if(fillSprite != null)
				return fillSprite.transform;

			if(fillImage != null)
				return fillImage.transform;

			return null;
		}
	}
}
