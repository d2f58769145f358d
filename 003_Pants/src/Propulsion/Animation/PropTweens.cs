using UnityEngine;

/// <summary>
/// Tweens of a label's colour and of a sound's volume; global, so that every caller reaches them.
/// </summary>
public static class PropTweens
{
	public static PropAnimator ColorTo(this PropBitmapFontText text, Color color, float duration = 1f, PropEasingEquations.EaseType easeType = PropEasingEquations.EaseType.linear)
	{
		Color from = text.Color;
		return PropAnimator.Create(text.gameObject, "color", duration, easeType, v => text.Color = Color.Lerp(from, color, v));
	}

	/// <summary>
	/// Starts the sound, from silence when it wasn't playing, and fades it up to volume.
	/// </summary>
	public static PropAnimator FadeIn(this AudioSource source, float volume, float duration = 1f)
	{
		if (!source.isPlaying)
		{
			source.volume = 0;
			source.Play();
		}
		float from = source.volume;
		return PropAnimator.Create(source.gameObject, "volume" + source.GetInstanceID(), duration, PropEasingEquations.EaseType.linear, v => source.volume = from + (volume - from) * v);
	}

	/// <summary>
	/// Fades the sound down to volume, then stops it.
	/// </summary>
	public static PropAnimator FadeOut(this AudioSource source, float volume, float duration = 1f)
	{
		float from = source.volume;
		PropAnimator anim = PropAnimator.Create(source.gameObject, "volume" + source.GetInstanceID(), duration, PropEasingEquations.EaseType.linear, v => source.volume = from + (volume - from) * v);
		anim.finish = source.Stop;
		return anim;
	}
}
