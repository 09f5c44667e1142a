// Stand-in for the Unity engine (UnityEngine.Animator, UnityEngine.RuntimeAnimatorController): animation parameters
// are not kept; no animation plays.
namespace UnityEngine
{
	/// <summary>
	/// An animation controller by name only. The host makes them with RuntimeAnimatorController.Create(name).
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public static RuntimeAnimatorController Create(string name)
		{
			return new RuntimeAnimatorController { name = name };
		}
	}

	/// <summary>
	/// Setting a parameter does nothing: nothing reads them back and there is no state machine.
	/// </summary>
	public class Animator : Behaviour
	{
		[SerializeField]
		RuntimeAnimatorController controller;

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
		}

		public void SetTrigger(string name)
		{
		}
	}
}
