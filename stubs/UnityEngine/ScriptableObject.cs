// Stand-in for the Unity engine (UnityEngine.ScriptableObject): a data asset; Awake/OnEnable run when it is created.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type))
			{
				Debug.LogError("ScriptableObject.CreateInstance: cannot create " + type);
				return null;
			}
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.EngineCreated();
			return so;
		}

		internal void EngineCreated()
		{
			Messages.Call(this, Messages.Find(GetType(), "Awake", 0));
			Messages.Call(this, Messages.Find(GetType(), "OnEnable", 0));
		}

		internal void EngineDestroy()
		{
			Messages.Call(this, Messages.Find(GetType(), "OnDisable", 0));
			Messages.Call(this, Messages.Find(GetType(), "OnDestroy", 0));
		}
	}
}
