using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene named on the command line, then hands over to the player loop, which reads typed commands.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Player.Run(Console.In, Console.Out);
	}
}
