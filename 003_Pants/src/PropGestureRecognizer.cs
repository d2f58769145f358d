using UnityEngine;
using System;

/// <summary>
/// The gesture recognizer is the base class for concrete implementations.
/// </summary>
/// Some members are untyped here and public in order for the custom editor
/// to better render the inspector's widgets
public class PropGestureRecognizer : MonoBehaviour, IComparable<PropGestureRecognizer>
{
	/// <summary>
	/// If the inspector wants to work with specific game objects it can attach 
	/// to this to receive updates when they occur.
	/// </summary>
    public Action<PropGestureRecognizer> gestureRecognizerEventHandler;
	
    /// <summary>
    /// The state.
    /// </summary>
    protected PropGestureRecognizerState m_state;
	/// <summary>
	/// Gets the state.
	/// </summary>
    public PropGestureRecognizerState state
    {
        get { return m_state; }
    }

	/// <summary>
	/// The weight can be used to order or sort the recognizers
	/// </summary>
    public int weight;

    /// <summary>
    /// How many touches will activate this event
    /// </summary>
    public int numberOfTouches;

    /// <summary>
    /// If we need to isolate 4 or more input touches, track the count here
    /// </summary>
    protected int touchTrackCount;

    /// <summary>
    /// Max touch track count if this is hit will stop the recognizer.
    /// </summary>
    protected int maxTouchTrackCount;

	/// <summary>
	/// A specific number, that if exceeded by translation, will trigger a failure
	/// </summary>
    [HideInInspector]
	public int translationTrigger;
	
	/// <summary>
	/// A lifespan, that if exceeded by a touch, will trigger a failure
	/// </summary>
	[HideInInspector]
	public float timeTrigger;
	
    /// <summary>
    /// The internal touch tracking tabling
    /// </summary>
    protected PropGestureTouch[] m_gestureTouches;
	/// <summary>
	/// Gets the gesture touches, if this Recognizer is tracking them.
	/// </summary>
	public PropGestureTouch[] gestureTouches
	{
		get { return m_gestureTouches; }
	}
	
    /// <summary>
    /// Internal initialized state one per instantiated finger gesture list
    /// </summary>
    protected bool[] isTracking;

	/// <summary>
	/// Should touches be accepted that didn't collider with the attached collider
	/// </summary>
	public bool requireCollision;
	
	/// <summary>
	/// Indicates that once a finger is captured by a Recognizer, that no other recognizers can use the touch
	/// </summary>
	public bool consumeTouches;

	/// <summary>
	/// true if the Recognizer's ready to process touches
	/// </summary>
	protected bool ready = false;
	
	/// <summary>
	/// Serves as a way to start associating recognizers with a view controller
	/// </summary>
	public static event Action<PropGestureRecognizer> gestureEnabled;
	
	public static event Action<PropGestureRecognizer> gestureDisabled;
	
    /// <summary>
    /// Unity method.
    /// </summary>
    void Awake()
    {
    	ConfigureGestureRecognizer();
    }

    /// <summary>
    /// Unity method
    /// </summary>
    void Start()
    {
		InitGestureRecognizer();
    }
	
    /// <summary>
    /// Listen to TouchesEnded event so that internal tracking state
    /// can be sernt whenever there are no more fingers on the display
    /// </summary>
	void OnEnable()
    {
        if (gestureEnabled != null)
            gestureEnabled(this);
		
		// Tracking is reset only when the manager reports that every finger has lifted.
		PropGestureManager.TouchesEnded += OnTouchesEnded;
    }

	void OnDisable()
	{
		if (gestureDisabled != null)
            gestureDisabled(this);
		
		PropGestureManager.TouchesEnded -= OnTouchesEnded;
	}
	
	/// <summary>
	/// Concreate implementations use this method to establish the data
	/// members such as track count, number of touches and other typical options
	/// </summary>
	protected virtual void ConfigureGestureRecognizer()
	{
		// Base defaults are two touches, 10 pixels of travel and half a second; subclasses
		// override after calling this.
		touchTrackCount = 2;
		translationTrigger = 10;
		timeTrigger = 0.5f;
	}
	
    /// <summary>
    /// Gestures recognizers depend on configuration that should be read bu the
    /// manager and script objects
    /// </summary>
    protected virtual void InitGestureRecognizer()
    {
        // The array is sized for the larger of the track count and the required touches, so
        // FoundAllTouches needs every slot filled.
        maxTouchTrackCount = Mathf.Max(touchTrackCount, numberOfTouches);
        m_gestureTouches = new PropGestureTouch[maxTouchTrackCount];
		
        for (int i = 0; i < maxTouchTrackCount; i++)
        {
            gestureTouches[i] = new PropGestureTouch();
        }

        isTracking = new bool[maxTouchTrackCount];

        ready = true;
    }

    /// <summary>
    /// Test the index of a particular touch
    /// </summary>
    /// <returns>
    /// The touch index.
    /// </returns>
    /// <param name='t'>
    /// If the touch is not being followed as part of this recognizer's
    /// gesture instance, return -1 for index
    /// </param>
    protected int TouchIndex(PropGestureTouch t)
    {
        int index = -1;

        for (int i = 0; i < maxTouchTrackCount; i++)
        {
            // Matching is by reference, since the manager reuses one touch instance per finger.
            if (t == m_gestureTouches[i])
            {
                index = i;
                break;
            }
        }

        return index;
    }

    /// <summary>
    /// If all the touches required for a gesture are established within
    /// the data table, this is flagged as true
    /// </summary>
    /// <returns>
    /// true if all touches in the internal table are tracking
    /// </returns>
    protected bool FoundAllTouches()
    {
        bool foundAll = true;
        for (int i = 0; i < isTracking.Length; i++)
        {
            bool tracking = isTracking[i];
            if (!tracking)
            {
                foundAll = false;
                break;
            }
        }
        return foundAll;
    }

    /// <summary>
    /// The consumer flag is used to insure that gestures advanced to a recognized
    /// state will not handle subsequent touches or collide with a touch already being
    /// handled by another recognizer object.
    /// </summary>
    /// <returns>
    /// true if the touch is eligible for a new gesture recognizer to activate
    /// and start tracking
    /// </returns>
    /// <param name='t'>
    /// If the touch already has a Consumer declared, it will not be candidate
    /// </param>
    protected virtual bool TouchCandidate(PropGestureTouch t)
    {
		bool result = (t.Consumer == null && t.isActive);
		
		if ( requireCollision )
		{
			// With collision required, the touch must have started on this object's own collider.
			if (! t.startHitSuccess
				|| ! t.startHit.collider
				|| (t.startHitSuccess && t.startHit.collider.gameObject != gameObject))
				result = false;
		}
		
		return result;
    }

    /// <summary>
    /// Test for touches that are already being handled but update to focus
    /// on the intended index of the tracking array.
    /// </summary>
    /// <param name='index'>
    /// The 0 based index of the tracking array to test for updates
    /// </param>
    /// If the current update indicates that we are done with the finger,
    /// either succeed or fail
    protected virtual void TouchUpdate(int index)
    {
        PropGestureTouch t = m_gestureTouches[index];
        // Another recognizer's claim cancels a gesture in progress; one not yet begun just drops
        // the slot.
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
                m_state == PropGestureRecognizerState.Changed ||
                m_state == PropGestureRecognizerState.Ended)
            {
                // Losing a finger ends a started gesture; before it starts, that counts as a
                // failure.
                m_state = PropGestureRecognizerState.Ended;
            }
            else
            {
                m_state = PropGestureRecognizerState.Failed;
            }
        }
        else
        {
            // Only travel past translationTrigger moves Began to Changed.
            if (m_state == PropGestureRecognizerState.Began &&
                Vector2.Distance(t.position, t.startPosition) > translationTrigger)
            {
                m_state = PropGestureRecognizerState.Changed;
            }
        }
    }

    /// <summary>
    /// Gestures will override this method to handle transition to began
    /// here you change maps or stores touches
    /// </summary>
    protected virtual void GestureBegan()
    {
    }

    /// <summary>
    /// Gestures will override this method to handle updates after the gesture began
    /// </summary>
    protected virtual void GestureUpdate()
    {
    }

    /// <summary>
    /// Gesture manager will relay touch changes as they occure each frame
    /// though this method.
    /// </summary>
    /// <param name='t'>
    /// T.
    /// </param>
    public void TouchEvent(PropGestureTouch t)
    {
        if (!ready)
            return;

        int index = TouchIndex(t);
        if (index != -1 && isTracking[index])
        {
            TouchUpdate(index);
        }
        else if (m_state == PropGestureRecognizerState.Possible)
        {
            if (TouchCandidate(t))
            {
                for (int i = 0; i < maxTouchTrackCount; i++)
                {
                    if (!isTracking[i])
                    {
                        // Untracked touches take the first free slot and only while Possible, so a
                        // gesture in progress does not gain new fingers.
                        m_gestureTouches[i] = t;
                        isTracking[i] = true;
                        break;
                    }
                }
            }
        }

        // If the gesture is under way with a tracked touch
        // and consume touches is enabled, tell the touch event that I own it
        if (m_state != PropGestureRecognizerState.Possible &&
            index != -1)
        {
            // Consuming needs a tracked slot, so a touch newly stored this call is not consumed
            // until a later event.
            if (isTracking[index] && consumeTouches == true)
            {
                t.Consumer = this;
            }
        }
    }
	
    /// <summary>
    /// Gather more touch data after events have been put through the touch event list.
    /// </summary>
    public void Evaluate()
    {
        if (!ready)
            return;

        if (m_state == PropGestureRecognizerState.Possible &&
            FoundAllTouches())
        {
            // Began is entered here from Evaluate, after all touch events for the frame have been
            // delivered.
            m_state = PropGestureRecognizerState.Began;
            GestureBegan();
        }

        if (m_state != PropGestureRecognizerState.Possible)
        {
            GestureUpdate();
        
            if (gestureRecognizerEventHandler != null) {
                gestureRecognizerEventHandler(this);
            }
        }

        if (m_state == PropGestureRecognizerState.Cancelled ||
            m_state == PropGestureRecognizerState.Failed ||
            m_state == PropGestureRecognizerState.Ended)
        {
            // Terminal states are reported once through GestureUpdate and the handler, then reset
            // to Possible.
            m_state = PropGestureRecognizerState.Possible;
        }
    }

    /// <summary>
    /// Responds to touch ends event.
    /// </summary>
    /// <param name='gm'>
    /// GestureManager instance with the touch event
    /// </param>
    /// <returns>
    /// Void
    /// </returns>
    protected void OnTouchesEnded(PropGestureManager gm)
    {
        if (isTracking != null)
        {
            for (int i = 0; i < isTracking.Length; i++)
            {
                isTracking[i] = false;
            }
        }
        m_state = PropGestureRecognizerState.Possible;
    }

    #region IComparable implementation
    /// <summary>
    /// Should allow implementations to be sorted by weight value
    /// </summary>
    /// <returns>
    /// negative if this recognizer has the higher weight, so that heavier
    /// recognizers sort first; zero if the weights are equal
    /// </returns>
    /// <param name='other'>
    /// Other object instance
    /// </param>
    public int CompareTo(PropGestureRecognizer other)
    {
        // Arguments are reversed, so sorting puts higher weights first.
        return other.weight.CompareTo(weight);
    }
    #endregion
}
