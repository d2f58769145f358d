/*
 * Runs the title screen. On enable it chooses the default button layout, hides the score labels,
 * sets the music, subscribes to back-button, alert, sign-in and leaderboard-load events, and
 * requests today's leaderboard (the request for all-time scores follows it). A coroutine then
 * alternates today's and all-time best-score panels, and each panel fades out, is refilled from
 * TrackedStats and any loaded world bests, and fades back in. Most buttons follow the same
 * pattern: play the click sound, animate, then act in the completion callback. Start, games and
 * leaderboard also set Game.BlockInput so repeated taps are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Propulsion;

namespace Pants
{
	public class TitleView : MonoBehaviour
	{
		#region Inspector Variables

        /// <summary>
        /// Replaced in OnEnable by the component on defaultButtonLayout; the start and sound
        /// buttons are reached through it.
        /// </summary>
        public PlatformTitleViewButtons currentButtons = null;
		public GameObject startButton                  = null;
		public GameObject gamesButton                  = null;
		public GameObject leaderboardButton            = null;
		public GameObject notificationWindow           = null;
		public GameObject updatesButton                = null;
		public GameObject notificationButton            = null;
		public GameObject notificationClose            = null;
		public GameObject defaultButtonLayout          = null;
		public GameObject wp8ButtonLayout              = null;

		public Transform    bestContainer               = null;
		public PropBitmapFontText  bestLabel            = null;
		public PropBitmapFontText  bestScore            = null;
		public PropBitmapFontText  updateText           = null;
		public PropBitmapFontText  versionNumber        = null;
		public PropBitmapFontText  leftBestLabel         = null;
		public PropBitmapFontText  rightBestLabel        = null;
		public PropBitmapFontText  leftBestText      = null;
		public PropBitmapFontText  rightBestText          = null;
		public PropBitmapFontText  scopeLabel            = null;

		public TitleScreenBumController bumController   = null;
		
		public SpriteRenderer soundButton             = null;
		public SpriteRenderer leaderboardSprite       = null;
		
		public Sprite[] buttonSprites = null;
		
		#endregion // Inspector Variables
		
		#region Private Variables

		/// <summary>
		/// Used for every leaderboard request and to filter replies in ScoresLoaded.
		/// </summary>
		string roundScoreId = "YOUR_LEADERBOARD_ID";

		/// <summary>
		/// Set when the app is paused so a leaderboard button animation finishing around the pause
		/// opens nothing; a new press clears it.
		/// </summary>
		bool preventLeaderboard = false;
		bool isAuthenticated    = false;

		/// <summary>
		/// Each stays null until a load returns entries; CycleScores shows the two-column
		/// mine/world layout only when the matching one is set.
		/// </summary>
		protected PropLeaderboardsScore worldsBest;
		protected PropLeaderboardsScore todaysBest;

		PropLeaderboardTimeScope.Scope scope = PropLeaderboardTimeScope.Scope.Today;

		/// <summary>
		/// Holds the leaderboard button's animator so OnApplicationPause can drop its completion
		/// callback.
		/// </summary>
		PropAnimator animator = null;

		/// <summary>
		/// One shared colour whose alpha OnEnable, FadeIn and FadeOut overwrite. Color is a struct,
		/// so each ColorTo call gets the alpha current at that moment.
		/// </summary>
		Color color = new Color32(255, 242, 0, 255);
		#endregion // Private Variables
		
		#region Protected Functions

		void OnEnable()
		{
			wp8ButtonLayout.SetActive(false);
			defaultButtonLayout.SetActive(true);
            currentButtons = defaultButtonLayout.GetComponent<PlatformTitleViewButtons>();

			TrackedStats.UpdateTodayInfo();

			// Labels start fully transparent; CycleScores fades them in.
			color.a = 0;
			bestLabel.Color = color;
			bestScore.Color = color;
			leftBestLabel.Color = color;
			leftBestText.Color = color;
			rightBestLabel.Color = color;
			rightBestText.Color = color;
			scopeLabel.Color = color;

			UpdateLeaderboardButton();
			
			SoundButtonSet();
			
			notificationWindow.SetActive(false);
			notificationButton.SetActive(false);
			
			// Start music - if the volume is not low/off.
			if (TrackedStats.Volume > 1)
			{
				Game.SoundManager.MUSICTitle.FadeIn(1.0f, Game.VolumeFadeDuration);
				Game.SoundManager.MUSICGame.FadeOut(0f, Game.VolumeFadeDuration);
			}
			
			bestScore.Text = TrackedStats.BestScore.ToString();
			// The container is only switched on here, never off, so it appears once a best score
			// exists.
			if (TrackedStats.BestScore > 0)
			{
				bestContainer.gameObject.SetActive(true);
			}
			
			Game.timeScale = 1;
			Game.BlockInput = false;
			
			// Paired with Run(false) in OnDisable, as are the event subscriptions below.
			bumController.Run(true);

			EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClickedEvent;
			GPGManager.authenticationSucceededEvent += OnAuthenticationSucceededEvent;
            PropGestureManager.HardwareBackButtonEvent += OnHardwareBackButtonEvent;

			// Glem?
			if (Game.CurrentVersion > TrackedStats.UpdatesViewedVersion)
			{	
				// Highlights the updates button while the running version is newer than the last
				// one viewed; OnUpdatesAnim clears it.
				updatesButton.GetComponent<Animator>().SetBool("Glem", true);
			}
			
			versionNumber.Text = string.Format("v{0}", Game.CurrentVersion.ToString());

			// The cast requires the leaderboard implementation to be
			// PropLeaderboardsPlayGameServices, and throws InvalidCastException otherwise.
			PropLeaderboardsPlayGameServices pgsLeaderboard = (PropLeaderboardsPlayGameServices)PropLeaderboardsManager.Implementation;
			pgsLeaderboard.scoresLoaded += ScoresLoaded;

			// The first request is for today; ScoresLoaded then requests all-time, so the two
			// loads run in that order each time the title opens.
			scope = PropLeaderboardTimeScope.Scope.Today;
			PropLeaderboardsManager.Implementation.UpdateLeaderboard(roundScoreId, scope);

			// Started by name so that StopCoroutine("CycleScores") in OnDisable can stop it.
			StartCoroutine("CycleScores");

			Invoke("DelayShowBannerAd", 1);
		}

		void DelayShowBannerAd()
		{
			Game.AdvertisingManager.ShowBanner();
		}

		/// <summary>
		/// Today's load keeps its first entry and chains the all-time request; the all-time load
		/// keeps its first entry and stops. A load with no entries leaves no best for its scope; the
		/// replies for other boards, e.g. UpdateAllLeaderboards', are passed over.
		/// Scope stays AllTime until the title opens again, so later loads, e.g. after sign-in, only
		/// refresh worldsBest.
		/// </summary>
		void ScoresLoaded(object sender, System.EventArgs args)
		{
			if (((PropLeaderboardsPlayGameServices)sender).LoadedLeaderboardId != roundScoreId) return;

			if(scope == PropLeaderboardTimeScope.Scope.Today)
			{
				List<PropLeaderboardsScore> scores = PropLeaderboardsManager.Implementation.GetLeaderboard(roundScoreId);

				todaysBest = scores != null && scores.Count > 0 ? scores[0] : null;

				scope = PropLeaderboardTimeScope.Scope.AllTime;
				PropLeaderboardsManager.Implementation.UpdateLeaderboard(roundScoreId, scope);
			}
			else if(scope == PropLeaderboardTimeScope.Scope.AllTime)
			{
				List<PropLeaderboardsScore> scores = PropLeaderboardsManager.Implementation.GetLeaderboard(roundScoreId);

				worldsBest = scores != null && scores.Count > 0 ? scores[0] : null;
			}
		}

		void UpdateLeaderboardButton()
		{
			if(isAuthenticated)
			{
				// Before sign-in the button shows a controller sprite, and tapping it starts
				// authentication instead of opening leaderboards.
				leaderboardSprite.sprite = ClothingCombinations.ManAtlas.GetSprite("Button_Leaderboard");
			}
			else
			{
				leaderboardSprite.sprite = ClothingCombinations.ManAtlas.GetSprite("Button_Controller");
			}
		}

		void OnDisable()
		{
			StopCoroutine("CycleScores");

			bumController.Run(false);

            PropGestureManager.HardwareBackButtonEvent -= OnHardwareBackButtonEvent;
			EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClickedEvent;
			GPGManager.authenticationSucceededEvent -= OnAuthenticationSucceededEvent;
			PropLeaderboardsPlayGameServices pgsLeaderboard = (PropLeaderboardsPlayGameServices)PropLeaderboardsManager.Implementation;
			pgsLeaderboard.scoresLoaded -= ScoresLoaded;
		}

        void OnHardwareBackButtonEvent(object sender, System.EventArgs args)
        {
			// Back closes an open notification window, and otherwise asks to exit;
			// OnAlertButtonClickedEvent quits on "Yes".
			if (notificationWindow.activeSelf == true)
			{
                OnNotifyClose();
            }
			else
			{
				EtceteraAndroid.showAlert ("Exit?", "Do you want to exit?", "Yes", "No");
			}
        }

		void OnAlertButtonClickedEvent(string button)
		{
			// Compared with the label passed to showAlert, so the two strings must match.
			if(button == "Yes")
			{
				Application.Quit();
			}
		}

		void OnAuthenticationSucceededEvent(string param)
		{
			isAuthenticated = true;
			UpdateLeaderboardButton();

			// If this happens before today's reply arrives, the scope is still Today and the reply
			// continues the usual chain.
			PropLeaderboardsManager.Implementation.UpdateLeaderboard(roundScoreId, scope);
		}

		void OnStart()
		{
			// Don't allow User to click if the leaderboard is animating.
			if (Game.BlockInput == true) return;
			// Stays set after the game starts; the next OnEnable clears it.
			Game.BlockInput = true;
			
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(currentButtons.startButton.transform, OnStartPostAnim);
		}
		
		void OnStartPostAnim(PropAnimator anim)
		{
			// Analytics: Let us know which volume settings the player set.
			string eVolume = "Off";
			// Volumes 0 to 2 map to the labels below; any other value is logged as "Off".
			switch (TrackedStats.Volume)
			{
			case 0:
				eVolume = "All Mute";
				break;
			case 1:
				eVolume = "Music Off";
				break;
			case 2:
				eVolume = "On";
				break;
			}
			string eventName = "mm_Menu_Start";
			Dictionary<string, string> dictionary = new Dictionary<string, string>()
			{
				{"Sound", eVolume}
			};
			PropAnalyticsManager.LogEventWithParameters(eventName, dictionary);
			
			Game.StartGame();
		}
		
		void OnGames()
		{
			// Don't allow User to click if the leaderboard is animating.
			if (Game.BlockInput == true) return;
			Game.BlockInput = true;
			
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(gamesButton.transform, OnGamesAnim);
		}
		
		void OnGamesAnim(PropAnimator anim)
		{
			PropAnalyticsManager.LogEvent("mm_Menu_Games");
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
			// Unblocked right away, since the store page opens outside the game.
			Game.BlockInput = false;
		}
		
		/// <summary>
		/// On pause, input is blocked for one second and any pending leaderboard action is
		/// cancelled. Both pause and resume drop the button animation's completion callback.
		/// </summary>
		void OnApplicationPause(bool pause)
		{
			if(pause == true)
			{
				preventLeaderboard = true;
				Game.BlockInput = true;
				Invoke("ResetInput", 1f);
			}

			if(animator != null)
			{
				animator.animatorDidComplete = null;
			}
		}

		void ResetInput()
		{
			Game.BlockInput = false;
		}

		void OnLeaderboard()
		{
			// Don't allow User to click if the leaderboard is animating.
			if (Game.BlockInput == true) return;
			// Cleared on each new press so that a pause from earlier doesn't suppress this one.
			preventLeaderboard = false;
			
			Game.BlockInput = true;

			Game.SoundManager.SFXButton.Play();
			animator = Common.Extensions.ButtonAnim(leaderboardButton.transform, OnLeaderboardAnim);
		}
		
		void OnLeaderboardAnim(PropAnimator anim)
		{
			if(preventLeaderboard == false)
			{
				if(isAuthenticated == false)
				{
					// A successful sign-in comes back through OnAuthenticationSucceededEvent,
					// which swaps the sprite and reloads scores.
					PlayGameServices.authenticate();
				}
				else
				{
					string key = "mm_Menu_Leaderboard";
					Dictionary<string, string> dict = new Dictionary<string, string>() 
					{ 
						{ "Game Over", TrackedStats.GamesPlayed.ToString() }, 
						{ "Score", TrackedStats.RoundScoreBucket.ToString() },
						{ "Guys Dropped", TrackedStats.CharactersDropped.ToString() },
					};
					PropAnalyticsManager.LogEventWithParameters(key, dict);
					
					PropLeaderboardsManager.ShowLeaderboards();
				}
			}

			preventLeaderboard = false;

			// Input unblocks one second later whether or not anything opened.
			Invoke("ResetInput", 1);
		}
		
		void OnUpdates()
		{
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(updatesButton.transform, OnUpdatesAnim);
		}
		
		void OnUpdatesAnim(PropAnimator anim)
		{
			PropAnalyticsManager.LogEvent("mm_Menu_Updates");
			
			// Toggles the window, so a second tap on updates closes it.
			notificationWindow.SetActive(!notificationWindow.activeSelf);

			updatesButton.GetComponent<Animator>().SetBool("Glem", false);

			// Save if the updates have been viewed.
			TrackedStats.UpdatesViewedVersion = Game.CurrentVersion;
		}
		
		void OnNotify()
		{
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(notificationButton.transform, OnNotifyAnim);
		}
		
		void OnNotifyAnim(PropAnimator anim)
		{
			// We've been clicked; hide the notification icon.
			TrackedStats.NotificationClicked = true;
			PropAnalyticsManager.LogEvent("mm_Menu_UpdatesNotifcation");
			
			notificationButton.gameObject.SetActive(false);
			notificationWindow.SetActive(false);
		}
		
		void OnNotifyClose()
		{
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(notificationClose.transform, OnNotifyCloseAnim);
		}
		
		void OnNotifyCloseAnim(PropAnimator anim)
		{
			notificationWindow.SetActive(false);
		}
		
		void OnSound()
		{
			Game.SoundManager.SFXButton.Play();
			Common.Extensions.ButtonAnim(currentButtons.soundButton.transform, OnSoundAnim);
		}
		
		void OnSoundAnim(PropAnimator anim)
		{
			// buttonSprites is indexed directly by the volume, so it needs an entry for every
			// value the volume can take.
			TrackedStats.Volume--;
			SoundButtonSet();
		}
		
		void SoundButtonSet()
		{
            currentButtons.soundButton.sprite = buttonSprites[TrackedStats.Volume];
		}

		/// <summary>
		/// After a one-second wait it loops until stopped, showing today's panel and then the
		/// all-time panel. Each panel takes about 6 s: a 1 s fade-out, then FadeIn's 5 s wait. With
		/// a world best loaded, the mine/world columns are used; without one, only the single
		/// bestScore label is shown.
		/// </summary>
		IEnumerator CycleScores()
		{
			color.a = 0;
			bestScore.Color = color;
			bestLabel.Color = color;

			yield return new WaitForSeconds(1f);

			while(true)
			{
				if(todaysBest != null)
				{
					yield return StartCoroutine("FadeOut");
					
					scopeLabel.Text = "TODAY'S BEST SCORE";
					leftBestLabel.Text = "MINE";
					leftBestText.Text = TrackedStats.BestScoreToday.ToString();
					rightBestLabel.Text = "WORLD";

					// The world column never shows less than the player's own today score; for
					// example, a board top of 40 and a personal 55 shows 55.
					if((int)todaysBest.Value < TrackedStats.BestScoreToday)
					{
						rightBestText.Text = TrackedStats.BestScoreToday.ToString();
					}
					else
					{
						rightBestText.Text = todaysBest.Value.ToString();
					}

					// Both columns are sized by the longer text so they match; for example, "7"
					// and "1234" both get size 4, which is 0.5.
					int size =  Mathf.Max(rightBestText.Text.Length, leftBestText.Text.Length);
					
					SizeToLength(rightBestText, size);
					SizeToLength(leftBestText, size);

					yield return StartCoroutine("FadeIn", true);
				}
				else
				{
					yield return StartCoroutine("FadeOut");
					
					scopeLabel.Text = "TODAY'S BEST SCORE";
					bestScore.Text = TrackedStats.BestScoreToday.ToString();
					
					SizeToLength(bestScore, bestScore.Text.Length);

					bestLabel.Text = string.Empty;

					yield return StartCoroutine("FadeIn", false);
				}

				if(worldsBest != null)
				{
					yield return StartCoroutine("FadeOut");
					
					scopeLabel.Text = "ALL TIME BEST SCORE";
					leftBestLabel.Text = "MINE";
					leftBestText.Text = TrackedStats.BestScore.ToString();
					rightBestLabel.Text = "WORLD";
					// The all-time world value is cast to int before formatting, unlike the today
					// value.
					rightBestText.Text = ((int)worldsBest.Value).ToString();


					int size =  Mathf.Max(rightBestText.Text.Length, leftBestText.Text.Length);
					
					SizeToLength(rightBestText, size);
					SizeToLength(leftBestText, size);

					yield return StartCoroutine("FadeIn", true);
				}
				else
				{
					yield return StartCoroutine("FadeOut");

					scopeLabel.Text = "ALL TIME BEST SCORE";
					bestScore.Text = TrackedStats.BestScore.ToString();

					SizeToLength(bestScore, bestScore.Text.Length);
					
					bestLabel.Text = string.Empty;
					
					yield return StartCoroutine("FadeIn", false);
				}
			}
		}

		/// <summary>
		/// Fades in the scope label and only the active set of labels over 1 s. The other set stays
		/// at the zero alpha FadeOut left it with, and the 5 s wait includes the fade.
		/// </summary>
		IEnumerator FadeIn(bool sidesActive)
		{
			color.a = 1;

			scopeLabel.ColorTo(color, 1);

			if(sidesActive)
			{
				leftBestLabel.ColorTo(color, 1);
				rightBestLabel.ColorTo(color, 1);
				rightBestText.ColorTo(color, 1);
				leftBestText.ColorTo(color, 1);
			}
			else
			{
				bestScore.ColorTo(color, 1);
				bestLabel.ColorTo(color, 1);
			}

			yield return new WaitForSeconds(5f);
		}

		/// <summary>
		/// Four or more characters give 0.5, three give 0.75, and shorter text gets 1.0; for
		/// example, "250" is set to 0.75.
		/// </summary>
		void SizeToLength(PropBitmapFontText label, int size)
		{
			if(size >= 4)
			{
				label.LineSpacing = label.CharacterSize = 0.5f;
			}
			else if(size >= 3)
			{
				label.LineSpacing = label.CharacterSize = 0.75f;
			}
			else
			{
				label.LineSpacing = label.CharacterSize = 1.0f;
			}
		}

		/// <summary>
		/// Fades every label regardless of layout, so switching between the single and two-column
		/// layouts leaves nothing from the previous panel.
		/// </summary>
		IEnumerator FadeOut()
		{
			color.a = 0;

			bestScore.ColorTo(color, 1);
			bestLabel.ColorTo(color, 1);

			leftBestLabel.ColorTo(color, 1);
			rightBestLabel.ColorTo(color, 1);
			rightBestText.ColorTo(color, 1);
			leftBestText.ColorTo(color, 1);

			scopeLabel.ColorTo(color, 1);

			yield return new WaitForSeconds(1f);
		}

		#endregion // Protected Functions
	}
}
