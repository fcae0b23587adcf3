// Stand-in for the game's patch server (web side): the app-store version and the asset bundles of the patch mode, built at each request from the game's Resources in the engine stand-in's plain container.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace GameServerStandIn
{
	public partial class GameServer
	{
		/// <summary>The app-store version the patch server names; another than the game's asks for an update.</summary>
		public int AppStoreVersion = 1;

		/// <summary>The Resources folder bundle N.unity3d is made of: battle fields and card frames, card
		/// textures, data sheets, heroes, loading images.</summary>
		static readonly string[] PatchFolders = { "BattleField", "Textures/Card", "DataSheet", "HeroData", "Textures/LoadingImage" };

		[Http("/nw/asset_android/AppStoreVer.txt")]
		string AppStoreVer(Dictionary<string, string> form) { return AppStoreVersion.ToString(); }

		/// <summary>A bundle whose main asset is the list: filename,filedir,filecount,filesize,filever a line,
		/// the version a hash of the bundle's content.</summary>
		[Http("/nw/asset_android/NWVersionList.txt")]
		string VersionList(Dictionary<string, string> form)
		{
			var list = new StringBuilder();
			for (int n = 1; n <= PatchFolders.Length; n++)
			{
				string bundle = PatchBundle(n);
				uint hash = 2166136261;
				foreach (char c in bundle)
					hash = (hash ^ c) * 16777619;
				list.Append(n + "," + PatchFolders[n - 1] + "," + PatchFiles(n).Count() + "," + Encoding.UTF8.GetByteCount(bundle) + "," + hash % int.MaxValue + "\n");
			}
			return Bundle(new[] { new KeyValuePair<string, string>("NWVersionList.txt", list.ToString()) });
		}

		[Http("/nw/asset_android/1.unity3d")] string Bundle1(Dictionary<string, string> form) { return PatchBundle(1); }
		[Http("/nw/asset_android/2.unity3d")] string Bundle2(Dictionary<string, string> form) { return PatchBundle(2); }
		[Http("/nw/asset_android/3.unity3d")] string Bundle3(Dictionary<string, string> form) { return PatchBundle(3); }
		[Http("/nw/asset_android/4.unity3d")] string Bundle4(Dictionary<string, string> form) { return PatchBundle(4); }
		[Http("/nw/asset_android/5.unity3d")] string Bundle5(Dictionary<string, string> form) { return PatchBundle(5); }

		IEnumerable<string> PatchFiles(int n)
		{
			string dir = Path.Combine(Path.GetDirectoryName(DataSheetPath), PatchFolders[n - 1]);
			return Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal) : Enumerable.Empty<string>();
		}

		string PatchBundle(int n)
		{
			return Bundle(PatchFiles(n).Select(f => new KeyValuePair<string, string>(Path.GetFileName(f), File.ReadAllText(f))));
		}

		/// <summary>The engine stand-in's container: a line "AssetBundle", then each entry as a line
		/// "NAME LENGTH" and its LENGTH bytes (UTF-8); the first entry is the main asset.</summary>
		static string Bundle(IEnumerable<KeyValuePair<string, string>> entries)
		{
			var bundle = new StringBuilder("AssetBundle\n");
			foreach (KeyValuePair<string, string> e in entries)
				bundle.Append(e.Key + " " + Encoding.UTF8.GetByteCount(e.Value) + "\n" + e.Value);
			return bundle.ToString();
		}
	}
}
