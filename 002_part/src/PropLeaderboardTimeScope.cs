/*
 * Maps the game's leaderboard time scope to GPGLeaderboardTimeScope. Week becomes ThisWeek, and
 * any value outside the enum falls back to AllTime.
 */
using UnityEngine;

public static class PropLeaderboardTimeScope
{
	public enum Scope
	{
		Unknown = -1,
		Today = 0,
		Week,
		AllTime,
	};
	
	public static GPGLeaderboardTimeScope ConvertGooglePlay(this Scope value)
	{
		switch (value)
		{
		case Scope.Unknown:
			return GPGLeaderboardTimeScope.Unknown;
		case Scope.Today:
			return GPGLeaderboardTimeScope.Today;
		case Scope.Week:
			return GPGLeaderboardTimeScope.ThisWeek;
		case Scope.AllTime:
			return GPGLeaderboardTimeScope.AllTime;
		default:
			return GPGLeaderboardTimeScope.AllTime;
		}
	}
}
