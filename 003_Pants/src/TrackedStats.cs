/*
 * Keeps the player's stats as static properties backed by one scene instance, loading them from
 * PlayerPrefs in Awake and writing most of them back on each change. Setting RoundScore derives
 * LastPoints and raises BestScore and BestScoreToday, and BestScore may spawn fireworks once per
 * round. The scoreUpdated and volumeChanged events tell listeners of changes. Static members go
 * through Instance, so Awake must run before they are used; only RoundScore's getter guards
 * against a missing instance. Games played, best score and round score are also given in ten-wide
 * buckets for analytics.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TrackedStats : MonoBehaviour
{
	//non persistent between game launches
	public static int SessionRoundsScores = 0;
	public static int SessionRounds = 0;
	
	//persistent stats
	
	protected bool notificationClicked = false;
	public static bool NotificationClicked
	{
		get
		{
			return Instance.notificationClicked;
		}
		set
		{
			if (Instance.notificationClicked == value) return;
			
			Instance.notificationClicked = value;
			
			// Stores 1 for true and 2 for false; Awake reads only 1 as true, so both 2 and a
			// missing key load as false.
			PlayerPrefs.SetInt("TrackedStats_NotificationClicked", Instance.notificationClicked ? 1 : 2);
			PlayerPrefs.Save();
		}
	}
	
	protected int gamesPlayed = 0;
	public static int GamesPlayed
	{
		get
		{
			return Instance.gamesPlayed;
		}
		set
		{
			if (Instance.gamesPlayed == value) return;
			
			Instance.gamesPlayed = value;
			
			PlayerPrefs.SetInt("TrackedStats_GamesPlayed", Instance.gamesPlayed);
			PlayerPrefs.Save();
		}
	}
	
	public static string GamesPlayedBucket
	{
		get
		{
			// Below ten the exact count is returned; from ten up it is a decade range, e.g. 37
			// gives "30 - 39".
			if (GamesPlayed < 10)
			{
				return GamesPlayed.ToString();
			}
			
			return string.Format("{0} - {1}", BucketValue(GamesPlayed), BucketValue(GamesPlayed) + 9);
		}
	}
	
	protected int roundMatches = 0;
	public static int RoundMatches
	{
		get
		{
			return Instance.roundMatches;
		}
		set
		{
			// Kept only in memory; ResetRoundSettings sets it back to 0 each round.
			if (Instance.roundMatches == value) return;
			
			Instance.roundMatches = value;
		}
	}
	
	protected int totalMatches = 0;
	public static int TotalMatches
	{
		get
		{
			return Instance.totalMatches;
		}
		set
		{
			if (Instance.totalMatches == value) return;
			
			Instance.totalMatches = value;
			
			PlayerPrefs.SetInt("TrackedStats_Matches", Instance.totalMatches);
			PlayerPrefs.Save();
		}
	}
	
	//Round Pesist
	protected bool hasFiredFireworks = false;
	
	/// <summary>
	/// Starts at -1, but Awake loads it from PlayerPrefs with a default of 0.
	/// </summary>
	protected int bestScore = -1;
	public static int BestScore
	{
		get
		{
			return Instance.bestScore;
		}
		set
		{
			// Only higher values are accepted, so the best score never goes down.
			if (value > Instance.bestScore)
			{
				// Fireworks fire at most once per round; ResetRoundSettings clears
				// hasFiredFireworks.
				if (!Instance.hasFiredFireworks)
				{
					Instance.hasFiredFireworks = true;
					
					// No fireworks when the earlier best is 0, e.g. on the first game with no
					// saved best.
					if (Instance.bestScore > 0)
					{
						Pants.Game.SpawnFireworks();
					}
				}
				
				Instance.bestScore = value;
				
				PlayerPrefs.SetInt("TrackedStats_BestScore", Instance.bestScore);
				PlayerPrefs.Save();
			}
		}
	}
	
	protected int bestScoreToday = -1;
	public static int BestScoreToday
	{
		get
		{
			return Instance.bestScoreToday;
		}
		set
		{
			if (value > Instance.bestScoreToday)
			{
				Instance.bestScoreToday = value;

				PlayerPrefs.SetInt("TrackedStats_BestScoreToday", Instance.bestScoreToday);
				// The date stamp ties this best to today; Awake and UpdateTodayInfo discard it
				// when the stored date differs from the current one.
				PlayerPrefs.SetString("TrackedStats_BestScoreTodayDate", DateTime.Now.ToShortDateString());
				PlayerPrefs.Save();
			}
		}
	}
	
	public static string BestScoreBucket
	{
		get
		{
			if (BestScore < 10)
			{
				return BestScore.ToString();
			}
			
			return string.Format("{0} - {1}", BucketValue(BestScore), BucketValue(BestScore) + 9);
		}
	}
	
	
	protected int ratedApp = 0;
	public static bool RatedApp
	{
		get
		{
			return Instance.ratedApp == 1;
		}
		set
		{
			// Kept as 1 or 0 so it round-trips through PlayerPrefs.GetInt.
			int v = (value) ? 1 : 0;
			if (Instance.ratedApp == v) return;
			
			Instance.ratedApp = (value) ? 1 : 0;
			
			PlayerPrefs.SetInt("TrackedStats_RatedApp", Instance.ratedApp);
			PlayerPrefs.Save();
		}
	}
	
	protected int collectedPowerUpType = 0;
	public static int CollectedPowerUpType
	{
		get
		{
			return Instance.collectedPowerUpType;
		}
		set
		{
			if (Instance.collectedPowerUpType == value) return;
			
			Instance.collectedPowerUpType = value;
			
			// No PlayerPrefs.Save follows here, so the value is written to disk when PlayerPrefs
			// is next saved, e.g. by another setter in this class.
			PlayerPrefs.SetInt("TrackedStats_PowerUpType", Instance.collectedPowerUpType);
		}
	}
	
	
	
	protected int volume = 2;	// 0 = none, 1 = SFX, 2 = all; default
	public static int Volume
	{
		get { return Instance.volume; }
		set
		{
			if (Instance.volume == value) return;
			
			Instance.volume = value;

			// Out-of-range values wrap around, so stepping up from 2 gives 0 and stepping down
			// from 0 gives 2.
			if (Instance.volume < 0) {
				Instance.volume = 2;
			} else if (Instance.volume > 2) {
				Instance.volume = 0;
			}

			// Listeners are told before the save and see the already wrapped value.
			if (volumeChanged != null)
				volumeChanged.Invoke(Instance, EventArgs.Empty);
			
			PlayerPrefs.SetInt("TrackedStats_Volume", Instance.volume);
			PlayerPrefs.Save();
		}
	}
	
	protected float updatesViewedVersion = 0;
	public static float UpdatesViewedVersion
	{
		get
		{
			return Instance.updatesViewedVersion;
		}
		set
		{
			// Only moves upward; e.g. with 1.2 stored, setting 1.1 is ignored.
			if (Instance.updatesViewedVersion >= value) return;
			
			Instance.updatesViewedVersion = value;
			
			PlayerPrefs.SetFloat("TrackedStats_UpdatesViewedVersion", Instance.updatesViewedVersion);
			PlayerPrefs.Save();
		}
	}
	
	protected int collectedLavaLamp = 0;
	public static int CollectedLavaLamp
	{
		get
		{
			return Instance.collectedLavaLamp;
		}
		set
		{
			if (Instance.collectedLavaLamp == value) return;
			
			Instance.collectedLavaLamp = value;
			
			PlayerPrefs.SetInt("TrackedStats_CollectedLavaLamp", Instance.collectedLavaLamp);
			PlayerPrefs.Save();
		}
	}
	
	protected int usedLavaLampFirstTime = 0; // 0 = no lava lamp, 1 = used a lava lamp
	public static int UsedLavaLampFirstTime
	{
		get
		{
			return Instance.usedLavaLampFirstTime;
		}
		set
		{
			if (Instance.usedLavaLampFirstTime == value) return;
			
			Instance.usedLavaLampFirstTime = value;
			
			PlayerPrefs.SetInt("TrackedStats_UsedLavaLampFirstTime", Instance.usedLavaLampFirstTime);
			PlayerPrefs.Save();
		}
	}
	
	
	/// <summary>
	/// Assigned in Awake; the static properties read through it without a null check, apart from
	/// RoundScore's getter.
	/// </summary>
	protected static TrackedStats Instance;

	// LastPoints to be counted, LastPoints is not saved
	public static int LastPoints { get; protected set; }
	
	protected int roundScore = 0;
	public static int RoundScore
	{
		get
		{
			if (Instance == null) 
			{
                return 0;
			}
			
			return Instance.roundScore;
		}
		set
		{
			if (Instance.roundScore == value) return;
			
			// LastPoints is the size of this step, e.g. going from 12 to 15 gives 3;
			// ScoreNotification shows it as "+3".
			LastPoints = value - Instance.roundScore;
			Instance.roundScore = value;
			
			// The comparison runs before BestScore is raised, so newBestScore marks that this
			// round beat the stored best.
			if (Instance.roundScore > BestScore)
			{
				newBestScore = true;
				BestScore = RoundScore;
			}
			
			if (Instance.roundScore > BestScoreToday)
			{
				BestScoreToday = RoundScore;
			}
			
			// Raised after the best scores are updated, so listeners read current values.
			if(scoreUpdated != null)
				scoreUpdated(Instance, EventArgs.Empty);
		}
	}
	
	public static string RoundScoreBucket
	{
		get
		{
			if (RoundScore < 10)
			{
				return RoundScore.ToString();
			}
			
			return string.Format("{0} - {1}", BucketValue(RoundScore), BucketValue(RoundScore) + 9);
		}
	}
	
	//gameover analytics vars
	public static bool newBestScore = false; //set in RoundScore
	public static bool UsedLavaLamp { get; set; } //Reset in ResetRoundSettings
	
	
	public static event EventHandler scoreUpdated;
	
	public static event EventHandler volumeChanged;
	
	
	private void Awake()
	{
		Instance = this;
		
		gamesPlayed = PlayerPrefs.GetInt("TrackedStats_GamesPlayed", 0);
		totalMatches = PlayerPrefs.GetInt("TrackedStats_Matches", 0);
		
		bestScore = PlayerPrefs.GetInt("TrackedStats_BestScore", 0);
		
		ratedApp = PlayerPrefs.GetInt("TrackedStats_RatedApp", 0);
		
		collectedPowerUpType = PlayerPrefs.GetInt("TrackedStats_PowerUpType", 0);
		
		notificationClicked = PlayerPrefs.GetInt("TrackedStats_NotificationClicked", 0) == 1;
		
		updatesViewedVersion = PlayerPrefs.GetFloat("TrackedStats_UpdatesViewedVersion", 0);
		
		collectedLavaLamp = PlayerPrefs.GetInt("TrackedStats_CollectedLavaLamp", 0);
		
		usedLavaLampFirstTime = PlayerPrefs.GetInt("TrackedStats_UsedLavaLampFirstTime", 0);
		
		// Today's best is loaded only if it carries today's date; otherwise it stays -1, so any
		// score this session replaces it.
		if (DateTime.Now.ToShortDateString() == PlayerPrefs.GetString("TrackedStats_BestScoreTodayDate", "0"))
		{
			bestScoreToday = PlayerPrefs.GetInt("TrackedStats_BestScoreToday", 0);
		}
	
		// log analytics
		PropAnalyticsManager.LogEvent("mm_App_Launch");
		
		// record initial launch event
		if (!PlayerPrefs.HasKey("InitialLaunch")) {
			// The key's presence marks an earlier launch, so mm_App_InitialLaunch is logged only
			// when it is missing.
			PlayerPrefs.SetInt("InitialLaunch", 1);
			PropAnalyticsManager.LogEvent("mm_App_InitialLaunch");
		}
		
		// A missing key falls back to 2, music and effects on.
		volume = PlayerPrefs.GetInt("TrackedStats_Volume", 2);	// start with default sound setting
	}
	
	/// <summary>
	/// On a new date, today's best resets to 0 and is stamped with the current date; called when
	/// the app returns to the foreground.
	/// </summary>
	public static void UpdateTodayInfo()
	{
		if (DateTime.Now.ToShortDateString() != PlayerPrefs.GetString("TrackedStats_BestScoreTodayDate", "0"))
		{
			Instance.bestScoreToday = 0;

			PlayerPrefs.SetInt("TrackedStats_BestScoreToday", Instance.bestScoreToday);
			PlayerPrefs.SetString("TrackedStats_BestScoreTodayDate", DateTime.Now.ToShortDateString());
			PlayerPrefs.Save();
		}
	}
	
	/// <summary>
	/// Start runs after Awake, so listeners subscribed by then receive the loaded volume even
	/// though no setter ran.
	/// </summary>
	private void Start()
	{
		// set volume
		if (volumeChanged != null)
			volumeChanged.Invoke(this, EventArgs.Empty);
		
	}
	
	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{
	}
	
	/// <summary>
	/// Logs the share type reported by the sharing callback as the Type parameter.
	/// </summary>
	private void OnSharingFinishedWithActivityTypeEvent(string obj)
	{
		string name = "go_Results_ShareSuccess";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Type", obj);
		PropAnalyticsManager.LogEventWithParameters(name, parameters);
	}
	
	private void OnSharingCancelledEvent()
	{
		PropAnalyticsManager.LogEvent("go_Results_ShareCancel");
	}
	
	private void OnApplicationPause(bool pauseStatus)
	{
		// A false status means the app is resuming, which is when the date is checked again.
		if (!pauseStatus)
		{
			PropAnalyticsManager.LogEvent("mm_App_Foreground");
			
			UpdateTodayInfo();
		}
		else
		{			
		}
	}
	
	/// <summary>
	/// Clears only per-round values; LastPoints, newBestScore and the persistent stats are left as
	/// they are.
	/// </summary>
	public static void ResetRoundSettings()
	{
		Instance.roundScore = 0;
		Instance.roundMatches = 0;
		Instance.hasFiredFireworks = false;
		
		AdsFilled = 0;
		CharactersDropped = 0;
		UsedLavaLamp = false;
	}
	
	/// <summary>
	/// From 10 upward this rounds down to a multiple of ten, e.g. 57 gives 50; values under ten,
	/// negatives included, come back unchanged.
	/// </summary>
	public static int BucketValue(int val)
	{
		if (val < 10) { return val; }
		return Mathf.FloorToInt(val / 10f) * 10;
	}
	
	public static int AdsFilled { get; set; }
	
	public static int CharactersDropped { get; set; }
}
