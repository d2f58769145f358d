/*
 * Recognizes a long press: one touch qualifies only after staying down longer than timeTrigger
 * (0.5 s from the base configuration). Once tracked, the gesture is cancelled if another
 * recognizer consumes the touch, fails if the touch drifts more than 40 units from its start, and
 * ends when the finger lifts.
 */
using UnityEngine;

[AddComponentMenu("Propulsion/Gesture Recognizer/Long Press")]
public class PropLongPressGestureRecognizer : PropGestureRecognizer
{
    protected override void ConfigureGestureRecognizer()
    {
        base.ConfigureGestureRecognizer();
        touchTrackCount = 1;
        translationTrigger = 40;
    }
    protected override bool TouchCandidate(PropGestureTouch t)
    {
        // lifeSpan starts at zero on Began and grows each frame, so a touch held 0.3 s is rejected
        // now and adopted on a later frame once it passes 0.5 s.
        return base.TouchCandidate( t ) && (t.lifeSpan > timeTrigger);
    }
    protected override void TouchUpdate(int index)
    {
        PropGestureTouch t = m_gestureTouches[index];
        if (t.Consumer != null && t.Consumer != this)
        {
            if (m_state == PropGestureRecognizerState.Began ||
                m_state == PropGestureRecognizerState.Changed)
            {
                m_state = PropGestureRecognizerState.Cancelled;
            }
            isTracking[index] = false;
        }
		// Too much movement : Failed
		else if (Vector2.Distance(t.position,t.startPosition) > translationTrigger) {
			// This fails in any state, even Possible, and Evaluate then resets the state to
			// Possible.
			m_state = PropGestureRecognizerState.Failed;
			isTracking[index] = false;
		}
		// Finger Up Event : Ended
        else if (t.phase == TouchPhase.Ended)
        {
            if (m_state == PropGestureRecognizerState.Began ||
                m_state == PropGestureRecognizerState.Changed)
            {
                m_state = PropGestureRecognizerState.Ended;
            }
            isTracking[index] = false;
        }
    }
}
