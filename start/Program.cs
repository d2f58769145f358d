using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene named on the command line (default: the game), then hands over to
/// the player loop, which reads typed commands.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		GameScene.Create();
		Player.Run(Console.In, Console.Out);
	}
}
