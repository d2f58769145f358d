using UnityEngine;

/// <summary>
/// A one finger drag. translation is the pan since it began, kept after it ends until the next
/// one begins; deltaTranslation is the move since the last update, zero on a frame without
/// movement. Both are in screen pixels.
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
	}

	protected override void GestureBegan()
	{
		translation = Vector2.zero;
		deltaTranslation = Vector2.zero;
		_lastPosition = gestureTouches[0].position;
	}

	protected override void GestureUpdate()
	{
		PropGestureTouch t = gestureTouches[0];
		deltaTranslation = t.position - _lastPosition;
		translation = t.position - t.startPosition;
		_lastPosition = t.position;
	}
}
