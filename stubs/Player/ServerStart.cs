// Stand-in for the Unity player's server settings: points Registry at a running game server, or starts the server stand-in.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using GameServerStandIn;

namespace PlayerHost
{
	public static class ServerStart
	{
		/// <summary>The server stand-in running inside this process (the tests'), else null.</summary>
		public static GameServer InProcess { get; private set; }
		static Process s_process;

		/// <summary>address "HOST:LOBBY:BATTLE:WEB" of a running server; else the stand-in starts on
		/// free loopback ports, inside this process or in its own.</summary>
		public static void Start(string address, bool inProcess, bool pastTutorial)
		{
			if (address != null)
			{
				string[] parts = address.Split(':');
				Set(parts[0], int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
			}
			else if (inProcess)
			{
				if (InProcess != null)
					InProcess.Stop();
				InProcess = new GameServer { NewAccountsPastTutorial = pastTutorial };
				InProcess.Start();
				Set(InProcess.Host, InProcess.LobbyPort, InProcess.BattlePort, InProcess.WebPort);
			}
			else if (s_process == null)
				StartProcess(pastTutorial);
		}

		static void Set(string host, int lobby, int battle, int web)
		{
			Registry._server_Host = host;
			Registry._server_LobbyPort = lobby;
			Registry._server_BattlePort = battle;
			Registry._server_WebPort = web;
		}

		// The stand-in's program beside the Player's, on ports 0 (free ones); its first line names them.
		static void StartProcess(bool pastTutorial)
		{
			string exe = Path.Combine(AppContext.BaseDirectory, OperatingSystem.IsWindows() ? "GameServer.exe" : "GameServer");
			var info = new ProcessStartInfo(exe, pastTutorial ? "0 0 0 --past-tutorial" : "0 0 0") { RedirectStandardOutput = true, UseShellExecute = false };
			s_process = Process.Start(info);
			AppDomain.CurrentDomain.ProcessExit += delegate { if (!s_process.HasExited) s_process.Kill(); };
			var ports = new Regex(@"lobby (\d+), battle (\d+), web (\d+) on (\S+)");
			string line;
			while ((line = s_process.StandardOutput.ReadLine()) != null)
			{
				Match m = ports.Match(line);
				if (!m.Success)
					continue;
				Set(m.Groups[4].Value, int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
				break;
			}
			if (line == null)
				throw new InvalidOperationException("the game server stand-in did not start");
			// its later lines go to the error stream, so the Player's own output stays the game's
			new System.Threading.Thread(() =>
			{
				string later;
				while ((later = s_process.StandardOutput.ReadLine()) != null)
					Console.Error.WriteLine(later);
			}) { IsBackground = true }.Start();
		}
	}
}
