using PlayerHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the Player does, stepping the engine as fast as it can.</summary>
public static class TestGame
{
	/// <summary>assetBundles: the patch mode, as the Player's --asset-bundles; dataPath: a device used before.</summary>
	public static GamePlayer Start(bool assetBundles = false, string dataPath = null)
	{
		Engine.Reset();
		Engine.Quiet = true;
		// each test starts on a new device: no saved settings from another test
		Engine.DataPath = dataPath ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N"));
		var player = new GamePlayer { RealTime = false, ServerInProcess = true, AssetBundles = assetBundles };
		player.Start();
		return player;
	}

	/// <summary>Steps frames until the condition holds; fails the test after the given game time.</summary>
	public static void Until(System.Func<bool> done, float seconds, string what)
	{
		Assert.True(Engine.RunUntil(done, seconds), "timed out waiting for " + what + "\n" + string.Join("\n", Engine.Exceptions));
	}

	public static UILabel Label(string name)
	{
		GameObject go = GamePlayer.Find(name);
		Assert.NotNull(go);
		return go.GetComponent<UILabel>();
	}
}
