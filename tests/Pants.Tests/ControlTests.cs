/*
 * Drives GUI controls through the test player and checks what a tap or a layout pass leaves
 * behind: the messages a trigger sends, the sprite a control shows, a toggle's state and events,
 * where a position layout puts a view, and how a label's text mesh is bounded. Each control test
 * builds its object, gives its sprite an atlas through Atlas, builds the mesh, and runs one
 * Player.Frame before it taps. The trigger-based tests point the trigger at a MessageRecorder and
 * compare its received list, so the count and text of each message are checked, not just that one
 * arrived.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	public class ControlTests : GuiScene
	{
		[Fact]
		public void ButtonTapSendsTheTriggerMessageOnce()
		{
			MessageRecorder target = new GameObject("Target").AddComponent<MessageRecorder>();
			GameObject go = new GameObject("Button");
			go.transform.position = new Vector3(100, 100, 0);
			PropButtonSpriteView button = go.AddComponent<PropButtonSpriteView>();
			Atlas(button.Sprite, "btn", "btn", "btn_pressed");
			button.MeshGenerator.GenerateMesh();
			button.Trigger.ScriptToCall = target.gameObject;
			button.Trigger.MethodToRun = "ButtonTest";
			Player.Frame();

			Assert.True(Player.Tap("Button"));
			// This tap at (300, 300) is away from the button at (100, 100), so it must add nothing
			// and the recorder should still hold a single ButtonTest.
			Player.Tap(300, 300);

			Assert.Equal(new[] { "ButtonTest" }, target.received);
		}

		[Fact]
		public void PressShowsTheActiveSpriteAndReleaseTheNormalOne()
		{
			GameObject go = new GameObject("Button");
			go.transform.position = new Vector3(100, 100, 0);
			PropControlSpriteView view = go.AddComponent<PropControlSpriteView>();
			Atlas(view.Sprite, "normal", "over", "active");
			view.MeshGenerator.GenerateMesh();
			List<int> shown = new List<int>();
			view.spriteIndexChanged = v => shown.Add(v.Sprite.Index);
			Player.Frame();

			Player.Tap(100, 100);

			// One tap is a press and then a release, so the view shows its active sprite and then
			// its normal one. The over sprite never appears in the list. The enum values are
			// compared as sprite indices.
			Assert.Equal(new[] { (int)PropControlState.Active, (int)PropControlState.Normal }, shown);
		}

		[Fact]
		public void ToggleButtonTogglesAndSendsItsMessageOnce()
		{
			MessageRecorder target = new GameObject("Target").AddComponent<MessageRecorder>();
			GameObject go = new GameObject("Toggle");
			go.transform.position = new Vector3(100, 100, 0);
			PropToggleSpriteButton toggle = go.AddComponent<PropToggleSpriteButton>();
			toggle.CopyTriggerArea = true;
			Atlas(toggle.SpriteView.Sprite, "off", "on");
			toggle.SpriteView.MeshGenerator.GenerateMesh();
			toggle.Trigger.ScriptToCall = target.gameObject;
			toggle.Trigger.MethodToRun = "OnToggle";
			toggle.Trigger.StringToPass = "sound";
			List<ToggleButtonState> states = new List<ToggleButtonState>();
			toggle.ToggleButtonStateChange += (s, e) => states.Add(((ToggleButtonStateChangeArgs)e).NewState);
			Player.Frame();

			Player.Tap("Toggle");
			Assert.True(toggle.IsToggled);
			// Index 1 matches "on", the second name given to Atlas above; after the second tap the
			// toggle is off again.
			Assert.Equal(1, toggle.SpriteView.Sprite.Index);
			Player.Tap("Toggle");

			Assert.False(toggle.IsToggled);
			Assert.Equal(new[] { ToggleButtonState.Active, ToggleButtonState.InActive }, states);
			// The trigger sends its StringToPass with the method on each tap, whichever way the
			// toggle turns, so two taps give two identical messages.
			Assert.Equal(new[] { "OnToggle sound", "OnToggle sound" }, target.received);
		}

		[Fact]
		public void ViewLayoutRunsItsPositionLayoutAndRaisesViewDidLayout()
		{
			PropView parent = new GameObject("Parent").AddComponent<PropView>();
			parent.Frame = new Bounds(Vector3.zero, new Vector3(200, 100, 0));
			GameObject go = new GameObject("Child");
			go.transform.parent = parent.transform;
			PropView child = go.AddComponent<PropView>();
			child.Frame = new Bounds(Vector3.zero, new Vector3(20, 20, 0));
			PropPositionLayout layout = go.AddComponent<PropPositionLayout>();
			layout.ViewAxis = PropAxis.x | PropAxis.y;
			layout.ViewPoint = PropLayoutPoint.Min;
			layout.TargetPoint = PropLayoutPoint.Min;
			int laidOut = 0;
			child.viewDidLayout = v => laidOut++;

			child.Layout();

			// Worked case: the parent's 200 by 100 frame has its minimum corner at (-100, -50).
			// The child's 20 by 20 frame reaches 10 below its centre. Matching minimum corners on
			// x and y puts the child at (-100 + 10, -50 + 10) = (-90, -40).
			Assert.Equal(new Vector3(-90, -40, 0), child.transform.localPosition);
			Assert.Equal(1, laidOut);

			// A layout given another view lays that one out.
			PropView other = new GameObject("Other").AddComponent<PropView>();
			other.transform.parent = parent.transform;
			other.Frame = new Bounds(Vector3.zero, new Vector3(40, 40, 0));
			layout.View = other;
			child.Layout();
			// Same rule for the 40 by 40 view, which reaches 20 below its centre: (-100 + 20, -50
			// + 20) = (-80, -30).
			Assert.Equal(new Vector3(-80, -30, 0), other.transform.localPosition);
		}

		[Fact]
		public void LabelShowsItsTextClippedToItsFrame()
		{
			GameObject go = new GameObject("Label");
			PropLabel label = go.AddComponent<PropLabel>();
			Atlas(label.Sprite, "label");
			label.LabelText.ClampTextToFrame = true;
			label.LabelText.Text = "A LINE FAR WIDER THAN THE LABEL";
			label.MeshGenerator.GenerateMesh();

			Mesh text = label.LabelText.GetComponent<MeshFilter>().sharedMesh;
			Assert.Equal("A LINE FAR WIDER THAN THE LABEL", label.LabelText.Text);
			// Four vertices per character, spaces included: 31 characters give 124. Clamping to
			// the frame keeps every character and only bounds the mesh, which must lie within ±32,
			// with 0.01 allowed for rounding.
			Assert.Equal(4 * label.LabelText.Text.Length, text.vertexCount);
			Assert.InRange(text.bounds.min.x, -32.01f, 0);
			Assert.InRange(text.bounds.max.x, 0, 32.01f);
		}
	}
}
