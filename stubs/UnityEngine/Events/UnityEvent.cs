// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent, UnityAction): a list of callbacks run by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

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

		/// <summary>
		/// Number of listeners added with AddListener (stand-in helper).
		/// </summary>
		public int listenerCount
		{
			get { return listeners == null ? 0 : listeners.Count; }
		}

		public void RemoveAllListeners()
		{
			if (listeners != null)
			{
				listeners.Clear();
			}
		}

		public int GetPersistentEventCount()
		{
			return 0;
		}

		protected void AddDelegate(Delegate d)
		{
			if (d != null)
			{
				Listeners.Add(d);
			}
		}

		protected void RemoveDelegate(Delegate d)
		{
			if (d != null && listeners != null)
			{
				int i = listeners.LastIndexOf(d);
				if (i >= 0)
				{
					listeners.RemoveAt(i);
				}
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

		public void RemoveListener(UnityAction call)
		{
			RemoveDelegate(call);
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

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			AddDelegate(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			RemoveDelegate(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Snapshot())
			{
				((UnityAction<T0>)d)(arg0);
			}
		}
	}
}
