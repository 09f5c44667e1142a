// Stand-in for the Unity engine (UnityEngine.Object): base of every engine object; a destroyed object compares equal to null.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId = 1;

		internal readonly int instanceId;
		// True once the object is gone (end-of-frame Destroy ran): it then compares equal to null.
		internal bool isDestroyed;
		// True between Destroy(...) and the end-of-frame processing.
		internal bool destroyPending;
		string objectName = "";

		public Object()
		{
			instanceId = nextInstanceId++;
		}

		public string name
		{
			get { return GetObjectName(); }
			set { SetObjectName(value); }
		}

		internal virtual string GetObjectName()
		{
			return objectName;
		}

		internal virtual void SetObjectName(string value)
		{
			objectName = value ?? "";
		}

		static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.isDestroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null))
			{
				return !IsAlive(b);
			}
			if (ReferenceEquals(b, null))
			{
				return !IsAlive(a);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return IsAlive(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return isDestroyed;
			}
			Object o = other as Object;
			if (ReferenceEquals(o, null))
			{
				return false;
			}
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// ---- creation ----

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original);
		}

		// ---- destruction ----

		public static void Destroy(Object obj)
		{
			EngineHost.ScheduleDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null))
			{
				Component c = target as Component;
				if (!ReferenceEquals(c, null))
				{
					go = c.gameObject;
				}
			}
			if (!ReferenceEquals(go, null) && !go.isDestroyed)
			{
				// Unity acts only on a root object and just warns for a child, while here the
				// child's root is kept instead.
				go.transform.root.gameObject.dontDestroyOnLoad = true;
			}
		}

		// ---- queries (active objects only) ----

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T g)
				{
					return g;
				}
				List<Component> list = go.components;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] is T t && !list[i].isDestroyed)
					{
						return t;
					}
				}
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T g)
				{
					found.Add(g);
					continue;
				}
				List<Component> list = go.components;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] is T t && !list[i].isDestroyed)
					{
						found.Add(t);
					}
				}
			}
			return found.ToArray();
		}
	}
}
