/*
 * Starts the framework's test scenes from the TestScenes table and runs typed commands through
 * Player.Run, checking what they print and how the scene is left. Run builds a scene and returns
 * only that run's output, apart from the Log that Scene captures. Tests that run several scenes
 * reset the player between runs so each scene starts alone.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	/// <summary>
	/// The starts of the framework's test scenes and the GUI testers, run as a user runs them.
	/// </summary>
	public class SceneTests : Scene
	{
		/// <summary>
		/// Builds the scene and runs the typed commands; what the run printed.
		/// </summary>
		private string Run(string scene, string commands)
		{
			// The table maps a scene name to a builder, which has to run before the commands so
			// there is something to tap.
			TestScenes.Scenes[scene]();
			StringWriter output = new StringWriter();
			// The printed output echoes each command as a line starting with "> ", which lets the
			// asserts fix the order of events.
			Player.Run(new StringReader(commands), output);
			return output.ToString();
		}

		[Fact]
		public void RadioButtonTapTogglesItAndTheListRaisesItsId()
		{
			TestScenes.Scenes["RadioBtnScrollListTest"]();
			Player.Frame();
			PropRadioButtonScrollList list = Object.FindObjectOfType<PropRadioButtonScrollList>();
			RadioButtonStateChangeArgs raised = null;
			list.RadioButtonToggle += (s, e) => raised = (RadioButtonStateChangeArgs)e;

			// Tapping the first button raises RadioButtonToggle with id 0, state Active and the
			// button's text, and records the state in ButtonStates.
			Player.Tap("buttonObj");

			Assert.Equal(0, raised.IDNum);
			Assert.Equal(ToggleButtonState.Active, raised.NewState);
			Assert.Equal("These are", raised.Text);
			Assert.Equal(ToggleButtonState.Active, list.ButtonStates[0]);

			// Buttons made from a prefab each get their own id, and a reset takes every button away.
			list.ButtonPrefab = list.ScrollList.ObjectContents[0];
			list.CreateListFromPrefab();
			Assert.Equal(3, list.ScrollList.ObjectContents[list.ButtonCount + 3].GetComponent<PropRadioButton>().IDNum);
			list.ResetScrollList();
			// Destroyed objects are removed at the end of a frame, so the empty Scroller is
			// checked after one.
			Player.Frame();
			Assert.Equal(0, list.ScrollList.Scroller.childCount);
		}

		[Fact]
		public void ToggleButtonLogsActiveThenInactive()
		{
			string output = Run("ToggleButtonTest", "tap ToggleButton(Clone)\nwait 0.3\ntap ToggleButton(Clone)\n");

			// "active" comes straight before the echoed wait, so the first tap logged at once.
			Assert.Contains("ToggleButton active" + System.Environment.NewLine + "> wait 0.3", output);
			Assert.EndsWith("ToggleButton inactive" + System.Environment.NewLine, output);
		}

		[Fact]
		public void ViewLaysOutFullScreenAndLogsItsButtons()
		{
			string output = Run("TestViewController", "tap Cube\ntap Button\n");

			// The view's frame is the full 640 by 960 screen, centred at (320, 480).
			Assert.Equal(new Bounds(new Vector3(320, 480, 0), new Vector3(640, 960, 0)), Object.FindObjectOfType<PropView>().Frame);
			Assert.Contains("OnViewDidLayout: 1", output);
			Assert.Contains("Cube Pressed As Button", output);
			Assert.Contains("Button Pressed", output);
		}

		[Fact]
		public void LinesMiddlePointFollowsTheDrag()
		{
			// The drag moves (400 - 320, 700 - 480) = (80, 220), which is where the spline's
			// middle point ends up.
			Run("LineController", "drag 320 480 400 700\n");

			LineController line = Object.FindObjectOfType<LineController>();
			Assert.Equal(new Vector3(80, 220, 0), line.splinePath.Positions[1]);
			Assert.Contains(new Vector3(0, 200, 0), line.lineRenderer.Positions);
		}

		[Fact]
		public void EachMeterShowsThirtyFrames()
		{
			foreach (string meter in new[] { "BitmapFrameRateMeter", "GUIFrameRateMeter", "UnityFrameRateMeter" })
			{
				string output = Run(meter, "wait 1\nshow\n");
				// A reset between meters so each one is the only meter shown; the 1 s wait lets
				// the meter count 30 frames.
				Player.Reset();

				Assert.Contains(meter + " (320, 880) \"30\"", output);
			}
		}

		[Fact]
		public void GuiTestersButtonsDoWhatTheirCodeSays()
		{
			// Analytics and message box scenes are run in turn with a reset between them, each
			// driven by clicks on labelled GUI buttons.
			string analytics = Run("PropAnalyticsGUITester", "click Start Analytics Session\nclick Log Event with Params\n");
			Player.Reset();
			string messageBox = Run("WP8NativeMessageBox", "click Message Box Message\nshow\n");

			Assert.Contains("Flurry: event EventWithParams {akey1: value1, bkey2: value2, ckey3: value3, dkey4: value4}", analytics);
			Assert.Contains("GUI Status: Button Pressed: Cancel", messageBox);
		}
	}
}
