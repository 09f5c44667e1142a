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
		bool interactableValue = true;

		[SerializeField]
		ButtonClickedEvent onClickValue = new ButtonClickedEvent();

		public bool interactable
		{
			get { return interactableValue; }
			set { interactableValue = value; }
		}

		/// <summary>
		/// Listeners run by onClick.Invoke(); a clone made by Instantiate starts with none.
		/// </summary>
		public ButtonClickedEvent onClick
		{
			get { return onClickValue ?? (onClickValue = new ButtonClickedEvent()); }
			set { onClickValue = value; }
		}

		/// <summary>
		/// Whether a click would reach it now: enabled, on an active GameObject, and interactable (stand-in helper).
		/// </summary>
		public bool IsInteractable()
		{
			return interactableValue && isActiveAndEnabled;
		}
	}
}
