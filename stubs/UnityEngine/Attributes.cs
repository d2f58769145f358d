// Stand-in for the Unity engine's script attributes, Gizmos, WWW and the Java bridge (AndroidJavaClass, AndroidJavaObject).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent)
		{
			m_Type1 = requiredComponent2;
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2)
		{
			m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	public static class Gizmos
	{
		public static Color color;

		/// <summary>
		/// Draws nothing in this stub, and neither do the two methods below; Unity draws gizmos in
		/// the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}

	/// <summary>
	/// Web requests: this machine has no network for the game, so each one ends at once with an error.
	/// </summary>
	public class WWW
	{
		public WWW(string url)
		{
			this.url = url;
		}

		public string url { get; private set; }
		public bool isDone { get { return true; } }
		public string error { get { return "No network in the stand-in: " + url; } }
		public string text { get { return ""; } }
	}

	/// <summary>
	/// The Java bridge: each call on a plug-in class prints the call it would make.
	/// </summary>
	public class AndroidJavaObject : IDisposable
	{
		protected readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Debug.Log(className + "." + methodName + "(" + string.Join(", ", Array.ConvertAll(args, a => "\"" + a + "\"")) + ")");
		}

		/// <summary>
		/// Returns default(T) whatever the method, where Unity returns the Java method's result.
		/// </summary>
		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return default(T);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(className);
			}
			Call(methodName, args);
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

		/// <summary>
		/// Does nothing here; Unity frees the reference to the Java object.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
