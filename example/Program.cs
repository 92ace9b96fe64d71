// Starts the game as Unity would: builds the scene, runs its first frame, then plays the events read from
// the file named on the command line, or else from standard input, printing the board after each.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		GameScene.Build();
		Host.RunFrame();
		Console.WriteLine(GameScene.Board());
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line);
			try
			{
				GameScene.Apply(line);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is MissingMethodException)
			{
				Console.WriteLine("skipped: " + e.Message);
				continue;
			}
			Console.WriteLine(GameScene.Board());
		}
	}
}
