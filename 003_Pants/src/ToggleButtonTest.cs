/*
 * Instantiates a toggle-button prefab at the origin and logs each state change the button reports.
 */
using UnityEngine;
using Propulsion;

public class ToggleButtonTest : MonoBehaviour
{
	public GameObject toggleButtonPrefab;
	
	// Use this for initialization
	void Start ()
	{
		GameObject go = Instantiate(toggleButtonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// The prefab must carry PropToggleSpriteButton, or the subscription below fails on null.
		PropToggleSpriteButton button = go.GetComponent<PropToggleSpriteButton>();
		
		button.ToggleButtonStateChange += ButtonToggled;

	}
	
	private void ButtonToggled(object sender, System.EventArgs e)
	{
		// The cast throws if the args are another type; any state other than Active logs as
		// inactive.
		if (((ToggleButtonStateChangeArgs)e).NewState == ToggleButtonState.Active)
		{
			Debug.Log("ToggleButton active");
		}
		else
		{
			Debug.Log("ToggleButton inactive");
		}
	}
}
