/*
 * Maps scene names to builders for the framework's test scenes; Program runs the builder named on
 * the command line. Most builders first make a camera and an active gesture manager. They then
 * build one inactive root holding the tested component with its fields set, and activate that root
 * last, so Awake already finds those fields. The analytics and leaderboards builders first create
 * and activate their manager, then hand over to the plain GUI tester.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Propulsion.Debug;

/// <summary>
/// The framework's test scenes and the GUI testers: each is built around the component it is
/// named after, with what its fields need.
/// </summary>
public static class TestScenes
{
	/// <summary>
	/// "Test" and "TestViewController" both map to ViewLayout, which adds both components. Each
	/// meter entry pairs the meter type with the display component it writes to.
	/// </summary>
	public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
	{
		{ "ButtonSpriteScrollListTest", ButtonSpriteScrollList },
		{ "RadioBtnScrollListTest", RadioBtnScrollList },
		{ "ToggleButtonTest", ToggleButton },
		{ "PanTester", PanTester },
		{ "Test", ViewLayout },
		{ "TestViewController", ViewLayout },
		{ "LineController", Line },
		{ "BitmapFrameRateMeter", () => Meter<BitmapFrameRateMeter, PropBitmapFontText>() },
		{ "GUIFrameRateMeter", () => Meter<GUIFrameRateMeter, GUIText>() },
		{ "UnityFrameRateMeter", () => Meter<UnityFrameRateMeter, TextMesh>() },
		{ "PropAnalyticsGUITester", AnalyticsTester },
		{ "PropFacebookGUITester", () => GuiTester<PropFacebookGUITester>() },
		{ "PropLeaderboardsGUITester", LeaderboardsTester },
		{ "WP8NativeMessageBox", () => GuiTester<WP8NativeMessageBox>() },
	};

	/// <summary>
	/// A GUI camera (one unit a pixel, origin bottom left) and the gesture manager.
	/// </summary>
	private static void GuiCamera()
	{
		Camera cam = Build.MainCamera(480);
		cam.gameObject.AddComponent<PropGUICameraFix>();
		// The gesture manager is activated at once, before any tested object is switched on.
		Build.Add<PropGestureManager>("GestureManager", null, Vector3.zero).gameObject.SetActive(true);
	}

	/// <summary>
	/// A camera centred on the origin and the gesture manager.
	/// </summary>
	private static void CentredCamera()
	{
		Build.MainCamera(480);
		Build.Add<PropGestureManager>("GestureManager", null, Vector3.zero).gameObject.SetActive(true);
	}

	private static Material Material(string name)
	{
		// Each material uses the Sprites/Default shader and gets the name of the material its test
		// field is meant for.
		return new Material(Shader.Find("Sprites/Default")) { name = name };
	}

	private static void ButtonSpriteScrollList()
	{
		GuiCamera();
		ButtonSpriteScrollListTest test = Build.Add<ButtonSpriteScrollListTest>("ButtonSpriteScrollListTest", null, Vector3.zero);
		test.ButtonMaterial = Material("Tutorial");
		test.gameObject.SetActive(true);
	}

	private static void RadioBtnScrollList()
	{
		CentredCamera();
		RadioBtnScrollListTest test = Build.Add<RadioBtnScrollListTest>("RadioBtnScrollListTest", null, Vector3.zero);
		test.ToggleSpriteMaterial = Material("LumaLink");
		test.LabelSpriteMaterial = Material("PropRadioBtnTest");
		test.TextMaterial = Material("Font");
		test.FontAsset = new TextAsset("") { name = "Font" };
		test.gameObject.SetActive(true);
	}

	private static void ToggleButton()
	{
		CentredCamera();
		GameObject prefab = Resources.Prefab("ToggleButton");
		PropToggleSpriteButton toggle = prefab.AddComponent<PropToggleSpriteButton>();
		toggle.CopyTriggerArea = true;
		// Atlas index 0 holds the off picture and index 1 the on picture.
		toggle.SpriteView.Sprite.SetAtlasNameAtIndex("Toggle_Off", 0);
		toggle.SpriteView.Sprite.SetAtlasNameAtIndex("Toggle_On", 1);
		ToggleButtonTest test = Build.Add<ToggleButtonTest>("ToggleButtonTest", null, Vector3.zero);
		test.toggleButtonPrefab = prefab;
		test.gameObject.SetActive(true);
	}

	private static void PanTester()
	{
		CentredCamera();
		GameObject go = Build.Object("PanTester", null, Vector3.zero);
		go.AddComponent<PropPanGestureRecognizer>();
		// The moved sprite is a separate root, so it stays inactive until it is switched on after
		// the tester.
		go.AddComponent<PanTester>().movedObject = Build.Sprite("Moved", null, Vector3.zero, "Moved").transform;
		go.SetActive(true);
		go.GetComponent<PanTester>().movedObject.gameObject.SetActive(true);
	}

	/// <summary>
	/// A full-screen view that lays itself out, with a cube and a button that report their taps.
	/// </summary>
	private static void ViewLayout()
	{
		GuiCamera();
		GameObject go = Build.Object("View", null, Vector3.zero);
		PropView view = go.AddComponent<PropView>();
		go.AddComponent<Test>().view = view;
		go.AddComponent<TestViewController>();
		// Under the GUI camera, the cube and the button share y 480, at x 200 and x 440. Their
		// taps send OnCubePressed and OnButtonPressed to the view object.
		Build.Button("Cube", go.transform, new Vector3(200, 480, -10), new Vector2(100, 100), go, "OnCubePressed");
		Build.ButtonView("Button", go.transform, new Vector3(440, 480, -10), go, "OnButtonPressed");
		go.SetActive(true);
	}

	private static void Line()
	{
		CentredCamera();
		GameObject go = Build.Object("LineController", null, Vector3.zero);
		// The line controller is handed the LineRenderer on its own object.
		go.AddComponent<LineController>().lineRenderer = go.AddComponent<LineRenderer>();
		go.SetActive(true);
	}

	private static void Meter<TMeter, TDisplay>() where TMeter : Component where TDisplay : Component
	{
		CentredCamera();
		GameObject go = Build.Object(typeof(TMeter).Name, null, new Vector3(0, 400, 0));
		// Both the display and the meter are on the inactive object before it is activated, so the
		// meter's Start already finds its display there.
		go.AddComponent<TDisplay>();
		go.AddComponent<TMeter>();
		go.SetActive(true);
	}

	private static void GuiTester<T>() where T : Component
	{
		CentredCamera();
		Build.Add<T>(typeof(T).Name, null, Vector3.zero).gameObject.SetActive(true);
	}

	private static void AnalyticsTester()
	{
		// The manager is built and activated before the tester object exists.
		PropAnalyticsManager analytics = Build.Add<PropAnalyticsManager>("PropAnalyticsManager", null, Vector3.zero);
		analytics.androidAnalyticsID = "YOUR_ANDROID_ANALYTICS_ID";
		analytics.gameObject.SetActive(true);
		GuiTester<PropAnalyticsGUITester>();
	}

	private static void LeaderboardsTester()
	{
		PropLeaderboardsManager leaderboards = Build.Add<PropLeaderboardsManager>("PropLeaderboardsManager", null, Vector3.zero);
		leaderboards.AndroidLeaderBoardIDs = new string[] { "YOUR_ANDROID_LEADERBOARD_ID" };
		leaderboards.gameObject.SetActive(true);
		GuiTester<PropLeaderboardsGUITester>();
	}
}
