// Stand-in for the Prime31 Play Game Services plug-in (PlayGameServices, GPGManager and the GPG* types): a local player
// signs in on this machine and stays signed in, and scores are kept per leaderboard in a file beside PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public enum GPGLeaderboardTimeScope
{
	Unknown,
	Today,
	ThisWeek,
	AllTime,
}

public class GPGScore
{
	public string leaderboardId;
	public string playerId;
	public string displayName;
	public long value;
	public long rank;

	public override string ToString()
	{
		return string.Format("<GPGScore> leaderboardId: {0}, displayName: {1}, value: {2}, rank: {3}", leaderboardId, displayName, value, rank);
	}
}

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

public class GPGLeaderboardMetadata
{
	public string leaderboardId;
	public string title;
}

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;
	public static event Action<string> profileImageLoadedAtPathEvent;
	public static event Action<string, string> submitScoreFailedEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<string, string> loadScoresFailedEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;

	/// <summary>
	/// The plug-in answers on the next frame, as the native side does.
	/// </summary>
	internal static void OnAuthenticationSucceeded(string playerId) { Engine.nextFrame.Add(() => { if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId); }); }
	internal static void OnSubmitScoreSucceeded(string id, Dictionary<string, object> result) { Engine.nextFrame.Add(() => { if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(id, result); }); }
	internal static void OnSubmitScoreFailed(string id, string error) { Engine.nextFrame.Add(() => { if (submitScoreFailedEvent != null) submitScoreFailedEvent(id, error); }); }
	internal static void OnLoadScoresSucceeded(List<GPGScore> scores) { Engine.nextFrame.Add(() => { if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores); }); }
	internal static void OnLoadScoresFailed(string id, string error) { Engine.nextFrame.Add(() => { if (loadScoresFailedEvent != null) loadScoresFailedEvent(id, error); }); }
}

public static class PlayGameServices
{
	/// <summary>
	/// The one player of this machine.
	/// </summary>
	public const string LocalPlayerId = "local";
	public const string LocalPlayerName = "Player";

	private static string ScoresFile { get { return Path.Combine(Application.persistentDataPath, "PlayGameServicesScores.txt"); } }

	/// <summary>
	/// Holds the signed-in player's id, as the device keeps its sign-in from one start to the next.
	/// </summary>
	private static string SignInFile { get { return Path.Combine(Application.persistentDataPath, "PlayGameServicesSignIn.txt"); } }

	public static bool isSignedIn() { return File.Exists(SignInFile); }

	/// <summary>
	/// Sign-in always succeeds here and lasts until the sign-in file is deleted, so
	/// authenticationFailedEvent is never raised; Play Games sign-in goes over the network and can
	/// fail.
	/// </summary>
	public static void authenticate()
	{
		File.WriteAllText(SignInFile, LocalPlayerId);
		Debug.Log("PlayGameServices: signed in as " + LocalPlayerName);
		GPGManager.OnAuthenticationSucceeded(LocalPlayerId);
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if (!isSignedIn())
		{
			GPGManager.OnSubmitScoreFailed(leaderboardId, "not signed in");
			return;
		}
		File.AppendAllText(ScoresFile, leaderboardId + "\t" + score.ToString(CultureInfo.InvariantCulture) + "\t" + DateTime.Now.ToString("o", CultureInfo.InvariantCulture) + Environment.NewLine);
		Debug.Log("PlayGameServices: submitted " + score + " to " + leaderboardId);
		GPGManager.OnSubmitScoreSucceeded(leaderboardId, new Dictionary<string, object> { { "leaderboardId", leaderboardId }, { "score", score } });
	}

	/// <summary>
	/// The player's best score on the board within the time scope, as a list of one, or an empty list.
	/// </summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool playerCentered, bool socialOnly)
	{
		if (!isSignedIn())
		{
			GPGManager.OnLoadScoresFailed(leaderboardId, "not signed in");
			return;
		}
		GPGManager.OnLoadScoresSucceeded(Scores(leaderboardId, timeScope));
	}

	/// <summary>
	/// Prints each board's all-time best to the log instead of opening the Play Games leaderboard
	/// screen.
	/// </summary>
	public static void showLeaderboards()
	{
		Debug.Log("PlayGameServices: leaderboards");
		foreach (string id in Boards())
		{
			showLeaderboard(id, GPGLeaderboardTimeScope.AllTime);
		}
	}

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		Debug.Log("PlayGameServices: leaderboard " + leaderboardId + " (" + timeScope + ")");
		foreach (GPGScore s in Scores(leaderboardId, timeScope))
		{
			Debug.Log("  " + s.rank + ". " + s.displayName + " " + s.value);
		}
	}

	private static List<string[]> Entries()
	{
		List<string[]> entries = new List<string[]>();
		if (File.Exists(ScoresFile))
		{
			foreach (string line in File.ReadAllLines(ScoresFile))
			{
				string[] e = line.Split('\t');
				if (e.Length == 3)
				{
					entries.Add(e);
				}
			}
		}
		return entries;
	}

	private static List<string> Boards()
	{
		List<string> ids = new List<string>();
		foreach (string[] e in Entries())
		{
			if (!ids.Contains(e[0]))
			{
				ids.Add(e[0]);
			}
		}
		return ids;
	}

	/// <summary>
	/// Reads only this device's file and gives one score, the player's own best, always ranked 1,
	/// where a Play Games board ranks it among other players; Today compares local dates and
	/// ThisWeek means the last seven days.
	/// </summary>
	private static List<GPGScore> Scores(string leaderboardId, GPGLeaderboardTimeScope timeScope)
	{
		GPGScore best = null;
		foreach (string[] e in Entries())
		{
			DateTime when = DateTime.Parse(e[2], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			bool inScope = timeScope == GPGLeaderboardTimeScope.Today ? when.Date == DateTime.Now.Date
				: timeScope == GPGLeaderboardTimeScope.ThisWeek ? when > DateTime.Now.AddDays(-7) : true;
			long value = long.Parse(e[1], CultureInfo.InvariantCulture);
			if (e[0] == leaderboardId && inScope && (best == null || value > best.value))
			{
				best = new GPGScore { leaderboardId = leaderboardId, playerId = LocalPlayerId, displayName = LocalPlayerName, value = value, rank = 1 };
			}
		}
		List<GPGScore> scores = new List<GPGScore>();
		if (best != null)
		{
			scores.Add(best);
		}
		return scores;
	}
}
