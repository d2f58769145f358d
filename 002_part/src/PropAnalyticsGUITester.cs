/*
 * Draws a debug panel of buttons that drive the static PropAnalyticsManager, one button per API
 * call: starting the session, plain and timed events with and without parameters, and ending the
 * timed event. The timed-event buttons and the end buttons use the same name, "Timed Event", so
 * that they all refer to one event. Buttons fire only after Init has run; until then the manager
 * just logs a warning.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropAnalyticsGUITester : MonoBehaviour
{
	void OnGUI()
	{
		float yPos = 5f;
		float xPos = 5f;
		// Buttons double in size when either screen side is at least 960 pixels: 1280x720 gives
		// 360x80 buttons, while 800x480 gives 180x40.
		float width = Screen.width >= 960 || Screen.height >= 960 ? 360 : 180;
		float height = Screen.width >= 960 || Screen.height >= 960 ? 80 : 40;
		// Ten pixels of spacing. Each later button does yPos += yIncrement inside its Rect, so the
		// left column stacks downward.
		float yIncrement = height + 10;
		
		if(GUI.Button(new Rect(xPos, yPos, width, height), "Start Analytics Session"))
		{
			PropAnalyticsManager.Init();
		}
		
		if(GUI.Button(new Rect(xPos, yPos += yIncrement, width, height), "Log Event"))
		{
			PropAnalyticsManager.LogEvent("Event Happened");
		}
		
		if(GUI.Button(new Rect(xPos, yPos += yIncrement, width, height), "Log Event with Params"))
		{
			Dictionary<string,string> paramsFlurry = new Dictionary<string, string>();
			paramsFlurry.Add("akey1", "value1");
			paramsFlurry.Add("bkey2", "value2");
			paramsFlurry.Add("ckey3", "value3");
			paramsFlurry.Add("dkey4", "value4");
			
			PropAnalyticsManager.LogEventWithParameters("EventWithParams", paramsFlurry);
		}
		
		if(GUI.Button(new Rect(xPos, yPos += yIncrement, width, height), "Log Timed Event"))
		{
			PropAnalyticsManager.LogTimedEvent("Timed Event");
		}
		
		if(GUI.Button(new Rect(xPos, yPos += yIncrement, width, height), "Log Timed Event Params"))
		{
			Dictionary<string,string> paramsFlurry = new Dictionary<string, string>();
			paramsFlurry.Add("akey1", "value1");
			paramsFlurry.Add("bkey2", "value2");
			paramsFlurry.Add("ckey3", "value3");
			paramsFlurry.Add("dkey4", "value4");
			
			PropAnalyticsManager.LogTimedEventWithParameters("Timed Event", paramsFlurry);
		}
		
		// The second column sits flush with the right edge, with a 5-pixel margin, and starts
		// again at the top.
		xPos = Screen.width - width - 5f;
		yPos = 5f;
		
		if(GUI.Button(new Rect(xPos, yPos, width, height), "End Timed Event"))
		{
			PropAnalyticsManager.EndTimedEvent("Timed Event");
		}
		
		if(GUI.Button(new Rect(xPos, yPos += yIncrement, width, height), "End Timed w/ Params"))
		{
			Dictionary<string,string> paramsFlurry = new Dictionary<string, string>();
			paramsFlurry.Add("akey1", "value1");
			paramsFlurry.Add("bkey2", "value2");
			paramsFlurry.Add("ckey3", "value3");
			paramsFlurry.Add("dkey4", "value4");
			
			PropAnalyticsManager.EndTimedEventWithParameters("Timed Event", paramsFlurry);
		}
	}
}
