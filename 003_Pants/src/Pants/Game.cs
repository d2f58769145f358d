/*
 * Runs a round of a falling-character game as a singleton component. Awake sizes the camera for
 * the screen's aspect ratio, adds the manager components and object pools, and sets the static
 * Instance, which nearly every static accessor reads. StartGameInternal freezes game time, pushes
 * the game view and starts the Run coroutine. Run slides in three clothing lines, waits while
 * Paused stays true, flashes the clouds, then spawns characters at intervals taken first from
 * sequenceSections and then, cycling, from sequenceLoopSections. Game time comes from this class's
 * own timeScale, deltaTime and time rather than Unity's Time.timeScale. Character.gameOver ends
 * the round: Run is stopped, stats and analytics are logged, and ShowResults shows the game-over
 * view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Common;

using Propulsion.Animation;

using Random = UnityEngine.Random;

namespace Pants
{
	/// <summary>
	/// Awake must run before any static member other than GameTime or the Paused getter is used,
	/// because the rest read Instance without checking it for null.
	/// </summary>
	public class Game : MonoBehaviour
	{
		public static float CurrentVersion = 1.2f;

		/// <summary>
		/// roundStarted is raised by Run once the intro ends and running becomes true; roundEnded
		/// is raised by OnGameOver.
		/// </summary>
		public static event System.EventHandler roundStarted;
        public static event System.EventHandler roundEnded;

        public static System.EventHandler gameOver;
		public static System.EventHandler lavaLampChanged;
		/// <summary>
		/// Raised once by Run after its counters are reset, and again at the top of every spawn
		/// iteration.
		/// </summary>
		public static System.EventHandler spawningUpdated;

		/// <summary>
		/// Hidden in Awake when debug_state is empty; otherwise Update keeps it in sync with
		/// temp_debug_state.
		/// </summary>
		public PropBitmapFontText debugStateText;

		public static bool BlockInput = false;
		public static bool Snapping = false;

		public static bool HardDifficulty = false;

		/// <summary>
		/// height sets the spawn height in Run: 960 / 2 + 500 puts new characters at y 980.
		/// </summary>
		public static float width = 640;
		public static float height = 960;

		public static float VolumeFadeDuration = 2;

		/// <summary>
		/// Ramped toward 0.5 by EnableLavaLamp and back to 1 by DisableLavaLamp through
		/// AdjustDropSpeedMultiplierValue.
		/// </summary>
		public static float AdjustedDropSpeedMultiplier = 1.0f;


		/// <summary>
		/// Horizontal gap between spawn columns; Run's column index of -2 to 2 gives x from -200 to
		/// 200.
		/// </summary>
		public static float itemSpacing = 100.0f;

		/// <summary>
		/// Seconds of game time between spawns, recomputed on every spawn iteration in Run.
		/// </summary>
		public float spawnDelay = 0;
		[HideInInspector] public int spawnStage = 0;

		/// <summary>
		/// Run resets these counters; sectionIndex walks sequenceSections once, then loopIndex and
		/// loopSectionCount cycle through sequenceLoopSections.
		/// </summary>
		[HideInInspector] public int sectionIndex = 0;
		[HideInInspector] public int loopIndex = 0;
		[HideInInspector] public int loopSectionCount = 0;

		/// <summary>
		/// Each spawn iteration overwrites these from the current section or loop entry.
		/// </summary>
		[HideInInspector] public float DropSpeedMin = 60;
		[HideInInspector] public float DropSpeedMax = 70;



		public SequenceSection[] sequenceSections;
		public SequenceLoopSection[] sequenceLoopSections;

		public PropGestureManager GestureManager;

		public SpriteRenderer[] cloudsTop;
		public SpriteRenderer[] cloudsMiddle;
		public SpriteRenderer[] cloudsBottom;

		/// <summary>
		/// The death animation currently taken from its pool; DeathAnimation returns the previous
		/// one before requesting a new one, and CleanUpDeathAnimation returns it.
		/// </summary>
		public Transform deathAnimation;

		/// <summary>
		/// World units per screen pixel vertically. For example, an orthographic size of 568 on a
		/// 1136-pixel-tall screen gives 568 / 568 = 1.0.
		/// </summary>
		public static float PanMultiplier = 1.0f;

		/// <summary>
		/// Created by Run and destroyed by ShowResults; OnPan picks among them.
		/// </summary>
		private ClothingLine clothingLineShirts;
		private ClothingLine clothingLineSocks;
		private ClothingLine clothingLinePants;
		
		/// <summary>
		/// Emptied at the start of every Run.
		/// </summary>
		public List<ClothingInfo> clothingCollected = new List<ClothingInfo>();
		
		public NavigationController navigationController;
		/// <summary>
		/// Returns the controller assigned to the field, or null when none is assigned.
		/// </summary>
		static public NavigationController NavigationController
		{
			get
			{
				if(Instance.navigationController != null)
				{
					return Instance.navigationController;
				}
				
				return null;
			}
		}
		
		public static Game Instance;
		
		protected GameStateMachine stateMachine;
		/// <summary>
		/// The first access adds a GameStateMachine component to this object; later accesses reuse
		/// it.
		/// </summary>
		public static GameStateMachine StateMachine
		{
			get
			{
				if(Instance.stateMachine == null)
				{
					Instance.stateMachine = Instance.gameObject.AddComponent<GameStateMachine>();
				}
				return Instance.stateMachine;
			}
		}
		
		protected MenuGameState menuState;
		/// <summary>
		/// Created lazily on this object, the same way as StateMachine.
		/// </summary>
		public static MenuGameState MenuState
		{
			get
			{
				if(Instance.menuState == null)
				{
					Instance.menuState = Instance.gameObject.AddComponent<MenuGameState>();
				}
				return Instance.menuState;
			}
		}

		protected ClothingCombinations clothingCombinations;
		public static ClothingCombinations ClothingCombinations
		{
			get
			{
				return Instance.clothingCombinations;
			}
		}

		/// <summary>
		/// True from the end of Run's intro until OnGameOver. Pause toggling and OnApplicationPause
		/// act only while it is true.
		/// </summary>
		private bool running = false;
		public bool Running
		{
			get
			{
				return running;
			}
		}
		
		public GameObject prefabCharacter;
		
		public GameObject prefabBloodSplat;

		public GameObject prefabBloodSplatInAir;
		
		public ViewController titleView;
		public ViewController gameView;
		public ViewController gameOverView;
		public ViewController optionsView;
		public ViewController pauseView;
		
		protected PropAnalyticsManager analyticsManager;
		public static PropAnalyticsManager AnalyticsManager
		{
			get
			{
				return Instance.analyticsManager;
			}
		}

		public AdvertisingManager advertisingManager;
		public static AdvertisingManager AdvertisingManager
		{
			get
			{
				return Instance.advertisingManager;
			}
		}

        private PropLeaderboardsManager leaderboardsManager;
        public static PropLeaderboardsManager LeaderboardsManager
        {
            get
            {
                return Instance.leaderboardsManager;
            }
        }

        public SoundManager soundManager;
        public static SoundManager SoundManager
        {
            get
            {
                return Instance.soundManager;
            }
        }

		
		/// <summary>
		/// Passes Instance to the state machine along with the new state.
		/// </summary>
		public static void ChangeState(GameState state)
		{
			StateMachine.ChangeState(Instance, state);
		}
		
		
		protected float gameStartTime = 0.0f;
		protected float gameEndTime = 0.0f;
		/// <summary>
		/// OnGameOver sets gameEndTime and Run sets gameStartTime, both from game time. The
		/// difference is the round's length only after OnGameOver has run for the round Run
		/// started.
		/// </summary>
		public static float GameTime
		{
			get
			{
				if(Instance == null)
				{
					return 0.0f;
				}
				
				return Instance.gameEndTime - Instance.gameStartTime;
			}
		}
		
		protected bool paused = false;
		/// <summary>
		/// Setting true freezes game time and shows the pause view through ForcePause. Setting
		/// false restores the game view only while a round is running, then sets timeScale back to
		/// 1.
		/// </summary>
		public static bool Paused
		{
			get
			{
				if(Instance != null)
				{
					return Instance.paused;
				}
				return false;
			}
			set
			{
				Instance.paused = value;
				
				if(Instance.paused)
				{
					timeScale = 0.0f;
					Instance.ForcePause();
				}
				else
				{
					// Before running is set, clearing Paused only restarts game time. That is what
					// releases Run's while(Paused) wait.
					if(Instance.running)
					{
						Instance.ForceUnPause();
					}
					timeScale = 1.0f;
				}
			}
		}
		
		public GameObject prefabDeathAnimation;

		protected CharacterPoolManager characterPoolManager;
		public static CharacterPoolManager CharacterPoolManager
		{
			get
			{
				return Instance.characterPoolManager;
			}
		}

		protected BumPoolManager bumPoolManager;
		public static BumPoolManager BumPoolManager
		{
			get
			{
				return Instance.bumPoolManager;
			}
		}

		protected ComponentPoolManager fireworksPoolManager;

		protected ParticlePoolManager bloodSplatPoolManager;
		protected ParticlePoolManager midAirBloodSplatPoolManager;
		
		protected ParticlePoolManager lavaLampExplositionManager;

		protected ComponentPoolManager deathAnimationPoolManager;

		protected ComponentPoolManager scoreNotifcationManager;


		protected CharacterLocationNotifictationPoolManager characterLocationNotifictationPoolManager;
		public static CharacterLocationNotifictationPoolManager CharacterLocationNotifictationPoolManager
		{
			get
			{
				return Instance.characterLocationNotifictationPoolManager;
			}
		}

		protected float _timeScale = 1.0f;
		/// <summary>
		/// A scale private to this class, so Unity's WaitForSeconds and Invoke keep running even
		/// when it is zero.
		/// </summary>
		public static float timeScale
		{
			get
			{
				return Instance._timeScale;
			}
			set
			{
				if(Instance._timeScale == value)
				{
					return;
				}
				Instance._timeScale = value;
			}
		}
		
		
		
		protected float _deltaTime;
		/// <summary>
		/// The frame delta multiplied by timeScale, recomputed in Update.
		/// </summary>
		public static float deltaTime
		{
			get
			{
				return Instance._deltaTime;
			}
		}
		
		protected float _time;
		/// <summary>
		/// Accumulated scaled time. It stops advancing while timeScale is 0, which holds Run's
		/// spawn waits.
		/// </summary>
		public static float time
		{
			get
			{
				return Instance._time;
			}
		}
		
		/// <summary>
		/// Maps width/height ratios, such as 0.5625 for 9:16 and 0.75 for 3:4, to a camera
		/// orthographic size.
		/// </summary>
		public Dictionary<float, float> cameraHeightBasedOnAspectRatio = new Dictionary<float, float>()
		{
			{
				0.5625f, 568
			},
			{
				0.6666667f, 480
			},
			{
				0.625f, 568
			},
			{
				0.75f, 568
			},
			{
				0.6f, 568
			}
		};

		/// <summary>
		/// temp_debug_state is the text Update writes to debugStateText; OnLoopSectionsUpdated
		/// resets it to debug_state.
		/// </summary>
		string debug_state = string.Empty;
		string temp_debug_state = string.Empty;

		private void Awake()
		{
			temp_debug_state = debug_state;
			if(!string.IsNullOrEmpty(debug_state))
			{
				debugStateText.Text = debug_state;
			}
			else
			{
				debugStateText.gameObject.SetActive(false);
			}

            // For example, a 640x960 screen gives 0.6667, and the nearest key gives size 480. A
            // 750x1334 screen gives about 0.5622, which is nearest 0.5625 and gives 568.
            float aspectRatioValue = (float)Screen.width / Screen.height;

            float[] keysArray = new float[cameraHeightBasedOnAspectRatio.Count];
            cameraHeightBasedOnAspectRatio.Keys.CopyTo(keysArray, 0);

            // Starting at infinity lets the first key always win. currentIndex stays -1 only when
            // the dictionary is empty, and then the default of 568 is used.
            float closestDifference = Mathf.Infinity;
            int currentIndex = -1;
            for (int i = 0; i < keysArray.Length; i++)
            {
                float value = Mathf.Abs(aspectRatioValue - keysArray[i]);
                if (value < closestDifference)
                {
                    currentIndex = i;
                    closestDifference = value;
                }
            }

            float orthographicSize = 568;
            if (currentIndex != -1)
            {
                orthographicSize = cameraHeightBasedOnAspectRatio[keysArray[currentIndex]];
            }

            Camera.main.orthographicSize = orthographicSize;

            // Computed after the size is set, so it reflects the chosen size divided by half the
            // screen's pixel height.
            PanMultiplier = Camera.main.orthographicSize / (Screen.height / 2.0f);

            // Assigned here, before the NavigationController and SoundManager accessors are used
            // below.
            Instance = this;
            
            Application.targetFrameRate = 30;
            
            clothingCombinations = gameObject.AddComponent<ClothingCombinations>();


            analyticsManager = gameObject.AddComponent<PropAnalyticsManager>();
            
            analyticsManager.androidAnalyticsID = "YOUR_ANDROID_ANALYTICS_ID";
            analyticsManager.iOSAnalyticsID = "YOUR_IOS_ANALYTICS_ID";
            analyticsManager.WP8AnalyticsID = "YOUR_WP8_ANALYTICS_ID";
			
			analyticsManager.Reset();
			
			PropAnalyticsManager.Init();

            // Added once analytics is up, so that its launch events are sent.
            gameObject.AddComponent<TrackedStats>();

            leaderboardsManager = gameObject.AddComponent<PropLeaderboardsManager>();
           
            leaderboardsManager.iOSLeaderBoardIDs = new string[] { "YOUR_IOS_LEADERBOARD_ID_1", "YOUR_IOS_LEADERBOARD_ID_2" };
            leaderboardsManager.AndroidLeaderBoardIDs = new string[] { "YOUR_ANDROID_LEADERBOARD_ID_1", "YOUR_ANDROID_LEADERBOARD_ID_2" };
            leaderboardsManager.Setup();

            PropLeaderboardsManager.Init();
			
			// The title view is added to the controller's list directly and placed at the origin,
			// not pushed.
			NavigationController.viewControllers.Add(titleView);
			titleView.transform.localPosition = Vector3.zero;
			titleView.gameObject.SetActive(true);
			
			// Each pool lives on its own child object. Every prefabName is set right after its
			// pool is created.
			characterPoolManager = gameObject.AddChildComponent<CharacterPoolManager>("CharacterPoolManager");

			bumPoolManager = gameObject.AddChildComponent<BumPoolManager>("BumPoolManager");
			
			fireworksPoolManager = gameObject.AddChildComponent<ComponentPoolManager>("FireworksPoolManager");
			fireworksPoolManager.prefabName = "Fireworks";
			// Two instances are preallocated; FireworksAnimation holds two at once.
			fireworksPoolManager.preAllocate = 2;
			
			bloodSplatPoolManager = gameObject.AddChildComponent<ParticlePoolManager>("BloodSplatPoolManager");
			bloodSplatPoolManager.prefabName = "BloodSplat";

			midAirBloodSplatPoolManager = gameObject.AddChildComponent<ParticlePoolManager>("MidAirBloodSplatPoolManager");
			midAirBloodSplatPoolManager.prefabName = "BloodSplatInAir";

			
			deathAnimationPoolManager = gameObject.AddChildComponent<ComponentPoolManager>("DeathAnimationPoolManager");
			deathAnimationPoolManager.prefabName = "DeathAnimations";

			characterLocationNotifictationPoolManager = gameObject.AddChildComponent<CharacterLocationNotifictationPoolManager>("CharacterLocationNotifictationPoolManager");

			
			lavaLampExplositionManager = gameObject.AddChildComponent<ParticlePoolManager>("LavaLampExplostionManager");
			lavaLampExplositionManager.prefabName = "8Bit_Explode_Blue";
			
			scoreNotifcationManager = gameObject.AddChildComponent<ComponentPoolManager>("ScoreNotifcationManager");
			scoreNotifcationManager.prefabName = "ScoreAmount";

			
			// If a stored power-up type is present, the lava lamp pickup is spawned at
			// PowerUpPosition.
			if(TrackedStats.CollectedPowerUpType != (int)PowerUpType.None)
			{
				Instantiate(Resources.Load("LavaLampPowerUp"), PowerUpPosition, transform.rotation);
			}

			// The recognizer gets its handler only when Run assigns OnPan, and loses it in
			// ForcePause and OnGameOver.
			panGestureRecognizer = gameObject.AddComponent<PropPanGestureRecognizer>();
		}

        /// <summary>
        /// Also where LavaLampExplosion plays its particles.
        /// </summary>
        public static Vector3 PowerUpPosition = new Vector3(301, 189.5f, 12);
		
		/// <summary>
		/// Subscriptions are paired with OnDisable so a disabled Game receives no character or
		/// pause events.
		/// </summary>
		private void OnEnable()
		{
			Character.died += OnSuccess;
			Character.gameOver += OnGameOver;
			
			GameView.paused += OnPaused;
		}
		
		private void OnDisable()
		{
			Character.died -= OnSuccess;
			Character.gameOver -= OnGameOver;
			
			GameView.paused -= OnPaused;
		}


		private void Update ()
		{
			_deltaTime = Time.deltaTime * timeScale;
			_time += deltaTime;


			// Written only when the text differs, so an unchanged debug string is not assigned
			// every frame.
			if (debugStateText.Text != temp_debug_state)
			{
				debugStateText.Text = temp_debug_state;
			}
		}
		
		/// <summary>
		/// Forces the pause view whenever a round is running, whatever the paused argument says.
		/// Resuming is left to the Paused setter.
		/// </summary>
		public void OnApplicationPause(bool paused)
		{
			if (running == true)
			{
				ForcePause();
				BlockInput = false;
			}
		}

		public static void StartGame()
		{
			Instance.StartGameInternal();
		}

		public static void GotoViewOptions()
		{
			NavigationController.Push(Instance.optionsView);
		}

		public static void CleanUpDeathAnimation()
		{
			Instance.deathAnimationPoolManager.Release(Instance.deathAnimation);
		}
		
		/// <summary>
		/// Game time is frozen and paused set true, so Run holds at its while(Paused) loop after
		/// setting up the lines.
		/// </summary>
		public void StartGameInternal()
		{
			TrackedStats.newBestScore = false;
			
			paused = true;
			timeScale = 0.0f;
			
			TrackedStats.ResetRoundSettings();

            running = false;
			
			NavigationController.Push(gameView);
            
			// The title music fades out only when the stored volume is above 1; Run uses the same
			// gate for the game music fade-in.
			if(TrackedStats.Volume > 1)
            {
				SoundManager.MUSICTitle.FadeOut(0, VolumeFadeDuration);
			}
			
			if(running == false)
			{
				// Started by name so that StopCoroutine("Run") in OnGameOver can stop it.
				StartCoroutine("Run");
			}
		}


		/// <summary>
		/// Clears the running tween's completion callback before stopping it, so the stopped tween
		/// cannot start DisableLavaLamp.
		/// </summary>
		public void EnableLavaLamp()
		{
			if(lavaLampAnimator != null && lavaLampAnimator.AnimationControl.IsPlaying())
			{
				lavaLampAnimator.animatorDidComplete = null;

				lavaLampAnimator.AnimationControl.Stop();
			}

			LavaLampExplosion();

			float duration = 1;

			lava_background.color = new Color(1, 1, 1, 0);
			lava_background.gameObject.SetActive(true);

			// Start values come from the current state, so a new ramp continues from wherever the
			// last one left the pitch, cutoff and drop speed. The background alpha restarts at 0.
			backgroundStartValue = lava_background.color;
			backgroundEndValue = new Color(1, 1, 1, 1);

			cutoffStartValue = SoundManager.MUSICFilter.cutoffFrequency;
			cutoffEndValue = 5000;

			musicPitchStartValue = SoundManager.MUSICGame.pitch;
			musicPitchEndValue = 0.9f;

			dropSpeedStartValue = AdjustedDropSpeedMultiplier;
			dropSpeedEndValue = 0.5f;

			
			
			// A one-second linear ramp; on completion DisableLavaLamp starts the return ramp.
			lavaLampAnimator = gameObject.AddComponent<PropAnimator>();
			lavaLampAnimator.AnimationControl.duration = duration;
			lavaLampAnimator.AnimationControl.EaseType = PropEasingEquations.EaseType.linear;
			lavaLampAnimator.animatorDidUpdate = AdjustDropSpeedMultiplierValue;
			lavaLampAnimator.animatorDidComplete = DisableLavaLamp;
			
			lavaLampAnimator.AnimationControl.Play();
		}

		/// <summary>
		/// All four properties share the tween's currentValue. For example, at 0.5 during
		/// EnableLavaLamp from a multiplier of 1, the multiplier becomes 0.75, and a pitch starting
		/// at 1 becomes 0.95.
		/// </summary>
		private void AdjustDropSpeedMultiplierValue(PropAnimator anim)
		{
			AdjustedDropSpeedMultiplier = Mathf.Lerp(dropSpeedStartValue, dropSpeedEndValue, anim.AnimationControl.currentValue); 
			
			lava_background.color = Color.Lerp(backgroundStartValue, backgroundEndValue, anim.AnimationControl.currentValue);
			
			SoundManager.MUSICGame.pitch = Mathf.Lerp(musicPitchStartValue, musicPitchEndValue, anim.AnimationControl.currentValue);
			
			SoundManager.MUSICFilter.cutoffFrequency = Mathf.Lerp(cutoffStartValue, cutoffEndValue, anim.AnimationControl.currentValue);

		}

		/// <summary>
		/// Ramps toward a transparent background, pitch 1, cutoff 22000 and multiplier 1. The ramp
		/// lasts 15 seconds when it is a tween's completion callback and 2 seconds when called with
		/// null from RunDisableLamp. No completion callback is set, so the chain ends here.
		/// </summary>
		public void DisableLavaLamp(PropAnimator anim)
		{
			{
				backgroundStartValue = lava_background.color;
				backgroundEndValue = new Color(1, 1, 1, 0);
				
				cutoffStartValue = SoundManager.MUSICFilter.cutoffFrequency;
				cutoffEndValue = 22000;
				
				musicPitchStartValue = SoundManager.MUSICGame.pitch;
				musicPitchEndValue = 1.0f;
				
				dropSpeedStartValue = AdjustedDropSpeedMultiplier;
				dropSpeedEndValue = 1.0f;
				
				float duration = anim == null ? 2 : 15;
				
				lavaLampAnimator = gameObject.AddComponent<PropAnimator>();
				lavaLampAnimator.AnimationControl.duration = duration;
				lavaLampAnimator.AnimationControl.EaseType = PropEasingEquations.EaseType.linear;
				lavaLampAnimator.animatorDidUpdate = AdjustDropSpeedMultiplierValue;

				lavaLampAnimator.AnimationControl.Play();
			}
		}

		/// <summary>
		/// A pan binds to a line on Began, or on Changed if nothing is bound yet. It then forwards
		/// each of the five handled states to that line and unbinds on Ended, Failed or Cancelled.
		/// </summary>
		private void OnPan(PropGestureRecognizer gestureRecognizer)
		{
			if(gestureRecognizer.enabled == false)
			{
				return;
			}

			if(gestureRecognizer.state == PropGestureRecognizerState.Began || (gestureRecognizer.state == PropGestureRecognizerState.Changed && targetLine == null))
			{
				// Uses the world-space hit point of the first touch. Where line bands overlap,
				// shirts win over pants and pants win over socks.
				float yPos = gestureRecognizer.gestureTouches[0].hit.point.y;
				
				if(WithInClothingLine(clothingLineShirts, yPos))
				{
					targetLine = clothingLineShirts;
				}
				else if(WithInClothingLine(clothingLinePants, yPos))
				{
					targetLine = clothingLinePants;
				}
				else if(WithInClothingLine(clothingLineSocks, yPos))
				{
					targetLine = clothingLineSocks;
				}
			}
			
			if(gestureRecognizer.state == PropGestureRecognizerState.Began || gestureRecognizer.state == PropGestureRecognizerState.Changed || gestureRecognizer.state == PropGestureRecognizerState.Ended || gestureRecognizer.state == PropGestureRecognizerState.Failed || gestureRecognizer.state == PropGestureRecognizerState.Cancelled)
			{
				if(targetLine != null)
				{
					targetLine.OnPan(gestureRecognizer);
				}
			}
			
			if(gestureRecognizer.state == PropGestureRecognizerState.Ended || gestureRecognizer.state == PropGestureRecognizerState.Failed || gestureRecognizer.state == PropGestureRecognizerState.Cancelled)
			{
				targetLine = null;
			}
		}

		/// <summary>
		/// The band is the box collider's vertical extent offset by the line's y, bottom inclusive
		/// and top exclusive. For example, a line at y 40 with collider center 0 and size 200
		/// covers -60 up to, but not including, 140.
		/// </summary>
		private bool WithInClothingLine(ClothingLine line, float yPos)
		{
			float top = line.transform.position.y + line.boxCollider.center.y + line.boxCollider.size.y / 2;
			float bottom = line.transform.position.y + line.boxCollider.center.y - line.boxCollider.size.y / 2;
			
			if (yPos < top && yPos >= bottom)
			{
				return true;
			}
			
			return false;
		}


		IEnumerator Run()
		{
			// WaitForSeconds uses Unity time, so this second passes even though game time is
			// frozen.
			yield return new WaitForSeconds(1);

			// Lines start 2000 units off to one side (pants from the left, the others from the
			// right) and slide to x 0 over one second.
			clothingLineShirts = ClothingLine.Create(ClothingType.Shirt, transform, 2, true);
			clothingLineShirts._transform.localPosition = new Vector3(2000, 290, 0);
			
			clothingLineShirts._transform.MoveToLocal(new Vector3(0, 290, 0), 1);

			clothingLinePants = ClothingLine.Create(ClothingType.Pants, transform, 2, false);
			clothingLinePants._transform.localPosition = new Vector3(-2000, 40, 0);

			clothingLinePants._transform.MoveToLocal(new Vector3(0, 40, 0), 1);

			clothingLineSocks = ClothingLine.Create(ClothingType.Socks, transform, 2, true);
			clothingLineSocks._transform.localPosition = new Vector3(2000, -210, 0);

			clothingLineSocks._transform.MoveToLocal(new Vector3(0, -210, 0), 1);


			clothingCollected.Clear();
			
			spawnDelay = 2;
			
			// -999 is outside the column range, so the first random column is never rejected.
			int previousIndex = -999;
			spawnStage = 0;
			
			runTime = 0;
			
			loopIndex = 0;
			sectionIndex = 0;
			loopSectionCount = 0;
			
			enableLavaLamp = false;

			if(spawningUpdated != null)
			{
				spawningUpdated(this, System.EventArgs.Empty);
			}

            panGestureRecognizer.gestureRecognizerEventHandler = OnPan;
            targetLine = null;
            
			// Polls each frame until Paused is cleared; game time, and so the round's start time,
			// stay frozen until then.
			while(Paused)
			{
				yield return new WaitForEndOfFrame();
			}
            
            if(TrackedStats.Volume > 1)
            {
                SoundManager.MUSICGame.volume = 0;
				SoundManager.MUSICGame.FadeIn(1, VolumeFadeDuration);
            }
            
			running = true;
			
			// Taken after the pause wait, so GameTime excludes the time spent before play begins.
			gameStartTime = time;
			
			if(roundStarted != null)
			{
				roundStarted.Invoke(this, System.EventArgs.Empty);
			}
			
			SoundManager.SFXThunder.Play();
			
			// The bottom clouds and then the middle clouds alternate between a yellow tint and
			// grey twice. Seven 0.1-second steps and a final 0.5 second make a 1.2-second intro.
			AnimateLighting(cloudsBottom, new Color32(215, 215, 160, 255));
			yield return new WaitForSeconds(0.1f);
			
			AnimateLighting(cloudsBottom, new Color32(215, 215, 215, 255));
			yield return new WaitForSeconds(0.1f);
			
			AnimateLighting(cloudsBottom, new Color32(215, 215, 160, 255));
			yield return new WaitForSeconds(0.1f);
			
			AnimateLighting(cloudsBottom, new Color32(215, 215, 215, 255));
			yield return new WaitForSeconds(0.1f);

			AnimateLighting(cloudsMiddle, new Color32(240, 240, 200, 255));
			yield return new WaitForSeconds(0.1f);
			
			AnimateLighting(cloudsMiddle, new Color32(240, 240, 240, 255));
			yield return new WaitForSeconds(0.1f);

			AnimateLighting(cloudsMiddle, new Color32(240, 240, 200, 255));
			yield return new WaitForSeconds(0.1f);
			
			AnimateLighting(cloudsMiddle, new Color32(240, 240, 240, 255));
			yield return new WaitForSeconds(0.5f);
			
			while(running)
			{
				
				if(spawningUpdated != null)
				{
					spawningUpdated.Invoke(this, System.EventArgs.Empty);
				}


				// The integer Range excludes its maximum, giving five columns from -2 to 2.
				// Rerolling makes consecutive spawns land in different columns.
				int index = Random.Range(-2, 3);
				
				while(index == previousIndex)
				{
					index = Random.Range(-2, 3);
				}
				
				previousIndex = index;
				
				Vector3 startPos = new Vector3(itemSpacing * index, height / 2 + 500, -5);

				Character character = CharacterPoolManager.Request();
				character.transform.position = startPos;
				character.Drop();

				// Scripted phase: the delay is eased from StartSpawnRate to EndSpawnRate by
				// runTime / Duration, and runTime adds up the delays. For example, with constant
				// 2-second delays and Duration 5, runTime reaches 2, 4 and then 6, so the section
				// ends after the third spawn.
				if(sectionIndex < sequenceSections.Length)
				{
					spawnDelay = PropEasingEquations.linear(sequenceSections[sectionIndex].StartSpawnRate, sequenceSections[sectionIndex].EndSpawnRate, runTime / sequenceSections[sectionIndex].Duration);

					DropSpeedMin = sequenceSections[sectionIndex].DropSpeedMin;
					DropSpeedMax = sequenceSections[sectionIndex].DropSpeedMax;

					runTime += spawnDelay;
					// Measured in game time, so a pause stretches the wait by however long time
					// stays frozen.
					float targetTime = time + spawnDelay;

					while(targetTime > time)
					{
						yield return new WaitForEndOfFrame();
					}
					
					// Checked after the wait, so the spawn that crosses Duration still uses the
					// old section's values.
					if(runTime >= sequenceSections[sectionIndex].Duration)
					{
						runTime = 0;
						
						sectionIndex++;
					}
				}
				else
				{
					// Loop phase: each entry is used for Number spawns, then loopIndex advances
					// and wraps to 0. With an empty array, the last delay and drop speeds carry
					// over.
					if(sequenceLoopSections.Length > 0)
					{
						spawnDelay = sequenceLoopSections[loopIndex].Delay;
						
						DropSpeedMin = sequenceLoopSections[loopIndex].DropSpeedMin;
						DropSpeedMax = sequenceLoopSections[loopIndex].DropSpeedMax;
						
						loopSectionCount++;
						
						if (loopSectionCount >= sequenceLoopSections[loopIndex].Number)
						{
							loopSectionCount = 0;
							loopIndex++;

							if (loopIndex >= sequenceLoopSections.Length)
							{
								loopIndex = 0;
							}
						}
					}

					float targetTime = time + spawnDelay;
					while(targetTime > time)
					{
						yield return new WaitForEndOfFrame();
					}
				}
			}
		}

		/// <summary>
		/// Sets every renderer's color at once; the flicker comes from the waits between calls in
		/// Run.
		/// </summary>
		void AnimateLighting(SpriteRenderer[] renderers, Color color)
		{
			for(int i = 0; i < renderers.Length; i++)
			{
				renderers[i].color = color;
			}
		}
		
		/// <summary>
		/// Waits two seconds of Unity time after game over, then shows results. The high-score
		/// sound plays instead of the game-over sound when a new best score was set.
		/// </summary>
		IEnumerator ShowResults()
		{
			yield return new WaitForSeconds(2);
			
			NavigationController.Push(gameOverView);

            if (TrackedStats.newBestScore)
            {
                SoundManager.SFXHighscore.Play();
            }
            else
            {
                SoundManager.SFXGameOver.Play();

            }
			
			if(clothingLineShirts != null)
			{
				Destroy(clothingLineShirts.gameObject);
			}
			
			if(clothingLineSocks != null)
			{
				Destroy(clothingLineSocks.gameObject);
			}
			
			if(clothingLinePants != null)
			{
				Destroy(clothingLinePants.gameObject);
			}

			yield return new WaitForSeconds(1);
			
			running = false;
		}
		
		/// <summary>
		/// Keeps the character's x but pins the splat to ground height y -468, then returns it to
		/// the pool after five seconds.
		/// </summary>
		private void BloodSplat(Vector3 position)
		{
			position.y = -468;
			position.z = 5;

			ParticleSystem item = bloodSplatPoolManager.Request();

			item.transform.position = position;
			item.transform.rotation = Quaternion.Euler(-90, 0, 0);
			item.Play();
			
			StartCoroutine("CleanUpBloodSplat", item);
		}
		
		IEnumerator CleanUpBloodSplat(ParticleSystem item)
		{
			yield return new WaitForSeconds(5);

			bloodSplatPoolManager.Release(item);
		}




		/// <summary>
		/// Unlike BloodSplat, keeps the full position passed in.
		/// </summary>
		public static void MidAirBloodSplat(Vector3 position)
		{
			ParticleSystem item = Instance.midAirBloodSplatPoolManager.Request();
			
			item.transform.position = position;
			item.transform.rotation = Quaternion.Euler(-90, 0, 0);
			item.Play();
			
			Instance.StartCoroutine("CleanUpMidAirBloodSplat", item);
		}

		IEnumerator CleanUpMidAirBloodSplat(ParticleSystem item)
		{
			yield return new WaitForSeconds(5);
			
			midAirBloodSplatPoolManager.Release(item);
		}

	
		/// <summary>
		/// The marker rises 300 units and grows to 1.5x over two seconds, and is returned to its
		/// pool when that two-second tween ends.
		/// </summary>
		public static void ScoreNotification(Vector3 position)
		{	
			Transform item = Instance.scoreNotifcationManager.Request();

			item.transform.position = position;
			item.transform.MoveToLocal(position + new Vector3(0, 300, 0), 2);
			item.transform.ScaleToLocal(Vector3.one * 1.5f, 2);
			
			Instance.StartCoroutine("CleanScoreNotification", item);
		}

		IEnumerator CleanScoreNotification(Transform item)
		{
			yield return new WaitForSeconds(2);
			
			scoreNotifcationManager.Release(item);
		}



		public static void LavaLampExplosion()
		{	
			ParticleSystem item = Instance.lavaLampExplositionManager.Request();
			item.transform.position = PowerUpPosition;
			item.Play();
			
			Instance.StartCoroutine("CleanUpLavaLampExplosion", item);
		}

		/// <summary>
		/// Seconds of delay accumulated within the current scripted section; Run resets it when the
		/// section advances.
		/// </summary>
		float runTime = 0;

		public PropPanGestureRecognizer panGestureRecognizer;

		/// <summary>
		/// The most recent lamp tween. The start/end pairs below are what
		/// AdjustDropSpeedMultiplierValue interpolates.
		/// </summary>
		PropAnimator lavaLampAnimator;
		float dropSpeedStartValue, dropSpeedEndValue;
		float musicPitchStartValue, musicPitchEndValue;
		float cutoffStartValue, cutoffEndValue;
		Color backgroundStartValue, backgroundEndValue;


		/// <summary>
		/// The line the current pan is bound to, or null.
		/// </summary>
		ClothingLine targetLine;
		/// <summary>
		/// Set by ForcePause so that ForceUnPause resumes only a tween it paused itself.
		/// </summary>
		bool lavaLampWasPlaying = false;

		IEnumerator CleanUpLavaLampExplosion(ParticleSystem item)
		{
			yield return new WaitForSeconds(5);
			
			lavaLampExplositionManager.Release(item);
		}


		/// <summary>
		/// Replaces the loop table, which takes effect on the next loop-phase spawn. Also resets
		/// the debug text Update shows.
		/// </summary>
		void OnLoopSectionsUpdated(SequenceLoopSection[] newSections)
		{
			temp_debug_state = debug_state;
			sequenceLoopSections = newSections;
		}

		void OnSequenceSectionsUpdated(SequenceSection[] newSections)
		{
			sequenceSections = newSections;
		}

		public SequenceSection lavaLampSection;

		public bool enableLavaLamp = false;

		public SpriteRenderer lava_background;

		/// <summary>
		/// Ignored unless a round is running; otherwise toggles through the Paused setter.
		/// </summary>
		void OnPaused()
		{
			if(running)
			{
				Paused = !Paused;
			}
		}

		void OnSuccess(object sender, System.EventArgs args)
		{
		}

		/// <summary>
		/// Invoked by name from OnGameOver; passing null selects the 2-second return ramp.
		/// </summary>
		void RunDisableLamp()
		{
			DisableLavaLamp(null);
		}

		public void GameOver()
		{
		}

		/// <summary>
		/// Ends the round. The order matters: the lamp is stopped, input is detached and any held
		/// line is released with OnPan(null), stats are updated, and game time is frozen before Run
		/// is stopped and analytics are logged. The sender must be the dying Character, since its
		/// position is cast and read.
		/// </summary>
		void OnGameOver(object sender, System.EventArgs args)
		{
			if (lavaLampAnimator != null && lavaLampAnimator.AnimationControl.IsPlaying())
			{
				lavaLampAnimator.animatorDidComplete = null;
				
				lavaLampAnimator.AnimationControl.Stop();
			}

			// Invoke uses Unity time, so the lamp reset still runs half a second later even though
			// game time is frozen below.
			Invoke("RunDisableLamp", 0.5f);

			if (roundEnded != null)
			{
				roundEnded.Invoke(this, System.EventArgs.Empty);
			}

			panGestureRecognizer.gestureRecognizerEventHandler = null;

			if(targetLine != null)
			{
				targetLine.OnPan(null);
			}

			targetLine = null;

			TrackedStats.GamesPlayed++;
			TrackedStats.SessionRounds++;
			TrackedStats.SessionRoundsScores += TrackedStats.RoundScore;
			
			SoundManager.MUSICGame.Stop();
			SoundManager.MUSICGame.volume = 0;
			
			running = false;
			
			BloodSplat(((Character)sender).transform.position);
			
			DeathAnimation(((Character)sender).transform.position);
			
			gameEndTime = time;
			
			GestureManager.TouchTrackCount = 1;
			
			paused = true;
			timeScale = 0.0f;

			// Works because Run was started by its string name.
			StopCoroutine("Run");
			
			SoundManager.SFXSplat.Play();

			// Logged only for the round that brings GamesPlayed to 1.
			if(TrackedStats.GamesPlayed == 1)
			{
				Dictionary<string, string> fgoParam = new Dictionary<string, string>() {
					{ "Score", TrackedStats.RoundScoreBucket.ToString() },
					{ "Guys Dropped", TrackedStats.CharactersDropped.ToString() }
				};
				
				PropAnalyticsManager.LogEventWithParameters("gp_FirstGame", fgoParam);
			}
			
			// SessionRounds was incremented above, so the session average includes this round.
			Dictionary<string, string> totalPlayed = new Dictionary<string, string>() {
				{ "Game Overs", TrackedStats.GamesPlayed.ToString() },
				{ "Score", TrackedStats.RoundScoreBucket.ToString() },
				{ "Guys Dropped", TrackedStats.CharactersDropped.ToString() },
				{ "High Score", TrackedStats.BestScoreBucket.ToString() },
				{ "Session Average", (TrackedStats.SessionRoundsScores / TrackedStats.SessionRounds).ToString() },
				{ "Ads Filled", TrackedStats.AdsFilled.ToString() }
			};
			
			// Rounds under 10 seconds report exact seconds. Longer ones report a range from
			// BucketValue to BucketValue + 9, for example "30 - 39" if BucketValue returns 30.
			int roundedGameTime = Mathf.RoundToInt(GameTime);
            if (roundedGameTime < 10)
            {
                totalPlayed.Add("Game Time", roundedGameTime.ToString());
            }
            else
            {
                string bucketValue = TrackedStats.BucketValue(roundedGameTime).ToString();
                string bucketMax = (TrackedStats.BucketValue(roundedGameTime) + 9).ToString();

                totalPlayed.Add("Game Time", string.Format("{0} - {1}", bucketValue, bucketMax));
            }

			PropAnalyticsManager.LogEventWithParameters("gp_GameOver", totalPlayed);

			// The same parameters are logged again under a second event that depends on whether
			// the lava lamp was used.
			if(TrackedStats.UsedLavaLamp)
				PropAnalyticsManager.LogEventWithParameters("gp_GameOver_LavaLamp", totalPlayed);
			else
				PropAnalyticsManager.LogEventWithParameters("gp_GameOver_Normal", totalPlayed);

			
			StartCoroutine("ShowResults");
		}
		
		/// <summary>
		/// Pins the animation to y -473 and z -400. Releasing the previous one first means this
		/// method keeps at most one death animation out of the pool.
		/// </summary>
		private void DeathAnimation(Vector3 position)
		{
			position.y = -473;
			position.z = -400;

			if (deathAnimation != null)
			{
				deathAnimationPoolManager.Release(deathAnimation);
			}
			
			deathAnimation = deathAnimationPoolManager.Request();

			deathAnimation.position = position;
		}
	
		public static void SpawnFireworks()
		{
			Instance.StartCoroutine("FireworksAnimation");
		}
		
		/// <summary>
		/// Two bursts at x ±100, half a second apart. Each is released five seconds after its
		/// request, at 5.0 and 5.5 seconds.
		/// </summary>
		IEnumerator FireworksAnimation()
		{
			SoundManager.SFXFireworks.Play();

			Transform fireworks = fireworksPoolManager.Request();
			fireworks.position = new Vector3(100, -350, 0);

			yield return new WaitForSeconds(0.5f);

			Transform fireworks2 = fireworksPoolManager.Request();
			fireworks2.position = new Vector3(-100, -350, 0);
			
			yield return new WaitForSeconds(4.5f);

			fireworksPoolManager.Release(fireworks);
			yield return new WaitForSeconds(0.5f);
			fireworksPoolManager.Release(fireworks2);
		}

		/// <summary>
		/// Freezes game time and pauses a running lamp tween, noting that it did so. It detaches
		/// pan input, releases any held line, then swaps the game view for the pause view unless
		/// the pause view is already current.
		/// </summary>
		private void ForcePause()
		{
			paused = true;
			timeScale = 0;

			if(lavaLampAnimator != null && lavaLampAnimator.AnimationControl.IsPlaying())
			{
				lavaLampWasPlaying = true;

				Debug.Log("Pause");
				lavaLampAnimator.AnimationControl.Pause();
			}

			panGestureRecognizer.gestureRecognizerEventHandler = null;

			if(targetLine != null)
			{
				targetLine.OnPan(null);
			}

			targetLine = null;

			if(NavigationController.Current != pauseView)
			{
				gameView.transform.localPosition = gameView.Left;
				gameView.gameObject.SetActive(false);
				
				NavigationController.viewControllers.Add(pauseView);
				pauseView.transform.localPosition = pauseView.Center;
				pauseView.gameObject.SetActive(true);


			}
		}
		
		/// <summary>
		/// Reverses ForcePause. The view swap happens only if the pause view is current, and then
		/// pauseView is removed from the controller's list.
		/// </summary>
		private void ForceUnPause()
		{
			paused = false;
			timeScale = 1;

			if(lavaLampWasPlaying)
			{
				lavaLampWasPlaying = false;
				Debug.Log("Resume");

				lavaLampAnimator.AnimationControl.Resume();
			}

			panGestureRecognizer.gestureRecognizerEventHandler = OnPan;

			if(NavigationController.Current == pauseView)
			{
				pauseView.transform.localPosition = pauseView.Left;
				pauseView.gameObject.SetActive(false);
				
				gameView.transform.localPosition = gameView.Center;
				gameView.gameObject.SetActive(true);	
				
				NavigationController.viewControllers.Remove(pauseView);
			}
		}

		private void OnParseUpdateEvent()
		{
			
		}

	}
}
