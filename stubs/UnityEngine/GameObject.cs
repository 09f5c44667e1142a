// Stand-in for the Unity engine (UnityEngine.GameObject): plain data, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		// Cached activeInHierarchy: kept up to date by SetActive / SetParent / creation.
		internal bool activeCached;
		internal bool dontDestroyOnLoad;
		// Creation order, for the registry and RootObjects.
		internal long serial;
		Transform ownTransform;

		string tagValue = "Untagged";

		public string tag
		{
			get { return tagValue; }
			set { tagValue = value ?? "Untagged"; }
		}

		public int layer { get; set; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false, null)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false, null)
		{
			if (components != null)
			{
				foreach (Type t in components)
				{
					AddComponent(t);
				}
			}
		}

		// Used by the cloner: the transform has the same type as the original's, and the object starts
		// inactive in the hierarchy so that no message runs until the clone is complete.
		internal GameObject(string name, bool quiet, Type transformType) : base()
		{
			this.name = name;
			Type tt = transformType ?? typeof(Transform);
			ownTransform = (Transform)Activator.CreateInstance(tt, true);
			ownTransform.owner = this;
			this.components.Add(ownTransform);
			activeCached = !quiet;
			EngineHost.Register(this);
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get { return activeCached; }
		}

		public bool isStatic { get; set; }

		public void SetActive(bool value)
		{
			if (isDestroyed || activeSelfFlag == value)
			{
				return;
			}
			activeSelfFlag = value;
			Transform p = ownTransform.parentTransform;
			bool parentActive = ReferenceEquals(p, null) || p.owner.activeCached;
			EngineHost.UpdateActiveState(this, parentActive);
		}

		public bool CompareTag(string value)
		{
			return tag == value;
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (isDestroyed)
			{
				return null;
			}
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add type " + type);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(ownTransform))
				{
					return ownTransform;
				}
				if (ownTransform.GetType().IsAssignableFrom(type))
				{
					ReplaceTransform(type);
					return ownTransform;
				}
				Debug.LogError("AddComponent: a GameObject has exactly one Transform");
				return null;
			}
			if (type.IsDefined(typeof(DisallowMultipleComponent), true))
			{
				foreach (Component c in components)
				{
					if (c.GetType() == type)
					{
						Debug.LogWarning("AddComponent: " + type.Name + " is already on " + name + " and allows one per object");
						return null;
					}
				}
			}
			foreach (RequireComponent rc in (RequireComponent[])type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in rc.Types)
				{
					if (req != null && GetComponent(req) == null)
					{
						AddComponent(req);
					}
				}
			}
			Component comp = (Component)Activator.CreateInstance(type, true);
			AttachComponent(comp);
			if (activeCached)
			{
				EngineHost.ActivateComponent(comp);
			}
			return comp;
		}

		// AddComponent<RectTransform>() on an object with a plain Transform swaps the transform, keeping its place.
		void ReplaceTransform(Type type)
		{
			Transform old = ownTransform;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.owner = this;
			t.localPositionValue = old.localPositionValue;
			t.localScaleValue = old.localScaleValue;
			t.localRotationValue = old.localRotationValue;
			t.parentTransform = old.parentTransform;
			if (!ReferenceEquals(old.parentTransform, null))
			{
				List<Transform> siblings = old.parentTransform.children;
				siblings[siblings.IndexOf(old)] = t;
			}
			foreach (Transform child in old.children)
			{
				child.parentTransform = t;
				t.children.Add(child);
			}
			old.children.Clear();
			old.parentTransform = null;
			old.isDestroyed = true;
			components[components.IndexOf(old)] = t;
			ownTransform = t;
			t.awakeCalled = old.awakeCalled;
			t.enableCalled = old.enableCalled;
		}

		internal void AttachComponent(Component comp)
		{
			comp.owner = this;
			components.Add(comp);
		}

		public T GetComponent<T>()
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (c is T t && !c.isDestroyed)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < components.Count; i++)
			{
				Component c = components[i];
				if (type.IsInstanceOfType(c) && !c.isDestroyed)
				{
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type && !c.isDestroyed)
				{
					return c;
				}
			}
			return null;
		}

		public bool TryGetComponent<T>(out T component)
		{
			component = GetComponent<T>();
			return component != null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
			{
				if (c is T t && !c.isDestroyed)
				{
					list.Add(t);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return FindInChildren<T>(this, includeInactive);
		}

		static T FindInChildren<T>(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.activeCached)
			{
				return default(T);
			}
			T own = go.GetComponent<T>();
			if (own != null)
			{
				return own;
			}
			List<Transform> kids = go.ownTransform.children;
			for (int i = 0; i < kids.Count; i++)
			{
				T found = FindInChildren<T>(kids[i].owner, includeInactive);
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeCached)
			{
				return;
			}
			foreach (Component c in go.components)
			{
				if (c is T t && !c.isDestroyed)
				{
					list.Add(t);
				}
			}
			List<Transform> kids = go.ownTransform.children;
			for (int i = 0; i < kids.Count; i++)
			{
				CollectInChildren(kids[i].owner, includeInactive, list);
			}
		}

		public T GetComponentInParent<T>()
		{
			return GetComponentInParent<T>(false);
		}

		public T GetComponentInParent<T>(bool includeInactive)
		{
			for (Transform t = ownTransform; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (!includeInactive && !t.owner.activeCached)
				{
					continue;
				}
				T found = t.owner.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = ownTransform; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (!includeInactive && !t.owner.activeCached)
				{
					continue;
				}
				list.AddRange(t.owner.GetComponents<T>());
			}
			return list.ToArray();
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			for (Transform t = ownTransform; !ReferenceEquals(t, null); t = t.parentTransform)
			{
				if (t.owner.activeCached)
				{
					received |= Messages.SendToObject(t.owner, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			List<GameObject> targets = new List<GameObject>();
			CollectActive(this, targets);
			bool received = false;
			foreach (GameObject go in targets)
			{
				received |= Messages.SendToObject(go, methodName, parameter);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		static void CollectActive(GameObject go, List<GameObject> list)
		{
			if (!go.activeCached)
			{
				return;
			}
			list.Add(go);
			foreach (Transform child in go.ownTransform.children)
			{
				CollectActive(child.owner, list);
			}
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in EngineHost.RootObjects())
				{
					if (root.name == first && root.activeCached)
					{
						if (slash < 0)
						{
							return root;
						}
						Transform t = root.transform.Find(path.Substring(slash + 1));
						if (!ReferenceEquals(t, null) && t.owner.activeCached)
						{
							return t.owner;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (go.activeCached && go.name == name)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (go.activeCached && go.tag == tag)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (go.activeCached && go.tag == tag)
				{
					list.Add(go);
				}
			}
			return list.ToArray();
		}
	}
}
