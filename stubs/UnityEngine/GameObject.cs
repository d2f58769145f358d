// Stand-in for the Unity engine's GameObject: components, activation (self and in hierarchy), layer, tag, name, messages and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized]
		internal readonly List<Component> components = new List<Component>();
		[NonSerialized]
		internal bool activeCache;
		[NonSerialized]
		internal bool isPrefab;
		internal bool _activeSelf = true;
		private Transform _transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			Engine.objects.Add(this);
			activeCache = activeInHierarchy;
		}

		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public bool activeInHierarchy
		{
			get
			{
				if (!_activeSelf || destroyed || isPrefab)
				{
					return false;
				}
				Transform p = _transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
			{
				return;
			}
			_activeSelf = value;
			Engine.UpdateActivation(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		#region Components

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type r in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (r != null && GetComponent(r) == null)
					{
						AddComponent(r);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy)
			{
				Engine.Wake(c);
			}
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (!c.destroyed && type.IsInstanceOfType(c))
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
				if (!c.destroyed && c.GetType().Name == type)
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
				if (!c.destroyed && c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Engine.Walk(this, go =>
			{
				if (includeInactive || go.activeInHierarchy)
				{
					list.AddRange(go.GetComponents<T>());
				}
			});
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			Engine.Walk(this, go => received |= Engine.SendMessage(go, methodName, value));
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		#endregion

		#region Find

		/// <summary>
		/// An active object by name, or by a path of names from a root.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go.name == name)
				{
					return go;
				}
				if (name.Contains("/") && go.transform.parent == null)
				{
					Transform t = go.transform.Find(name.Substring(name.IndexOf('/') + 1));
					if (name.StartsWith(go.name + "/") && t != null && t.gameObject.activeInHierarchy)
					{
						return t.gameObject;
					}
				}
			}
			return null;
		}

		#endregion
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}
}
