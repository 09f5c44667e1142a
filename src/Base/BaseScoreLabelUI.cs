using UnityEngine;
using UnityEngine.UI;


namespace Base
{
	/// <summary>
	/// Shows a score in the Text on its object.
	/// </summary>
	public class BaseScoreLabelUI : MonoBehaviour
	{
		int value;

		public int score
		{
			get { return value; }
			set
			{
				this.value = value;

				Text text = GetComponent<Text>();

				if(text != null)
					text.text = value.ToString();
			}
		}
	}
}
