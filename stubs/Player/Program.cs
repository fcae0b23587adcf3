// Stand-in for the Unity player: the program that starts the game; commands come one a line from standard input (see README), frames run paced to the wall clock.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PlayerHost
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var player = new GamePlayer();
			// --server HOST:LOBBY:BATTLE:WEB: play against a running game server instead of starting the stand-in
			int at = Array.IndexOf(args, "--server");
			if (at >= 0 && at + 1 < args.Length)
				player.Server = args[at + 1];
			// --past-tutorial: the started server stand-in makes new accounts past the tutorial
			player.PastTutorial = Array.IndexOf(args, "--past-tutorial") >= 0;
			// --asset-bundles: the game's patch mode, its data downloaded as asset bundles
			player.AssetBundles = Array.IndexOf(args, "--asset-bundles") >= 0;
			var lines = new BlockingCollection<string>();
			var reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null)
					lines.Add(line);
				lines.CompleteAdding();
			}) { IsBackground = true };
			player.Start();
			reader.Start();
			while (!player.Quit)
			{
				if (lines.TryTake(out string line))
				{
					try
					{
						Console.Write(player.Execute(line));
					}
					catch (ArgumentException e)
					{
						Console.WriteLine(e.Message);
					}
				}
				else if (lines.IsCompleted)
					break;
				else
					player.Step();
			}
			return 0;
		}
	}
}
