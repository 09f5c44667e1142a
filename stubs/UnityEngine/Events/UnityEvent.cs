// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent, UnityAction): a list of callbacks run by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>
	/// Listeners added at run time; they are not copied by Instantiate (a clone starts with none).
	/// </summary>
	[Serializable]
	public abstract class UnityEventBase
	{
		[NonSerialized]
		List<Delegate> listeners;

		internal List<Delegate> Listeners
		{
			get { return listeners ?? (listeners = new List<Delegate>()); }
		}

		protected void AddDelegate(Delegate d)
		{
			if (d != null)
			{
				Listeners.Add(d);
			}
		}

		// The listeners at the moment of Invoke: ones added or removed while invoking take effect next time.
		protected Delegate[] Snapshot()
		{
			return listeners == null ? new Delegate[0] : listeners.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			AddDelegate(call);
		}

		/// <summary>
		/// Runs the listeners in the order they were added.
		/// </summary>
		public void Invoke()
		{
			foreach (Delegate d in Snapshot())
			{
				((UnityAction)d)();
			}
		}
	}
}
