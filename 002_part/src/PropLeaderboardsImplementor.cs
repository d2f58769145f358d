/*
 * Abstract contract for a leaderboard backend, implemented by the Play Games classes, with a
 * shared LeaderboardsInitComplete event. OnLeaderboardsInitComplete copies the delegate before the
 * null check, so a concurrent unsubscribe cannot make it invoke null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class PropLeaderboardsImplementor
{
	public abstract void Init();
	public abstract bool IsConnectedToLeaderboards();
	public abstract void ConnectToLeaderboards();
	public abstract void SubmitScore(long score, string leaderboardId);
	public abstract void UpdateData();
	public abstract void UpdateLeaderboard(string leaderboardId);
	public abstract void UpdateLeaderboard(string leaderboardId, PropLeaderboardTimeScope.Scope scope);
	public abstract List<PropLeaderboardsScore> GetLeaderboard(string leaderboardId);
	public abstract void ShowLeaderboards();
	
	#region Events
	public event EventHandler LeaderboardsInitComplete;
	
	protected virtual void OnLeaderboardsInitComplete()
	{
		EventHandler handler = LeaderboardsInitComplete;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}
	#endregion
}
