// Stand-in for the Unity engine: the host side that runs frames (UnityEngine.EngineHost has no Unity counterpart).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		// All GameObjects in creation order; destroyed ones are dropped lazily.
		static readonly List<GameObject> registry = new List<GameObject>();
		static bool registryDirty;

		static readonly List<MonoBehaviour> fixedUpdaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> updaters = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> lateUpdaters = new List<MonoBehaviour>();
		static bool behavioursDirty;
		static List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static bool coroutinesDirty;

		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Queue<Action> actions = new Queue<Action>();

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingScene;
		static string currentScene = "";
		// > 0 while a scene builder runs: Awake/OnEnable wait for it to return.
		static int buildDepth;

		// ---- host API ----

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Loads a scene at once: every object not marked DontDestroyOnLoad is destroyed, then the builder runs.
		// As when the engine loads a scene, the objects the builder makes are complete before any of them
		// wakes: Awake/OnEnable of everything active wait until the builder returns, then run root by root
		// in creation order, each hierarchy in order (parent, its components in order, then its children).
		public static void LoadScene(string name)
		{
			Action build;
			if (name == null || !scenes.TryGetValue(name, out build))
			{
				throw new ArgumentException("Scene '" + name + "' is not registered with EngineHost.RegisterScene");
			}
			pendingScene = null;
			foreach (GameObject root in RootObjects())
			{
				if (!root.dontDestroyOnLoad)
				{
					DestroyNow(root);
				}
			}
			CompactAll();
			currentScene = name;
			buildDepth++;
			try
			{
				build();
			}
			finally
			{
				buildDepth--;
			}
			if (buildDepth == 0)
			{
				foreach (GameObject root in RootObjects())
				{
					WakeTree(root);
				}
			}
		}

		static void WakeTree(GameObject g)
		{
			if (g.isDestroyed || !g.activeCached)
			{
				return;
			}
			ActivateComponents(g);
			foreach (Transform child in g.transform.children.ToArray())
			{
				WakeTree(child.owner);
			}
		}

		// Name of the scene loaded last ("" before any).
		public static string CurrentScene
		{
			get { return currentScene; }
		}

		internal static void RequestScene(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			pendingScene = name;
		}

		// Frames per second of the simulation: Application.targetFrameRate, or 60 when it is <= 0.
		public static int FrameRate
		{
			// Unity reads a targetFrameRate of -1 or 0 as no frame cap, so the player runs as fast
			// as it can; here the simulated clock still moves in steps of 1/60 s. Each frame's
			// step is always 1/FrameRate and is never measured from elapsed real time.
			get { return Application.targetFrameRate > 0 ? Application.targetFrameRate : 60; }
		}

		public static void Frame()
		{
			double dt = 1.0 / FrameRate;
			Time.BeginFrame(dt);
			Input.BeginFrame();

			int count = actions.Count;
			for (int i = 0; i < count && actions.Count > 0; i++)
			{
				Messages.Call(actions.Dequeue());
			}

			List<MonoBehaviour> starting = pendingStarts;
			pendingStarts = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in starting)
			{
				mb.startQueued = false;
				if (!mb.isDestroyed && mb.enableCalled && !mb.started)
				{
					mb.RunStart();
				}
			}

			// Every started, enabled behaviour gets one FixedUpdate call per frame, just before
			// its Update. Unity instead runs FixedUpdate at its own fixed timestep, which can mean
			// zero, one or several calls in a single frame.
			RunUpdates(fixedUpdaters, 0);
			RunUpdates(updaters, 1);

			count = coroutines.Count;
			for (int i = 0; i < count; i++)
			{
				Coroutine c = coroutines[i];
				if (c.done)
				{
					continue;
				}
				if (!c.OwnerAlive)
				{
					c.End(false);
					continue;
				}
				if (c.Ready)
				{
					c.Step();
				}
			}

			RunUpdates(lateUpdaters, 2);

			ProcessDestroys();
			CompactAll();

			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		static void RunUpdates(List<MonoBehaviour> list, int which)
		{
			int count = list.Count;
			for (int i = 0; i < count; i++)
			{
				MonoBehaviour mb = list[i];
				if (!mb.started || !mb.enableCalled || mb.isDestroyed)
				{
					continue;
				}
				Action call = which == 0 ? mb.fixedUpdateCall : which == 1 ? mb.updateCall : mb.lateUpdateCall;
				try
				{
					call();
				}
				catch (Exception e)
				{
					Debug.LogExceptionLine(e);
				}
			}
		}

		// Runs frames for `seconds` of simulated time, stopping early once Application.Quit() was called.
		public static void Advance(float seconds)
		{
			// The frame rate is read at each frame: the game may change it meanwhile.
			double remaining = seconds;
			while (remaining * FrameRate >= 0.5 && !Application.quitRequested)
			{
				remaining -= 1.0 / FrameRate;
				Frame();
			}
		}

		// Runs the action at the start of the next frame, before any Start/Update (UI clicks).
		public static void Enqueue(Action action)
		{
			if (action != null)
			{
				actions.Enqueue(action);
			}
		}

		// Destroys every object at once and clears all engine state except the scene registrations.
		public static void Reset()
		{
			foreach (GameObject root in RootObjects())
			{
				DestroyNow(root);
			}
			registry.Clear();
			fixedUpdaters.Clear();
			updaters.Clear();
			lateUpdaters.Clear();
			pendingStarts.Clear();
			foreach (Coroutine c in coroutines.ToArray())
			{
				c.End(false);
			}
			coroutines.Clear();
			destroyQueue.Clear();
			actions.Clear();
			pendingScene = null;
			currentScene = "";
			registryDirty = behavioursDirty = coroutinesDirty = false;
			Time.ResetClock();
			Application.ResetForHost();
			PlayerPrefs.Forget();
			Input.Reset();
		}

		// Root objects of the live scene in creation order.
		public static IEnumerable<GameObject> RootObjects()
		{
			List<GameObject> roots = new List<GameObject>();
			foreach (GameObject go in registry)
			{
				if (!go.isDestroyed && ReferenceEquals(go.transform.parentTransform, null))
				{
					roots.Add(go);
				}
			}
			return roots;
		}

		// ---- engine internals ----

		internal static void Register(GameObject go)
		{
			registry.Add(go);
		}

		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < registry.Count; i++)
			{
				GameObject go = registry[i];
				if (!go.isDestroyed)
				{
					yield return go;
				}
			}
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			if (mb.fixedUpdateCall != null)
			{
				fixedUpdaters.Add(mb);
			}
			if (mb.updateCall != null)
			{
				updaters.Add(mb);
			}
			if (mb.lateUpdateCall != null)
			{
				lateUpdaters.Add(mb);
			}
		}

		internal static void QueueStart(MonoBehaviour mb)
		{
			if (!mb.started && !mb.startQueued)
			{
				mb.startQueued = true;
				pendingStarts.Add(mb);
			}
		}

		internal static void AddCoroutine(Coroutine c)
		{
			coroutines.Add(c);
		}

		internal static void CoroutineEnded()
		{
			coroutinesDirty = true;
		}

		// ---- activation ----

		// Recomputes activeInHierarchy below `go` (whose parent is `parentActive`), then sends
		// Awake/OnEnable or OnDisable to the objects whose state changed, in hierarchy order.
		internal static void UpdateActiveState(GameObject go, bool parentActive)
		{
			List<GameObject> changed = new List<GameObject>();
			Recompute(go, parentActive, changed);
			if (changed.Count == 0)
			{
				return;
			}
			bool nowActive = changed[0].activeCached;
			foreach (GameObject g in changed)
			{
				if (g.isDestroyed || g.activeCached != nowActive)
				{
					continue;
				}
				if (nowActive)
				{
					ActivateComponents(g);
				}
				else
				{
					DeactivateComponents(g);
				}
			}
		}

		static void Recompute(GameObject g, bool parentActive, List<GameObject> changed)
		{
			bool now = parentActive && g.activeSelfFlag && !g.isDestroyed;
			if (now == g.activeCached)
			{
				return;
			}
			g.activeCached = now;
			changed.Add(g);
			List<Transform> kids = g.transform.children;
			for (int i = 0; i < kids.Count; i++)
			{
				Recompute(kids[i].owner, now, changed);
			}
		}

		static void ActivateComponents(GameObject g)
		{
			Component[] snapshot = g.components.ToArray();
			foreach (Component c in snapshot)
			{
				if (!ActivateOne(c, g))
				{
					return;
				}
			}
		}

		// Awake (first time) and OnEnable for one component of an active object. False when the
		// object stopped being active meanwhile.
		static bool ActivateOne(Component c, GameObject g)
		{
			if (c.isDestroyed || buildDepth > 0)
			{
				return true;
			}
			if (!c.awakeCalled)
			{
				c.awakeCalled = true;
				c.EngineAwake();
				if (!g.activeCached)
				{
					return false;
				}
			}
			if (!c.isDestroyed && !c.enableCalled && c.EngineEnabledFlag)
			{
				c.enableCalled = true;
				c.EngineEnable();
				if (!g.activeCached)
				{
					return false;
				}
			}
			return true;
		}

		internal static void ActivateComponent(Component c)
		{
			ActivateOne(c, c.owner);
		}

		static void DeactivateComponents(GameObject g)
		{
			Component[] snapshot = g.components.ToArray();
			foreach (Component c in snapshot)
			{
				if (c.enableCalled)
				{
					c.enableCalled = false;
					c.EngineDisable();
				}
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!b.owner.activeCached || !b.awakeCalled)
			{
				return;
			}
			if (b.enabledFlag && !b.enableCalled)
			{
				b.enableCalled = true;
				b.EngineEnable();
			}
			else if (!b.enabledFlag && b.enableCalled)
			{
				b.enableCalled = false;
				b.EngineDisable();
			}
		}

		// ---- destruction ----

		internal static void ScheduleDestroy(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.isDestroyed)
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the Transform component is not allowed: destroy the GameObject instead");
				return;
			}
			if (!obj.destroyPending)
			{
				obj.destroyPending = true;
				destroyQueue.Add(obj);
			}
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object[] batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object obj in batch)
				{
					DestroyNow(obj);
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.isDestroyed)
			{
				return;
			}
			if (obj is GameObject go)
			{
				DestroyGameObject(go);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the Transform component is not allowed: destroy the GameObject instead");
			}
			else if (obj is Component c)
			{
				DestroyComponent(c);
			}
			else
			{
				if (obj is ScriptableObject so)
				{
					so.EngineDestroy();
				}
				obj.isDestroyed = true;
			}
		}

		static void DestroyGameObject(GameObject go)
		{
			if (go.activeCached)
			{
				List<GameObject> changed = new List<GameObject>();
				Recompute(go, false, changed);
				foreach (GameObject g in changed)
				{
					DeactivateComponents(g);
				}
			}
			List<GameObject> all = new List<GameObject>();
			CollectTree(go, all);
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						mb.StopAllCoroutines();
					}
					if (c.awakeCalled && !c.isDestroyed)
					{
						c.awakeCalled = false;
						c.EngineDestroy();
					}
				}
			}
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components)
				{
					c.isDestroyed = true;
					if (c is MonoBehaviour mb)
					{
						mb.StopAllCoroutines();
					}
				}
				g.isDestroyed = true;
				g.activeCached = false;
			}
			go.transform.DetachQuiet();
			registryDirty = true;
			behavioursDirty = true;
		}

		static void CollectTree(GameObject g, List<GameObject> list)
		{
			if (g.isDestroyed)
			{
				return;
			}
			list.Add(g);
			foreach (Transform child in g.transform.children.ToArray())
			{
				CollectTree(child.owner, list);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.enableCalled)
			{
				c.enableCalled = false;
				c.EngineDisable();
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (!ReferenceEquals(mb, null))
			{
				mb.StopAllCoroutines();
			}
			if (c.awakeCalled && !c.isDestroyed)
			{
				c.awakeCalled = false;
				c.EngineDestroy();
			}
			if (!ReferenceEquals(mb, null))
			{
				mb.StopAllCoroutines();
			}
			c.isDestroyed = true;
			c.owner.components.Remove(c);
			behavioursDirty = true;
		}

		static void CompactAll()
		{
			if (registryDirty)
			{
				registry.RemoveAll(g => g.isDestroyed);
				registryDirty = false;
			}
			if (behavioursDirty)
			{
				fixedUpdaters.RemoveAll(m => m.isDestroyed);
				updaters.RemoveAll(m => m.isDestroyed);
				lateUpdaters.RemoveAll(m => m.isDestroyed);
				behavioursDirty = false;
			}
			if (coroutinesDirty)
			{
				coroutines.RemoveAll(c => c.done);
				coroutinesDirty = false;
			}
		}
	}
}
