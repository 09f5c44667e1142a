using UnityEngine;


namespace Base
{
	/// <summary>
	/// Input manager singleton. uiClicked is set by UI handlers when a click was theirs, so the
	/// camera does not also take it as a click on the map; the camera clears it after reading it.
	/// </summary>
	public class BaseInputManager<T> : BaseSingleton<T> where T : BaseInputManager<T>
	{
		[HideInInspector]
		public bool uiClicked;

		protected virtual void Update()
		{
		}
	}
}
