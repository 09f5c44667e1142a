using UnityEngine;


namespace Base
{
	/// <summary>
	/// Marks an object as taking input (camera presses, player controls). It reacts while the
	/// component is enabled.
	/// </summary>
	public class BaseInputListener : MonoBehaviour
	{
		public bool ShouldReactToInput()
		{
			return enabled;
		}
	}
}
