// Stand-in for the game engine (UnityEngine): Instantiate, which copies a hierarchy the way the
// engine's serialisation does. Each component is made anew (field initialisers run); its public
// and [SerializeField] fields are copied; lists, arrays and [Serializable] classes are copied anew;
// references into the copied hierarchy point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly object Skip = new object();
		private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Any other object is copied shallowly here, so its lists and arrays stay shared
				// with the original and its name gets no (Clone) suffix; Unity makes a new object
				// from its serialised data and names it with (Clone).
				return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			}

			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyObjects(source.transform, map);
			root.name = source.name + "(Clone)";
			root.transform.m_LocalPosition = position ?? source.transform.position;
			root.transform.m_LocalRotation = rotation ?? source.transform.rotation;
			foreach (var entry in map)
			{
				if (entry.Key is Component from && !(from is Transform))
				{
					CopyFields(from, entry.Value, map, 0);
				}
			}

			List<Component> made = new List<Component>();
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			{
				Engine.sceneObjects.Add(t.gameObject);
				foreach (Component c in t.gameObject.m_Components)
				{
					Engine.Register(c);
					made.Add(c);
				}
			}
			foreach (Component c in made)
			{
				Engine.AwakeIfReady(c);
			}
			return original is Component ? map[original] as Object : root;
		}

		private static GameObject CopyObjects(Transform from, Dictionary<Object, Object> map)
		{
			GameObject src = from.gameObject;
			GameObject go = new GameObject(src.name, false);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			Transform t = go.transform;
			t.m_LocalPosition = from.m_LocalPosition;
			t.m_LocalRotation = from.m_LocalRotation;
			t.m_LocalScale = from.m_LocalScale;
			map[src] = go;
			map[from] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_GameObject = go;
				go.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in from.m_Children)
			{
				Transform childCopy = CopyObjects(child, map).transform;
				childCopy.m_Parent = t;
				t.m_Children.Add(childCopy);
			}
			return go;
		}

		/// <summary>
		/// The fields the engine serialises: public or [SerializeField], not static, not readonly,
		/// not [NonSerialized], on the type and its bases.
		/// </summary>
		private static FieldInfo[] SerializedFields(Type type)
		{
			if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsNotSerialized)
						{
							continue;
						}
						if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						{
							list.Add(f);
						}
					}
				}
				fields = list.ToArray();
				s_Fields[type] = fields;
			}
			return fields;
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in SerializedFields(from.GetType()))
			{
				object value = CopyValue(f.FieldType, f.GetValue(from), map, depth);
				if (value != Skip)
				{
					f.SetValue(to, value);
				}
			}
		}

		private static bool IsSerializable(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| (type.IsValueType && type.Namespace == "UnityEngine") || type.IsDefined(typeof(SerializableAttribute), false);
		}

		private static object CopyValue(Type type, object value, Dictionary<Object, Object> map, int depth)
		{
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (value != null && map.TryGetValue((Object)value, out Object mapped))
				{
					return mapped;
				}
				return value;
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				if (type.GetArrayRank() != 1 || !IsSerializable(element))
				{
					return Skip;
				}
				if (value == null)
				{
					return null;
				}
				Array array = (Array)value;
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CopyValue(element, array.GetValue(i), map, depth), i);
				}
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				if (!IsSerializable(element))
				{
					return Skip;
				}
				if (value == null)
				{
					return null;
				}
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
				{
					copy.Add(CopyValue(element, item, map, depth));
				}
				return copy;
			}
			if (!IsSerializable(type))
			{
				return Skip;
			}
			// A null [Serializable] class field stays null in the copy here; Unity's serialiser
			// keeps no null for such fields, so there the copy holds a new default instance.
			if (type.IsValueType || type == typeof(string) || value == null)
			{
				return value;
			}
			if (depth > 7)
			{
				return null;
			}
			object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(value, instance, map, depth + 1);
			return instance;
		}
	}
}
