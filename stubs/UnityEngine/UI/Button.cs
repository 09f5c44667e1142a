// Stand-in for the Unity engine (UnityEngine.UI.Button): a clickable UI element; the host clicks it by invoking
// onClick.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		[SerializeField]
		ButtonClickedEvent onClickValue = new ButtonClickedEvent();

		/// <summary>
		/// Listeners run by onClick.Invoke(); a clone made by Instantiate starts with none.
		/// </summary>
		public ButtonClickedEvent onClick
		{
			get { return onClickValue ?? (onClickValue = new ButtonClickedEvent()); }
		}
	}
}
