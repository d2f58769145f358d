/*
 * Leaderboard backend built on GoogleGamesBinding calls and GoogleGamesManager callbacks. Init
 * finds or creates the GameObject that hosts the manager and subscribes to its static sign-in,
 * sign-out, score-submitted and scores-loaded events. The request methods first check that the
 * player is signed in and do nothing otherwise. Loaded scores arrive asynchronously through
 * ScoresLoaded, which fills _allLeaderboards keyed by leaderboard ID. GetLeaderboard only reads
 * that cache, and sign-out replaces it with an empty one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class PropLeaderboardsGameServices : PropLeaderboardsImplementor
{
	#region Properties
	/// <summary>
	/// Guards Init so the listeners are subscribed only once. The events are static, so a second
	/// subscription would deliver every callback twice.
	/// </summary>
	protected bool _isInit;
	protected bool _isSignedIn;
	protected GoogleGamesManager _googleGamesManager;
	
	//
	// Leaderboard variables
	//
	protected string[] _leaderboardIds;
	/// <summary>
	/// Cache of the last loaded scores per leaderboard ID. Each load replaces a board's list
	/// wholesale rather than merging into it.
	/// </summary>
	protected Dictionary<string, List<PropLeaderboardsScore>> _allLeaderboards = new Dictionary<string, List<PropLeaderboardsScore>>();
	protected GoogleSubmitScoreResult _submittedScoreReport;
	
	#endregion
	
	#region Creation/Manager Functions

	public PropLeaderboardsGameServices(string[] leaderboardIds)
	{
		_leaderboardIds = leaderboardIds;
	}

	#endregion
	
	#region Native Interface Functions
	
	public override void Init()
	{
        if (!_isInit)
        {
            // Reuses an existing GameObject named GoogleGamesManager so its component is not
            // duplicated, and creates one only when none is found.
            GameObject tmpObject = GameObject.Find("GoogleGamesManager");
            if (tmpObject)
            {
                _googleGamesManager = tmpObject.GetComponent<GoogleGamesManager>();
            }
            else
            {
                tmpObject = new GameObject("GoogleGamesManager");
                _googleGamesManager = tmpObject.AddComponent<GoogleGamesManager>();
            }
			
            _isInit = true;
			EnableListeners();
			
			// Covers a player who signed in before Init; otherwise the PlayerAuthenticated
			// callback triggers the refresh.
			if (IsConnectedToLeaderboards()) { UpdateData(); }
        }
	}
	
	public override void SubmitScore(long score, string leaderboardId)
	{
		if (IsConnectedToLeaderboards())
		{
			GoogleGamesBinding.DoSubmitScoreImmediate(leaderboardId, score);
			
		}
	}
	
	public override bool IsConnectedToLeaderboards()
	{
		return GoogleGamesBinding.GetIsSignedIn();
	}
	
	public override void ConnectToLeaderboards()
	{
		// Does nothing when offline or when already signed in.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (!IsConnectedToLeaderboards()) {
				GoogleGamesBinding.DoSignIn();
			}
		}
	}
	
	public void ShowSettings()
	{
		if(IsConnectedToLeaderboards())
		{
			GoogleGamesBinding.DoShowSettings();
		}
	}
	
	public void SignOut()
	{
		if(IsConnectedToLeaderboards())
		{
			GoogleGamesBinding.DoSignOut();
		}
	}
	
	public override void UpdateData()
	{
		if (IsConnectedToLeaderboards())
		{
		}
	}
	
	public override List<PropLeaderboardsScore> GetLeaderboard(string leaderboardId)
	{
		// Returns null, not an empty list, when no scores have been loaded for the ID or after
		// sign-out has cleared the cache.
		if (_allLeaderboards.ContainsKey(leaderboardId))
			return _allLeaderboards[leaderboardId];
		return null;
	}
	
	public override void ShowLeaderboards()
	{
		if (IsConnectedToLeaderboards()) {
			GoogleGamesBinding.DoShowAllLeaderboards();
		}
	}
	
	public void ShowLeaderboard(string leaderboardId)
	{
		if (IsConnectedToLeaderboards())
			GoogleGamesBinding.DoShowSingleLeaderboard(leaderboardId);
	}
	
	public void UpdateLeaderboardIds()
	{
	}
	
	public override void UpdateLeaderboard(string leaderboardId)
	{
		if(IsConnectedToLeaderboards())
			GoogleGamesBinding.DoLoadLeaderboardMetadataSingle(leaderboardId);
	}
	
	/// <summary>
	/// Today maps to the daily span and Week to the weekly span; every other scope, Unknown
	/// included, maps to all-time. Scores are requested player-centered from the public collection.
	/// </summary>
	public override void UpdateLeaderboard(string leaderboardId, PropLeaderboardTimeScope.Scope scope)
	{
		// Loads the scores of the scope's span; they arrive through ScoresLoaded.
		if(IsConnectedToLeaderboards())
			GoogleGamesBinding.DoLoadPlayerCenteredScores(leaderboardId, scope == PropLeaderboardTimeScope.Scope.Today ? GoogleGamesBinding.TimeSpan.TIME_SPAN_DAILY : scope == PropLeaderboardTimeScope.Scope.Week ? GoogleGamesBinding.TimeSpan.TIME_SPAN_WEEKLY : GoogleGamesBinding.TimeSpan.TIME_SPAN_ALL_TIME, GoogleGamesBinding.LeaderboardCollection.COLLECTION_PUBLIC, 10, false);
	}
	
	public void UpdateAllLeaderboards()
	{
		if(IsConnectedToLeaderboards())
		{
			for(int i = 0; i < _leaderboardIds.Length; ++i)
			{
				GoogleGamesBinding.DoLoadPlayerCenteredScores(_leaderboardIds[i], GoogleGamesBinding.TimeSpan.TIME_SPAN_ALL_TIME, GoogleGamesBinding.LeaderboardCollection.COLLECTION_PUBLIC, 10, false);
			}
		}
	}
	#endregion
	
	#region Callbacks
	
	protected void EnableListeners()
	{
		// The events are static on GoogleGamesManager, so these handlers stay attached, and keep
		// this object reachable, until DisableListeners removes them.
		GoogleGamesManager.OnSignInSucceeded += PlayerAuthenticated;
		
		GoogleGamesManager.OnSignInFailed += PlayerFailedToAuthenticate;
		
		GoogleGamesManager.OnSignedOut += PlayerLoggedOut;

		GoogleGamesManager.OnScoreSubmitted += ReportScoreFinished;
		
		GoogleGamesManager.OnLeaderboardScoresLoaded += ScoresLoaded;
	}
	
	protected void DisableListeners()
	{
		GoogleGamesManager.OnSignInSucceeded -= PlayerAuthenticated;
		
		GoogleGamesManager.OnSignInFailed -= PlayerFailedToAuthenticate;
		
		GoogleGamesManager.OnSignedOut -= PlayerLoggedOut;
		
		GoogleGamesManager.OnScoreSubmitted -= ReportScoreFinished;
		
		GoogleGamesManager.OnLeaderboardScoresLoaded -= ScoresLoaded;
	}
	
    protected void AlertButtonPressed(string id, string buttonName)
    {
        if (id == "PropLeaderboardsGSNoConnection" && buttonName == "Login")
        {
            GoogleGamesBinding.DoSignIn();
        }
    }
	
	protected void PlayerAuthenticated()
	{
		// Refreshes before raising PlayerLogIn, so the request has already been sent when
		// listeners run.
		UpdateData();
		OnPlayerLoggedIn();
	}
	
	protected void PlayerFailedToAuthenticate()
	{
	}
	
	protected void PlayerLoggedOut()
	{
		//Clear all of our Lists of Data
		_allLeaderboards = new Dictionary<string, List<PropLeaderboardsScore>>();
		_submittedScoreReport = null;

		// Raised after the cache is cleared, so PlayerLogOut handlers that call GetLeaderboard get
		// null.
		OnPlayerLoggedOut();
	}
	
	/// <summary>
	/// Treats scores as one flat list holding numScores entries per leaderboard, in the order of
	/// leaderboards. With two leaderboards and numScores 3, the first board gets scores 0 to 2 and
	/// the second gets 3 to 5. Each board's list replaces any list cached under its ID.
	/// </summary>
	protected void ScoresLoaded(int statusCode, List<GoogleLeaderboard> leaderboards, List<GoogleLeaderboardScore> scores, int numScores)
	{
		//In the GPG API, leaderboard scores are divided by leaderboard
		//It is easy to convert the list iteratively like this, but may be faster to leave them as such and stop using 'leaderboardID of PropScore'
		
		int currentLeaderBoard = 0;
		int currentScore = 0;
		string currentID = string.Empty;
		
		// Skips the whole reply when numScores exceeds the number of scores received, for example
		// numScores 10 with 6 scores.
		if(numScores <= scores.Count)
		{
			//For Every Leaderboard
			foreach(GoogleLeaderboard leaderboard in leaderboards)
			{
				//Make a new list of PropLeaderboardsScores
				List<PropLeaderboardsScore> leaderboardScores = new List<PropLeaderboardsScore>();
				
				// Each leaderboard walks its own numScores scores, starting at the offset.
				for(currentScore = currentLeaderBoard ; currentScore < currentLeaderBoard + numScores ; currentScore++)
				{
					leaderboardScores.Add(new PropLeaderboardsScore(scores[currentScore]));
				}
				
				//Get the ID of the leaderboard from this set of leaderboard scores
				currentID = leaderboard.GetLeaderboardId();
				
				//Add this set of Leaderboard Scores to our collection of Leaderboards
				if (_allLeaderboards.ContainsKey(currentID))
				{
					_allLeaderboards[currentID] = leaderboardScores;
				} else {
					_allLeaderboards.Add(currentID, leaderboardScores);
				}
				
				currentID = string.Empty;
				currentLeaderBoard += numScores;
			}
		}
	}
	
	protected void ReportScoreFinished(int statusCode, GoogleSubmitScoreResult result)
	{
		_submittedScoreReport = result;
		UpdateData();
	}
	
	#endregion

	#region Events
	public event EventHandler PlayerLogOut;
	public event EventHandler PlayerLogIn;
	
	protected virtual void OnPlayerLoggedOut()
	{
		// Copies the delegate first, so a handler that unsubscribes between the null check and the
		// call cannot cause a null invocation.
		EventHandler handler = PlayerLogOut;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}
	
	protected virtual void OnPlayerLoggedIn()
	{
		EventHandler handler = PlayerLogIn;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}
	#endregion
}
