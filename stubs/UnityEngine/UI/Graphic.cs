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

		public Color color
		{
			get { return colorValue; }
			set { colorValue = value; }
		}
	}

	public class Text : Graphic
	{
		[SerializeField]
		string textValue = "";

		/// <summary>
		/// The shown string (null is stored as "").
		/// </summary>
		public string text
		{
			get { return textValue; }
			set { textValue = value ?? ""; }
		}
	}

	public class Image : Graphic
	{
		[SerializeField]
		Sprite spriteValue;

		public Sprite sprite
		{
			get { return spriteValue; }
			set { spriteValue = value; }
		}
	}
}
