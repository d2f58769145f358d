using UnityEngine;

/// <summary>
/// A one finger drag: it begins once the finger has moved translationTrigger pixels, so a tap is
/// no pan. translation is the pan from where the finger went down, kept after it ends until the
/// next one begins; deltaTranslation is the move since the last update, zero on a frame without
/// movement. Both are in screen pixels. Once begun it takes the touch, so the control that the
/// finger went down on is not pressed by it.
/// </summary>
[AddComponentMenu("Propulsion/Gesture Recognizer/Pan")]
public class PropPanGestureRecognizer : PropGestureRecognizer
{
	public Vector2 translation;
	public Vector2 deltaTranslation;

	private Vector2 _lastPosition;

	protected override void ConfigureGestureRecognizer()
	{
		base.ConfigureGestureRecognizer();
		touchTrackCount = 1;
		consumeTouches = true;
	}

	protected override bool TouchCandidate(PropGestureTouch t)
	{
		return base.TouchCandidate(t) && Vector2.Distance(t.position, t.startPosition) > translationTrigger;
	}

	protected override void GestureBegan()
	{
		translation = Vector2.zero;
		deltaTranslation = Vector2.zero;
		_lastPosition = gestureTouches[0].startPosition;
	}

	protected override void GestureUpdate()
	{
		PropGestureTouch t = gestureTouches[0];
		deltaTranslation = t.position - _lastPosition;
		translation = t.position - t.startPosition;
		_lastPosition = t.position;
	}
}
