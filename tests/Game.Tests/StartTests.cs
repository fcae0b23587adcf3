/*
 * Waits past the logos to the login screen and checks that its version label joins Registry's
 * three version parts with dots.
 */
using PlayerHost;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheLogosLeadToTheLoginScreenWithTheVersion()
	{
		TestGame.Start();
		TestGame.Until(() => GamePlayer.Find("Version_Label") != null, 30, "the login screen");
		Assert.Equal(Registry._Ver_M + "." + Registry._Ver_N + "." + Registry._Ver_L, TestGame.Label("Version_Label").text);
		Assert.Null(GamePlayer.Find("UILogo1"));
		Assert.Empty(UnityEngine.Engine.Exceptions);
	}
}
