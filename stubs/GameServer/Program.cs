// Stand-in for the game's servers, run on its own: `dotnet run --project stubs/GameServer [lobbyPort battlePort webPort] [--past-tutorial]`.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var server = new GameServer();
			// --past-tutorial: new accounts start past the tutorial
			server.NewAccountsPastTutorial = Array.IndexOf(args, "--past-tutorial") >= 0;
			args = Array.FindAll(args, a => a != "--past-tutorial");
			if (args.Length == 3)
			{
				server.LobbyPort = int.Parse(args[0]);
				server.BattlePort = int.Parse(args[1]);
				server.WebPort = int.Parse(args[2]);
			}
			server.Start();
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
