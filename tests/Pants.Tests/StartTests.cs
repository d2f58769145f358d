using System.IO;
using UnityEngine;
using Xunit;

namespace Pants.Tests
{
	public class StartTests : Scene
	{
		[Fact]
		public void TypedCommandsPlayARoundWithTheLavaLampFromTheTitleAndBack()
		{
			Game game = GameScene.Create();
			StringWriter output = new StringWriter();

			Player.Run(new StringReader("wait 5.5\ntap LavaLamp\nwait 1\ntap Play\nwait 2.5\ndrag 100 770 400 770\ntap 621 669\nwait 60\nshow\ntap Menu\nwait 0.5\nback\nanswer Yes\nwait 1\n"), output);

			string run = output.ToString();
			Assert.Contains("Flurry: event mm_Menu_Start {Sound: On}", run);
			Assert.Contains("Flurry: event gp_GameOver {", run);
			Assert.Contains("Flurry: event gp_GameOver_LavaLamp {", run);
			Assert.DoesNotContain("LavaLampPowerUp(Clone)", run);
			Assert.Equal((int)PowerUpType.None, TrackedStats.CollectedPowerUpType);
			Assert.Contains("Views/ResultsView/PlayAgain", run);
			Assert.Equal(game.titleView, Game.NavigationController.Current);
			Assert.Contains("Alert: Exit? - Do you want to exit? [Yes] [No]", run);
			Assert.EndsWith("> answer Yes" + System.Environment.NewLine + "Application.Quit" + System.Environment.NewLine, run);
		}
	}
}
