// Stand-in for the Unity engine (UnityEngine.Animator, UnityEngine.RuntimeAnimatorController): animation parameters
// are kept as data; no animation plays.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An animation controller by name only. The host makes them with new RuntimeAnimatorController(name) or
	/// RuntimeAnimatorController.Create(name).
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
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
	/// Parameters are kept while the animator runs (a trigger as 1); there is no state machine.
	/// </summary>
	public class Animator : Behaviour
	{
		[SerializeField]
		RuntimeAnimatorController controller;

		readonly Dictionary<string, int> parameters = new Dictionary<string, int>();

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; }
		}

		/// <summary>
		/// True while the animator runs: enabled, on an active GameObject, with a controller.
		/// </summary>
		public bool isInitialized
		{
			get { return isActiveAndEnabled && controller != null; }
		}

		public void SetInteger(string name, int value)
		{
			if (isInitialized)
			{
				parameters[name] = value;
			}
		}

		public void SetTrigger(string name)
		{
			SetInteger(name, 1);
		}
	}
}
