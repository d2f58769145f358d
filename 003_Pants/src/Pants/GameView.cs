/*
 * Drives the in-game HUD. On enable it shows the round score, subscribes to score, spawning,
 * lava-lamp, line-moved and back-button events, and schedules a pulsing swipe hint when the game
 * isn't running yet. Score changes run a coroutine that counts the text up one point at a time.
 * The first line move hides the hint, logs how long it was on screen, unpauses and unsubscribes.
 * Pausing is reported to listeners through the static paused event.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Propulsion;
using Propulsion.Animation;

namespace Pants
{
	public class GameView : MonoBehaviour
	{
		#region Inspector Variables
		
		public PropBitmapFontText scoreText      = null;
		public PropBitmapFontText debugText      = null;
		public PropBitmapFontText pauseText      = null;
		public PropButtonSpriteView pauseButton    = null;
		public SpriteRenderer swipeIcon       = null;
		
		public Color defaultScoreColor = new Color32(78,  204, 240, 255);
		public Color lavaScoreColor    = new Color32(232, 168, 81,  255);
		
		#endregion // Inspector Variables

		#region Public Static Delegates

		/// <summary>
		/// Raised by OnPause, which the hardware back button triggers.
		/// </summary>
		public static event Action paused;

		#endregion // Public Static Delegates
		
		#region Private Variables
		
		PropAnimator anim = null;
		PropAnimator swipeIconAnim = null;
		
		/// <summary>
		/// True while OnMovedLine is subscribed, so it is removed only once, either on the first
		/// move or in OnDisable.
		/// </summary>
		bool isListeningForMovement;
		/// <summary>
		/// Reset on every enable and used to time how long the swipe hint stayed up before the
		/// first move.
		/// </summary>
		float dragIconShowingStartTime;
		
		#endregion // Private Variables

		#region Protected Functions
		
		void OnEnable()
		{
			scoreText.transform.localScale = Vector3.one;
			scoreText.Text = TrackedStats.RoundScore.ToString();
			
			swipeIcon.gameObject.SetActive(false);
			
			Game.AdvertisingManager.HideBanner();

			TrackedStats.scoreUpdated += OnScoreUpdated;
			Game.lavaLampChanged += OnLavaLampChanged;
			Game.spawningUpdated += OnSpawningUpdated;
			ClothingLine.movedLine += OnMovedLine;
			isListeningForMovement = true;
			
			ScoreUpdate();
			
			if (Game.Instance.Running == false)
			{
				// Delayed by half a second; ShowIcon checks isListeningForMovement, so a move made
				// within that delay keeps the icon hidden.
				Invoke("ShowIcon", 0.5f);
			}
			
			Game.BlockInput = false;
			
			swipeIcon.color = Color.white;
			// The pulse animator is created once and kept across disables, so later enables only
			// reset the colour.
			if (swipeIconAnim == null)
			{
				swipeIconAnim = swipeIcon.ColorTo(new Color32(255, 255, 255, 128), 0.5f, PropEasingEquations.EaseType.easeInOutQuad);
				swipeIconAnim.AnimationControl.loopType = PropAnimationControl.LoopType.PingPong;
				swipeIconAnim.AnimationControl.loopCount = -1;
			}
			
			dragIconShowingStartTime = Time.time;

            PropGestureManager.HardwareBackButtonEvent += OnHardwareBackButtonEvent;
		}
		
		void OnDisable()
		{
			TrackedStats.scoreUpdated -= OnScoreUpdated;
			Game.spawningUpdated -= OnSpawningUpdated;
			Game.lavaLampChanged -= OnLavaLampChanged;
			
			if (isListeningForMovement)
			{
				isListeningForMovement = false;
				ClothingLine.movedLine -= OnMovedLine;
			}

            PropGestureManager.HardwareBackButtonEvent -= OnHardwareBackButtonEvent;
		}
		
		void OnLavaLampChanged(object sender, EventArgs args)
		{
		}

		void OnHardwareBackButtonEvent(object sender, EventArgs args)
		{
			OnPause();
		}
		
		void OnScoreUpdated(object sender, EventArgs args)
		{
			ScoreUpdate();
		}
		
		void OnSpawningUpdated(object sender, EventArgs args)
		{
			SpawningUpdate();
		}
		
		/// <summary>
		/// A score of 0 or less hides the text instead of animating it.
		/// </summary>
		public void ScoreUpdate()
		{
			if (TrackedStats.RoundScore > 0)
			{
				StartCoroutine("AnimateScoreUpdate");
			}
			else
			{
				scoreText.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Runs one pass per point just scored, and each pass shows one more point. For example,
		/// with RoundScore 10 and LastPoints 3 the text steps 8, 9, 10, and each step takes 0.3 s
		/// with a coin sound. With LastPoints 0 the text keeps the value OnEnable set.
		/// </summary>
		IEnumerator AnimateScoreUpdate()
		{
			scoreText.gameObject.SetActive(true);
			for (int i = 0; i < TrackedStats.LastPoints; i++)
			{
				// Scale up.
				scoreText.transform.ScaleToLocal(new Vector3(1.25f, 1.25f, 1f), 0.1f, PropEasingEquations.EaseType.easeOutQuad);
				yield return new WaitForSeconds(0.1f);
				
				// When at the max, update the text.
				scoreText.Text = string.Format("{0}", TrackedStats.RoundScore - (TrackedStats.LastPoints - 1 - i));
				Game.SoundManager.SFXCoin.Play();
				
				yield return new WaitForSeconds(0.1f);
				// Scale back down.
				scoreText.transform.ScaleToLocal(Vector3.one, 0.1f, PropEasingEquations.EaseType.easeOutQuad);

				yield return new WaitForSeconds(0.1f);
			}
			
			yield return null;
		}

		void SpawningUpdate()
		{
			debugText.gameObject.SetActive(false);
		}

		void OnPause()
		{
			Game.SoundManager.SFXButton.Play();
			if (paused != null)
			{
				paused();
			}
		}
		
		void OnPauseAnim(PropAnimator anim)
		{
			// Shows ">" while paused and "||" otherwise.
			pauseText.Text = Game.Paused ? ">" : "||";
		}

		void ShowIcon()
		{
			if (isListeningForMovement)
			{
				swipeIcon.gameObject.SetActive(true);
			}
		}
		
		void OnMovedLine(object sender, EventArgs args)
		{
			swipeIcon.gameObject.SetActive(false);
			
			string eventName = "gp_DragHint";
        	Dictionary<string, string> dictionary = new Dictionary<string, string>()
        	{
				{"Time Onscreen", Mathf.RoundToInt(Time.time - dragIconShowingStartTime).ToString()}
        	};
        	PropAnalyticsManager.LogEventWithParameters(eventName, dictionary);
			
			Game.Paused = false;
			
			if (isListeningForMovement)
			{
				isListeningForMovement = false;
				ClothingLine.movedLine -= OnMovedLine;
			}
		}
		
		#endregion // Protected Functions
	}
}
