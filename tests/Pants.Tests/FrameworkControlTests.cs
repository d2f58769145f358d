/*
 * Exercises framework controls in a GuiScene: slider, progress bar, joystick, text field, tile
 * view and size layout. Pictures gives each sprite view an atlas named after the view and builds
 * its mesh, and At places an object at a world point. Most controls sit at (320, 480), the point
 * the drags start from. Checks read back control values and the bounds of the built meshes. The
 * results work out to 64-unit-wide tracks and bars spanning -32 to 32 around the control.
 */
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	/// <summary>
	/// The framework's controls that no scene of the game holds, in a test scene.
	/// </summary>
	public class FrameworkControlTests : GuiScene
	{
		/// <summary>
		/// Gives each sprite view its picture and builds its mesh.
		/// </summary>
		private static void Pictures(params PropSpriteView[] views)
		{
			foreach (PropSpriteView view in views)
			{
				Atlas(view.Sprite, view.name);
				view.MeshGenerator.GenerateMesh();
			}
		}

		/// <summary>
		/// Leaves the mesh it modifies empty.
		/// </summary>
		private class Emptying : PropMeshModifier
		{
			public override void ModifyMesh(Mesh mesh)
			{
				mesh.Clear();
			}
		}

		private static GameObject At(string name, float x, float y)
		{
			GameObject go = new GameObject(name);
			go.transform.position = new Vector3(x, y, 0);
			return go;
		}

		[Fact]
		public void SliderDragSetsItsValueMovesTheThumbAndClipsTheFilledTrack()
		{
			// Worked case: a 16-unit drag to the right moves the value from its middle to 0.75. On
			// a 64-unit track that is -32 + 0.75 × 64 = 16, where both the thumb and the filled
			// track's right edge end up. ReturnValue is that value times 100.
			PropSliderSpriteView slider = At("Slider", 320, 480).AddComponent<PropSliderSpriteView>();
			Pictures(slider.MaximumTrackSprite, slider.MinimumTrackSprite, slider.ThumbSprite);
			slider.ResetOnRelease = false;
			Player.Frame();

			Player.Drag(320, 480, 336, 480, 0.2f);

			Assert.Equal(0.75f, slider.SliderValue, 2);
			Assert.Equal(75, slider.ReturnValue, 0);
			Assert.Equal(16, slider.ThumbSprite.transform.localPosition.x, 0);
			Assert.Equal(16, slider.MinimumTrackSprite.GetComponent<MeshFilter>().sharedMesh.bounds.max.x, 0);
			slider.ResetOnRelease = true;
			// With ResetOnRelease on, the value returns to 0.5 after the drag whatever the drag
			// did.
			Player.Drag(320, 480, 300, 480, 0.2f);
			Assert.Equal(0.5f, slider.SliderValue);
		}

		[Fact]
		public void ProgressBarValueClipsTheBar()
		{
			PropProgressBarView bar = At("Bar", 320, 480).AddComponent<PropProgressBarView>();
			Pictures(bar.BarBackgroundSprite, bar.BarForegroundSprite);
			Player.Frame();

			bar.ProgressBarValue = 0.25f;

			// Worked case: a value of 0.25 on a bar from -32 to 32 puts the foreground's right
			// edge at -32 + 0.25 × 64 = -16.
			Assert.Equal(-16, bar.BarForegroundSprite.GetComponent<MeshFilter>().sharedMesh.bounds.max.x, 0);
		}

		[Fact]
		public void JoyStickDragGivesItsValueAndReleaseRecentresIt()
		{
			PropSquareSpriteJoyStick stick = At("Stick", 320, 480).AddComponent<PropSquareSpriteJoyStick>();
			// A background mesh left empty by one build turns the trigger area off until the next build.
			Emptying emptying = stick.Background.gameObject.AddComponent<Emptying>();
			stick.Background.MeshGenerator.MeshModifiers.Add(emptying);
			Pictures(stick.Background, stick.Thumb);
			stick.Background.MeshGenerator.MeshModifiers.Remove(emptying);
			// Rebuilding once the modifier is gone gives the background its real mesh again. The
			// drag below only moves the stick if this build turns the trigger area back on.
			stick.Background.MeshGenerator.GenerateMesh();
			System.Collections.Generic.List<Vector2> seen = new System.Collections.Generic.List<Vector2>();
			stick.valueChanged = s => seen.Add(s.Value);
			Player.Frame();

			Player.Drag(320, 480, 400, 464, 0.2f);

			// The drag moves 80 right and 16 down. x is capped at 1, and y gives -16 / 32 = -0.5.
			// The second-to-last value is read because the last one recorded is the release
			// putting the stick back to zero.
			Assert.Equal(1, seen[seen.Count - 2].x, 2);
			Assert.Equal(-0.5f, seen[seen.Count - 2].y, 2);
			Assert.Equal(Vector2.zero, stick.Value);
		}

		[Fact]
		public void TextFieldTapOpensTheKeyboardAndTypingSetsItsText()
		{
			PropTextField field = At("Field", 320, 480).AddComponent<PropTextField>();
			Atlas(field.Sprite, "field");
			field.MeshGenerator.GenerateMesh();
			field.KeyboardType = TouchScreenKeyboardType.NumberPad;
			field.KeyboardSecure = true;
			field.KeyboardTextPlaceholder = "PIN";
			Player.Frame();

			Player.Tap("Field");
			Assert.True(TouchScreenKeyboard.visible);
			// The keyboard settings set above appear in the logged open line, which also reads
			// no-autocorrect.
			Assert.Contains("TouchScreenKeyboard open: \"\" NumberPad no-autocorrect secure placeholder \"PIN\"", Log.ToString());
			Player.Type("hello");

			// The shown text is upper-cased, while the keyboard keeps the text as typed.
			Assert.Equal("HELLO", field.Text.Text);
			Assert.Equal("hello", field.KeyboardPrePopulateText);
			// The text shows inside the field's frame, inset at the sides.
			Bounds shown = field.Text.GetComponent<MeshFilter>().sharedMesh.bounds;
			Assert.True(shown.size.x > 0);
			Assert.InRange(shown.min.x, field.View.Frame.min.x, shown.max.x);
			Assert.InRange(shown.max.x, shown.min.x, field.View.Frame.max.x);

			// A field drawn by a plain rectangle generator takes its text too.
			GameObject plain = At("Plain", 320, 200);
			plain.AddComponent<PropRectSpriteMeshGenerator>();
			PropTextField plainField = plain.AddComponent<PropTextField>();
			// A field drawn by PropRectSpriteMeshGenerator, given neither an atlas nor a mesh
			// build here, still upper-cases text set through SetText.
			plainField.SetText("hi");
			Assert.Equal("HI", plainField.Text.Text);
		}

		[Fact]
		public void TileViewSnapsADragToTheNearestTile()
		{
			TileView tiles = At("Tiles", 0, 0).AddComponent<TileView>();
			tiles.tileSize = new Vector2(640, 960);
			tiles.View.Frame = new Bounds(new Vector3(320, 480, 0), new Vector3(640, 960, 0));
			tiles.ScrollsVertically = false;
			tiles.ScrollsHorizontally = true;
			tiles.ScrollSize = new Vector2(640 * 3, 960);
			tiles.ScreenRect = tiles.View.ScreenRect;
			Player.Frame();

			// The drag moves 300 units left over 2 s, less than half of a 640-wide tile, yet after
			// two more seconds the offset rests on the second tile at -640.
			Player.Drag(500, 480, 200, 480, 2);
			Player.Step(2);

			Assert.Equal(-640, tiles.Offset.x, 0);
			// A 50-unit drag from the second tile leaves the offset on that same tile.
			Player.Drag(500, 480, 450, 480, 1);
			Player.Step(2);
			Assert.Equal(-640, tiles.Offset.x, 0);
			// A scroll size that shrinks under the offset brings the offset back into range.
			tiles.ScrollSize = new Vector2(640, 960);
			Assert.Equal(-640 * tiles.Bounce.x, tiles.Offset.x, 0);
		}

		[Fact]
		public void SizeLayoutScalesTheViewAsItsTargetGrew()
		{
			PropView parent = At("Parent", 0, 0).AddComponent<PropView>();
			parent.BaseFrame = new Bounds(Vector3.zero, new Vector3(100, 100, 0));
			parent.Frame = new Bounds(Vector3.zero, new Vector3(200, 150, 0));
			GameObject go = new GameObject("Child");
			go.transform.parent = parent.transform;
			PropView child = go.AddComponent<PropView>();
			PropSizeLayout layout = go.AddComponent<PropSizeLayout>();
			layout.ViewAxis = PropAxis.x | PropAxis.y;
			layout.TargetAxis = PropAxis.y;

			// Worked case: the parent grew from a 100 by 100 base frame to 200 by 150. The layout
			// reads only the y growth, 150 / 100 = 1.5, and applies it to the child's x and y. z
			// stays 1.
			child.Layout();

			Assert.Equal(new Vector3(1.5f, 1.5f, 1), child.transform.localScale);
		}
	}
}
