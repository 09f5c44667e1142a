// Stand-in for the Unity engine (UnityEngine.GameObject): plain data, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A scene object held as plain data. Its components sit in a list with the transform first.
	/// EngineHost keeps a cached active-in-hierarchy flag in step. Component lookups and
	/// BroadcastMessage walk the transform children depth first and skip destroyed components.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		// Cached activeInHierarchy: kept up to date by SetActive / SetParent / creation.
		internal bool activeCached;
		internal bool dontDestroyOnLoad;
		Transform ownTransform;

		string tagValue = "Untagged";

		public string tag
		{
			get { return tagValue; }
			// Any tag string is accepted here and null becomes "Untagged", unlike Unity, which
			// throws for a tag that is not defined in the project.
			set { tagValue = value ?? "Untagged"; }
		}

		/// <summary>
		/// Any int is stored in this stub, unlike Unity, which logs an error for a layer outside 0
		/// to 31.
		/// </summary>
		public int layer { get; set; }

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

		/// <summary>
		/// The object itself is always searched, active or not; its children only while active, unless includeInactive.
		/// </summary>
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T own = GetComponent<T>();
			return own != null ? own : FindInChildren<T>(this, includeInactive);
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

		// ---- messages ----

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
	}
}
