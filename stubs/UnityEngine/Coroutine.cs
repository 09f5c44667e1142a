// Stand-in for the Unity engine (UnityEngine.Coroutine and the yield instructions): coroutines are stepped by EngineHost.Frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unity's WaitForSeconds and Coroutine both derive from YieldInstruction, but in this stub
	/// neither has a base class.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForSecondsRealtime
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}
	}

	public sealed class Coroutine
	{
		const double Epsilon = 1e-6;

		internal readonly MonoBehaviour ownerBehaviour;
		internal readonly string methodName;
		readonly List<IEnumerator> stack = new List<IEnumerator>();
		internal bool done;
		int resumeFrame;
		double resumeTime = -1;
		double resumeRealtime = -1;
		Coroutine waitingFor;
		List<Coroutine> waiters;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			ownerBehaviour = owner;
			this.methodName = methodName;
			stack.Add(routine);
		}

		internal bool Ready
		{
			get
			{
				if (done || Time.frameCount < resumeFrame)
				{
					return false;
				}
				if (waitingFor != null && !waitingFor.done)
				{
					return false;
				}
				if (resumeTime >= 0 && Time.timeExact + Epsilon < resumeTime)
				{
					return false;
				}
				if (resumeRealtime >= 0 && Time.unscaledTimeExact + Epsilon < resumeRealtime)
				{
					return false;
				}
				return true;
			}
		}

		// Runs the coroutine until it yields something to wait for, or ends.
		internal void Step()
		{
			waitingFor = null;
			resumeTime = -1;
			resumeRealtime = -1;
			while (!done)
			{
				IEnumerator top = stack[stack.Count - 1];
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogExceptionLine(e);
					End(false);
					return;
				}
				if (done)
				{
					return;
				}
				if (!moved)
				{
					stack.RemoveAt(stack.Count - 1);
					if (stack.Count == 0)
					{
						End(true);
						return;
					}
					continue;
				}
				object value = top.Current;
				// Any yielded value not handled below, null included, waits exactly one frame
				// here, whereas Unity gives WaitForEndOfFrame and WaitForFixedUpdate their own
				// timing.
				resumeFrame = Time.frameCount + 1;
				if (value is IEnumerator nested)
				{
					stack.Add(nested);
					continue;
				}
				if (value is Coroutine other)
				{
					if (!other.done)
					{
						waitingFor = other;
						if (other.waiters == null)
						{
							other.waiters = new List<Coroutine>();
						}
						other.waiters.Add(this);
					}
				}
				else if (value is WaitForSeconds wait)
				{
					resumeTime = Time.timeExact + wait.seconds;
				}
				else if (value is WaitForSecondsRealtime real)
				{
					resumeRealtime = Time.unscaledTimeExact + real.seconds;
				}
				return;
			}
		}

		// Ends the coroutine; a normal end resumes at once the coroutines that yielded it.
		internal void End(bool normally)
		{
			if (done)
			{
				return;
			}
			done = true;
			stack.Clear();
			waitingFor = null;
			ownerBehaviour.coroutines.Remove(this);
			EngineHost.CoroutineEnded();
			if (waiters == null)
			{
				return;
			}
			List<Coroutine> list = waiters;
			waiters = null;
			if (!normally)
			{
				return;
			}
			foreach (Coroutine w in list)
			{
				if (!w.done && ReferenceEquals(w.waitingFor, this) && w.OwnerAlive)
				{
					w.Step();
				}
			}
		}

		internal bool OwnerAlive
		{
			get
			{
				return !ownerBehaviour.isDestroyed && !ReferenceEquals(ownerBehaviour.owner, null) && ownerBehaviour.owner.activeCached;
			}
		}
	}
}
