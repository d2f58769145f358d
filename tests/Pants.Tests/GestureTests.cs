/*
 * Checks gesture handling and a path on a GUI scene. A pan recognizer feeds a tester that moves an
 * object, a scroll list takes a drag that starts on its button and coasts to rest, and a cubic
 * path is sampled at its anchors and at one blended point.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	public class GestureTests : GuiScene
	{
		[Fact]
		public void PanTesterMovesItsObjectByTheDragsX()
		{
			GameObject go = new GameObject("PanTester");
			go.AddComponent<PropPanGestureRecognizer>();
			PanTester tester = go.AddComponent<PanTester>();
			tester.movedObject = new GameObject("Moved").transform;
			// One frame so the components start before the drag.
			Player.Frame();

			Player.Drag(100, 500, 300, 450);

			// The drag's translation is (300 - 100, 450 - 500) = (200, -50), but the moved object
			// follows x only.
			Assert.Equal(new Vector3(200, 0, 0), tester.movedObject.position);
			Assert.Equal(new Vector2(200, -50), tester.panGestureRecognizer.translation);
		}

		[Fact]
		public void ScrollListScrollsItsItemsByADragThatPressesNoButtonAndGlidesToAStop()
		{
			new GameObject("ButtonSpriteScrollListTest").AddComponent<ButtonSpriteScrollListTest>();
			Player.Frame();
			PropScrollListView list = Object.FindObjectOfType<PropScrollListView>();
			float start = list.Scroller.localPosition.y;

			// The drag starts on a button: the scroll takes the touch, so the button is not pressed.
			Player.Drag(32, 120, 32, 220, 0.3f);
			// Positions at release, 0.2 s into the glide and after 5 s. One more second must
			// change nothing, so the glide has stopped.
			float released = list.Scroller.localPosition.y;
			Player.Step(0.2f);
			float gliding = list.Scroller.localPosition.y;
			Player.Step(5);
			float stopped = list.Scroller.localPosition.y;
			Player.Step(1);

			Assert.InRange(released - start, 100, 125);
			Assert.True(gliding > released);
			Assert.True(stopped > gliding);
			Assert.Equal(stopped, list.Scroller.localPosition.y);
			// Log holds the scene's output. ButtonTest appears only after a plain tap, not after
			// the drag that began on the button.
			Assert.DoesNotContain("ButtonTest", Log.ToString());
			Player.Tap("Button");
			Assert.Contains("ButtonTest", Log.ToString());
		}

		[Fact]
		public void CubicPathPassesThroughItsAnchorsAndBlendsItsHandles()
		{
			List<Vector3> points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(0, 3, 0), new Vector3(3, 3, 0), new Vector3(3, 0, 0), new Vector3(3, -3, 0), new Vector3(6, -3, 0), new Vector3(6, 0, 0) };
			PropCubicBezierPath path = new PropCubicBezierPath(points);

			// Seven points make two curves of four points that share points[3]. At t 0.25 the path
			// is at the first curve's midpoint: x = 3/8 * 3 + 1/8 * 3 = 1.5 and y = 3/8 * 3 + 3/8
			// * 3 = 2.25.
			Assert.Equal(2, path.CurveCount);
			Assert.Equal(points[0], path.Interpolate(0));
			Assert.Equal(points[3], path.Interpolate(0.5f));
			Assert.Equal(points[6], path.Interpolate(1));
			// Bernstein weights at t = 0.5: 1/8, 3/8, 3/8, 1/8.
			Assert.Equal(new Vector3(1.5f, 2.25f, 0), path.Interpolate(0.25f));
		}
	}
}
