using UnityEngine;

/// <summary>
/// This unity script is used on a GUI camera to position and size the GUI for screen coordinates.
/// Methods in this class can be called from the GameObject containing the PropGUICameraFix.
/// </summary>
[AddComponentMenu("Propulsion/GUI/Base/GUI Camera Fix")]
public class PropGUICameraFix : MonoBehaviour 
{
	/// <summary>
	/// Initialize the component and size the gui.
	/// </summary>
	protected virtual void Awake()
	{
		UpdateOrthographicSize();
	}
	
	/// <summary>
	/// Update the guis layout.
	/// </summary>
	public virtual void UpdateOrthographicSize()
	{
		// Make the bottom-left the origin by moving the camera.
		camera.transform.localPosition = new Vector3(Screen.width * .5f, Screen.height * .5f, -500f);
		// Half the screen height makes one world unit equal one pixel vertically, and with the
		// camera centred on the screen, (0,0) falls at the bottom-left corner.
		camera.orthographicSize = Screen.height * .5f;
	}
}
