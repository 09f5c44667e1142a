// Stand-in for the Unity engine (UnityEngine.Component, UnityEngine.Behaviour): plain data, nothing is drawn.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;
		// Lifecycle state kept by the engine host.
		internal bool awakeCalled;
		internal bool enableCalled;

		public GameObject gameObject
		{
			get { return owner; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(owner, null) ? null : owner.transform; }
		}

		public string tag
		{
			get { return owner.tag; }
		}

		internal override string GetObjectName()
		{
			return ReferenceEquals(owner, null) ? base.GetObjectName() : owner.name;
		}

		internal override void SetObjectName(string value)
		{
			if (ReferenceEquals(owner, null))
			{
				base.SetObjectName(value);
			}
			else
			{
				owner.name = value;
			}
		}

		// ---- engine hooks (internal, for the stand-in's own components) ----

		// Whether this component counts as enabled for OnEnable/OnDisable (Behaviours: their enabled flag).
		internal virtual bool EngineEnabledFlag
		{
			get { return true; }
		}

		// Called once, the first time the owner is active in the hierarchy.
		internal virtual void EngineAwake()
		{
		}

		// Called each time the component becomes active and enabled.
		internal virtual void EngineEnable()
		{
		}

		// Called each time the component stops being active and enabled.
		internal virtual void EngineDisable()
		{
		}

		// Called when the component is destroyed (only if it was awoken).
		internal virtual void EngineDestroy()
		{
		}

		// ---- forwarding to the GameObject ----

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return owner.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return owner.GetComponentInParent<T>(false);
		}
	}

	public class Behaviour : Component
	{
		// Serialized so that Instantiate copies it (the cloner reads it explicitly).
		internal bool enabledFlag = true;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
				{
					return;
				}
				enabledFlag = value;
				if (!ReferenceEquals(owner, null) && !isDestroyed)
				{
					EngineHost.EnabledChanged(this);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledFlag && !ReferenceEquals(owner, null) && owner.activeCached; }
		}

		internal override bool EngineEnabledFlag
		{
			get { return enabledFlag; }
		}
	}
}
