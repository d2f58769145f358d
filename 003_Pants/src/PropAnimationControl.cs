using UnityEngine;
using System;

/// <summary>
/// Runs a time line from 0 to 1 over duration seconds of Unity time, so it keeps running while the
/// game's own clock is paused. currentTime is the place on the time line and currentValue its eased
/// value; updateDelegate hears each frame and completionDelegate the end of the last leg.
/// </summary>
[AddComponentMenu("Propulsion/Animation/Animation Control")]
public class PropAnimationControl : MonoBehaviour
{
	/// <summary>
	/// Restart begins each leg again from 0; PingPong runs every other leg back from 1 to 0.
	/// </summary>
	public enum LoopType
	{
		Restart,
		PingPong,
	}

	/// <summary>
	/// Seconds a leg lasts.
	/// </summary>
	public float duration = 1f;

	/// <summary>
	/// The place on the time line, 0 to 1.
	/// </summary>
	public float currentTime;

	/// <summary>
	/// currentTime eased by EaseType.
	/// </summary>
	public float currentValue;

	public LoopType loopType;

	/// <summary>
	/// Legs played after the first: 0 plays once, 1 once more (there and back with PingPong), -1 for
	/// ever.
	/// </summary>
	public int loopCount;

	public Action<PropAnimationControl> updateDelegate;
	public Action<PropAnimationControl> completionDelegate;

	[SerializeField] private PropEasingEquations.EaseType _easeType;
	private bool _playing;
	private bool _paused;
	private bool _reverse;
	private float _elapsed;
	private int _legs;

	public PropEasingEquations.EaseType EaseType
	{
		get { return _easeType; }
		set { _easeType = value; }
	}

	public void Play()
	{
		_elapsed = 0;
		_legs = 0;
		_reverse = false;
		_paused = false;
		_playing = true;
		currentTime = 0;
		currentValue = PropEasingEquations.Ease(_easeType, 0, 1, 0);
	}

	public void Stop()
	{
		_playing = false;
		_paused = false;
	}

	public void Pause()
	{
		_paused = true;
	}

	public void Resume()
	{
		_paused = false;
	}

	/// <summary>
	/// True from Play until it stops or completes, also while paused.
	/// </summary>
	public bool IsPlaying()
	{
		return _playing;
	}

	void Update()
	{
		if (!_playing || _paused)
		{
			return;
		}
		_elapsed += Time.deltaTime;
		bool legDone = _elapsed >= duration;
		float t = duration > 0 ? Mathf.Clamp01(_elapsed / duration) : 1;
		currentTime = _reverse ? 1 - t : t;
		currentValue = PropEasingEquations.Ease(_easeType, 0, 1, currentTime);
		if (updateDelegate != null)
		{
			updateDelegate(this);
		}
		if (!legDone || !_playing)
		{
			return;
		}
		if (loopCount < 0 || _legs < loopCount)
		{
			_legs++;
			_elapsed -= duration;
			_reverse = loopType == LoopType.PingPong && !_reverse;
			return;
		}
		_playing = false;
		if (completionDelegate != null)
		{
			completionDelegate(this);
		}
	}
}
