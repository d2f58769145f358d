/*
 * Extension methods that tween a Transform's world position, local position, world rotation and
 * local scale, and a SpriteRenderer's colour. Each method reads the current value once, when it is
 * called. It then passes PropAnimator.Create the GameObject, a key naming the property, the
 * duration, the easing and a setter lambda that blends start and target by the progress v. Because
 * the start is read at call time, a tween started while the property is already moving begins from
 * wherever it has got to.
 */
using UnityEngine;

namespace Propulsion.Animation
{
	/// <summary>
	/// Tweens of a transform and a sprite's colour. Each returns its PropAnimator, already playing;
	/// settings made on it right after take effect from the next frame.
	/// </summary>
	public static class TransformTweens
	{
		public static PropAnimator MoveTo(this Transform t, Vector3 position, float duration = 1f, PropEasingEquations.EaseType easeType = PropEasingEquations.EaseType.linear)
		{
			Vector3 from = t.position;
			// At v = 0 this writes the start position, and at v = 1 it writes the target; values
			// in between give points on the straight line between them.
			return PropAnimator.Create(t.gameObject, "position", duration, easeType, v => t.position = from + (position - from) * v);
		}

		public static PropAnimator MoveToLocal(this Transform t, Vector3 localPosition, float duration = 1f, PropEasingEquations.EaseType easeType = PropEasingEquations.EaseType.linear)
		{
			Vector3 from = t.localPosition;
			return PropAnimator.Create(t.gameObject, "localPosition", duration, easeType, v => t.localPosition = from + (localPosition - from) * v);
		}

		/// <summary>
		/// Turns to the world euler angles the short way round.
		/// </summary>
		public static PropAnimator RotateTo(this Transform t, Vector3 eulerAngles, float duration = 1f, PropEasingEquations.EaseType easeType = PropEasingEquations.EaseType.linear)
		{
			Vector3 from = t.eulerAngles;
			Vector3 turn = eulerAngles - from;
			for (int i = 0; i < 3; i++)
			{
				// Each axis's difference is wrapped into the range -180 up to 180. For example,
				// from 350 to 10 gives -340; adding 180 gives -160, Repeat makes that 200, and
				// subtracting 180 leaves 20. The transform then turns 20 degrees forward instead
				// of 340 back.
				turn[i] = Mathf.Repeat(turn[i] + 180f, 360f) - 180f;
			}
			return PropAnimator.Create(t.gameObject, "rotation", duration, easeType, v => t.eulerAngles = from + turn * v);
		}

		public static PropAnimator ScaleToLocal(this Transform t, Vector3 localScale, float duration = 1f, PropEasingEquations.EaseType easeType = PropEasingEquations.EaseType.linear)
		{
			Vector3 from = t.localScale;
			return PropAnimator.Create(t.gameObject, "localScale", duration, easeType, v => t.localScale = from + (localScale - from) * v);
		}

		public static PropAnimator ColorTo(this SpriteRenderer r, Color color, float duration = 1f, PropEasingEquations.EaseType easeType = PropEasingEquations.EaseType.linear)
		{
			Color from = r.color;
			return PropAnimator.Create(r.gameObject, "color", duration, easeType, v => r.color = Color.Lerp(from, color, v));
		}
	}
}
