using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	/// <summary>
	/// The services on their stand-ins, in the game's scene.
	/// </summary>
	public class ServicesTests : Scene
	{
		/// <summary>
		/// The scene built per test, read for its advertising and sound managers and its views.
		/// </summary>
		private readonly Game game;

		public ServicesTests()
		{
			game = GameScene.Create();
			Player.Frame();
		}

		[Fact]
		public void AnalyticsEventsReachFlurryWithTheirParameters()
		{
			// Parameters appear in the log as {key: value, ...} after the event name.
			PropAnalyticsManager.LogEventWithParameters("gp_Test", new Dictionary<string, string> { { "Score", "3" }, { "Sound", "On" } });

			string log = Log.ToString();
			// The launch events come from building the scene, before this test logs anything.
			Assert.Contains("Flurry: event mm_App_Launch" + System.Environment.NewLine, log);
			Assert.Contains("Flurry: event mm_App_InitialLaunch", log);
			Assert.Contains("Flurry: event gp_Test {Score: 3, Sound: On}", log);
			Assert.DoesNotContain("without initialization", log);
		}

		[Fact]
		public void SubmittedScoreComesBackThroughTheTitlesLoad()
		{
			PlayGameServices.authenticate();
			// One frame after authenticate so the sign-in settles before the submit.
			Player.Frame();
			PropLeaderboardsManager.SubmitScore(42, "YOUR_LEADERBOARD_ID");
			List<PropLeaderboardsScore> loaded = null;
			PropLeaderboardsPlayGameServices leaderboards = (PropLeaderboardsPlayGameServices)PropLeaderboardsManager.Implementation;
			// Handler attached before the update, so the load started next is caught.
			leaderboards.scoresLoaded += (s, e) => loaded = leaderboards.GetLeaderboard("YOUR_LEADERBOARD_ID");

			leaderboards.UpdateLeaderboard("YOUR_LEADERBOARD_ID", PropLeaderboardTimeScope.Scope.AllTime);
			// 0.1 s lets the load's reply arrive; the single score is the 42 just submitted, under
			// the local player's name.
			Player.Step(0.1f);

			Assert.Equal(42, loaded.Single().Value);
			Assert.Equal(PlayGameServices.LocalPlayerName, loaded[0].Alias);
		}

		[Fact]
		public void SignInLastsToTheNextStartAndASubmitReloadsTheGamesBoards()
		{
			Player.Step(1);
			Player.Tap("Leaderboard");
			// Tapping Leaderboard on the title signs in; 1.5 s lets it finish.
			Player.Step(1.5f);

			// Resetting with the same data path keeps the saved files, so the rebuilt scene starts
			// as the next run of the program would.
			Player.Reset(Application.persistentDataPath);
			GameScene.Create();
			Player.Frame();
			Assert.True(PropLeaderboardsManager.Implementation.IsConnectedToLeaderboards());

			PropLeaderboardsManager.SubmitScore(7, "YOUR_ANDROID_LEADERBOARD_ID_1");
			// The submit reloads that board within one frame.
			Player.Frame();
			Assert.Equal(7, PropLeaderboardsManager.GetLeaderboard("YOUR_ANDROID_LEADERBOARD_ID_1").Single().Value);
		}

		[Fact]
		public void BannerIsFilledByMoPubAndHidden()
		{
			int filled = TrackedStats.AdsFilled;
			Player.Step(1.2f);
			// Within 1.2 s one more ad is counted as filled, and no in-house banner is below y
			// 960, so none is on screen.
			Assert.Equal(filled + 1, TrackedStats.AdsFilled);
			Assert.Contains("MoPub: banner YOUR_MOPUB_AD_UNIT_ID_320x50 at TopCenter", Log.ToString());
			Assert.DoesNotContain(game.advertisingManager.InHouseAds320x50, banner => banner.position.y < 960);

			game.advertisingManager.HideBanner();
			Assert.Contains("MoPub: banner hidden", Log.ToString());
		}

		[Fact]
		public void OfflineMoPubFailsAndAnInHouseBannerTakesOver()
		{
			// PANTS_OFFLINE makes MoPub fail during the steps; finally clears it so later tests
			// are online even if a step throws.
			System.Environment.SetEnvironmentVariable("PANTS_OFFLINE", "1");
			try
			{
				Player.Step(1.2f);
			}
			finally
			{
				System.Environment.SetEnvironmentVariable("PANTS_OFFLINE", null);
			}

			Assert.Contains("Flurry: event ad_mopub_nofill {Internet: NO}", Log.ToString());
			// Each of the two in-house banners, hidden as a round starts, is shown again on the pause view.
			AdvertisingManager ads = game.advertisingManager;
			for (int i = 0; i < 2; i++)
			{
				Assert.Contains(ads.InHouseAds320x50, banner => banner.position.y < 960);
				ads.HideBanner();
				Assert.DoesNotContain(ads.InHouseAds320x50, banner => banner.position.y < 960);
				ads.ShowBanner();
				Assert.Contains(ads.InHouseAds320x50, banner => banner.position.y < 960);
				// Refreshing between passes switches to the other in-house banner, so both are
				// hidden and shown once.
				AdvertisingManager.Advertising.RefreshInHouseAd();
			}

			// A new size lays its banners out once and shows them.
			AdvertisingManager.Advertising.AddBannerAdDataToDatabase(new PropBannerAdData(PropBannerAdSize.Size728x90, new[] { string.Empty }, new[] { PropBannerAdPosition.TopCenter }));
			AdvertisingManager.Advertising.ShowBannerAd(PropBannerAdSize.Size728x90);
			// The 728x90 size is added and shown once and its first banner comes on screen; below
			// 3000 counts as shown in this check.
			Assert.True(ads.InHouseAds728x90[0].position.y < 3000);
			// A banner shown at a position sits inside the screen, whatever the camera's size.
			Camera.main.orthographicSize = 5;
			AdvertisingManager.Advertising.ShowBannerAd(PropBannerAdSize.Size320x50, PropBannerAdPosition.BottomCenter);
			Transform shown = ads.InHouseAds320x50.First(banner => banner.position.y < 3000);
			// At orthographic size 5 the banner's screen y must be 960 * 50 / 320 / 2 = 75, to
			// whole pixels: the bottom-centre banner's centre is half its scaled height up from
			// the bottom.
			Assert.Equal(960 * 50 / 320f / 2, Camera.main.WorldToScreenPoint(shown.position).y, 0);
		}

		[Fact]
		public void AnAdvertisingManagerLoadedAgainGivesWayToTheOneThatStays()
		{
			PropAdvertisingManager first = new GameObject("PropAdvertisingManager").AddComponent<PropAdvertisingManager>();
			PropAdvertisingManager again = new GameObject("PropAdvertisingManager").AddComponent<PropAdvertisingManager>();
			// After one frame only the first manager is Instance; the second has been destroyed,
			// which Unity's == shows as null.
			Player.Frame();

			Assert.Equal(first, PropAdvertisingManager.Instance);
			Assert.True(again == null);
		}

		/// <summary>
		/// The backend on the Google Games binding, with the binding's score load handed in as it arrives.
		/// </summary>
		private class GameServicesBackend : PropLeaderboardsGameServices
		{
			/// <summary>
			/// Two leaderboard ids, "a" and "b", for the backend.
			/// </summary>
			public GameServicesBackend() : base(new[] { "a", "b" })
			{
			}

			public void Loaded(List<GoogleLeaderboard> boards, List<GoogleLeaderboardScore> scores, int numScores)
			{
				// Passes the load straight to ScoresLoaded with 0 as its first argument, so the
				// test controls what arrives and when.
				ScoresLoaded(0, boards, scores, numScores);
			}
		}

		[Fact]
		public void GameServicesBackendLoadsTheScopesScoresAndCachesEachBoardsOwn()
		{
			GameServicesBackend backend = new GameServicesBackend();
			backend.Init();
			GoogleGamesBinding.DoSignIn();
			backend.SubmitScore(5, "a");

			backend.UpdateLeaderboard("a", PropLeaderboardTimeScope.Scope.Today);
			// After a Today update the submitted 5 is on board "a".
			Assert.Equal(5, backend.GetLeaderboard("a").Single().Value);

			// Two boards and two scores with numScores 1: board "a" gets score 1 and board "b"
			// gets score 2, each replacing what was cached.
			backend.Loaded(new List<GoogleLeaderboard> { new GoogleLeaderboard("a"), new GoogleLeaderboard("b") }, new List<GoogleLeaderboardScore> { new GoogleLeaderboardScore(1, 1), new GoogleLeaderboardScore(2, 1) }, 1);
			Assert.Equal(1, backend.GetLeaderboard("a").Single().Value);
			Assert.Equal(2, backend.GetLeaderboard("b").Single().Value);
			// Sign-out at the end; the binding is static and would stay signed in for later tests.
			GoogleGamesBinding.DoSignOut();
		}

		[Fact]
		public void ShareButtonHandsItsTextToTheSharePlugin()
		{
			Game.NavigationController.Push(game.gameOverView);

			Player.Tap("Share");
			// 0.3 s covers the button's bounce before the plugin call appears in the log.
			Player.Step(0.3f);

			Assert.Contains("com.bravevio.sharing.SharingUnityPlugin.ShareText(\"Pants\", \"I dressed the falling figures in Pants!\", \"Share\")", Log.ToString());
		}
	}
}
