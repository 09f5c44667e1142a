// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): messages found by reflection, coroutines run by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Binds the Update, FixedUpdate and LateUpdate messages at awake and registers with
	/// EngineHost, which drives those calls and the queued Start and steps coroutines. A coroutine
	/// runs its first step at once inside StartCoroutine, and is refused with the engine's error
	/// line while the object is inactive.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		MessageTable messageTable;
		internal Action updateCall;
		internal Action fixedUpdateCall;
		internal Action lateUpdateCall;
		internal bool started;
		internal bool startQueued;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		internal MessageTable Table
		{
			get
			{
				if (messageTable == null)
				{
					messageTable = Messages.For(GetType());
				}
				return messageTable;
			}
		}

		internal override void EngineAwake()
		{
			MessageTable t = Table;
			updateCall = Messages.Bind(this, t.Update);
			fixedUpdateCall = Messages.Bind(this, t.FixedUpdate);
			lateUpdateCall = Messages.Bind(this, t.LateUpdate);
			EngineHost.RegisterBehaviour(this);
			Messages.Call(this, t.Awake);
		}

		internal override void EngineEnable()
		{
			EngineHost.QueueStart(this);
			Messages.Call(this, Table.OnEnable);
		}

		internal override void EngineDisable()
		{
			Messages.Call(this, Table.OnDisable);
		}

		internal override void EngineDestroy()
		{
			Messages.Call(this, Table.OnDestroy);
		}

		internal void RunStart()
		{
			started = true;
			Messages.Call(this, Table.Start);
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(string methodName)
		{
			return StartNamed(methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			return StartNamed(methodName, value, true);
		}

		Coroutine StartNamed(string methodName, object value, bool hasValue)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, hasValue ? 1 : 0);
			if (m == null && !hasValue)
			{
				m = Messages.Find(GetType(), methodName, 1);
				hasValue = m != null;
			}
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!CanStart())
			{
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)Messages.Invoke(this, m, hasValue ? new object[] { value } : null);
			}
			catch (Exception e)
			{
				Debug.LogExceptionLine(e);
				return null;
			}
			return Begin(routine, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: routine is null");
				return null;
			}
			if (!CanStart())
			{
				return null;
			}
			return Begin(routine, null);
		}

		bool CanStart()
		{
			if (isDestroyed || ReferenceEquals(owner, null) || owner.isDestroyed)
			{
				return false;
			}
			if (!owner.activeCached)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return false;
			}
			return true;
		}

		Coroutine Begin(IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine(this, routine, methodName);
			coroutines.Add(c);
			EngineHost.AddCoroutine(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.methodName == methodName)
				{
					c.End(false);
				}
			}
		}

		public void StopAllCoroutines()
		{
			if (coroutines.Count == 0)
			{
				return;
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				c.End(false);
			}
		}
	}
}
