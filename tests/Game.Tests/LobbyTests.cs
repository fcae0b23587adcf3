using System.Linq;
using GameServerStandIn;
using PlayerHost;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class LobbyTests
{
	readonly ITestOutputHelper output;
	public LobbyTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Scratch()
	{
		GamePlayer player = TestGame.Start();
		ServerStart.InProcess.NewAccountsPastTutorial = true;
		Account account = LoginTests.SignInAndStart(player);
		TestGame.Until(() => GamePlayer.Find("UIHome_Panel") != null, 60, "the lobby home");
		player.Wait(3);
		output.WriteLine(player.Execute("screen"));
		foreach (string c in System.IO.File.ReadAllLines("/tmp/lobby/cmds.txt"))
			output.WriteLine("> " + c + "\n" + player.Execute(c));
		output.WriteLine(string.Join("\n", Engine.Exceptions));
	}
}
