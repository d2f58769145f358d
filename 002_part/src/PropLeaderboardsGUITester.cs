/*
 * Debug screen of four vertically stacked buttons that call PropLeaderboardsManager to initialize,
 * submit a random score, fetch and log scores, and show the leaderboard overlay. Submitting and
 * fetching both use the Android leaderboard id.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class PropLeaderboardsGUITester : MonoBehaviourGUI 
{
	private string iOSLeaderboardId = "THPC_LB_1";
	private string AndroidLeaderboardId = "YOUR_ANDROID_LEADERBOARD_ID";
	
	void OnGUI()
	{
		float x = 5;
		float y = 5;
		// Either dimension at or above 960 selects large buttons; for example, a 1136x640 screen
		// gives 360x80 buttons, padded to 90, so they land at y = 5, 95, 185 and 275.
		float buttonWidth = ((Screen.width >= 960) || (Screen.height >= 960)) ? 360 : 180;
		float buttonHeight = ((Screen.width >= 960) || (Screen.height >= 960)) ? 80 : 40;
		// Each later Rect advances y by this amount inside its own argument list, stacking the
		// buttons with a 10-pixel gap.
		float padButtonHeight = buttonHeight + 10;
		
		// initialize PropLeaderboardsManager.
		if(GUI.Button(new Rect(x, y, buttonWidth, buttonHeight), "Init"))
		{
			PropLeaderboardsManager.Init();
		}

		// submit a new score when pressed.
		if(GUI.Button(new Rect(x, y += padButtonHeight, buttonWidth, buttonHeight), "Submit Random Score"))
		{
			// The int overload excludes its upper bound, so scores run from 1 to 999.
			long score = Random.Range(1, 1000);
			Debug.Log("PropLeaderboardsGUITester: Submitting score: " + score);
			PropLeaderboardsManager.SubmitScore(score, AndroidLeaderboardId);
		}
		
		// Get active leaderboard scores.
		if(GUI.Button(new Rect(x, y += padButtonHeight, buttonWidth, buttonHeight), "Get Leaderboard"))
		{
			List<PropLeaderboardsScore> scores = PropLeaderboardsManager.GetLeaderboard(AndroidLeaderboardId);
			
			// A null result and an empty list both end in the empty-leaderboard log.
			if(scores != null && scores.Count > 0)
			{
				foreach(PropLeaderboardsScore s in scores) 
				{
					Debug.Log("PropLeaderboardsGUITester: alias: " + s.Alias + " score: " + s.Value);		
				}
			}
			else 
			{
				Debug.Log("PropLeaderboardsGUITester: Leaderboard is empty");
			}
		}
		
		// Show leaderboard overlay when pressed.
		if(GUI.Button(new Rect(x, y += padButtonHeight, buttonWidth, buttonHeight), "Show Overlay"))
		{
			PropLeaderboardsManager.ShowLeaderboards();
		}
	}
}
