// Stand-in for the Unity engine's UnityEngine.Object: names, a destroyed object equal to null, Instantiate, Destroy and the scene searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates UnityEngine.Object, where a destroyed object compares equal to null and Destroy
	/// waits for the frame's end.
	/// </summary>
	public class Object
	{
		[NonSerialized]
		internal bool destroyed;
		[NonSerialized]
		internal bool destroyPending;
		[NonSerialized]
		private string _name;
		[NonSerialized]
		private readonly int _instanceId = ++Engine.lastInstanceId;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public int GetInstanceID() { return _instanceId; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return _instanceId; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		#region Instantiate

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, new KeyValuePair<Vector3, Quaternion>(position, rotation));
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		#endregion

		#region Destroy

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj) && !obj.destroyPending)
			{
				obj.destroyPending = true;
				Engine.destroyQueue.Add(obj);
			}
		}

		public static void Destroy(Object obj, float t)
		{
			if (t <= 0)
			{
				Destroy(obj);
			}
			else if (!IsNull(obj))
			{
				Engine.delayedDestroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			}
		}

		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		/// <summary>
		/// The body is empty in this stub, unlike Unity, which keeps the object alive when a new
		/// scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}

		#endregion

		#region Find

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = Engine.FindComponents(type);
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				arr.SetValue(found[i], i);
			}
			return (Object[])arr;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			List<Object> found = Engine.FindComponents(type);
			return found.Count > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		#endregion
	}
}
