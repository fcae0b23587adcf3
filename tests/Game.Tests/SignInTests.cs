/*
 * Signs in, starts the game, and after the load's status text appears checks by reflection that
 * every MonoBehaviour-typed public field of Registry holds a component on /ResourceManager.
 */
using System.Linq;
using PlayerHost;
using UnityEngine;
using Xunit;

public class SignInTests
{
	[Fact]
	public void TheSdkSignInShowsTheStartButtonWhichLoadsEveryTable()
	{
		GamePlayer player = TestGame.Start();
		TestGame.Until(() => GamePlayer.Find("GameStartBtn") != null, 30, "the start button after the UC sign-in");
		player.Execute("click GameStartBtn");
		TestGame.Until(() => GamePlayer.Find("StatusLabel") != null && TestGame.Label("StatusLabel").text == "正在连接服务器", 5, "the table load");

		// every table Registry holds is the one this load made on /ResourceManager
		GameObject loader = GameObject.Find("/ResourceManager");
		// GetFields() without binding flags returns only public fields, and these are read as
		// statics through GetValue(null).
		var tables = typeof(Registry).GetFields().Where(f => typeof(MonoBehaviour).IsAssignableFrom(f.FieldType)).ToList();
		// A null field gives null through ?., which fails Assert.Same.
		Assert.All(tables, f => Assert.Same(loader, ((MonoBehaviour)f.GetValue(null))?.gameObject));
		Assert.NotEmpty(Registry._cardinfo._card_info);
		Assert.Empty(Engine.Exceptions);
	}
}
