/*
 * Drives the game's scene through the test player and checks what players see: moves between
 * views, the timing and columns of falling figures, garments taken on lines, scoring and death,
 * the end of a round, the title's cart, the scrolling lines, the music volume, the best-score
 * labels and button feedback. Each test starts on the title of a freshly built scene that has run
 * one frame. Garment and Figure place single pieces directly, so dressing can be checked without a
 * running round. StartRound is used where play itself has to be under way. All timings are the
 * seconds handed to Player.Step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	/// <summary>
	/// The game's scene as the start builds it.
	/// </summary>
	public class GameTests : Scene
	{
		/// <summary>
		/// The scene built for this test; the tests read its views, sound manager, death animation
		/// and collected clothing from it.
		/// </summary>
		private readonly Game game;

		public GameTests()
		{
			// Scene's constructor runs first and resets the engine, so this is the only game in
			// the fresh engine.
			game = GameScene.Create();
			// One frame lets the new objects start before any test reads or taps them.
			Player.Frame();
		}

		/// <summary>
		/// Makes one green garment of the given type at x 0 and height y. The default branch covers
		/// every type other than shirt and pants, so socks need no case of their own.
		/// </summary>
		private static Clothes Garment(ClothingType type, float y)
		{
			ClothingInfo info;
			switch (type)
			{
				case ClothingType.Shirt:
					info = new ClothingInfo { ShirtColor = ClothingCombinations.ShirtColor.Green, ShirtStyle = ClothingCombinations.ShirtStyle.Long };
					break;
				case ClothingType.Pants:
					info = new ClothingInfo { PantsColor = ClothingCombinations.PantsColor.Green, PantsStyle = ClothingCombinations.PantsStyle.Short };
					break;
				default:
					info = new ClothingInfo { SocksColor = ClothingCombinations.SocksColor.Green, SocksStyle = ClothingCombinations.SocksStyle.Socks };
					break;
			}
			Clothes garment = Clothes.Create(type, info, null);
			garment.transform.position = new Vector3(0, y, 0);
			return garment;
		}

		/// <summary>
		/// Takes a figure from the game's pool rather than creating one, places it at x 0 and
		/// height y with z -5, and drops it so it falls through garments placed lower down.
		/// </summary>
		private static Character Figure(float y)
		{
			Character figure = Game.CharacterPoolManager.Request();
			figure.transform.position = new Vector3(0, y, -5);
			figure.Drop();
			return figure;
		}

		/// <summary>
		/// Starts a round and makes the first drag on the shirts line, which starts play.
		/// </summary>
		private static void StartRound()
		{
			Player.Tap("Play");
			Player.Step(2.5f);
			// A 100 px sideways drag over 0.2 s at height 770, after 2.5 s for the title to give
			// way.
			Player.Drag(100, 770, 200, 770, 0.2f);
		}

		[Fact]
		public void PushingTheGameViewHidesTheTitleAndPopToRootBringsItBack()
		{
			// Pushing moves the title to its Left position and deactivates it, and the game view
			// becomes current.
			Game.NavigationController.Push(game.gameView);

			Assert.False(game.titleView.gameObject.activeSelf);
			Assert.Equal(game.titleView.Left, game.titleView.transform.localPosition);
			Assert.True(game.gameView.gameObject.activeSelf);
			Assert.Equal(game.gameView, Game.NavigationController.Current);

			// After PopToRoot the stack holds only the title view, which the array comparison
			// checks exactly.
			Game.NavigationController.PopToRoot();

			Assert.True(game.titleView.gameObject.activeSelf);
			Assert.False(game.gameView.gameObject.activeSelf);
			Assert.Equal(new[] { game.titleView }, Game.NavigationController.viewControllers);
		}

		[Fact]
		public void RoundDropsFiguresInTheColumnsAtTheSectionsRates()
		{
			StartRound();
			// Worked bounds: the first drop comes by 1.4 s. It is still alone at 3.9 s and has
			// company by 4.3 s, so it fell between 0.9 s and 1.3 s. The third falls 3 + 2.85 s
			// later, by 7.15 s.
			Player.Step(1.4f);
			Assert.Equal(1, TrackedStats.CharactersDropped);
			// The first section eases the delay from 3 s down to 2 s over 20 s: 3 s, then 2.85 s.
			Player.Step(2.5f);
			Assert.Equal(1, TrackedStats.CharactersDropped);
			Player.Step(0.4f);
			Assert.Equal(2, TrackedStats.CharactersDropped);
			// 2.85 s matches an even ease: 3 s into a 20 s section takes 3/20 of the 1 s span,
			// 0.15 s, off the 3 s delay.
			Player.Step(2.85f);
			Assert.Equal(3, TrackedStats.CharactersDropped);

			foreach (Character figure in Object.FindObjectsOfType<Character>())
			{
				// Five columns 100 apart, centred on x 0.
				Assert.Contains(figure.transform.position.x, new float[] { -200, -100, 0, 100, 200 });
			}
		}

		[Fact]
		public void FigurePassingALineTakesItsGarment()
		{
			// The figure starts 100 above the shirt, so 2.5 s of falling carries it past the line.
			Character figure = Figure(300);
			Clothes shirt = Garment(ClothingType.Shirt, 200);

			Player.Step(2.5f);

			Assert.True(figure.ClothingInfo.HasShirt());
			Assert.Equal(ClothingCombinations.ShirtColor.Green, figure.ClothingInfo.ShirtColor);
			// Unity's == reports a destroyed object as null while the variable still holds it, so
			// Assert.Null would not see the taken shirt as gone.
			Assert.True(shirt == null);
			Assert.Equal(Color.white, figure.characterAnimator.head.color);
		}

		[Fact]
		public void CompleteSingleColourOutfitScoresItsPoint()
		{
			Character figure = Figure(300);
			Garment(ClothingType.Shirt, 200);
			Garment(ClothingType.Pants, 100);
			// Shirt, pants and socks sit at 200, 100 and 0 under the figure at 300, so 6 s takes
			// it through all three lines in that order.
			Garment(ClothingType.Socks, 0);

			Player.Step(6);

			Assert.Equal(1, TrackedStats.RoundScore);
			Assert.Equal(1, TrackedStats.RoundMatches);
			Assert.Equal(CharacterPointState.One, figure.pointState);
			Assert.Single(game.clothingCollected);
			// A figure that scored is deactivated rather than left on screen.
			Assert.False(figure.gameObject.activeSelf);
			Assert.True(game.soundManager.SFXMatch.isPlaying);
		}

		[Fact]
		public void MixedColourOutfitKillsTheFigureInMidAir()
		{
			Character figure = Figure(300);
			int died = 0;
			// Character.died is static, so the handler is removed after the steps and cannot count
			// deaths in later tests.
			System.EventHandler onDied = (s, e) => died++;
			Character.died += onDied;
			Garment(ClothingType.Shirt, 200);
			// Only the pants turn red after creation, so the outfit mixes red with green.
			Garment(ClothingType.Pants, 100).ClothingInfo.PantsColor = ClothingCombinations.PantsColor.Red;
			Garment(ClothingType.Socks, 0);

			Player.Step(6);
			Character.died -= onDied;

			Assert.Equal(1, died);
			Assert.Equal(0, TrackedStats.RoundScore);
			Assert.Equal(CharacterPointState.Death, figure.pointState);
			Assert.False(figure.gameObject.activeSelf);
			Assert.True(game.soundManager.SFXScream.isPlaying);
		}

		[Fact]
		public void FigureReachingTheSidewalkEndsTheRoundAndTheResultsFollowTwoSecondsLater()
		{
			StartRound();
			bool over = false;
			System.EventHandler onOver = (s, e) => over = true;
			Character.gameOver += onOver;
			// 30 * 60 = 1800 frames bound the wait, so a round that never ends fails the assertion
			// on over instead of hanging the run.
			for (int i = 0; i < 30 * 60 && !over; i++)
			{
				Player.Frame();
			}
			Character.gameOver -= onOver;

			Assert.True(over);
			Assert.False(game.Running);
			// Ending the round removes every figure from the scene.
			Assert.Empty(Object.FindObjectsOfType<Character>());
			// The results view arrives between 1.9 s and 2.1 s after the game-over event.
			Player.Step(1.9f);
			Assert.Equal(game.gameView, Game.NavigationController.Current);
			Player.Step(0.2f);
			Assert.Equal(game.gameOverView, Game.NavigationController.Current);
			Assert.True(game.deathAnimation.gameObject.activeInHierarchy);

			// Leaving the results takes the death animation off the sidewalk.
			Player.Tap("Menu");
			Assert.False(game.deathAnimation.gameObject.activeInHierarchy);
		}

		[Fact]
		public void TitleBumRunsOffAlongTheSidewalkWhenTheCartsLampIsCollectedAndTheLampWaitsForARound()
		{
			TitleScreenBumController bum = game.titleView.GetComponentInChildren<TitleScreenBumController>();
			// 6 s on the title brings the bum with its collectable, still standing.
			Player.Step(6);
			Assert.True(bum.showingCollectable);
			Assert.False(bum.IsRunning);

			// Tap's result is asserted, so the test fails if nothing named LavaLamp was there to
			// hit.
			Assert.True(Player.Tap("LavaLamp"));
			Player.Step(0.5f);

			Assert.Equal((int)PowerUpType.LavaLamp, TrackedStats.CollectedPowerUpType);
			Assert.True(bum.IsRunning);
			Assert.Equal(3, bum.exitScreenSpeed);
			Assert.False(bum.showingCollectable);
			Assert.True(bum.transform.localPosition.x > bum.showPosition.x);
			// The last argument is a precision of one decimal place.
			Assert.Equal(-250, bum.transform.position.y, 1);

			// The lamp in its slot is not used on the title: no round is running.
			Player.Step(1);
			// This tap lands on the lamp's slot. The lamp object remains, the collected type is
			// unchanged and the lava background stays off.
			Player.Tap(621, 669);
			Assert.NotNull(Object.FindObjectOfType<LavaLampPowerUp>());
			Assert.Equal((int)PowerUpType.LavaLamp, TrackedStats.CollectedPowerUpType);
			Assert.False(game.lava_background.gameObject.activeSelf);
		}

		[Fact]
		public void ClothingLineBucketsWrapFromOneEndToTheOtherAsItScrolls()
		{
			StartRound();
			Transform shirts = game.transform.Find("ClothingLine: Shirt/Container");
			// Each bucket's world x, in child order, before the drag.
			float[] before = Enumerable.Range(0, shirts.childCount).Select(i => shirts.GetChild(i).position.x).ToArray();

			Player.Drag(100, 770, 400, 770, 0.3f);
			Player.Step(3);
			float[] after = Enumerable.Range(0, shirts.childCount).Select(i => shirts.GetChild(i).position.x).ToArray();

			// Fifteen buckets (indices 0 to 14) spaced 100 apart span 14 * 100 = 1400 from first
			// to last, so wrapping keeps the spacing.
			Assert.Equal(14 * 100f, after.Max() - after.Min(), 1);
			// The last child now lies left of the first, which only a wrap from one end to the
			// other produces.
			Assert.True(after[14] < after[0]);
			// No bucket goes past 288 + 200; the extra 0.01 absorbs float error.
			Assert.All(after, x => Assert.True(x <= 288 + 200 + 0.01f));
			Assert.NotEqual(before, after);
		}

		[Fact]
		public void MusicFadesOutAndInAsTheSoundButtonStepsTheVolume()
		{
			AudioSource music = game.soundManager.MUSICTitle;
			Player.Step(2);
			Assert.True(music.isPlaying);
			// Full volume to three decimals after 2 s on the title.
			Assert.Equal(1, music.volume, 3);

			Player.Tap("Sound");
			Player.Step(1);
			Assert.Equal(1, TrackedStats.Volume);
			// One tap sets Volume to 1. A second later the music sits partway between full and
			// silent, and 1.5 s after that it has stopped.
			Assert.InRange(music.volume, 0.01f, 0.99f);
			Player.Step(1.5f);
			Assert.False(music.isPlaying);

			Player.Tap("Sound");
			Player.Step(0.3f);
			// Two more taps, 0.3 s apart, bring Volume to 2, and after 2.5 s the music plays at
			// full again.
			Player.Tap("Sound");
			Player.Step(2.5f);
			Assert.Equal(2, TrackedStats.Volume);
			Assert.True(music.isPlaying);
			Assert.Equal(1, music.volume, 3);
			// PlayerPrefs.txt lines are tab-separated into key, a type field and value. The third
			// field of the volume line must read 2, so the setting reached the disk.
			Assert.Equal("2", System.IO.File.ReadAllLines(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")).First(l => l.StartsWith("TrackedStats_Volume")).Split('\t')[2]);
		}

		[Fact]
		public void TitleShowsTheWorldsBestWhenNobodyScoredToday()
		{
			// A single score of 300 with a timestamp long past, so no score counts as today's and
			// the title shows the all-time best.
			System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "PlayGameServicesScores.txt"), "YOUR_LEADERBOARD_ID\t300\t2020-01-01T00:00:00.0000000\n");
			PlayGameServices.authenticate();
			Player.Step(9);

			Assert.Equal("ALL TIME BEST SCORE", game.titleView.GetComponent<TitleView>().scopeLabel.Text);
			Assert.Equal("300", game.titleView.GetComponent<TitleView>().rightBestText.Text);
		}

		[Fact]
		public void TitleShowsTodaysWorldBestOnTheFirstVisitAfterSignInWhateverTheGamesBoardsAnswerFirst()
		{
			// Two scores: 120 long past and 70 stamped now. Today's best is 70 even though 120 is
			// higher.
			System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "PlayGameServicesScores.txt"), "YOUR_LEADERBOARD_ID\t120\t2020-01-01T00:00:00.0000000\nYOUR_LEADERBOARD_ID\t70\t" + System.DateTime.Now.ToString("o") + "\n");
			PlayGameServices.authenticate();
			Player.Step(2.5f);

			Assert.Equal("TODAY'S BEST SCORE", game.titleView.GetComponent<TitleView>().scopeLabel.Text);
			Assert.Equal("70", game.titleView.GetComponent<TitleView>().rightBestText.Text);
		}

		[Fact]
		public void ButtonEventPlaysTheButtonSoundAndBounces()
		{
			Game.NavigationController.Push(game.gameOverView);
			Transform share = game.gameOverView.transform.Find("Share");

			Player.Tap("Share");
			// 0.1 s into the bounce the scale differs from one, and by 0.3 s it is back to one.
			Player.Step(0.1f);

			Assert.True(game.soundManager.SFXButton.isPlaying);
			Assert.NotEqual(Vector3.one, share.localScale);
			Player.Step(0.2f);
			Assert.Equal(Vector3.one, share.localScale);
		}
	}
}
