using UnityEngine;

using System;
using System.Collections.Generic;

/// <summary>
/// The manager keeps track of all PropGestureRecognizer components active
/// in the scene and forwards touch and hit event information to them. This
/// manager MUST exist in a scene in order for Gesture Recognizers to function
/// and must be manually added to scene. (Normally to the OTCamera gameObject)
/// </summary>
[AddComponentMenu("Propulsion/Gesture Recognizer/Gesture Manager")]
public class PropGestureManager : MonoBehaviour
{

	//-----------------------------------------------------------------------
	// Type Declarations
	//-----------------------------------------------------------------------
	
	/// <summary>
	/// There is a update ordering problem when both recognizers and this manager
	/// tries to enable or disable the recognizers or gestures.  This class is
	/// used to track those config changes to be applied after GestureManager
	/// does updates.
	/// </summary>
	private class GestureNotice 
	{
		/// <summary>
		/// True queues the recognizer to be added to the managed list, false queues it for removal.
		/// </summary>
		public bool manage;
		public PropGestureRecognizer recognizer;
		public GestureNotice (bool m, PropGestureRecognizer r)
		{
			manage = m;
			recognizer = r;
		}
	}
	
	//-----------------------------------------------------------------------
	// The following members track touch information per each gesture point
	//-----------------------------------------------------------------------
	/// <summary>
	/// Contains the number of touch events that occured in the last frame.
	/// </summary>
	private int lastFrameTouchCount = 0;
	
	/// <summary>
	/// Track the touch count in the current frame.
	/// </summary>
	private int thisFrameTouchCount = 0;
	
	/// <summary>
	/// The gesture touches.
	/// </summary>
	public Dictionary<int,PropGestureTouch> GestureTouches
		= new Dictionary<int, PropGestureTouch>();
	
	/// <summary>
	/// The number of finger touches that is required to register touch events
	/// </summary>
	[SerializeField]
	private int _touchTrackCount = 1;
	public int TouchTrackCount 
	{
		get {
			return _touchTrackCount;
		}
		set {
			_touchTrackCount = value;
		}
	}
	
	public static event Action<PropGestureManager> TouchesStarted;
	public static event Action<PropGestureManager> TouchesEnded;
	
	/// <summary>
	/// Should this manager translate finger touches into ray hits
	/// </summary>
	public bool handleRayCasts = true;
	
	/// <summary>
	/// List of all active cameras that are consumable by the raycaster
	/// </summary>
	public List<Camera> raycastCameras = new List<Camera>();
	
	/// <summary>
	/// If there are going to be camera other than Camera.main this list of 
	/// layer masks can be used to factor out each corresponding camera in
	/// the raycast list.  Note, these lists must have the same number of
	/// elements
	/// </summary>
	public List<LayerMask> layerMasks = new List<LayerMask>();
	
	/// <summary>
	/// List of all PropGestureRecognizer components attached to game objects
	/// in the current scene.
	/// </summary>
	[HideInInspector]
	public List<PropGestureRecognizer> recognizers = new List<PropGestureRecognizer>();
	
	/// <summary>
	/// Stores change notices heard during a recognizer update cycle that need
	/// to be applied when the update cycle has completed.  Specifically this
	/// prevents notices to be added during an iteration causing an exception.
	/// </summary>
	[HideInInspector]
	private List<GestureNotice> notices = new List<GestureNotice>();
	
	//-----------------------------------------------------------------------
	//	Simulator Control Setup
	private Vector2 simulatedTouchPivot = Vector2.zero;
	private Vector2 simulatedTouchPoint = Vector2.zero;
	private Vector2 lastMousePoint = Vector2.zero;
	
	public static event EventHandler HardwareBackButtonEvent;
	public static event EventHandler HardwareHomeButtonEvent;
	
	//-----------------------------------------------------------------------
	// Unity Supplied Methods
	//-----------------------------------------------------------------------
	
	/// <summary>
	/// 	Provide a default Raycast camera
	/// </summary>
	void Start ()
	{
		if ( raycastCameras.Count == 0 ) {
			LayerMask lm = new LayerMask();
			// All bits set, so the default camera's raycast hits every layer.
			lm.value = -0x0001;
			layerMasks.Add(lm);
			// A mask is added alongside the camera because the raycast loops index layerMasks by
			// camera index; the two lists must stay the same length.
			raycastCameras.Add(Camera.main);
		}
	}

	/// <summary>
	/// 	Main update for touch and recognizer events
	/// </summary>
	///	Handle touches and update recognizers
	void Update ()
	{
		UpdateTarget();
		
		// track touch counts for the current frame.
		thisFrameTouchCount = 0;
		
		// Mobile players always take real touches; elsewhere, two or more touches also switch to
		// touch handling instead of mouse simulation.
		if ( Application.platform == RuntimePlatform.IPhonePlayer ||
			 Application.platform == RuntimePlatform.Android ||
			 Input.touchCount >= 2 )
			HandleTouches();
		else
			HandleInput();
		
		// If the number of touches to start new gestures has changed from
		// zero to something else, we have firsts in terms of gestures starting
		// and fire off a touches started event.
		if ( lastFrameTouchCount == 0 && thisFrameTouchCount > 0 ) {
			// Fires only on the frame the count moves from zero to nonzero.
			if (TouchesStarted != null) {
				TouchesStarted(this);
			}
		}
		
		// heartbeat event to gesture recognizers for update
		for ( int i = 0; i < recognizers.Count; i++ ) {
			PropGestureRecognizer r = recognizers[i];
			if ( r ) 
				r.Evaluate();
		}
		
		// If touch counts for the current frame are zero and the last frame were
		// non-zero, we have lasts in terms of gestures ending and we signal
		// the touch ends event.
		if ( lastFrameTouchCount > 0 && thisFrameTouchCount == 0 ) {
			if (TouchesEnded != null) {
				TouchesEnded(this);
			}		
			// Touch records are dropped only after recognizers have had TouchesEnded, so they get
			// fresh instances on the next press.
			GestureTouches.Clear();
		}
		
		// Store the current touch count
		lastFrameTouchCount = thisFrameTouchCount;
		
		// Process any notices that heard a change request during the update cycle
		if ( notices.Count > 0 ) {
			
			// Go through the notices
			for ( int i = 0; i < notices.Count; i++ ) {
				// Notices are applied only after the recognizer loops finish, because enabling or
				// disabling during iteration would change the list.
				GestureNotice notice = notices[i];
				
				// Either add to or remove from the active list
				if (notice.manage) {
					if (!recognizers.Contains(notice.recognizer)) {
						recognizers.Add(notice.recognizer);
					}
				}
				else {
					if (recognizers.Contains(notice.recognizer)) {
						recognizers.Remove(notice.recognizer);
					}
				}
			}
			// Clear notices for the next cycle
			notices.Clear();
			// Update the order of the gestures.
			recognizers.Sort ();
		}
	}
	
	/// <summary>
	/// Initial configuration of any recognizers found in the scene and to
	/// listen for events from gesture recognizers
	/// </summary>
	void OnEnable ()
	{
		// Find all the gesture recognizers in the scene and start to manage them
		foreach (PropGestureRecognizer r in 
				(FindObjectsOfType(typeof(PropGestureRecognizer)) 
					as PropGestureRecognizer[])) {
			if (!recognizers.Contains(r)) {
				recognizers.Add (r);
			}
		}
		recognizers.Sort ();
		
		// Listen to gesture state change events
		PropGestureRecognizer.gestureEnabled += OnGestureEnabled;
		PropGestureRecognizer.gestureDisabled += OnGestureDisabled;
	}
	
	/// <summary>
	/// Clear the recognizer list when the gesture manager changes state
	/// </summary>
	void OnDisable ()
	{
		PropGestureRecognizer.gestureEnabled -= OnGestureEnabled;
		PropGestureRecognizer.gestureDisabled -= OnGestureDisabled;
		// The list is rebuilt from a scene scan on the next OnEnable.
		recognizers.Clear ();
	}

	/// <summary>
	/// Add a gesture recognizer to the manger when one is enabled
	/// </summary>
	/// <param name="recognizer">
	/// A <see cref="PropGestureRecognizer"/>
	/// </param>
	void OnGestureEnabled (PropGestureRecognizer recognizer) 
	{
		GestureNotice notice = new GestureNotice(true, recognizer);
		notices.Add (notice);
	}
	
	/// <summary>
	/// Remove a gesture recognizer from the manager when it becomes disabled
	/// </summary>
	/// <param name="recognizer">
	/// A <see cref="PropGestureRecognizer"/>
	/// </param>
	void OnGestureDisabled (PropGestureRecognizer recognizer) 
	{
		GestureNotice notice = new GestureNotice(false, recognizer);
		notices.Add (notice);
	}
	
	/// <summary>
	/// 	Provides a gesture touch instance for the specified finger
	/// </summary>
	/// <param name='fingerID'>
	/// <c>int</c> index of the Touch, as provided by Unity Input manager
	/// </param>
	/// <returns>
	/// Returns a <see cref="PropGestureTouch"/> instance for the table key'ed index
	/// </returns>
	public PropGestureTouch GetGestureTouch(int fingerID)
	{
		// One persistent touch record per finger id, created on first use and kept until every
		// touch ends.
		if ( GestureTouches.ContainsKey(fingerID) )
			return GestureTouches[fingerID];
		
		PropGestureTouch gt = new PropGestureTouch();
		GestureTouches.Add (fingerID, gt);
		return gt;
	}
	
	/// <summary>
	/// Helper method to send messages to any objects that handle gesture events
	/// </summary>
	/// <param name="t">
	/// A <see cref="Transform"/> to send the message to
	/// </param>
	/// <param name="m">
	/// A <see cref="System.String"/> the message name (as normally sent 
	/// using gameObject.SendMessage)
	/// </param>
	/// <param name="arg">
	/// A <see cref="System.Object"/> to pass as the message argument
	/// </param>
	void SendMessage (Transform t, string m, System.Object arg)
	{
		if (t) {
			t.SendMessage (m, arg, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// 	Converts touch events to our custom gesture events
	/// </summary>
	/// This method is exercised when the device supports multi touch!
	void HandleTouches ()
	{
		// Nothing to do if there are no touches
		// check the zero condition each frame.
		if (Input.touchCount == 0) { 
			return;
		}
		
		// Every touch counts toward the start and end events, even those beyond TouchTrackCount.
		thisFrameTouchCount = Input.touchCount;
		
		// Only track up to the configured number of touches
		int count = Mathf.Min(Input.touches.Length,TouchTrackCount);
		for (int i = 0; i < count; i++) { 
			Touch	t = Input.touches[i];
			
			// A negative finger id means no usable finger, and is never used as a key.
			if ( t.fingerId < 0 )
				continue;
			
			// Find the PropGestureTouch to update or allocate a new one
			PropGestureTouch gt = GetGestureTouch(t.fingerId);

			gt.phase = t.phase;
			gt.position = t.position;
			
			// The previous hit transform is captured before the raycast overwrites it, for the
			// enter and exit comparison below.
			Transform PrevTransform = gt.hit.transform;
			
			// reset hit to an empty instance for the finger oldCount
			RaycastHit hit = new RaycastHit();
			
			// If disabled or if GUI component is handling starting a raycast is not appropriate
			if ( !handleRayCasts ||
				 GUIUtility.hotControl != 0 ) {
				gt.hitSuccess = false;
				gt.hit = hit;
			}
			else {
				// Find touches that hit colliders
				for ( int c = 0; c < raycastCameras.Count; c++) {
					// Don't ray cast if the camera isn't defined.
					if (raycastCameras[c] == null)
						continue;
					
					Ray ray = raycastCameras[c].ScreenPointToRay(new Vector3(t.position.x, t.position.y, 0));
					// Cameras are tried in list order and the first hit wins; a miss on every
					// camera leaves hitSuccess false.
					gt.hitSuccess = Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMasks[c].value);
					gt.hit = hit;
					if ( gt.hitSuccess )
						break;
				}
			}		
			
			gt.deltaTime = t.deltaTime;
			
			// Touch has been recognized by the system
			if ( t.phase == TouchPhase.Began ) {
				gt.fingerId = t.fingerId ;
				gt.startPosition = t.position;
				// The start hit is kept for the life of the touch and decides between OnRelease
				// and OnReleaseOutside.
				gt.startHit = hit;
				gt.startHitSuccess = gt.hitSuccess;
				
				// New touches always start with a lifespan of zero
				// (this will not be incremented when the touch is processed)
				gt.lifeSpan = 0;
				// Clearing the consumer lets recognizers compete for the new touch.
				gt.Consumer = null;
				
				// If the touch succeeded with a hit on a collider, send the press message
				if (gt.hitSuccess) {
					SendMessage (hit.transform, "OnPress", gt);
				}
			}
			else {
				// Finger remains on the screen here
				
				// Increment the lifespan by the frame rate time
				gt.lifeSpan += Time.deltaTime;
				gt.deltaPosition = t.deltaPosition;
				
				// If the final hit succedded with a collider different than the 
				// transform from last frame we have dragged outside
				if ( PrevTransform != gt.hit.transform ) {
					
					// If the finger was previously associated with a collider
					// send the drag exit message
					if ( PrevTransform != null)
						SendMessage ( PrevTransform, "OnDragExit", gt);
					
					// If the touch at this frame has now collided with a
					// collider
					if (gt.hitSuccess) {
						SendMessage (gt.hit.transform, "OnDragEnter", gt);
					}
				}
				
				// If the finger was already on a collider, send the drag over
				// message (this will be sent each frame until the finger is removed
				// from the screen
				else if (gt.hitSuccess) {
					SendMessage (gt.hit.transform, "OnDragOver", gt);
				}
				
				// If we failed to start over an object but have now moved
				// to a new object, we have dragged outside of the initial press
				if ( gt.startHitSuccess && gt.startHit.transform != gt.hit.transform)
					SendMessage (gt.startHit.transform, "OnDragOutside", gt);					
			}
			
			// When the finger is lifted off the screen, the system sends ended
			// or canceled notification
			if ( t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled ) {
				
				// Invalidate the fingerID
				gt.fingerId = -1;
				if ( gt.startHitSuccess ) {
					if ( gt.hit.transform == gt.startHit.transform ) {
						SendMessage (gt.startHit.transform, "OnRelease", gt);
					}
					else {
						SendMessage (gt.startHit.transform, "OnReleaseOutside", gt);
					}
				}
			}
			
			// Send this gesture touch to any gesture recognizers
			for ( int j = 0; j < recognizers.Count; j++ ) {
				PropGestureRecognizer r = recognizers[j];
				if ( r ) {
					// Recognizers get the touch after the scene messages, in weight order.
					r.TouchEvent(gt);
				}
			}
		}
	}
	
	/// <summary>
	/// 	This method will convert mouse input to gesture events
	/// </summary>
	/// 	This method is executed when the device does not support tounch (desktop)
	void ProcessInput (int index)
	{
		// Finger index exceeds the number of events we are supposed to track
		// at any one time
		if ( index + 1 > TouchTrackCount )
			return;
		
		// Associate a persistent PropGestureTouch for the finger index
		PropGestureTouch gt = GetGestureTouch(index);
		
		// Canceled means no mouse activity for this finger this frame; everything below is skipped
		// unless a later test changes it.
		gt.phase = TouchPhase.Canceled;
		
		// Index the xyz button to send for left middle or right
		// when a finger emulates a second finger touch 
		int xyzButton = (index < 3) ? index : index - 3;
		
		// Test for click-down event
		if ( Input.GetMouseButtonDown(xyzButton) ) {
			// finger index 0 to 2, or finger index 3 to 5 with two touch config
			if (index < 3 || secondTouch ) {
				gt.phase = TouchPhase.Began;
				thisFrameTouchCount++;
			}
		} 
		else
		// Test for down (still pressing) event
		if ( Input.GetMouseButton(xyzButton) ) {
			// finger index 0 to 2, or finger index 3 to 5 with two touch config
			if (index < 3  || secondTouch ) {
				gt.phase = TouchPhase.Moved;
				thisFrameTouchCount++;
			// Pressing Alt mid-drag restarts the gesture so the second finger joins from a fresh
			// Began.
			if ( Input.GetKeyDown (KeyCode.RightAlt) ||
				 Input.GetKeyDown (KeyCode.LeftAlt)) {
					
					// Make sure we start a new gesture
					gt.phase = TouchPhase.Began;
				}
			}
		}
		
		/// Test for mouse button up - overrides gt phase
		if ( Input.GetMouseButtonUp(xyzButton) ) {
			// Button release is tested last and overrides Began or Moved.
			gt.phase = TouchPhase.Ended;
		}
		
		/// Test for alt key up ending the simulated second finger - overrides gt phase
		if ( index >= 3 ) {
			if (Input.GetKeyUp (KeyCode.RightAlt) ||
				Input.GetKeyUp (KeyCode.LeftAlt)) {
				if ( ! secondTouch ) {
					// Releasing Alt ends only the simulated finger; the real mouse finger keeps
					// going.
					gt.phase = TouchPhase.Ended;
				}			
			}
		}
		
		// If there was mouse activity for this finger this frame
		// do the work to update the touch event and send messages
		if ( gt.phase != TouchPhase.Canceled ) {
			
			// Store potential transform
			Transform PrevTransform = gt.hit.transform;
			
			// If disabled or if GUI component is handling starting a raycast is not appropriate
			if ( !handleRayCasts ||
			 	 GUIUtility.hotControl != 0 ) {
				gt.hitSuccess = false;
				gt.hit = new RaycastHit();
			}
			else {
				// Calculate potential colliider hit
				for ( int c = 0; c < raycastCameras.Count; c++) {
					// Don't ray cast if the camera isn't defined.
					if (raycastCameras[c] == null)
						continue;
					
					RaycastHit hit;
					Ray ray = 
						raycastCameras[c].ScreenPointToRay(Input.mousePosition);
					gt.hitSuccess = Physics.Raycast(ray, out hit, 
						float.PositiveInfinity, layerMasks[c].value);
					gt.hit = hit;
					// Break now to accept the hit; otherwise mild chance
					// that hit will resolve to the last camera
					if ( gt.hitSuccess )
						break;
				}
			}
			
			// The system automatically calculates the delta time per touch
			// so we do it for clicks also
			gt.deltaTime = Time.deltaTime;
			
			// First frame click, left handle values
			if ( gt.phase == TouchPhase.Began ) {
	
				gt.fingerId = index;
				if ( index < 3 ) {
					gt.startPosition = Input.mousePosition;
					gt.position = Input.mousePosition;
				}
				else {
					// Simulated fingers use the point mirrored about the pivot, not the mouse
					// position.
					gt.startPosition = simulatedTouchPoint;
					gt.position = simulatedTouchPoint;
				}
				
				// Store the initial raycast collider results
				gt.startHitSuccess = gt.hitSuccess;
				gt.startHit = gt.hit;
				
				// New touches always start with a lifespan of zero
				gt.lifeSpan = 0;
				gt.deltaPosition = Vector2.zero;
				gt.Consumer = null;
				
				// If the touch succeeded with a hit on a collider, send the press message
				if (gt.startHitSuccess) {
					SendMessage (gt.startHit.transform, "OnPress", gt);
				}
			}

			// Similar - last frame touch, set invalides
			else if ( gt.phase == TouchPhase.Ended ) {
				
				// Invalidate the fingerID
				gt.fingerId = -1;
				if ( gt.startHitSuccess ) {
					if ( gt.hit.transform == gt.startHit.transform ) {
						SendMessage (gt.startHit.transform, "OnRelease", gt);
					}
					else {
						SendMessage (gt.startHit.transform, "OnReleaseOutside", gt);
					}
				}
			}
			// If the gesture is not the first or the last frame for the finger
			// we handle drag events for over and outside
			else {
				// Calculate a delta value for any consumer that is expecting it
				if ( index < 3 ) 
					gt.deltaPosition = (Vector2)Input.mousePosition - gt.position;
				else
					gt.deltaPosition = simulatedTouchPoint - gt.position;
					
				
				// If the final hit succedded with a collider different than the 
				// transform from last frame we have dragged outside
				if ( PrevTransform != gt.hit.transform ) {
					
					// If the finger was previously associated with a collider
					// send the drag exit message
					if ( PrevTransform != null)
						SendMessage (PrevTransform, "OnDragExit", gt);
					
					// If the touch at this frame has now collided with a
					// collider
					if (gt.hitSuccess) {
						SendMessage (gt.hit.transform, "OnDragEnter", gt);
					}
				}
				
				// If the finger was already on a collider, send the drag over
				// message (this will be sent each frame until the finger is removed
				// from the screen
				else if (gt.hitSuccess) {
					SendMessage (gt.hit.transform, "OnDragOver", gt);
				}
				
				// If we failed to start over an object but have now moved
				// to a new object, we have dragged outside of the initial press
				if ( gt.startHitSuccess && gt.startHit.transform != gt.hit.transform)
					SendMessage (gt.startHit.transform, "OnDragOutside", gt);					
			}
			
			// Store the current position value
			if (index < 3) 
				gt.position = Input.mousePosition;
			else
				gt.position = simulatedTouchPoint;
				
			// Accumulate the lifespan of the touch
			gt.lifeSpan += Time.deltaTime;
			
			// Send this gesture touch to any gesture recognizers
			for ( int j = 0; j < recognizers.Count; j++ ) {
				PropGestureRecognizer r = recognizers[j];
				if ( r ) {
					r.TouchEvent(gt);
				}
			}
		}
	}
	
	/// <summary>
	/// When a desktop system does not do real touch, the interface class will
	/// emulate one and two fingers to test gesture logic.  This test verifies
	/// that the device, and interface have been set to enable two touch 
	/// simulator 
	/// </summary>
	bool secondTouch = false;
	
	/// <summary>
	/// 	Converts user input events to Gesture Events
	/// </summary>
	/// This method is exercised when the device does not support tounch at all
	void HandleInput ()
	{
		// Determine if Alt allows for simulated touches.
		// Anchor the simulated touch away from mouse events.
		// reference last mouse position to test for delta position during up.
		secondTouch = 
			Input.GetKey (KeyCode.RightAlt) ||
			Input.GetKey (KeyCode.LeftAlt);
			
		if (Input.GetKeyDown(KeyCode.RightAlt) ||
			Input.GetKeyDown (KeyCode.LeftAlt)) {
			// On Alt press the pivot resets to the center of the first raycast camera's viewport;
			// this needs at least one camera in the list.
			Rect rect = raycastCameras[0].pixelRect;
			simulatedTouchPivot = new Vector2(
				rect.xMin + rect.width * 0.5f,
				rect.yMin + rect.height * 0.5f);
			lastMousePoint = Input.mousePosition;
		}
		
		if (Input.GetKey(KeyCode.LeftShift) ||
			Input.GetKey(KeyCode.RightShift)) {
			
			// Holding Shift moves the pivot with the mouse, so the mirrored finger keeps its
			// offset while both fingers pan together.
			simulatedTouchPivot += 
				(Vector2)Input.mousePosition - lastMousePoint;
		}
		
		if (secondTouch) {
			// Reflect the mouse through the pivot, i.e. 2*pivot - mouse; e.g. pivot (400,300),
			// mouse (500,350) gives (300,250), so the fingers pinch symmetrically.
			simulatedTouchPoint = 
				simulatedTouchPivot - (Vector2)Input.mousePosition + 
				simulatedTouchPivot;
		}
		
		lastMousePoint = Input.mousePosition;
		
		// Test a maximun of three fingers
		// index 0 is always left mouse
		// index 1 is RMO
		// index 2 is MMO
		// index 3 to 5 simulates a second finger
		for (int index = 0; index < 3; index++ ) {
			// Each button is processed as a real finger and then as its mirrored twin, so twin
			// indices run 3 to 5.
			ProcessInput(index);
			ProcessInput(index+3);
		}
	}

	/// <summary>
	/// Fire the hardware button events when the matching keys are released
	/// </summary>
	void UpdateTarget ()
	{
		// If the user hit back, fire the custom event
		if (Input.GetKeyUp(KeyCode.Escape)) {
            if (HardwareBackButtonEvent != null) {
                HardwareBackButtonEvent(this, EventArgs.Empty);
            }
        }
		// if the user hit the menu button, fire the custom event
        else if (Input.GetKeyUp(KeyCode.Menu)) {
            if (HardwareHomeButtonEvent != null) {
                HardwareHomeButtonEvent(this, EventArgs.Empty);
            }
        }		
	}
}
