// Stand-in for the Unity engine: finds message methods (Awake, Update, ...) by reflection, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Finds a script's message methods by name and parameter count through reflection and caches
	/// each lookup. Call and SendToObject run them with exceptions logged rather than thrown, and
	/// start a coroutine for a MonoBehaviour whose method returns an IEnumerator. SendToObject
	/// reaches every MonoBehaviour on an object, enabled or not.
	/// </summary>
	internal sealed class MessageTable
	{
		public MethodInfo Awake;
		public MethodInfo OnEnable;
		public MethodInfo Start;
		public MethodInfo Update;
		public MethodInfo FixedUpdate;
		public MethodInfo LateUpdate;
		public MethodInfo OnDisable;
		public MethodInfo OnDestroy;
	}

	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, MessageTable> tables = new Dictionary<Type, MessageTable>();
		static readonly Dictionary<(Type, string, int), MethodInfo> lookups = new Dictionary<(Type, string, int), MethodInfo>();

		public static MessageTable For(Type type)
		{
			MessageTable table;
			if (!tables.TryGetValue(type, out table))
			{
				table = new MessageTable();
				table.Awake = Find(type, "Awake", 0);
				table.OnEnable = Find(type, "OnEnable", 0);
				table.Start = Find(type, "Start", 0);
				table.Update = Find(type, "Update", 0);
				table.FixedUpdate = Find(type, "FixedUpdate", 0);
				table.LateUpdate = Find(type, "LateUpdate", 0);
				table.OnDisable = Find(type, "OnDisable", 0);
				table.OnDestroy = Find(type, "OnDestroy", 0);
				tables[type] = table;
			}
			return table;
		}

		// The most derived declaration of an instance method `name` taking `paramCount` parameters
		// (any access), looking in the script's own classes only (the engine's base classes are skipped).
		public static MethodInfo Find(Type type, string name, int paramCount)
		{
			var key = (type, name, paramCount);
			MethodInfo found;
			if (lookups.TryGetValue(key, out found))
			{
				return found;
			}
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Behaviour)
				&& t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				MethodInfo best = null;
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					if (m.GetParameters().Length == paramCount)
					{
						best = m;
					}
				}
				if (best != null)
				{
					found = best;
					break;
				}
			}
			lookups[key] = found;
			return found;
		}

		// A delegate calling `method` on `target`; an IEnumerator-returning message is started as a coroutine.
		public static Action Bind(object target, MethodInfo method)
		{
			if (method == null)
			{
				return null;
			}
			if (method.ReturnType == typeof(void))
			{
				return (Action)Delegate.CreateDelegate(typeof(Action), target, method);
			}
			if (typeof(IEnumerator).IsAssignableFrom(method.ReturnType) && target is MonoBehaviour mb)
			{
				return () =>
				{
					IEnumerator routine = (IEnumerator)Invoke(target, method, null);
					if (routine != null)
					{
						mb.StartCoroutine(routine);
					}
				};
			}
			return () => Invoke(target, method, null);
		}

		// Calls a method through reflection; an exception thrown inside comes out unwrapped.
		public static object Invoke(object target, MethodInfo method, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// Runs a message, printing (not throwing) whatever exception it raises.
		public static void Call(Action action)
		{
			if (action == null)
			{
				return;
			}
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogExceptionLine(e);
			}
		}

		public static void Call(object target, MethodInfo method)
		{
			if (method == null)
			{
				return;
			}
			try
			{
				object result = Invoke(target, method, null);
				if (result is IEnumerator routine && target is MonoBehaviour mb)
				{
					mb.StartCoroutine(routine);
				}
			}
			catch (Exception e)
			{
				Debug.LogExceptionLine(e);
			}
		}

		// SendMessage on one object: every MonoBehaviour (enabled or not) with a method of that name.
		public static bool SendToObject(GameObject go, string methodName, object value)
		{
			bool received = false;
			Component[] snapshot = go.components.ToArray();
			foreach (Component c in snapshot)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (ReferenceEquals(mb, null) || mb.isDestroyed)
				{
					continue;
				}
				Type type = mb.GetType();
				MethodInfo m = null;
				object[] args = null;
				if (value != null)
				{
					m = Find(type, methodName, 1);
					if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
					{
						args = new object[] { value };
					}
					else
					{
						m = Find(type, methodName, 0);
					}
				}
				else
				{
					m = Find(type, methodName, 0);
					if (m == null)
					{
						m = Find(type, methodName, 1);
						if (m != null)
						{
							Type p = m.GetParameters()[0].ParameterType;
							if (p.IsValueType && Nullable.GetUnderlyingType(p) == null)
							{
								m = null;
							}
							else
							{
								args = new object[] { null };
							}
						}
					}
				}
				if (m == null)
				{
					continue;
				}
				received = true;
				try
				{
					object result = Invoke(mb, m, args);
					if (result is IEnumerator routine)
					{
						mb.StartCoroutine(routine);
					}
				}
				catch (Exception e)
				{
					Debug.LogExceptionLine(e);
				}
			}
			return received;
		}
	}
}
