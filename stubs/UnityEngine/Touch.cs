// Stand-in for the Unity engine (UnityEngine.Touch, UnityEngine.TouchPhase): one finger on the screen, set by the host.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	[Serializable]
	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}

		public int fingerId { get; set; }

		/// <summary>
		/// Screen pixels, (0, 0) at the bottom left.
		/// </summary>
		public Vector2 position { get; set; }

		public TouchPhase phase { get; set; }

		public override string ToString()
		{
			return "Touch(" + fingerId + ", " + position.ToString() + ", " + phase + ")";
		}
	}
}
