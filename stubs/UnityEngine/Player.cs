// Stand-in for the Unity player (the host's loop, the device screen and touch input): Step runs frames, Reset clears the
// engine between tests, Run reads the player's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>
		/// Answers the open native alert with a button (set by the alert's stand-in while it is open).
		/// </summary>
		internal static Action<string> alertAnswer;

		/// <summary>
		/// Clears the plug-in stand-ins' state.
		/// </summary>
		internal static Action resetPlugins;

		/// <summary>
		/// Where the log and the commands' answers go (standard output when null).
		/// </summary>
		public static TextWriter Output
		{
			get { return Debug.output; }
			set { Debug.output = value; }
		}

		public static void Frame()
		{
			Engine.Frame();
		}

		public static void Step(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.FrameSeconds));
			for (int i = 0; i < frames && !Application.quitRequested; i++)
			{
				Engine.Frame();
			}
		}

		/// <summary>
		/// Destroys every object and clears the engine's statics; PlayerPrefs and the services' files then live in dataPath.
		/// </summary>
		public static void Reset(string dataPath = null)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			Physics2D.Reset();
			GUI.pendingClick = null;
			GUI.drawn.Clear();
			TouchScreenKeyboard.open = null;
			Application.quitRequested = false;
			alertAnswer = null;
			if (resetPlugins != null)
			{
				resetPlugins();
			}
			if (dataPath != null)
			{
				Application.persistentDataPath = dataPath;
			}
		}

		#region Input

		public static void Tap(float x, float y)
		{
			Input.SetFinger(TouchPhase.Began, new Vector2(x, y));
			Engine.Frame();
			Input.SetFinger(TouchPhase.Ended, new Vector2(x, y));
			Engine.Frame();
		}

		/// <summary>
		/// Taps the screen point of the centre of the active object's collider; false when there is none.
		/// </summary>
		public static bool Tap(string name)
		{
			Vector3? p = ScreenPointOf(name);
			if (p.HasValue)
			{
				Tap(p.Value.x, p.Value.y);
			}
			return p.HasValue;
		}

		public static void Drag(float x1, float y1, float x2, float y2, float seconds = 0.5f)
		{
			Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2);
			Input.SetFinger(TouchPhase.Began, from);
			Engine.Frame();
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.FrameSeconds));
			for (int i = 1; i <= frames; i++)
			{
				Input.SetFinger(TouchPhase.Moved, Vector2.Lerp(from, to, (float)i / frames));
				Engine.Frame();
			}
			Input.SetFinger(TouchPhase.Ended, to);
			Engine.Frame();
		}

		public static void Key(KeyCode key)
		{
			Input.PressKey(key, true);
			Engine.Frame();
			Input.PressKey(key, false);
			Engine.Frame();
		}

		public static void Focus(bool focused)
		{
			Engine.Broadcast("OnApplicationPause", !focused);
			Engine.Frame();
		}

		public static bool Type(string text)
		{
			bool open = TouchScreenKeyboard.Finish(text);
			Engine.Frame();
			return open;
		}

		public static void Click(string label)
		{
			GUI.pendingClick = label;
			Engine.Frame();
		}

		public static bool Answer(string button)
		{
			Action<string> answer = alertAnswer;
			alertAnswer = null;
			if (answer != null)
			{
				answer(button);
			}
			Engine.Frame();
			return answer != null;
		}

		private static Vector3? ScreenPointOf(string name)
		{
			Camera cam = Camera.main;
			foreach (GameObject go in Engine.SceneObjects())
			{
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (go.name == name && go.activeInHierarchy && box != null && box.enabled && cam != null)
				{
					return cam.WorldToScreenPoint(box.bounds.center);
				}
			}
			return null;
		}

		#endregion

		#region Typed commands

		/// <summary>
		/// Reads typed commands, one a line, until quit, the end of the input, or the game quits; then saves PlayerPrefs.
		/// </summary>
		public static void Run(TextReader input, TextWriter output)
		{
			Debug.output = output;
			Engine.Frame();
			string line;
			while (!Application.quitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}
				output.WriteLine("> " + line);
				if (!Execute(line, output))
				{
					break;
				}
				output.Flush();
			}
			// As the engine does on quit: PlayerPrefs are written to disk when the program ends.
			PlayerPrefs.Save();
			output.Flush();
		}

		private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		private static bool Execute(string line, TextWriter output)
		{
			string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(w[0].Length).Trim();
			try
			{
				switch (w[0])
				{
					case "wait":
						Step(F(w[1]));
						break;
					case "tap":
						if (w.Length == 3 && char.IsDigit(w[1][0]) && char.IsDigit(w[2][0]))
						{
							Tap(F(w[1]), F(w[2]));
						}
						else if (!Tap(rest))
						{
							output.WriteLine("No active object with a collider named " + rest);
						}
						break;
					case "drag":
						Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), w.Length > 5 ? F(w[5]) : 0.5f);
						break;
					case "back":
						Key(KeyCode.Escape);
						break;
					case "menu":
						Key(KeyCode.Menu);
						break;
					case "focus":
						Focus(w[1] == "in");
						break;
					case "type":
						if (!Type(rest))
						{
							output.WriteLine("No keyboard is open");
						}
						break;
					case "click":
						Click(rest);
						break;
					case "answer":
						if (!Answer(rest))
						{
							output.WriteLine("No alert is open");
						}
						break;
					case "show":
						output.Write(Show());
						break;
					case "quit":
						return false;
					default:
						output.WriteLine("Commands: wait S, tap X Y, tap NAME, drag X1 Y1 X2 Y2 [S], back, menu, focus out|in, type TEXT, click LABEL, answer BUTTON, show, quit");
						break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
				output.WriteLine("Can't read: " + line);
			}
			return true;
		}

		/// <summary>
		/// The active objects: hierarchy path, screen position, and the text or sprite each displays; then the GUI.
		/// </summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			Camera cam = Camera.main;
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.transform.parent == null)
				{
					Show(go, "", cam, sb);
				}
			}
			foreach (string control in GUI.drawn)
			{
				sb.AppendLine("GUI " + control);
			}
			return sb.ToString();
		}

		private static void Show(GameObject go, string path, Camera cam, StringBuilder sb)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			path += (path.Length > 0 ? "/" : "") + go.name;
			sb.Append(path);
			if (cam != null)
			{
				Vector3 p = cam.WorldToScreenPoint(go.transform.position);
				sb.AppendFormat(CultureInfo.InvariantCulture, " ({0:0}, {1:0})", p.x, p.y);
			}
			foreach (string shown in Shown(go))
			{
				sb.Append(" " + shown);
			}
			sb.AppendLine();
			foreach (Transform child in go.transform)
			{
				Show(child.gameObject, path, cam, sb);
			}
		}

		private static IEnumerable<string> Shown(GameObject go)
		{
			foreach (Component c in go.components)
			{
				if (c is TextMesh)
				{
					yield return "\"" + ((TextMesh)c).text + "\"";
				}
				else if (c is GUIText && ((GUIText)c).enabled)
				{
					yield return "\"" + ((GUIText)c).text + "\"";
				}
				else if (c is LineRenderer)
				{
					yield return "line" + string.Concat(Array.ConvertAll(((LineRenderer)c).Positions, p => string.Format(CultureInfo.InvariantCulture, " ({0:0}, {1:0})", p.x, p.y)));
				}
				else if (c is SpriteRenderer && ((SpriteRenderer)c).enabled && ((SpriteRenderer)c).sprite != null)
				{
					// The tint, where it isn't white: a garment's colour decides its outfit.
					Color tint = ((SpriteRenderer)c).color;
					yield return "[" + ((SpriteRenderer)c).sprite.name + "]" + (tint.r == 1 && tint.g == 1 && tint.b == 1 ? ""
						: string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", tint.r, tint.g, tint.b));
				}
				else if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
				{
					// A script's text, or the picture that its atlas names and index pick.
					System.Reflection.PropertyInfo text = c.GetType().GetProperty("Text", typeof(string));
					System.Reflection.PropertyInfo names = c.GetType().GetProperty("AtlasNames", typeof(List<string>));
					System.Reflection.PropertyInfo index = c.GetType().GetProperty("Index", typeof(int));
					if (text != null)
					{
						yield return "\"" + text.GetValue(c, null) + "\"";
					}
					else if (names != null && index != null)
					{
						List<string> atlas = (List<string>)names.GetValue(c, null);
						int i = (int)index.GetValue(c, null);
						yield return "[" + (i >= 0 && i < atlas.Count ? atlas[i] : "") + "]";
					}
				}
			}
		}

		#endregion
	}
}
