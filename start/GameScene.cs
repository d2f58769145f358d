/*
 * Builds the whole game scene in code and returns its Game component. Every root object is made
 * through Build, which leaves roots inactive. Create fills in the fields that Game, the five
 * views, the sound manager and the ads manager read, and registers the prefabs and the Man_Atlas
 * sprites. Only after that does it activate the roots, so each Awake already finds its fields set.
 * Sound fields are assigned by reflection from the Sounds list, and each view starts inactive at
 * Left, with its ViewController given both Left and Center.
 */
using System.Collections.Generic;
using UnityEngine;
using Pants;

/// <summary>
/// The game's scene: camera, gesture manager, sound, ads, the Game object with its spawn plan, the
/// five views, the sidewalk, and the prefabs that Resources.Load names.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Each name is both a public field of SoundManager and the Resources name of the clip that
	/// Build.Audio loads. If a name has no matching field, GetField returns null and the SetValue
	/// call throws.
	/// </summary>
	private static readonly string[] Sounds =
	{
		"SFXButton", "SFXSplat", "SFXCollect_1", "SFXCollect_2", "SFXCollect_3", "SFXCoin", "SFXGameOver", "SFXHighscore",
		"SFXMatch", "SFXSpecialMatch", "SFXScream", "SFXAah", "SFXClothesLine", "SFXThunder", "SFXMumble", "SFXCartCrash",
		"SFXFireworks", "SFXGetPowerUp", "SFXMumbleNo", "SFXUseLava",
	};

	/// <summary>
	/// Off screen to the left, where hidden views wait.
	/// </summary>
	private static readonly Vector3 Left = new Vector3(-1280, 0, 0);

	public static Game Create()
	{
		// An orthographic size of 480 is half the view height, so the screen spans y from -480 to
		// 480, which is 960 units. The pause view's 640 by 960 collider matches this.
		Build.MainCamera(480);
		// Like every root from Build, this object stays inactive until the activation block at the
		// end of Create.
		PropGestureManager gestures = Build.Add<PropGestureManager>("GestureManager", null, Vector3.zero);
		SoundManager sound = CreateSoundManager();
		AdvertisingManager ads = CreateAdvertising();

		Game game = Build.Add<Game>("Game", null, Vector3.zero);
		game.GestureManager = gestures;
		game.soundManager = sound;
		game.advertisingManager = ads;
		// The label is a child of Game, so it becomes active together with Game.
		game.debugStateText = Build.Label("DebugState", game.transform, new Vector3(0, 440, -10), "");
		// These are two timed sections of the spawn plan. The first runs for Duration 20, with its
		// spawn rate going from 3 to 2 and drops between speed 60 and 70. The second runs for 30,
		// with the rate going from 2 to 1.5 and speeds from 70 to 80.
		game.sequenceSections = new SequenceSection[]
		{
			new SequenceSection { StartSpawnRate = 3, EndSpawnRate = 2, Duration = 20, DropSpeedMin = 60, DropSpeedMax = 70 },
			new SequenceSection { StartSpawnRate = 2, EndSpawnRate = 1.5f, Duration = 30, DropSpeedMin = 70, DropSpeedMax = 80 },
		};
		// The looping sections each carry a Delay, a speed range and a Number of 10. Their speed
		// ranges, 80 to 90 and then 90 to 100, carry on above the timed sections.
		game.sequenceLoopSections = new SequenceLoopSection[]
		{
			new SequenceLoopSection { Delay = 1.5f, DropSpeedMin = 80, DropSpeedMax = 90, Number = 10 },
			new SequenceLoopSection { Delay = 1.2f, DropSpeedMin = 90, DropSpeedMax = 100, Number = 10 },
		};
		// There are three cloud rows at heights 400, 350 and 300, each made of two sprites, all at
		// z 40.
		game.cloudsTop = Clouds("CloudTop", game.transform, 400);
		game.cloudsMiddle = Clouds("CloudMiddle", game.transform, 350);
		game.cloudsBottom = Clouds("CloudBottom", game.transform, 300);
		// The camera sits at z -500 with no rotation, so larger z is farther away. At z 50 this
		// background sits behind the clouds at 40 and behind every view part with a negative z. It
		// starts hidden.
		game.lava_background = Build.Sprite("LavaBackground", game.transform, new Vector3(0, 0, 50), "Lava_Background");
		game.lava_background.gameObject.SetActive(false);

		// All five views are children of this root, so none of them can become active before it
		// does.
		NavigationController navigation = Build.Add<NavigationController>("Views", null, Vector3.zero);
		game.navigationController = navigation;
		game.titleView = CreateTitleView(navigation.transform);
		game.gameView = CreateGameView(navigation.transform);
		// The results view gets the Game object so that its PlayAgain button can target Game's
		// StartGameInternal method.
		game.gameOverView = CreateResultsView(navigation.transform, game.gameObject);
		game.optionsView = CreateOptionsView(navigation.transform);
		game.pauseView = CreatePauseView(navigation.transform);

		// A 20-unit-high trigger centred at y -470 covers y from -480 to -460, which is the bottom
		// strip of the 960-unit view.
		Sidewalk sidewalk = Build.Add<Sidewalk>("Sidewalk", null, new Vector3(0, -470, 0));
		BoxCollider2D curb = sidewalk.gameObject.AddComponent<BoxCollider2D>();
		curb.size = new Vector2(640, 20);
		curb.isTrigger = true;

		// Prefabs and the atlas are registered while every root is still inactive, so they are in
		// place before any Awake runs.
		CreatePrefabs();

		// Game is activated last, after every object it references.
		gestures.gameObject.SetActive(true);
		sound.gameObject.SetActive(true);
		ads.gameObject.SetActive(true);
		navigation.gameObject.SetActive(true);
		sidewalk.gameObject.SetActive(true);
		game.gameObject.SetActive(true);
		return game;
	}

	private static SoundManager CreateSoundManager()
	{
		SoundManager sound = Build.Add<SoundManager>("SoundManager", null, Vector3.zero);
		sound.MUSICTitle = Build.Audio("MUSICTitle", sound.transform);
		sound.MUSICGame = Build.Audio("MUSICGame", sound.transform);
		// The low-pass filter sits on the game music's own object, so it only affects that source.
		sound.MUSICFilter = sound.MUSICGame.gameObject.AddComponent<AudioLowPassFilter>();
		// A cutoff of 22000 Hz is at the top of the audible range, so the filter starts out with
		// almost no audible effect.
		sound.MUSICFilter.cutoffFrequency = 22000;
		foreach (string name in Sounds)
		{
			typeof(SoundManager).GetField(name).SetValue(sound, Build.Audio(name, sound.transform));
		}
		// These clips are loaded as plain clips, not wrapped in AudioSources.
		sound.cartCrashClips = new AudioClip[] { Resources.Load<AudioClip>("CartCrash_1"), Resources.Load<AudioClip>("CartCrash_2") };
		sound.bumMubleClips = new AudioClip[] { Resources.Load<AudioClip>("BumMumble_1"), Resources.Load<AudioClip>("BumMumble_2") };
		return sound;
	}

	/// <summary>
	/// The ad manager with the in-house banners, parked off screen until shown.
	/// </summary>
	private static AdvertisingManager CreateAdvertising()
	{
		AdvertisingManager ads = Build.Add<AdvertisingManager>("AdvertisingManager", null, Vector3.zero);
		// The 320x50 size gets two banners; every other size gets one.
		ads.InHouseAds320x50 = Banners("InHouse_320x50", ads.transform, 2);
		ads.InHouseAds728x90 = Banners("InHouse_728x90", ads.transform, 1);
		ads.InHouseAds160x600 = Banners("InHouse_160x600", ads.transform, 1);
		ads.InHouseAds300x250 = Banners("InHouse_300x250", ads.transform, 1);
		return ads;
	}

	/// <summary>
	/// Banner names carry a 1-based suffix. For example, a count of 2 gives "InHouse_320x50_1" and
	/// "InHouse_320x50_2", each loading the sprite of the same name.
	/// </summary>
	private static Transform[] Banners(string name, Transform parent, int count)
	{
		Transform[] banners = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			// y 3000 is far above the visible range of -480 to 480, and z -200 puts the banner in
			// front of the view parts whenever it is moved into sight.
			banners[i] = Build.Sprite(name + "_" + (i + 1), parent, new Vector3(0, 3000, -200), name + "_" + (i + 1)).transform;
		}
		return banners;
	}

	/// <summary>
	/// Both sprites load the same picture, placed side by side at x -160 and x 160.
	/// </summary>
	private static SpriteRenderer[] Clouds(string name, Transform parent, float y)
	{
		return new SpriteRenderer[]
		{
			Build.Sprite(name + "_1", parent, new Vector3(-160, y, 40), name),
			Build.Sprite(name + "_2", parent, new Vector3(160, y, 40), name),
		};
	}

	/// <summary>
	/// A view, waiting off screen and inactive.
	/// </summary>
	private static ViewController View(string name, Transform parent)
	{
		// The view object is built at Left, and Left and Center are the two positions its
		// controller is given.
		ViewController controller = Build.Add<ViewController>(name, parent, Left);
		controller.Left = Left;
		controller.Center = Vector3.zero;
		// Build only deactivates roots, so this child view has to be switched off here.
		controller.gameObject.SetActive(false);
		return controller;
	}

	private static ViewController CreateTitleView(Transform parent)
	{
		ViewController controller = View("TitleView", parent);
		TitleView title = controller.gameObject.AddComponent<TitleView>();
		Transform t = title.transform;
		GameObject go = title.gameObject;

		GameObject buttons = Build.Object("Buttons", t, Vector3.zero);
		PlatformTitleViewButtons layout = buttons.AddComponent<PlatformTitleViewButtons>();
		layout.startButton = Build.Button("Play", buttons.transform, new Vector3(0, -40, -100), new Vector2(240, 100), go, "OnStart");
		// The layout keeps the sound button's SpriteRenderer so it can swap in one of the three
		// buttonSprites.
		layout.soundButton = Build.Button("Sound", buttons.transform, new Vector3(-200, -420, -100), new Vector2(80, 80), go, "OnSound").GetComponent<SpriteRenderer>();
		title.defaultButtonLayout = buttons;
		title.wp8ButtonLayout = Build.Object("WP8Buttons", t, Vector3.zero);
		title.gamesButton = Build.Button("Games", t, new Vector3(200, -420, -100), new Vector2(80, 80), go, "OnGames");
		title.leaderboardButton = Build.Button("Leaderboard", t, new Vector3(0, -420, -100), new Vector2(80, 80), go, "OnLeaderboard");
		title.leaderboardSprite = title.leaderboardButton.GetComponent<SpriteRenderer>();
		title.updatesButton = Build.Button("Updates", t, new Vector3(230, 420, -100), new Vector2(80, 80), go, "OnUpdates");
		title.updatesButton.AddComponent<Animator>();
		title.notificationButton = Build.Button("Notify", t, new Vector3(150, 420, -100), new Vector2(60, 60), go, "OnNotify");
		title.notificationWindow = Build.Object("UpdatesWindow", t, new Vector3(0, 100, -150));
		Build.Label("UpdatesText", title.notificationWindow.transform, new Vector3(0, 60, 0), "WHAT'S NEW IN V1.2");
		title.notificationClose = Build.Button("Close", title.notificationWindow.transform, new Vector3(0, -60, -10), new Vector2(160, 60), go, "OnNotifyClose");
		// The updates window, with its text and Close button, starts hidden.
		title.notificationWindow.SetActive(false);

		title.scopeLabel = Build.Label("Scope", t, new Vector3(0, 380, -50), "");
		title.bestContainer = Build.Object("Best", t, new Vector3(0, 250, -50)).transform;
		title.bestLabel = Build.Label("BestLabel", title.bestContainer, new Vector3(0, 50, 0), "");
		title.bestScore = Build.Label("BestScore", title.bestContainer, Vector3.zero, "");
		title.bestContainer.gameObject.SetActive(false);
		title.leftBestLabel = Build.Label("LeftBestLabel", t, new Vector3(-150, 300, -50), "");
		title.rightBestLabel = Build.Label("RightBestLabel", t, new Vector3(150, 300, -50), "");
		title.leftBestText = Build.Label("LeftBestText", t, new Vector3(-150, 250, -50), "");
		title.rightBestText = Build.Label("RightBestText", t, new Vector3(150, 250, -50), "");
		title.versionNumber = Build.Label("Version", t, new Vector3(250, -460, -50), "");
		// The sprites are stored in the order Off, Effects, On.
		title.buttonSprites = new Sprite[] { Resources.Load<Sprite>("Button_Sound_Off"), Resources.Load<Sprite>("Button_Sound_Effects"), Resources.Load<Sprite>("Button_Sound_On") };

		Transform sidewalk = Build.Object("BumWalk", t, new Vector3(0, -250, -60)).transform;
		// The bum is placed at the same x as entry. Run also moves him back to entry each time it
		// is called.
		TitleScreenBumController bum = Build.Add<TitleScreenBumController>("Bum", sidewalk, new Vector3(-550, 0, 0));
		bum.entry = new Vector3(-550, 0, 0);
		// The cart hangs 110 units to the bum's right, so stopping the bum at x -60 leaves the
		// cart and its lamp at x 50 on the walk.
		bum.showPosition = new Vector3(-60, 0, 0);
		bum.gameObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Bum");
		GameObject cart = Build.Sprite("Cart", bum.transform, new Vector3(110, 0, 0), "Cart").gameObject;
		// The lamp does not exist until Build.Button returns, so the button is created with no
		// target and then pointed at the lamp itself. That way, Collect reaches the
		// PowerUpCollectable added right after.
		GameObject lamp = Build.Button("LavaLamp", cart.transform, new Vector3(0, 40, -10), new Vector2(60, 80), null, "Collect");
		lamp.GetComponent<PropControlTrigger>().ScriptToCall = lamp;
		PowerUpCollectable collectable = lamp.AddComponent<PowerUpCollectable>();
		// TitleScreenBumController.Run finds this collectable and shows or hides its parent, which
		// is the cart.
		collectable.bum = bum;
		collectable.powerUpType = PowerUpType.LavaLamp;
		title.bumController = bum;
		return controller;
	}

	private static ViewController CreateGameView(Transform parent)
	{
		ViewController controller = View("GameView", parent);
		GameView view = controller.gameObject.AddComponent<GameView>();
		view.scoreText = Build.Label("Score", view.transform, new Vector3(0, 420, -100), "");
		view.debugText = Build.Label("Debug", view.transform, new Vector3(0, 380, -100), "");
		// At z -110 the "||" label sits just in front of the pause button at z -100, so it is
		// drawn over it.
		view.pauseText = Build.Label("PauseText", view.transform, new Vector3(270, 420, -110), "||");
		view.pauseButton = Build.ButtonView("Pause", view.transform, new Vector3(270, 420, -100), view.gameObject, "OnPause");
		view.swipeIcon = Build.Sprite("SwipeIcon", view.transform, new Vector3(0, 100, -100), "Swipe_Icon");
		return controller;
	}

	/// <summary>
	/// The results: the outfits of the round on a figure, and the buttons to play again, go back
	/// to the title and share.
	/// </summary>
	private static ViewController CreateResultsView(Transform parent, GameObject game)
	{
		ViewController controller = View("ResultsView", parent);
		controller.gameObject.AddComponent<GameOverView>();
		CharacterAnimator animator = Figure(controller.transform, new Vector3(0, 150, -50));
		animator.gameOverAnimation = true;
		animator.allowAnimationWhenPaused = true;
		// Both buttons sit 250 units below the centre, at x -150 and x 150.
		Build.Button("PlayAgain", controller.transform, new Vector3(-150, -250, -100), new Vector2(200, 100), game, "StartGameInternal");
		// The view's parent is the "Views" object that holds the NavigationController, and it
		// receives PopToRoot.
		Build.Button("Menu", controller.transform, new Vector3(150, -250, -100), new Vector2(200, 100), controller.transform.parent.gameObject, "PopToRoot");
		// The trigger gets neither target nor method. The object's ShareItemsHandler is given
		// three default strings.
		GameObject share = Build.Button("Share", controller.transform, new Vector3(0, -380, -100), new Vector2(200, 80), null, null);
		share.AddComponent<ShareItemsHandler>().defaultInfo = new string[] { "Pants", "I dressed the falling figures in Pants!", "Share" };
		return controller;
	}

	private static ViewController CreateOptionsView(Transform parent)
	{
		ViewController controller = View("OptionsView", parent);
		OptionsView view = controller.gameObject.AddComponent<OptionsView>();
		GameObject go = view.gameObject;
		view.parseText = Build.Label("Sections", view.transform, new Vector3(0, 200, -100), "");
		// As in the game view, the label at z -110 lies over its button at z -100.
		view.parseButtonText = Build.Label("ParseText", view.transform, new Vector3(0, -260, -110), "UPDATE PARSE");
		view.backButton = Build.ButtonView("Back", view.transform, new Vector3(-200, 420, -100), go, "OnBack");
		view.parseButton = Build.ButtonView("Parse", view.transform, new Vector3(0, -260, -100), go, "OnParseUpdate");
		view.clearButton = Build.ButtonView("Clear", view.transform, new Vector3(0, -380, -100), go, "OnClearData");
		return controller;
	}

	private static ViewController CreatePauseView(Transform parent)
	{
		ViewController controller = View("PauseView", parent);
		PauseView view = controller.gameObject.AddComponent<PauseView>();
		view.background = view.gameObject.AddComponent<BoxCollider>();
		// The collider is 640 by 960, the full view, centred at z -50, which is behind the resume
		// button at z -100.
		view.background.size = new Vector3(640, 960, 1);
		view.background.center = new Vector3(0, 0, -50);
		view.resumeButton = Build.Button("Resume", view.transform, new Vector3(0, 0, -100), new Vector2(240, 100), view.gameObject, "OnResume");
		Build.Label("Paused", view.transform, new Vector3(0, 150, -100), "PAUSED");
		return controller;
	}

	/// <summary>
	/// A figure's body: a container of part renderers, their pattern overlays and the blur.
	/// </summary>
	private static CharacterAnimator Figure(Transform parent, Vector3 localPosition)
	{
		CharacterAnimator animator = Build.Add<CharacterAnimator>("Figure", parent, localPosition);
		Transform t = animator.transform;
		animator.container = Build.Object("Container", t, Vector3.zero).transform;
		Transform c = animator.container;
		animator.head = Build.Sprite("Head", c, Vector3.zero, "");
		animator.torso = Build.Sprite("Torso", c, Vector3.zero, "");
		animator.arms = Build.Sprite("Arms", c, Vector3.zero, "");
		animator.hands = Build.Sprite("Hands", c, Vector3.zero, "");
		animator.pelvis = Build.Sprite("Pelvis", c, Vector3.zero, "");
		animator.legs = Build.Sprite("Legs", c, Vector3.zero, "");
		animator.feet = Build.Sprite("Feet", c, Vector3.zero, "");
		// Pattern overlays sit one unit nearer the camera than the body parts, so each one draws
		// over its part.
		animator.torsoPatternRenderer = Build.Sprite("TorsoPattern", c, Vector3.back, "");
		animator.armsPatternRenderer = Build.Sprite("ArmsPattern", c, Vector3.back, "");
		animator.pelvisPatternRenderer = Build.Sprite("PelvisPattern", c, Vector3.back, "");
		animator.legsPatternRenderer = Build.Sprite("LegsPattern", c, Vector3.back, "");
		animator.feetPatternRenderer = Build.Sprite("FeetPattern", c, Vector3.back, "");
		// The blur hangs on the figure rather than the container, one unit behind it.
		animator.blur = Build.Sprite("Blur", t, Vector3.forward, "");
		// Eight blur pictures are loaded, named Blur_1 through Blur_8.
		animator.blurs = new Sprite[8];
		for (int i = 0; i < animator.blurs.Length; i++)
		{
			animator.blurs[i] = Resources.Load<Sprite>("Blur_" + (i + 1));
		}
		// Four frame offsets make the body bob up and down: 0, then 2 up, then 0, then 2 down.
		animator.frameOffsets = new Vector3[] { Vector3.zero, new Vector3(0, 2, 0), Vector3.zero, new Vector3(0, -2, 0) };
		animator.startingInfo = new ClothingInfo();
		return animator;
	}

	/// <summary>
	/// The prefabs that the code loads by name, and the sprites of the Man_Atlas texture.
	/// </summary>
	private static void CreatePrefabs()
	{
		GameObject character = Resources.Prefab("SpriteAnimatatedCharacter");
		Figure(character.transform, Vector3.zero);
		character.AddComponent<Character>();
		BoxCollider2D body = character.AddComponent<BoxCollider2D>();
		body.size = new Vector2(50, 100);
		// A Rigidbody2D is what lets this collider report contacts with the sidewalk's trigger.
		// Making it kinematic leaves its movement to code instead of physics.
		character.AddComponent<Rigidbody2D>().isKinematic = true;

		Resources.Prefab("Bum").AddComponent<BumController>().gameObject.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Bum");
		Resources.Prefab("Fireworks").AddComponent<ParticleSystem>();
		Resources.Prefab("BloodSplat").AddComponent<ParticleSystem>();
		Resources.Prefab("BloodSplatInAir").AddComponent<ParticleSystem>();
		Resources.Prefab("8Bit_Explode_Blue").AddComponent<ParticleSystem>();
		Resources.Prefab("DeathAnimations").AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("DeathAnimation");
		GameObject score = Resources.Prefab("ScoreAmount");
		score.AddComponent<PropBitmapFontText>().Horizontal = PropText.HorizontalJustification.Center;
		score.AddComponent<ScoreNotification>();
		Resources.Prefab("pMoPubAndroidManager").AddComponent<MoPubAndroidManager>();

		GameObject lamp = Resources.Prefab("LavaLampPowerUp");
		lamp.AddComponent<LavaLampPowerUp>();
		// The lamp button sits 20 units in front of the prefab, and its taps send Use to the
		// prefab root, which holds the LavaLampPowerUp.
		Build.Button("LavaLamp", lamp.transform, new Vector3(0, 0, -20), new Vector2(60, 80), lamp, "Use");

		Resources.Register("Man_Atlas", ManAtlas());
	}

	/// <summary>
	/// Blank pictures under every name the garments, the lines and the figures ask the atlas for.
	/// </summary>
	private static Object[] ManAtlas()
	{
		// The list holds 3 loose names plus 30 names for each part and pattern pair. That is one
		// line picture, four flail frames, and the same five pictures again for each of the five
		// styles. With 7 parts and 5 patterns this gives 3 + 35 × 30 = 1053 sprites.
		List<Object> sprites = new List<Object>();
		string[] names = { "line", "Button_Leaderboard", "Button_Controller" };
		string[] styles = { "naked", "long", "short", "socks", "special" };
		string[] parts = { "head", "torso", "arms", "hands", "pelvis", "legs", "feet" };
		string[] patterns = { "base", "vstrip", "smiley", "skull", "father" };
		foreach (string name in names)
		{
			sprites.Add(Sprite(name));
		}
		foreach (string part in parts)
		{
			foreach (string pattern in patterns)
			{
				sprites.Add(Sprite(part + "_" + pattern + "@line"));
				for (int frame = 1; frame <= 4; frame++)
				{
					sprites.Add(Sprite(string.Format("{0}_{1}@flail_{2:00}", part, pattern, frame)));
				}
				foreach (string style in styles)
				{
					sprites.Add(Sprite(style + "_" + part + "_" + pattern + "@line"));
					for (int frame = 1; frame <= 4; frame++)
					{
						// The frame is padded to two digits, so style "long", part "legs", pattern
						// "skull" and frame 3 give "long_legs_skull@flail_03".
						sprites.Add(Sprite(string.Format("{0}_{1}_{2}@flail_{3:00}", style, part, pattern, frame)));
					}
				}
			}
		}
		return sprites.ToArray();
	}

	private static Sprite Sprite(string name)
	{
		return Resources.Load<Sprite>(name);
	}
}
