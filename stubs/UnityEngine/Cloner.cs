// Stand-in for the Unity engine: Object.Instantiate's copying of serialized fields (also the field rules JsonUtility uses).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const int MaxDepth = 10;
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<Type, FieldInfo[]> plans = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> serializableTypes = new Dictionary<Type, bool>();

		public static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null) || original.isDestroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject;
			if (ReferenceEquals(source, null) && original is Component comp)
			{
				source = comp.owner;
			}
			if (!ReferenceEquals(source, null))
			{
				return CloneGameObject(original, source);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Object copy = (Object)NewInstance(original.GetType());
			map[original] = copy;
			CopyFields(original, copy, map, 0);
			copy.name = original.name + "(Clone)";
			if (copy is ScriptableObject so)
			{
				so.EngineCreated();
			}
			return copy;
		}

		static Object CloneGameObject(Object original, GameObject source)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CloneTree(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (Component src in pairs)
			{
				CopyFields(src, map[src], map, 0);
			}
			root.transform.position = source.transform.position;
			EngineHost.UpdateActiveState(root, true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, GameObject parentClone, Dictionary<object, object> map, List<Component> pairs)
		{
			Transform st = src.transform;
			GameObject go = new GameObject(src.name, true, st.GetType());
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelfFlag = src.activeSelfFlag;
			Transform t = go.transform;
			// Only the local position, the local scale and a RectTransform's sizeDelta are copied
			// to the clone's transform here, while Unity's Instantiate copies the whole transform
			// state, rotation and RectTransform anchors and pivot included.
			t.localPositionValue = st.localPositionValue;
			t.localScaleValue = st.localScaleValue;
			if (st is RectTransform srt)
			{
				((RectTransform)t).sizeDeltaValue = srt.sizeDeltaValue;
			}
			map[src] = go;
			map[st] = t;
			if (!ReferenceEquals(parentClone, null))
			{
				t.AttachQuiet(parentClone.transform);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.isDestroyed)
				{
					continue;
				}
				Component copy = (Component)NewInstance(c.GetType());
				go.AttachComponent(copy);
				if (c is Behaviour b)
				{
					((Behaviour)copy).enabledFlag = b.enabledFlag;
				}
				map[c] = copy;
				pairs.Add(c);
			}
			foreach (Transform child in st.children)
			{
				if (!child.owner.isDestroyed)
				{
					CloneTree(child.owner, go, map, pairs);
				}
			}
			return go;
		}

		// A new instance with its constructor run (so field initializers apply).
		static object NewInstance(Type type)
		{
			try
			{
				return Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				return RuntimeHelpers.GetUninitializedObject(type);
			}
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				f.SetValue(dst, Convert(f.GetValue(src), f.FieldType, map, depth));
			}
		}

		static object Convert(object value, Type type, Dictionary<object, object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				object mapped;
				if (value != null && map.TryGetValue(value, out mapped))
				{
					return mapped;
				}
				return value;
			}
			if (type == typeof(string))
			{
				return value ?? "";
			}
			// Structs are copied whole here, so private fields without [SerializeField] carry
			// over, while Unity's serializer copies only a struct's serialized fields and leaves
			// the rest at their defaults.
			if (type.IsValueType)
			{
				return value;
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				Array source = value as Array;
				int n = source == null ? 0 : source.Length;
				Array array = Array.CreateInstance(element, n);
				for (int i = 0; i < n; i++)
				{
					array.SetValue(Convert(source.GetValue(i), element, map, depth), i);
				}
				return array;
			}
			if (IsList(type))
			{
				Type element = type.GetGenericArguments()[0];
				IList list = (IList)Activator.CreateInstance(type);
				IList source = value as IList;
				if (source != null)
				{
					foreach (object item in source)
					{
						list.Add(Convert(item, element, map, depth));
					}
				}
				return list;
			}
			// A [Serializable] class: copied by value, like the engine's serializer (null becomes a fresh instance).
			if (depth >= MaxDepth)
			{
				return null;
			}
			object copy = NewInstance(type);
			if (value != null)
			{
				CopyFields(value, copy, map, depth + 1);
			}
			return copy;
		}

		static bool IsList(Type type)
		{
			return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
		}

		// Serialized fields of a type: public or [SerializeField] instance fields, not [NonSerialized],
		// static, const or readonly, of a serializable type; the engine's own base classes add none.
		internal static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] fields;
			if (plans.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
			{
				chain.Add(t);
			}
			chain.Reverse();
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(Declared))
				{
					if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
					{
						continue;
					}
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
					{
						continue;
					}
					if (!IsSerializable(f.FieldType))
					{
						continue;
					}
					list.Add(f);
				}
			}
			fields = list.ToArray();
			plans[type] = fields;
			return fields;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(ValueType);
		}

		internal static bool IsSerializable(Type type)
		{
			bool result;
			if (serializableTypes.TryGetValue(type, out result))
			{
				return result;
			}
			serializableTypes[type] = false;
			result = Decide(type);
			serializableTypes[type] = result;
			return result;
		}

		static bool Decide(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
			{
				return type != typeof(IntPtr) && type != typeof(UIntPtr);
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return true;
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				return type.GetArrayRank() == 1 && !element.IsArray && !IsList(element) && IsSerializable(element);
			}
			if (IsList(type))
			{
				Type element = type.GetGenericArguments()[0];
				return !element.IsArray && !IsList(element) && IsSerializable(element);
			}
			if (type.IsPointer || type.IsByRef || type.IsGenericTypeDefinition || type.IsAbstract || type.IsInterface)
			{
				return false;
			}
			if (type.IsValueType)
			{
				if (Nullable.GetUnderlyingType(type) != null)
				{
					return false;
				}
				return type.Assembly == typeof(Object).Assembly || type.IsDefined(typeof(SerializableAttribute), false);
			}
			if (typeof(Delegate).IsAssignableFrom(type))
			{
				return false;
			}
			string ns = type.Namespace ?? "";
			if (type.Assembly == typeof(object).Assembly || ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal))
			{
				return false;
			}
			return type.IsDefined(typeof(SerializableAttribute), false);
		}
	}
}
