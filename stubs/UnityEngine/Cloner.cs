// Stand-in for the Unity engine's Instantiate: clones an object hierarchy with its components' serialized field values,
// pointing references inside the clone at the cloned objects, then wakes the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, KeyValuePair<Vector3, Quaternion>? place)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				// An object that is neither a GameObject nor a component gets a shallow
				// MemberwiseClone here, so its arrays, lists and other references are shared with
				// the original; Unity copies such an object through serialization.
				return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = Create(source, null, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				CopyFields(p.Key, p.Value, map);
			}
			if (place.HasValue)
			{
				root.transform.position = place.Value.Key;
				root.transform.rotation = place.Value.Value;
			}
			root.isPrefab = false;
			root.activeCache = false;
			Engine.UpdateActivation(root);
			return (Object)map[original];
		}

		/// <summary>
		/// The objects and components of the clone, kept out of the scene until all their values are in.
		/// </summary>
		private static GameObject Create(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.isPrefab = parent == null;
			go.activeCache = false;
			go._activeSelf = src._activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in src.components)
			{
				if (c.destroyed)
				{
					continue;
				}
				Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
				if (!(c is Transform))
				{
					copy.gameObject = go;
					go.components.Add(copy);
				}
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in src.transform)
			{
				Create(child.gameObject, go.transform, map, pairs);
			}
			return go;
		}

		/// <summary>
		/// What the engine serializes: every field of its own types; public or [SerializeField] fields of scripts; never
		/// [NonSerialized] fields or delegates.
		/// </summary>
		private static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly && !engineType)
					{
						continue;
					}
					if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
					{
						continue;
					}
					object value;
					if (CloneValue(f.GetValue(src), map, engineType, out value))
					{
						f.SetValue(dst, value);
					}
				}
			}
		}

		private static bool CloneValue(object v, Dictionary<object, object> map, bool engineType, out object result)
		{
			result = v;
			// A null field stays null here, even one of a [Serializable] class type, where Unity's
			// serializer gives such a field a new instance.
			if (v == null || v is string || v.GetType().IsValueType)
			{
				return true;
			}
			object mapped;
			if (v is Object)
			{
				if (map.TryGetValue(v, out mapped))
				{
					result = mapped;
				}
				return true;
			}
			Type type = v.GetType();
			if (v is Array)
			{
				Array a = (Array)v, copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					CloneValue(a.GetValue(i), map, engineType, out e);
					copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
				{
					object e;
					CloneValue(item, map, engineType, out e);
					copy.Add(e);
				}
				result = copy;
				return true;
			}
			if (type.IsSerializable && !(v is IEnumerable) && !(v is Delegate))
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(v, copy, map);
				result = copy;
				return true;
			}
			return false;
		}
	}
}
