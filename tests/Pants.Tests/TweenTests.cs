/*
 * Checks the tweening helpers by stepping a simulated player and reading back transforms and
 * sprite indices. The cases are a button bounce that refuses a second start while it runs, a local
 * move with its midpoint and its cleanup, a flipbook sprite animation, and easing-function values
 * at fixed points.
 */
using Common;
using Propulsion.Animation;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	public class TweenTests : Scene
	{
		[Fact]
		public void ButtonAnimBouncesCallsBackAndCanBounceAgain()
		{
			Transform button = new GameObject("Button").transform;
			int done = 0;

			Assert.NotNull(Extensions.ButtonAnim(button, a => done++));
			// A second call while the first bounce runs returns null and registers no callback,
			// which is why done is 1 after the first bounce.
			Assert.Null(Extensions.ButtonAnim(button, a => done++));
			Player.Step(0.1f);
			// At 0.1 seconds the scale is squashed to x 1.1 and y 0.5, compared to three decimals.
			// By 0.2 seconds the bounce has called back and restored the scale to one.
			Assert.Equal(1.1f, button.localScale.x, 3);
			Assert.Equal(0.5f, button.localScale.y, 3);
			Player.Step(0.1f);

			Assert.Equal(1, done);
			Assert.Equal(Vector3.one, button.localScale);
			Assert.NotNull(Extensions.ButtonAnim(button, a => done++));
			Player.Step(0.2f);
			Assert.Equal(2, done);
		}

		[Fact]
		public void MoveToLocalReachesItsTargetAtItsDuration()
		{
			Transform t = new GameObject("Line").transform;
			t.localPosition = new Vector3(2000, 290, 0);

			t.MoveToLocal(new Vector3(0, 290, 0), 1);
			Player.Step(0.5f);
			// At half of the one-second move, x is 1000, which is halfway from 2000 to 0.
			Assert.Equal(1000, t.localPosition.x, 1);
			Player.Step(0.5f);

			Assert.Equal(new Vector3(0, 290, 0), t.localPosition);
			// One more frame after arrival lets the PropAnimator component be removed from the
			// object.
			Player.Frame();
			Assert.Null(t.GetComponent<PropAnimator>());
		}

		[Fact]
		public void SpriteAnimationStepsTheIndexOverItsFrames()
		{
			GameObject go = new GameObject("Flipbook");
			PropSprite sprite = go.AddComponent<PropSprite>();
			for (int i = 0; i < 4; i++)
			{
				sprite.SetAtlasNameAtIndex("frame_0" + i, i);
			}
			PropSpriteAnimation animation = go.AddComponent<PropSpriteAnimation>();
			// At 0.1 seconds per frame, each 0.1-second step advances the index by one. The final
			// 0.2-second step runs past the last of the four frames, so playback stops on index 3.
			animation.SetSecondsPerFrame(0.1f);
			animation.AnimationControl.Play();

			Player.Step(0.1f);
			Assert.Equal(1, sprite.Index);
			Player.Step(0.1f);
			Assert.Equal(2, sprite.Index);
			Player.Step(0.2f);
			Assert.False(animation.AnimationControl.IsPlaying());
			Assert.Equal(3, sprite.Index);
		}

		[Fact]
		public void EasingFunctionsGiveTheirValuesAtTheEndsAndTheMiddle()
		{
			// The arguments are start, end and a fraction from 0 to 1. linear(2, 1, 0.5) lies
			// halfway from 2 to 1, easeOutQuad at the middle gives 1 − 0.5² = 0.75, and
			// easeOutCirc gives √0.75 ≈ 0.8660.
			Assert.Equal(1.5f, PropEasingEquations.linear(2, 1, 0.5f));
			Assert.Equal(0.75f, PropEasingEquations.easeOutQuad(0, 1, 0.5f), 4);
			Assert.Equal(0.5f, PropEasingEquations.easeInOutQuad(0, 1, 0.5f), 4);
			Assert.Equal(0.8660f, PropEasingEquations.easeOutCirc(0, 1, 0.5f), 4);
			Assert.Equal(1.0877f, PropEasingEquations.easeOutBack(0, 1, 0.5f), 4);
			Assert.Equal(0.5f, PropEasingEquations.easeInOutBounce(0, 1, 0.5f), 4);
			// Every ease type must return its start at fraction 0 and its end at fraction 1, so
			// any type that misses either end fails here.
			foreach (PropEasingEquations.EaseType type in System.Enum.GetValues(typeof(PropEasingEquations.EaseType)))
			{
				Assert.Equal(2f, PropEasingEquations.Ease(type, 2, 5, 0), 4);
				Assert.Equal(5f, PropEasingEquations.Ease(type, 2, 5, 1), 4);
			}
		}
	}
}
