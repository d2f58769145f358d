/*
 * Slides a target object along world x by each pan step, scaled by a multiplier, through a handler
 * set on this object's recognizer.
 */
using UnityEngine;

public class PanTester :  MonoBehaviour {

	public Transform movedObject;
	public PropPanGestureRecognizer panGestureRecognizer;
	public float multiplier = 1f;
	
	void Awake() {
		// Overwrites any inspector-assigned recognizer with the one on this GameObject.
		panGestureRecognizer = GetComponent<PropPanGestureRecognizer>();
		panGestureRecognizer.gestureRecognizerEventHandler = new System.Action<PropGestureRecognizer>(OnPan);
	}

	void OnPan( PropGestureRecognizer gesture ) {
		// Only the x delta is used; for example, delta 3 with multiplier 2 moves the object +6
		// along x.
		movedObject.position += new Vector3(panGestureRecognizer.deltaTranslation.x * multiplier, 0, 0);
	}

}
