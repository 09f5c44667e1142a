// Stand-in for the Unity engine (UnityEngine.ParticleSystem): tracks only whether an effect is playing and whether it
// still has particles, from the scaled clock (Time.time); no particles exist.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Play starts an emission of `duration` seconds (scaled time). A system that does not loop has live particles until
	/// Play time + duration, whether or not it was stopped; a looping one plays until Stop and then has particles for
	/// `startLifetime` more seconds. Clear removes the particles of a system that is not playing. With playOnAwake
	/// (default true) the system plays each time its GameObject becomes active; deactivation stops and clears it.
	/// The withChildren forms (the default) also act on, or look at, the systems of the child GameObjects.
	/// </summary>
	public class ParticleSystem : Component
	{
		/// <summary>
		/// Seconds of emission per Play (default 1).
		/// </summary>
		public float duration = 1f;

		/// <summary>
		/// Emits until Stop when true.
		/// </summary>
		public bool loop;

		/// <summary>
		/// Seconds a looping system keeps particles after Stop (default 1).
		/// </summary>
		public float startLifetime = 1f;

		public bool playOnAwake = true;

		[SerializeField]
		Color startColorValue = Color.white;

		// Runtime state (not copied by Instantiate): the clone starts idle.
		bool playing;
		// Time until which particles of the last emission live; below the clock when none are left.
		float particlesUntil = float.NegativeInfinity;

		/// <summary>
		/// Colour given to new particles (legacy property).
		/// </summary>
		public Color startColor
		{
			get { return startColorValue; }
			set { startColorValue = value; }
		}

		static float Now
		{
			get { return Time.time; }
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren, false))
			{
				ps.PlaySelf();
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren, false))
			{
				ps.StopSelf();
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren, false))
			{
				ps.ClearSelf();
			}
		}

		/// <summary>
		/// True while this system (and, withChildren, a system on an active child) is emitting or has live particles.
		/// </summary>
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren, true))
			{
				if (ps.SelfAlive())
				{
					return true;
				}
			}
			return false;
		}

		void PlaySelf()
		{
			playing = true;
			particlesUntil = loop ? float.PositiveInfinity : Now + duration;
		}

		void StopSelf()
		{
			if (!playing)
			{
				return;
			}
			playing = false;
			if (loop)
			{
				particlesUntil = Now + startLifetime;
			}
		}

		void ClearSelf()
		{
			if (!playing)
			{
				particlesUntil = float.NegativeInfinity;
			}
		}

		bool SelfAlive()
		{
			if (playing && loop)
			{
				return true;
			}
			return Now < particlesUntil;
		}

		// This system and, withChildren, those of the child GameObjects (onlyActive: children active in the hierarchy).
		List<ParticleSystem> Systems(bool withChildren, bool onlyActive)
		{
			List<ParticleSystem> list = new List<ParticleSystem>();
			list.Add(this);
			if (withChildren && !ReferenceEquals(gameObject, null))
			{
				Transform t = transform;
				for (int i = 0; i < t.childCount; i++)
				{
					Collect(t.GetChild(i), onlyActive, list);
				}
			}
			return list;
		}

		static void Collect(Transform t, bool onlyActive, List<ParticleSystem> list)
		{
			if (t == null || (onlyActive && !t.gameObject.activeInHierarchy))
			{
				return;
			}
			foreach (ParticleSystem ps in t.gameObject.GetComponents<ParticleSystem>())
			{
				if (ps != null)
				{
					list.Add(ps);
				}
			}
			for (int i = 0; i < t.childCount; i++)
			{
				Collect(t.GetChild(i), onlyActive, list);
			}
		}

		internal override void EngineEnable()
		{
			if (playOnAwake)
			{
				PlaySelf();
			}
		}

		internal override void EngineDisable()
		{
			playing = false;
			particlesUntil = float.NegativeInfinity;
		}
	}
}
