// Stand-in for the Unity engine's Time, Screen, Application, Debug, PlayerPrefs and Resources on this machine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// The player runs 30 frames a second.
		/// </summary>
		public const float FrameSeconds = 1f / 30f;

		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// Returns game time in this stub, unlike Unity, where this counts real seconds that keep
		/// running whatever timeScale is.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; private set; }
		public static float timeScale = 1;

		internal static void Advance()
		{
			// Each frame adds a fixed 1/30 s and ignores timeScale, unlike Unity, where deltaTime
			// is measured from the real frame and scaled by timeScale.
			deltaTime = FrameSeconds;
			time += deltaTime;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = 0;
			time = 0;
			frameCount = 0;
			timeScale = 1;
		}
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation,
		Landscape = LandscapeLeft,
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 640 by 960 screen at 320 dpi in this stub, unlike Unity, which reports the
		/// device's own screen.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static float dpi { get { return 320; } }
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer,
		WP8Player,
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public static class Application
	{
		private static string _persistentDataPath;

		/// <summary>
		/// The game's shipping platform.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate = 30;
		/// <summary>
		/// Not reachable while PANTS_OFFLINE is set, as on a device with no network.
		/// </summary>
		public static NetworkReachability internetReachability
		{
			get
			{
				return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PANTS_OFFLINE"))
					? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			}
		}
		public static string dataPath { get { return AppContext.BaseDirectory; } }

		/// <summary>
		/// Where PlayerPrefs and the service stand-ins keep their files: PANTS_DATA, or the user's local data folder.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					_persistentDataPath = Environment.GetEnvironmentVariable("PANTS_DATA");
					if (string.IsNullOrEmpty(_persistentDataPath))
					{
						_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Pants");
					}
				}
				Directory.CreateDirectory(_persistentDataPath);
				return _persistentDataPath;
			}
			internal set { _persistentDataPath = value; }
		}

		internal static bool quitRequested;

		/// <summary>
		/// Only logs the address in this stub, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		/// <summary>
		/// Only logs and sets quitRequested in this stub, unlike Unity, which shuts down a built
		/// player.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			quitRequested = true;
		}
	}

	public static class Debug
	{
		/// <summary>
		/// Where the log goes: the player's writer, or standard output.
		/// </summary>
		internal static TextWriter output;

		private static void Write(string prefix, object message)
		{
			(output ?? Console.Out).WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception e) { Write("Exception: ", e); }

		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> _prefs;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		/// <summary>
		/// Read back from the file that the last Save wrote.
		/// </summary>
		private static Dictionary<string, object> Prefs
		{
			get
			{
				if (_prefs == null)
				{
					_prefs = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] p = line.Split(new char[] { '\t' }, 3);
							if (p.Length == 3)
							{
								_prefs[p[0]] = p[1] == "i" ? (object)int.Parse(p[2], CultureInfo.InvariantCulture)
									: p[1] == "f" ? (object)float.Parse(p[2], CultureInfo.InvariantCulture) : Uri.UnescapeDataString(p[2]);
							}
						}
					}
				}
				return _prefs;
			}
		}

		private static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value; }
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in Prefs)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string value = p.Value is string ? Uri.EscapeDataString((string)p.Value) : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
				lines.Add(p.Key + "\t" + type + "\t" + value);
			}
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Reset()
		{
			_prefs = null;
		}
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object[]> registered = new Dictionary<string, Object[]>();

		/// <summary>
		/// What the start registers in place of the project's Resources folder (a prefab, or the sprites of a texture).
		/// </summary>
		public static void Register(string path, params Object[] assets)
		{
			registered[path] = assets;
		}

		/// <summary>
		/// A prefab built in code: an object outside the scene, which Instantiate brings in.
		/// </summary>
		public static GameObject Prefab(string path)
		{
			GameObject go = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			go.isPrefab = true;
			go.activeCache = false;
			Register(path, go);
			return go;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			Object[] assets;
			if (registered.TryGetValue(path, out assets))
			{
				foreach (Object a in assets)
				{
					if (type.IsInstanceOfType(a))
					{
						return a;
					}
				}
			}
			// A path that was never registered gives a blank sprite, texture or clip here, unlike
			// Unity, which returns null for an asset it cannot find.
			return Placeholder(path, type);
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object { return (T[])LoadAll(path, typeof(T)); }

		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> found = new List<Object>();
			Object[] assets;
			if (registered.TryGetValue(path, out assets))
			{
				found.AddRange(Array.FindAll(assets, type.IsInstanceOfType));
			}
			Array arr = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				arr.SetValue(found[i], i);
			}
			return (Object[])arr;
		}

		/// <summary>
		/// Missing art: a blank sprite, texture or clip of that name; null for anything else.
		/// </summary>
		private static Object Placeholder(string path, Type type)
		{
			string n = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Sprite))
			{
				return Sprite.Blank(n);
			}
			if (type == typeof(Texture) || type == typeof(Texture2D))
			{
				return new Texture2D(64, 64) { name = n };
			}
			if (type == typeof(AudioClip))
			{
				return new AudioClip { name = n };
			}
			return null;
		}

		internal static void Reset()
		{
			registered.Clear();
		}
	}
}
