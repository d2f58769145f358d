using UnityEngine;

/// <summary>
/// The PropGestureTouch class is used by PropGestureRecognizer classes to track touch events.  The
/// gesture touch instances are stored in gestures internally and only the Recognizer will modify
/// members of this class
/// </summary>
public class PropGestureTouch
{
    public int fingerId;
	public TouchPhase phase;
	public Vector2 position;
	public Vector2 startPosition;
	public Vector2 deltaPosition;
	
	/// <summary>
	/// initial raycast status used for querying if there was a hit on the collider at the start.
	/// </summary>
	public bool startHitSuccess;
	
	/// <summary>
	/// Subsequent raycast status, if the finger stayed on the screen and the RC probe can sensor a hit
	/// this value should be set to true.  if otherwise, it is set to false
	/// </summary>
	public bool hitSuccess;
	
	/// <summary>
	/// struct bag of information to send to gesture recognizers about the ray cast collide at touch start
	/// </summary>
	public RaycastHit startHit;
	
	/// <summary>
	/// struct bag of information to send to gesture recognizers about the ray cast collide in subsequent frames
	/// after touch start, at the finger moved or finger is in a stopped state.
	/// </summary>
	public RaycastHit hit;
	
	/// <summary>
	/// Amount of seconds this touch event has been the one to take resopnsibility for tracking the finger
	/// </summary>
	public float lifeSpan;
	
	/// <summary>
	/// Different than time span, deltaTime is the touch's version of what time.deltaTime offers
	/// </summary>
	public float deltaTime;
	
	/// <summary>
	/// If a gesture recognizer should 'grab' a touch so that other Recognizer's will NOT activate on
	/// recognized touches, Recognizers will set themselves to adopt that the use of the touch.
	/// </summary>
	private PropGestureRecognizer _consumer;
	public PropGestureRecognizer Consumer{
		get{ return _consumer;}
		set{
			// Setting the same consumer again sends no repeat messages.
			if (_consumer == value)
				return;
			
			_consumer = value;
			
			if (_consumer != null) {
				// OnTouchConsumed goes to both start and current hit objects, twice if they are
				// the same object.
				if ( startHitSuccess )
					startHit.transform.SendMessage ("OnTouchConsumed", this, SendMessageOptions.DontRequireReceiver);
				if ( hitSuccess ) 
					hit.transform.SendMessage ("OnTouchConsumed", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// touches will return false here if the data is no longer valid with regard to what 
	/// the finger is hitting.
	/// </summary>
	public bool isActive {
		get {
			return (phase == TouchPhase.Began
				|| phase == TouchPhase.Moved
				|| phase == TouchPhase.Stationary)
				&& fingerId!=-1;
		}			
	}
	
	/// <summary>
	/// Constructor; starts out with a canceled finger and invalid finger identifier 
	/// </summary>
	public PropGestureTouch ()
	{
		// A new touch starts inactive until a Began phase assigns a real finger id.
		fingerId = -1;
		phase = TouchPhase.Canceled;
	}
	
	/// <summary>
	/// Implementation of the object.ToString method for debugging clarity
	/// </summary>
	/// <returns>
	/// string output of class information and state.
	/// </returns>
	public override string ToString ()
	{
		return string.Format ("[PropGestureTouch: Consumer={0}, isActive={1}, phase={2}",
			Consumer, isActive, phase);
	}
}
