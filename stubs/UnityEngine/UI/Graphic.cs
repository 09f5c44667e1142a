// Stand-in for the Unity engine (UnityEngine.UI.Graphic, Text, Image): UI elements as plain data; nothing is drawn.
namespace UnityEngine.UI
{
	/// <summary>
	/// A UI element with a tint (default white).
	/// </summary>
	public class Graphic : Behaviour
	{
		[SerializeField]
		Color colorValue = Color.white;

		[SerializeField]
		bool raycastTargetValue = true;

		public Color color
		{
			get { return colorValue; }
			set { colorValue = value; }
		}

		public bool raycastTarget
		{
			get { return raycastTargetValue; }
			set { raycastTargetValue = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}

	public class Text : Graphic
	{
		[SerializeField]
		string textValue = "";

		[SerializeField]
		int fontSizeValue = 14;

		/// <summary>
		/// The shown string (null is stored as "").
		/// </summary>
		public string text
		{
			get { return textValue; }
			set { textValue = value ?? ""; }
		}

		public int fontSize
		{
			get { return fontSizeValue; }
			set { fontSizeValue = value; }
		}
	}

	public class Image : Graphic
	{
		[SerializeField]
		Sprite spriteValue;

		[SerializeField]
		float fillAmountValue = 1f;

		[SerializeField]
		bool preserveAspectValue;

		public Sprite sprite
		{
			get { return spriteValue; }
			set { spriteValue = value; }
		}

		/// <summary>
		/// 0..1 (default 1).
		/// </summary>
		public float fillAmount
		{
			get { return fillAmountValue; }
			set { fillAmountValue = Mathf.Clamp01(value); }
		}

		public bool preserveAspect
		{
			get { return preserveAspectValue; }
			set { preserveAspectValue = value; }
		}
	}
}
