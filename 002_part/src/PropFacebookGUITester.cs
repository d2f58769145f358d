/*
 * Draws an immediate-mode debug panel of four stacked buttons that drive the shared PropFacebook
 * from PropFacebookManager.Facebook. The Initialize button must be pressed first, because it is
 * the only place myPropFB is assigned; while it is null, the other buttons only log an error.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class PropFacebookGUITester : MonoBehaviourGUI
{
	#region GUI
	private const int _buttonWidth = 240;
	private const int _buttonHeight = 80;
	#endregion

	private PropFacebook myPropFB;
	
	void OnGUI()
	{
		int x = 10;
		int y = 10;
		// The area is 240 wide and 400 tall (five button heights) at (10,10); the four 80-high
		// buttons fill 320 of it.
		GUILayout.BeginArea(new Rect(x,y,_buttonWidth,(_buttonHeight*5)));
		
		GUILayoutOption[] layoutOptions = new GUILayoutOption[] { GUILayout.Width(_buttonWidth), GUILayout.Height(_buttonHeight) };
		
		if(GUILayout.Button("Initialize Facebook", layoutOptions))
		{
			// Stays null if the manager has not created a PropFacebook, in which case Init is
			// skipped.
			myPropFB = PropFacebookManager.Facebook;
			
			if(myPropFB != null && !myPropFB.IsInit)
			{
				myPropFB.Init();
			}
		}
		
		if(GUILayout.Button("Post", layoutOptions))
		{
			if(myPropFB != null)
			{
				string caption = "Check out this great game";
				string link = "http://app.example/store";
				string linkName = "PropulsionCore App";
				string imageLink = "http://images.example/game/300x250.png";

				// Builds a path to an icon inside the project's data folder; the other values are
				// fixed sample share data.
				string localImagePath = Application.dataPath + "/Textures/GUI/Icon.png";
				
				myPropFB.Post( link, linkName, imageLink, caption, localImagePath);
			}
			else
			{
				Debug.Log("ERROR: Must initialize Facebook first");
			}
		}

		if(GUILayout.Button("Like", layoutOptions))
		{
			if(myPropFB != null)
			{
				myPropFB.Like();
			}
			else
			{
				Debug.Log("ERROR: Must initialize Facebook first");
			}
		}
		
		if(GUILayout.Button("Get Permissions", layoutOptions))
		{
			if(myPropFB != null)
			{
				List<string> permissions = myPropFB.GetSessionPermissions();
				foreach(string permission in permissions)
				{
					Debug.Log("PropFacebookGUITester: permission: " + permission);
				}
			}
			else
			{
				Debug.Log("ERROR: Must initialize Facebook first");
			}
		}
		
		GUILayout.EndArea();
	}
}
