using UnityEngine;

/// <summary>
/// The class declare the logic to declare touches abiding by the hold
/// gesture rule of thumb.  With hold, the user should press down on the
/// object transform of our choice and hold it; while holding the object
/// can be dragged around (small threshold) without failing.  Letting
/// go at any time thereafter will terminate the gesture in OK state
/// </summary>
[AddComponentMenu("Propulsion/Gesture Recognizer/Hold")]
public class PropHoldGestureRecognizer : PropGestureRecognizer
{
	/// <summary>
	/// Implementation constructor
	/// </summary>
	protected override void ConfigureGestureRecognizer ()
	{
		base.ConfigureGestureRecognizer ();
		touchTrackCount = 1;
		// Only one finger is needed; 30 pixels of drift is allowed before failing.
		translationTrigger = 30;
	}
	
	/// <summary>
	/// Implementation test
	/// </summary>
	/// <param name='t'>
	/// An unconsumed, active touch, on this object's collider when collision is required.
	/// </param>
	/// <returns>
	/// The candidate.
	/// </returns>
    protected override bool TouchCandidate(PropGestureTouch t)
    {
		return base.TouchCandidate(t);
    }
	
	/// <summary>
	/// Implementation of the check method for articulated gestures
	/// </summary>
	/// <param name='index'>
	/// If this touch moves too far or it is consumed by another
	/// Recognizer, stop tracking it.
	/// </param>
    protected override void TouchUpdate(int index)
    {
        PropGestureTouch t = m_gestureTouches[index];
        if (t.Consumer != null && t.Consumer != this)
        {
            isTracking[index] = false;
            if (m_state == PropGestureRecognizerState.Began ||
                m_state == PropGestureRecognizerState.Changed)
            {
                m_state = PropGestureRecognizerState.Cancelled;
            }
        }
        else if (!t.isActive)
        {
            isTracking[index] = false;
            if (m_state == PropGestureRecognizerState.Began ||
                m_state == PropGestureRecognizerState.Changed )
            {
                // Ended only after the gesture began; an earlier release counts as a failure.
                m_state = PropGestureRecognizerState.Ended;
            }
            else
            {
                m_state = PropGestureRecognizerState.Failed;
            }
        }
		else
		{
			if ( m_state == PropGestureRecognizerState.Began || 
				m_state == PropGestureRecognizerState.Changed) {
				// Moving too far after the start fails the hold and releases the slot.
				if ( Vector2.Distance(t.position, t.startPosition) > translationTrigger) {
					isTracking[index] = false;
					m_state = PropGestureRecognizerState.Failed;
					return;
				}
			}
			
			if( m_state == PropGestureRecognizerState.Began ) {
				// Began turns to Changed on the first still-valid update, so the hold reports
				// continuation each frame.
				m_state = PropGestureRecognizerState.Changed;				
			}
        }
    }
}
