using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds one static scoreboard backend. The static methods forward to it after Init.
/// </summary>
public class PropLeaderboardsManager : MonoBehaviour
{
	public string[] iOSLeaderBoardIDs;
	public string[] AndroidLeaderBoardIDs;
	
	private static bool _isInit = false;
	public static bool IsInit
	{
		get { return _isInit; }
	}
	
	
	private static PropLeaderboardsImplementor _implementation;
	public static PropLeaderboardsImplementor Implementation
	{
		get { return _implementation; }
	}

	void Start()
	{
		DontDestroyOnLoad(this);
		Setup();
	}
	
	public void Setup()
	{
		// Runs once. Later copies of this component keep the first backend.
		if (_implementation != null)
			return;
		
		// No backend is created when the Android ids are null. Init then leaves the flag unset, so
		// the forwarding methods do nothing.
		if(AndroidLeaderBoardIDs != null)
		{
			_implementation = new PropLeaderboardsPlayGameServices(AndroidLeaderBoardIDs);
		}
	}
	
	protected void OnApplicationPause(bool theState)
	{
		if (theState) {
			if (Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.OSXEditor)
				return;
		} else {
			if (Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.OSXEditor)
				return;
		}
	}
	
	public static void Init()
	{
		if (!_isInit) {
			// The flag is set only with a backend, so an Init after a later Setup initializes it.
			if (_implementation != null) {
				_isInit = true;
				_implementation.Init();
			}
		}
	}
	
	public static void SubmitScore(long score, string leaderboardId)
	{
		if (_isInit) {
			_implementation.SubmitScore(score, leaderboardId);
		}
	}
	
	public static List<PropLeaderboardsScore> GetLeaderboard(string leaderboardId)
	{
		if (_isInit) {
			return _implementation.GetLeaderboard(leaderboardId);
		}
		// Returns null before Init, the same as for a leaderboard that has not loaded.
		return null;
	}
	
	public static void ShowLeaderboards()
	{
		if (_isInit) {
			_implementation.ShowLeaderboards();
		}
	}
	
	public static void UpdateData()
	{
		if (_isInit) {
			_implementation.UpdateData();
		}
	}
}
