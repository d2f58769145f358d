/*
 * Leaderboard backend over the PlayGameServices plugin, created by PropLeaderboardsManager from
 * the Android IDs. Init subscribes handlers to the static GPGManager events and refreshes at once
 * if the player is already signed in. UpdateData requests every configured leaderboard. Because
 * loads reply asynchronously, UpdateLeaderboard queues each requested ID so that ScoresLoaded or
 * RetrieveScoresFailed can dequeue the matching one. ScoresLoaded caches each reply in
 * _allLeaderboards and raises scoresLoaded, and GetLeaderboard reads that cache. The friend maps
 * serve GetFriends and GetFriendsScore.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PropLeaderboardsPlayGameServices : PropLeaderboardsImplementor
{
	#region Properties
	protected bool _isInit;
	protected bool _isSignedIn;
	
	protected string[] _leaderboardIds;
	/// <summary>
	/// Friends keyed by player name. PlayerDataLoaded fills it, replacing entries by name on
	/// reload, and sign-out empties it.
	/// </summary>
	protected Dictionary<string, GPGPlayerInfo> _friendsDict = new Dictionary<string, GPGPlayerInfo>();
	protected Dictionary<string, List<PropLeaderboardsScore>> _allLeaderboards = new Dictionary<string, List<PropLeaderboardsScore>>();
	/// <summary>
	/// Scores per friend alias, then per leaderboard ID. GetFriendsScore reads it and returns 0 for
	/// any missing entry.
	/// </summary>
	protected Dictionary<string, Dictionary<string, long>> _friendsScores = new Dictionary<string, Dictionary<string, long>>();
	/// <summary>
	/// One entry per pending load, oldest first. UpdateLeaderboard adds an ID per request, and
	/// ScoresLoaded or RetrieveScoresFailed removes the oldest.
	/// </summary>
	protected Queue<string> _loadingLeaderboardIds = new Queue<string>();

	/// <summary>
	/// The board whose scores came back last, with scoresLoaded. A reply with no scores names no
	/// board, so each reply is matched to the oldest load still waiting.
	/// </summary>
	public string LoadedLeaderboardId { get; protected set; }
	#endregion
	
	#region Creation/Manager Functions

	public PropLeaderboardsPlayGameServices(string[] leaderboardIds)
	{
		_leaderboardIds = leaderboardIds;
	}

	#endregion
	
	#region Native Interface Functions
	
	public override void Init()
	{
		if (!_isInit) {
			// The flag is set before subscribing, so a repeated Init never adds the handlers a
			// second time.
			_isInit = true;
			
			EnableListeners();
			
			if (IsConnectedToLeaderboards()) { UpdateData(); }
		}
	}
	
	public override void SubmitScore(long score, string leaderboardId)
	{
		// Refreshes right after submitting so the cached boards are reloaded; these loads queue
		// behind any that are already pending.
		if (PlayGameServices.isSignedIn()) {
			PlayGameServices.submitScore(leaderboardId, score);
			UpdateData ();
		}
	}
	
	public override bool IsConnectedToLeaderboards()
	{
		return PlayGameServices.isSignedIn();
	}
	
	public override void ConnectToLeaderboards()
	{
		// Offline, it only logs a warning. A player who is already signed in is left alone, and
		// the sign-in outcome reaches PlayerAuthenticated or PlayerFailedToAuthenticate.
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			if (!IsConnectedToLeaderboards()) {
				PlayGameServices.authenticate();
			}
		} else {
			Debug.LogWarning("Internet connnection not available");
		}
	}
	
	public override void UpdateData()
	{
		// Queues one load per configured ID; for example, three IDs enqueue three entries, which
		// ScoresLoaded answers in order.
		UpdateAllLeaderboards();
		UpdateFriendsList();
	}
	
	public override List<PropLeaderboardsScore> GetLeaderboard(string leaderboardId)
	{
		// Null until a reply with at least one score has arrived for the ID.
		if (_allLeaderboards.ContainsKey(leaderboardId))
			return _allLeaderboards[leaderboardId];
		return null;
	}
	
	public string[] GetFriends()
	{
		string[] keys = new string[_friendsDict.Keys.Count];
		_friendsDict.Keys.CopyTo(keys, 0);
		
		return keys;
	}
	
	/// <summary>
	/// Returns 0 with a warning for an unknown alias, or for a leaderboard the friend has no entry
	/// for. A real score of 0 therefore looks the same as a missing one.
	/// </summary>
	public long GetFriendsScore(string alias, string leaderboardId)
	{
		if (_friendsScores.ContainsKey(alias))
		{
			if (_friendsScores[alias].ContainsKey(leaderboardId))
				return _friendsScores[alias][leaderboardId];
			Debug.LogWarning("WARNING: Trying to friend's score for a leaderboardId they don't have.");
		}
		else
			Debug.LogWarning("WARNING: Trying to find score for a friend's alias that does not exist.");
		return 0L;
	}
	
	public override void ShowLeaderboards()
	{
		if (IsConnectedToLeaderboards()) {
			PlayGameServices.showLeaderboards();
		}
	}
	
	public void ShowLeaderboard(string leaderboardId)
	{
		// Unlike ShowLeaderboards, this neither checks sign-in nor takes a scope; it always opens
		// the all-time view.
		PlayGameServices.showLeaderboard(leaderboardId, GPGLeaderboardTimeScope.AllTime);
	}
	
	public void UpdateLeaderboardIds()
	{
	}
	
	public override void UpdateLeaderboard(string leaderboardId)
	{
		UpdateLeaderboard(leaderboardId, PropLeaderboardTimeScope.Scope.AllTime);
	}
	
	public override void UpdateLeaderboard(string leaderboardId, PropLeaderboardTimeScope.Scope scope)
	{
		// Scores come back through ScoresLoaded, in the order the loads were asked for. The two
		// false flags are passed to the plugin unchanged.
		_loadingLeaderboardIds.Enqueue(leaderboardId);
		// Enqueuing first keeps the queue in the same order as the requests.
		PlayGameServices.loadScoresForLeaderboard(leaderboardId, scope.ConvertGooglePlay(), false, false);
	}
	
	public void UpdateAllLeaderboards()
	{
		foreach (string leaderboardId in _leaderboardIds)
		{
			UpdateLeaderboard(leaderboardId);
		}
	}
	
	public void UpdateFriendsList()
	{
		
	}
	
	#endregion
	
	#region Callbacks
	
	protected void EnableListeners()
	{
		//Set any login events that you need to capture
		GPGManager.authenticationSucceededEvent += PlayerAuthenticated;
		
		GPGManager.authenticationFailedEvent += PlayerFailedToAuthenticate;
		
		//Set any player list events that you need to capture
		GPGManager.userSignedOutEvent += PlayerLoggedOut;
		
		GPGManager.profileImageLoadedAtPathEvent += ProfilePhotoLoaded;
		
		GPGManager.submitScoreFailedEvent += ReportScoreFailed;
		GPGManager.submitScoreSucceededEvent += ReportScoreFinished;

		// Both outcomes dequeue, so each reply consumes exactly one pending ID and later replies
		// stay matched to their requests.
		GPGManager.loadScoresFailedEvent += RetrieveScoresFailed;
		GPGManager.loadScoresSucceededEvent += ScoresLoaded;
	}
	
	protected void DisableListeners()
	{
		//Set any login events that you need to capture
		GPGManager.authenticationSucceededEvent -= PlayerAuthenticated;
		
		GPGManager.authenticationFailedEvent -= PlayerFailedToAuthenticate;
		
		//Set any player list events that you need to capture
		GPGManager.userSignedOutEvent -= PlayerLoggedOut;
		
		GPGManager.profileImageLoadedAtPathEvent -= ProfilePhotoLoaded;
		
		GPGManager.submitScoreFailedEvent -= ReportScoreFailed;
		GPGManager.submitScoreSucceededEvent -= ReportScoreFinished;

		GPGManager.loadScoresFailedEvent -= RetrieveScoresFailed;
		GPGManager.loadScoresSucceededEvent -= ScoresLoaded;
	}
	
	protected void PlayerAuthenticated(string param)
	{
		Debug.Log("PropLeaderboardsGameCenter: playerAuthenticated");
		// Refreshes before raising PlayerLogIn, so the score loads are already queued when
		// listeners run.
		UpdateData();
		OnPlayerLoggedIn();
	}
	
	protected void PlayerFailedToAuthenticate(string error)
	{
		Debug.Log("PropLeaderboardsGameCenter: playerFailedToAuthenticate: " + error);
	}
	
	protected void PlayerLoggedOut()
	{
		Debug.Log("PropLeaderboardsGameCenter: playerLoggedOut");
		//Clear all of our Lists of Data
		_friendsDict.Clear();
		OnPlayerLoggedOut();
	}
	
	protected void PlayerDataLoaded(List<GPGPlayerInfo> players)
	{
		Debug.Log("PropLeaderboardsGameCenter: playerDataLoaded / retrieved " + players.Count.ToString() + " friends");
		
		foreach (GPGPlayerInfo player in players)
		{
			Debug.Log("GameCenterPlayer: " + player);
			// Keyed by name, so a later player with the same name overwrites the earlier entry.
			if (_friendsDict.ContainsKey(player.name))
				_friendsDict[player.name] = player;
			else
				_friendsDict.Add(player.name, player);
			
			// Requests all-time scores for every board once per player in the list, so three
			// players and two boards give six requests.
			for (int i = 0; i < _leaderboardIds.Length; ++i)
			{
				PlayGameServices.loadScoresForLeaderboard(_leaderboardIds[i], GPGLeaderboardTimeScope.AllTime, false, false);
			}
		}
		Debug.Log("All Friends loaded / firing OnFriendsLoaded");
		foreach (KeyValuePair<string, GPGPlayerInfo> pair in _friendsDict)
		{
			Debug.Log ("Friend: " + pair.Key + " " + pair.Value.ToString());
		}
		
		// Raised after the whole list is merged, even when the list was empty.
		OnFriendsLoaded();
	}
	
	protected void LoadPlayerDataFailed(string error)
	{
		Debug.Log("PropLeaderboardsGameCenter: loadPlayerDataFailed: " + error);
	}
	
	protected void ProfilePhotoLoaded(string path)
	{
		Debug.Log("PropLeaderboardsGameCenter: profilePhotoLoaded: " + path);
	}
	
	protected void ProfilePhotoFailed(string error)
	{
		Debug.Log("PropLeaderboardsGameCenter: profilePhotoFailed: " + error);
	}
	
	private void CategoriesLoaded(List<GPGLeaderboardMetadata> leaderboards)
	{
		Debug.Log("PropLeaderboardsGameCenter: categoriesLoaded / " + leaderboards.Count.ToString() + " leadboards loaded");

		// Replaces the configured IDs with the ones reported, so later UpdateAllLeaderboards calls
		// use the new list.
		_leaderboardIds = new string[leaderboards.Count];
		for (int i = 0; i < leaderboards.Count; ++i)
		{
			Debug.Log(_leaderboardIds[i]);
			_leaderboardIds[i] = leaderboards[i].leaderboardId;
		}
	}
	
	private void LoadCategoryTitlesFailed(string error)
	{
		Debug.Log("PropLeaderboardsGameCenter: loadCategoryTitlesFailed: " + error);
	}
	
	protected void ScoresLoaded(List<GPGScore> scores)
	{
		Debug.Log("PropLeaderboardsGameCenter: scoresLoaded / " + scores.Count.ToString() + " score loaded");
		List<PropLeaderboardsScore> propScores = new List<PropLeaderboardsScore>();
		// Dequeued before the empty check, so an empty reply still consumes its pending ID.
		LoadedLeaderboardId = _loadingLeaderboardIds.Dequeue();

		for (int i = 0; i < scores.Count; ++i)
		{
			Debug.Log(i.ToString() + ". GameCenterScore: " + scores[i].ToString());
			propScores.Add(new PropLeaderboardsScore(scores[i]));
		}
		
		// An empty reply leaves any earlier scores for that board in place.
		if (propScores.Count > 0)
		{
			if (_allLeaderboards.ContainsKey(scores[0].leaderboardId))
				_allLeaderboards[scores[0].leaderboardId] = propScores;
			else
				_allLeaderboards.Add(scores[0].leaderboardId, propScores);
		}
        // Raised for every reply, empty or not, after the cache and LoadedLeaderboardId are
        // updated.
        if(scoresLoaded != null)
        {
            scoresLoaded(this,EventArgs.Empty);
        }
	}
	
	protected void RetrieveScoresFailed(string leaderboardId, string error)
	{
		Debug.Log("PropLeaderboardsGameCenter: retrieveScoresFailed: " + error);
		// Removes the oldest pending ID, as ScoresLoaded does, but without setting
		// LoadedLeaderboardId.
		_loadingLeaderboardIds.Dequeue();
	}
	
	protected void RetrieveScoresForPlayerIdFailed(string error)
	{
		Debug.Log("PropLeaderboardsGameCenter: retrieveScoresForPlayerIdFailed: " + error);
	}
	
	protected void ScoresForPlayerIdLoaded(List<GPGScore> scores)
	{
		Debug.Log("PropLeaderboardsGameCenter: scoresForPlayerIdLoaded");
		
		foreach (GPGScore score in scores)
		{
			Debug.Log("GameCenterScore: " + score);
		}
	}
	
	protected void ReportScoreFinished(string leaderboardId, Dictionary<string, object> scoreReport)
	{
		Debug.Log("PropLeaderboardsGameCenter: reportScoreFinished for leaderboardId: " + leaderboardId);
	}

	protected void ReportScoreFailed(string leaderboardId, string error)
	{
		Debug.Log("PropLeaderboardsGameCenter: reportScoreFailed: " + error);
	}
	
	
	#endregion
	
	#region Events
	public event EventHandler FriendsLoaded;
	public event EventHandler PlayerLogOut;
	public event EventHandler PlayerLogIn;
	public event EventHandler scoresLoaded;
	
	protected virtual void OnFriendsLoaded()
	{
		EventHandler handler = FriendsLoaded;
		if (handler != null)
			handler(this, EventArgs.Empty);
	}
	
	protected virtual void OnPlayerLoggedOut()
	{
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
