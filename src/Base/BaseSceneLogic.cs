using UnityEngine;


namespace Base
{
	/// <summary>
	/// Base of a scene's main logic. Derived classes call base.Awake() first.
	/// </summary>
	public class BaseSceneLogic : BaseMonoBehaviour
	{
		protected virtual void Awake()
		{
		}
	}
}
