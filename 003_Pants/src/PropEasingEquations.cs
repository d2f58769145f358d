/*
 * Maps progress from 0 to 1 onto the span from start to end along one of several curves; Ease
 * picks the curve by EaseType and falls back to linear for any other value.
 */
using UnityEngine;

/// <summary>
/// Easing functions: each eases from start to end as value runs from 0 to 1.
/// </summary>
public static class PropEasingEquations
{
	public enum EaseType
	{
		linear,
		easeOutQuad,
		easeInOutQuad,
		easeOutCirc,
		easeOutBack,
		easeInOutBounce,
	}

	/// <summary>
	/// The eased value of the given type.
	/// </summary>
	public static float Ease(EaseType type, float start, float end, float value)
	{
		switch (type)
		{
			case EaseType.easeOutQuad: return easeOutQuad(start, end, value);
			case EaseType.easeInOutQuad: return easeInOutQuad(start, end, value);
			case EaseType.easeOutCirc: return easeOutCirc(start, end, value);
			case EaseType.easeOutBack: return easeOutBack(start, end, value);
			case EaseType.easeInOutBounce: return easeInOutBounce(start, end, value);
			default: return linear(start, end, value);
		}
	}

	public static float linear(float start, float end, float value)
	{
		// Mathf.Lerp clamps value to 0–1; the other curves don't clamp and can leave the span.
		return Mathf.Lerp(start, end, value);
	}

	public static float easeOutQuad(float start, float end, float value)
	{
		end -= start;
		return -end * value * (value - 2) + start;
	}

	public static float easeInOutQuad(float start, float end, float value)
	{
		// Doubling gives each half its own 0–1 run: value 0.25 becomes 0.5, so the result is start
		// plus an eighth of the span.
		value /= .5f;
		end -= start;
		if (value < 1)
		{
			return end / 2 * value * value + start;
		}
		value--;
		return -end / 2 * (value * (value - 2) - 1) + start;
	}

	public static float easeOutCirc(float start, float end, float value)
	{
		value--;
		end -= start;
		return end * Mathf.Sqrt(1 - value * value) + start;
	}

	/// <summary>
	/// Overshoots the end a little before settling on it.
	/// </summary>
	public static float easeOutBack(float start, float end, float value)
	{
		float s = 1.70158f;
		end -= start;
		value = value - 1;
		// At value 0.8 this gives start plus about 1.046 of the span, past end, before it settles
		// on end at 1.
		return end * (value * value * ((s + 1) * value + s) + 1) + start;
	}

	public static float easeInOutBounce(float start, float end, float value)
	{
		end -= start;
		if (value < 0.5f)
		{
			return (end - easeOutBounce(0, end, 1 - value * 2)) * 0.5f + start;
		}
		return easeOutBounce(0, end, value * 2 - 1) * 0.5f + end * 0.5f + start;
	}

	private static float easeOutBounce(float start, float end, float value)
	{
		end -= start;
		// Four arcs scaled by 7.5625, which is 2.75 squared, split at 1, 2 and 2.5 over 2.75; the
		// first reaches end when value is 1/2.75, and each later arc dips less below it.
		if (value < (1 / 2.75f))
		{
			return end * (7.5625f * value * value) + start;
		}
		if (value < (2 / 2.75f))
		{
			value -= (1.5f / 2.75f);
			return end * (7.5625f * (value) * value + .75f) + start;
		}
		if (value < (2.5 / 2.75))
		{
			value -= (2.25f / 2.75f);
			return end * (7.5625f * (value) * value + .9375f) + start;
		}
		value -= (2.625f / 2.75f);
		return end * (7.5625f * (value) * value + .984375f) + start;
	}
}
