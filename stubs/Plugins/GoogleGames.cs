// Stand-in for the Google Games binding plug-in (GoogleGamesManager, GoogleGamesBinding and the Google* types): a local player
// signs in, and submitted scores are kept in memory per leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleSubmitScoreResult
{
	public string leaderboardId;
	public long score;
}

public class GoogleLeaderboard
{
	private readonly string _id;

	public GoogleLeaderboard(string id)
	{
		_id = id;
	}

	public string GetLeaderboardId() { return _id; }
}

public class GooglePlayer
{
	public string GetPlayerId() { return PlayGameServices.LocalPlayerId; }
}

public class GoogleLeaderboardScore
{
	private readonly long _score;
	private readonly long _rank;

	public GoogleLeaderboardScore(long score, long rank)
	{
		_score = score;
		_rank = rank;
	}

	public long GetRawScore() { return _score; }
	public long GetRank() { return _rank; }
	public GooglePlayer GetScoreHolder() { return new GooglePlayer(); }
	public string GetScoreHolderDisplayName() { return PlayGameServices.LocalPlayerName; }
}

public class GoogleGamesManager : MonoBehaviour
{
	public static event Action OnSignInSucceeded;
	public static event Action OnSignInFailed;
	public static event Action OnSignedOut;
	public static event Action<int, GoogleSubmitScoreResult> OnScoreSubmitted;
	public static event Action<int, List<GoogleLeaderboard>, List<GoogleLeaderboardScore>, int> OnLeaderboardScoresLoaded;

	internal static void SignedIn(bool signedIn)
	{
		Action e = signedIn ? OnSignInSucceeded : OnSignedOut;
		if (e != null)
		{
			e();
		}
	}

	internal static void ScoreSubmitted(GoogleSubmitScoreResult result) { if (OnScoreSubmitted != null) OnScoreSubmitted(0, result); }

	internal static void ScoresLoaded(string id, List<GoogleLeaderboardScore> scores)
	{
		if (OnLeaderboardScoresLoaded != null)
		{
			OnLeaderboardScoresLoaded(0, new List<GoogleLeaderboard> { new GoogleLeaderboard(id) }, scores, scores.Count);
		}
	}
}

public static class GoogleGamesBinding
{
	public enum TimeSpan
	{
		TIME_SPAN_DAILY,
		TIME_SPAN_WEEKLY,
		TIME_SPAN_ALL_TIME,
	}

	public enum LeaderboardCollection
	{
		COLLECTION_PUBLIC,
		COLLECTION_SOCIAL,
	}

	private static bool _signedIn;
	private static readonly Dictionary<string, long> best = new Dictionary<string, long>();

	public static bool GetIsSignedIn() { return _signedIn; }

	/// <summary>
	/// Sign-in succeeds at once every time, so OnSignInFailed is never raised by this stub; Play
	/// Games sign-in goes over the network and can fail.
	/// </summary>
	public static void DoSignIn()
	{
		_signedIn = true;
		GoogleGamesManager.SignedIn(true);
	}

	public static void DoSignOut()
	{
		_signedIn = false;
		GoogleGamesManager.SignedIn(false);
	}

	public static void DoShowSettings() { Debug.Log("GoogleGames: settings"); }
	public static void DoShowAllLeaderboards() { Debug.Log("GoogleGames: leaderboards"); }
	public static void DoShowSingleLeaderboard(string id) { Debug.Log("GoogleGames: leaderboard " + id); }
	public static void DoLoadLeaderboardMetadataSingle(string id) { Debug.Log("GoogleGames: metadata of " + id); }

	public static void DoSubmitScoreImmediate(string id, long score)
	{
		long old;
		if (!best.TryGetValue(id, out old) || score > old)
		{
			best[id] = score;
		}
		GoogleGamesManager.ScoreSubmitted(new GoogleSubmitScoreResult { leaderboardId = id, score = score });
	}

	public static void DoLoadPlayerCenteredScores(string id, TimeSpan span, LeaderboardCollection collection, int maxResults, bool forceReload)
	{
		List<GoogleLeaderboardScore> scores = new List<GoogleLeaderboardScore>();
		long score;
		if (best.TryGetValue(id, out score))
		{
			// The list holds at most the local player's best, with rank 1, whatever span,
			// collection or maxResults is asked for; a Play Games leaderboard also returns other
			// players' scores.
			scores.Add(new GoogleLeaderboardScore(score, 1));
		}
		GoogleGamesManager.ScoresLoaded(id, scores);
	}
}
