// Stand-in for the Unity engine (UnityEngine.Animator, UnityEngine.RuntimeAnimatorController): animation parameters
// kept in dictionaries; no animation plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An animation controller by name only. The host makes them with new RuntimeAnimatorController(name) or
	/// RuntimeAnimatorController.Create(name).
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController()
		{
		}

		public RuntimeAnimatorController(string name)
		{
			this.name = name;
		}

		public static RuntimeAnimatorController Create(string name)
		{
			return new RuntimeAnimatorController(name);
		}
	}

	/// <summary>
	/// Parameters are kept per name; setting one while the animator is not initialized (no controller, disabled or on
	/// an inactive GameObject) does nothing, and assigning another controller clears them. Triggers stay set until
	/// ResetTrigger (there is no state machine to consume them).
	/// </summary>
	public class Animator : Behaviour
	{
		[SerializeField]
		RuntimeAnimatorController controller;

		[SerializeField]
		float speedValue = 1f;

		// Runtime parameter values: not copied by Instantiate.
		[NonSerialized]
		Dictionary<string, int> ints;

		[NonSerialized]
		Dictionary<string, float> floats;

		[NonSerialized]
		Dictionary<string, bool> bools;

		[NonSerialized]
		HashSet<string> triggers;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				if (!ReferenceEquals(controller, value))
				{
					controller = value;
					ClearParameters();
				}
			}
		}

		/// <summary>
		/// True while the animator runs: enabled, on an active GameObject, with a controller.
		/// </summary>
		public bool isInitialized
		{
			get { return isActiveAndEnabled && controller != null; }
		}

		public float speed
		{
			get { return speedValue; }
			set { speedValue = value; }
		}

		public void SetInteger(string name, int value)
		{
			if (isInitialized)
			{
				Ints()[name] = value;
			}
		}

		public int GetInteger(string name)
		{
			int v;
			return Ints().TryGetValue(name, out v) ? v : 0;
		}

		public void SetFloat(string name, float value)
		{
			if (isInitialized)
			{
				Floats()[name] = value;
			}
		}

		public float GetFloat(string name)
		{
			float v;
			return Floats().TryGetValue(name, out v) ? v : 0f;
		}

		public void SetBool(string name, bool value)
		{
			if (isInitialized)
			{
				Bools()[name] = value;
			}
		}

		/// <summary>
		/// A bool parameter, or whether a trigger of that name is set.
		/// </summary>
		public bool GetBool(string name)
		{
			bool v;
			if (Bools().TryGetValue(name, out v))
			{
				return v;
			}
			return Triggers().Contains(name);
		}

		public void SetTrigger(string name)
		{
			if (isInitialized)
			{
				Triggers().Add(name);
			}
		}

		public void ResetTrigger(string name)
		{
			Triggers().Remove(name);
		}

		/// <summary>
		/// Host helper: whether the trigger is set (SetTrigger without a later ResetTrigger).
		/// </summary>
		public bool IsTriggerSet(string name)
		{
			return Triggers().Contains(name);
		}

		public void Play(string stateName)
		{
		}

		public void Rebind()
		{
			ClearParameters();
		}

		void ClearParameters()
		{
			Ints().Clear();
			Floats().Clear();
			Bools().Clear();
			Triggers().Clear();
		}

		Dictionary<string, int> Ints()
		{
			return ints ?? (ints = new Dictionary<string, int>());
		}

		Dictionary<string, float> Floats()
		{
			return floats ?? (floats = new Dictionary<string, float>());
		}

		Dictionary<string, bool> Bools()
		{
			return bools ?? (bools = new Dictionary<string, bool>());
		}

		HashSet<string> Triggers()
		{
			return triggers ?? (triggers = new HashSet<string>());
		}
	}
}
