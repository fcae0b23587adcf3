/*
 * Runs the game in patch mode and checks the download step against the in-process server. The
 * first test starts on a new device, expects five bundles and the version list in PatchBundle, and
 * signs in. It then waits for the tables to load from those bundles, starts again on the same data
 * path and expects nothing new to download. The second test raises the server's app store version,
 * so the update popup replaces the start button and no PatchBundle folder is made.
 */
using System.IO;
using System.Linq;
using PlayerHost;
using UnityEngine;
using Xunit;

/// <summary>The patch mode (the Player's --asset-bundles): the data downloaded as asset bundles at the start.</summary>
public class PatchTests
{
	[Fact]
	public void TheFirstStartDownloadsTheBundlesTheTablesLoadFromAndTheNextDownloadsNothing()
	{
		GamePlayer player = TestGame.Start(assetBundles: true);
		string device = Engine.DataPath;
		TestGame.Until(() => GamePlayer.Find("GameStartBtn") != null, 30, "the start button after the download");
		// The count of 5 matches the five bundle files listed below.
		Assert.Equal(5, FirstGame._update.GetCurDownCount());
		// The file names are sorted, and digits sort before letters, so the expected array is
		// given in that order.
		Assert.Equal(new[] { "1.unity3d", "2.unity3d", "3.unity3d", "4.unity3d", "5.unity3d", "NWVersionList.txt" },
			Directory.GetFiles(Path.Combine(device, "PatchBundle")).Select(Path.GetFileName).OrderBy(n => n));
		player.Execute("click GameStartBtn");
		// The first click starts the SDK sign-in, and the start button that appears after it is
		// the one that loads the tables.
		TestGame.Until(() => GamePlayer.Find("GameStartBtn") != null, 30, "the start button after the UC sign-in");
		player.Execute("click GameStartBtn");
		TestGame.Until(() => TestGame.Label("StatusLabel").text == "正在连接服务器", 10, "the tables from the bundles");
		Assert.NotEmpty(Registry._cardinfo._card_info);
		Assert.NotNull(Registry._BattleRes.Load("icemap", typeof(GameObject)));
		Assert.Empty(Engine.Exceptions);

		// Reusing the same data path finds the bundles from the first start, so the download count
		// must be 0.
		TestGame.Start(assetBundles: true, dataPath: device);
		TestGame.Until(() => GamePlayer.Find("GameStartBtn") != null, 30, "the start button on the second start");
		Assert.Equal(0, FirstGame._update.GetAllDownCount());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AnotherAppStoreVersionOnThePatchServerShowsTheUpdatePopup()
	{
		TestGame.Start(assetBundles: true);
		// Adding 1 to the client's own value makes sure the server's version differs from it.
		ServerStart.InProcess.AppStoreVersion = Registry._appStore_Ver + 1;
		TestGame.Until(() => GamePlayer.Find("PopupLabel") != null && TestGame.Label("PopupLabel").text == "Version Error Update Please", 30, "the update popup");
		Assert.Null(GamePlayer.Find("GameStartBtn"));
		Assert.False(Directory.Exists(Path.Combine(Engine.DataPath, "PatchBundle")));
	}
}
