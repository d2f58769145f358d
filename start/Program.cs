using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene named on the command line (default: the game), then hands over to
/// the player loop, which reads typed commands.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Action scene;
		if (args.Length == 0)
		{
			GameScene.Create();
		}
		else if (TestScenes.Scenes.TryGetValue(args[0], out scene))
		{
			scene();
		}
		else
		{
			Console.Error.WriteLine("No scene " + args[0] + ". Scenes: " + string.Join(", ", TestScenes.Scenes.Keys));
			return 1;
		}
		Player.Run(Console.In, Console.Out);
		return 0;
	}
}
