using System.Collections.Generic;
using UnityEngine;

namespace Pants.Tests
{
	/// <summary>
	/// A GUI scene: a main camera where one unit is one pixel, origin bottom left, and a gesture manager.
	/// </summary>
	public abstract class GuiScene : Scene
	{
		/// <summary>
		/// Counts the messages it gets, by name.
		/// </summary>
		protected class MessageRecorder : MonoBehaviour
		{
			public readonly List<string> received = new List<string>();

			void ButtonTest() { received.Add("ButtonTest"); }
			void OnToggle(string s) { received.Add("OnToggle " + s); }
		}

		protected GuiScene()
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<PropGUICameraFix>();
			new GameObject("Gestures").AddComponent<PropGestureManager>();
		}

		/// <summary>
		/// A sprite view's atlas slots, each a blank 64 x 64 picture.
		/// </summary>
		protected static void Atlas(PropSprite sprite, params string[] names)
		{
			for (int i = 0; i < names.Length; i++)
			{
				sprite.SetAtlasNameAtIndex(names[i], i);
			}
		}
	}
}
