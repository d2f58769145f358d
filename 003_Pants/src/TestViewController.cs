/*
 * Sizes this object's PropView to the whole screen at startup, then lays it out; the two handlers
 * only log.
 */
using UnityEngine;
using Propulsion;

public class TestViewController : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		PropView view = gameObject.GetComponent<PropView>();
		// A center at half the screen with full-screen size spans 0,0 to
		// Screen.width,Screen.height.
		view.Frame = new Bounds(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0), new Vector3(Screen.width, Screen.height, 0));
		view.Layout();
	}

	private void OnCubePressed()
	{
		Debug.Log("Cube Pressed As Button");
	}

	private void OnButtonPressed()
	{
		Debug.Log("Button Pressed");
	}
}
