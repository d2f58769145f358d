/*
 * Plays the game from typed commands as a user would: buy the lava lamp on the title, play a round
 * with it, return to the menu, buy another lamp, press back and confirm the exit. The checks read
 * the printed output and the saved PlayerPrefs.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	public class StartTests : Scene
	{
		[Fact]
		public void TypedCommandsPlayARoundWithTheLavaLampFromTheTitleAndBackAndKeepTheNextLamp()
		{
			Game game = GameScene.Create();
			StringWriter output = new StringWriter();

			// Taps and drags use screen pixels or object names, and waits use seconds. The tap at
			// 621, 669 uses the lamp during the round, and "answer Yes" confirms the exit alert.
			Player.Run(new StringReader("wait 5.5\ntap LavaLamp\nwait 1\ntap Play\nwait 2.5\ndrag 100 770 400 770\ntap 621 669\nwait 60\nshow\ntap Menu\nwait 8\ntap LavaLamp\nwait 2\nback\nanswer Yes\nwait 1\n"), output);

			string run = output.ToString();
			Assert.Contains("Flurry: event mm_Menu_Start {Sound: On}", run);
			Assert.Contains("Flurry: event gp_GameOver {", run);
			Assert.Contains("Flurry: event gp_GameOver_LavaLamp {", run);
			Assert.DoesNotContain("LavaLampPowerUp(Clone)", run);
			Assert.Contains("Views/ResultsView/PlayAgain", run);
			Assert.Equal(game.titleView, Game.NavigationController.Current);
			Assert.Contains("Alert: Exit? - Do you want to exit? [Yes] [No]", run);
			Assert.EndsWith("> answer Yes" + System.Environment.NewLine + "Application.Quit" + System.Environment.NewLine, run);
			// The lamp used up, the cart is offered again; the second lamp, bought from the cart after the round, is on disk when the program ends.
			Assert.Equal(2, run.Split("Flurry: event mm_TapCart_LavaLamp").Length - 1);
			// The cart tap is counted twice by splitting on its event and subtracting one. The
			// second lamp's type is saved under TrackedStats_PowerUpType, so it is still there for
			// the next start.
			Assert.Contains("TrackedStats_PowerUpType\ti\t" + (int)PowerUpType.LavaLamp, File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		}
	}
}
