// Stand-in for the Unity engine's player loop: the scene's objects, messages found by reflection and sent as Unity sends
// them, activation, destruction at the end of the frame, and one frame of Start, Update, coroutines, Invoke, triggers,
// LateUpdate and OnGUI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string methodName;
			public float time;
			public float repeatRate;
		}

		internal static int lastInstanceId;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<KeyValuePair<float, Object>> delayedDestroys = new List<KeyValuePair<float, Object>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		/// <summary>
		/// What the native side answers on the next frame (the plug-in stand-ins' callbacks).
		/// </summary>
		internal static readonly List<Action> nextFrame = new List<Action>();
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		#region Scene

		internal static List<GameObject> SceneObjects()
		{
			return objects.FindAll(go => !go.destroyed && !go.transform.root.gameObject.isPrefab);
		}

		internal static void Walk(GameObject go, Action<GameObject> action)
		{
			action(go);
			foreach (Transform child in go.transform)
			{
				Walk(child.gameObject, action);
			}
		}

		internal static List<Object> FindComponents(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled))
					{
						found.Add(c);
					}
				}
			}
			return found;
		}

		/// <summary>
		/// Sends Awake, OnEnable and OnDisable to the objects under go whose activity in the hierarchy changed.
		/// </summary>
		internal static void UpdateActivation(GameObject go)
		{
			bool now = go.activeInHierarchy;
			if (now != go.activeCache)
			{
				go.activeCache = now;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed)
					{
						continue;
					}
					if (now)
					{
						Wake(c);
					}
					else if (c is MonoBehaviour)
					{
						SetEnabled((MonoBehaviour)c, false);
						Coroutines.Stop((MonoBehaviour)c, r => true);
					}
				}
			}
			foreach (Transform child in go.transform)
			{
				UpdateActivation(child.gameObject);
			}
		}

		/// <summary>
		/// Awake, then OnEnable when enabled, for a component on an active object.
		/// </summary>
		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			SetEnabled(mb, mb.enabled && mb.gameObject.activeInHierarchy);
		}

		/// <summary>
		/// OnEnable or OnDisable when the behaviour's state changes, never twice in a row.
		/// </summary>
		internal static void SetEnabled(MonoBehaviour mb, bool enabled)
		{
			if (mb == null || !mb.awoken || mb.destroyed || mb.onEnableSent == enabled)
			{
				return;
			}
			mb.onEnableSent = enabled;
			Call(mb, enabled ? "OnEnable" : "OnDisable");
		}

		#endregion

		#region Messages

		private static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
						{
							list.Add(m);
						}
					}
				}
				found = list.ToArray();
				methodCache[key] = found;
			}
			return found;
		}

		private static MethodInfo Find(Type type, string name, object value, bool hasValue)
		{
			MethodInfo noArgs = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
				{
					noArgs = noArgs ?? m;
				}
				else if (!hasValue || value == null || ps[0].ParameterType.IsInstanceOfType(value))
				{
					if (hasValue)
					{
						return m;
					}
				}
			}
			return noArgs;
		}

		internal static bool Has(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

		/// <summary>
		/// Calls a message without an argument; an IEnumerator result runs as a coroutine, as Start may.
		/// </summary>
		internal static void Call(MonoBehaviour mb, string name)
		{
			object result = CallForResult(mb, name, null, false);
			if (result is IEnumerator)
			{
				Coroutines.Start(mb, (IEnumerator)result, name);
			}
		}

		internal static object CallForResult(Component c, string name, object value) { return CallForResult(c, name, value, value != null); }

		internal static object CallForResult(Component c, string name, object value, bool hasValue)
		{
			MethodInfo m = Find(c.GetType(), name, value, hasValue);
			if (m == null)
			{
				m = Find(c.GetType(), name, value, true);
				if (m == null)
				{
					return null;
				}
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>
		/// Calls the method on every MonoBehaviour of an active object; true when one had it.
		/// </summary>
		internal static bool SendMessage(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy)
			{
				return false;
			}
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed && Find(c.GetType(), name, value, true) != null)
				{
					received = true;
					object result = CallForResult(c, name, value, true);
					if (result is IEnumerator)
					{
						Coroutines.Start((MonoBehaviour)c, (IEnumerator)result, name);
					}
				}
			}
			return received;
		}

		private static List<MonoBehaviour> Behaviours(string message)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.enabled && (message == null || Has(mb, message)))
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		internal static void Broadcast(string message, object value)
		{
			foreach (MonoBehaviour mb in Behaviours(message))
			{
				if (!mb.destroyed && mb.isActiveAndEnabled)
				{
					CallForResult(mb, message, value, true);
				}
			}
		}

		#endregion

		#region Destroy

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform)
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component comp in go.components.ToArray())
				{
					Teardown(comp);
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
					go.transform.parentTransform = null;
				}
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (c != null && !(c is Transform))
			{
				Teardown(c);
				c.gameObject.components.Remove(c);
			}
			else if (c == null)
			{
				obj.destroyed = true;
			}
		}

		private static void Teardown(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken)
			{
				SetEnabled(mb, false);
				Call(mb, "OnDestroy");
				Coroutines.Stop(mb, r => true);
				invokes.RemoveAll(i => i.owner == mb);
			}
			c.destroyed = true;
		}

		#endregion

		#region Frame

		/// <summary>
		/// One frame of the player loop.
		/// </summary>
		internal static void Frame()
		{
			Time.Advance();
			Action[] answers = nextFrame.ToArray();
			nextFrame.Clear();
			foreach (Action answer in answers)
			{
				try
				{
					answer();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in Behaviours(null))
				{
					if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
					{
						mb.started = true;
						any = true;
						Call(mb, "Start");
					}
				}
			}
			Physics2D.Step();
			foreach (MonoBehaviour mb in Behaviours("Update"))
			{
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
				{
					Call(mb, "Update");
				}
			}
			RunInvokes();
			Coroutines.Resume(false);
			foreach (MonoBehaviour mb in Behaviours("LateUpdate"))
			{
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
				{
					Call(mb, "LateUpdate");
				}
			}
			GUI.BeginFrame();
			// OnGUI runs once per frame here, where Unity calls it several times a frame, once per
			// GUI event.
			foreach (MonoBehaviour mb in Behaviours("OnGUI"))
			{
				if (mb.isActiveAndEnabled && !mb.destroyed)
				{
					Call(mb, "OnGUI");
				}
			}
			GUI.EndFrame();
			Coroutines.Resume(true);
			EndOfFrame();
			Input.EndFrame();
		}

		private static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.time > Time.time + 1e-4f || !invokes.Contains(i))
				{
					continue;
				}
				if (i.repeatRate > 0)
				{
					i.time += i.repeatRate;
				}
				else
				{
					invokes.Remove(i);
				}
				if (!Object.IsNull(i.owner) && i.owner.gameObject.activeInHierarchy)
				{
					CallForResult(i.owner, i.methodName, null, false);
				}
			}
		}

		private static void EndOfFrame()
		{
			foreach (KeyValuePair<float, Object> d in delayedDestroys.ToArray())
			{
				if (d.Key <= Time.time + 1e-4f)
				{
					delayedDestroys.Remove(d);
					Object.Destroy(d.Value);
				}
			}
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue)
				{
					DestroyNow(o);
				}
			}
		}

		/// <summary>
		/// Destroys every object and clears the engine's state.
		/// </summary>
		internal static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parent == null)
				{
					try
					{
						DestroyNow(go);
					}
					catch (Exception)
					{
						go.destroyed = true;
					}
				}
			}
			objects.Clear();
			destroyQueue.Clear();
			delayedDestroys.Clear();
			invokes.Clear();
			nextFrame.Clear();
			Coroutines.Clear();
		}

		#endregion
	}
}
