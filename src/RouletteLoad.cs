/*
 * Builds the roulette table, keyed by each row's index, from a tab-separated text sheet.
 * InitRouletteData picks the source. In asset-bundle mode a coroutine reads the "Roulette" asset
 * from the bundle file under the persistent data path's PatchBundle folder and, on success, raises
 * the resource manager's roulette-complete flag. Otherwise LoadResourceRouletteData reads
 * DataSheet/Roulette from Resources before returning. Both paths skip the header line and add to
 * the same dictionary, so loading the same rows again throws on duplicate keys.
 */
using Global;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Roulette : MonoBehaviour
{
	/// <summary>
	/// Keyed by column 0 of the sheet; the loaders only add to it and nothing here clears it.
	/// </summary>
	public Dictionary<int, RouletteItem> _roulette_info = new Dictionary<int, RouletteItem>();

	public void InitRouletteData()
	{
		if (Registry._assetBundleMode)
		{
			base.StartCoroutine(this.LoadAssetBundleRouletteData());
		}
		else
		{
			this.LoadResourceRouletteData();
		}
	}

	private IEnumerator LoadAssetBundleRouletteData()
	{
		
        {
            string filename = "3.unity3d";
            string localFilePath = Application.persistentDataPath + "/PatchBundle/" + filename;
            string localpath = string.Empty;
            if (File.Exists(localFilePath))
            {
                if (Registry._pcorPhone)
                    localpath = string.Format("file:///{0}", localFilePath);
                else
                    localpath = string.Format("file://{0}", localFilePath);
            }
            WWW download = new WWW(localpath);
            // Suspends the coroutine until the WWW request finishes, so no rows are added before
            // InitRouletteData returns.
            yield return download;
            if (download.error != null)
            {
                Debug.Log("Roulette Data error " + download.error);
            }
            else if (download != null && download.isDone)
            {
                TextAsset asset = download.assetBundle.Load("Roulette", typeof(TextAsset)) as TextAsset;

                StringReader reader = new StringReader(asset.text);
                int cnt = 0;
                while (true)
                {
                    string txt = reader.ReadLine();
                    if (txt == null)
                        break;
                    cnt++;
                    if (cnt == 1)
                        continue;
                    string delimiters = "\r\t";
                    // Splitting on tab and carriage return also strips a trailing \r from CRLF
                    // lines. Because empty entries are dropped, a blank cell shifts the later
                    // columns left. Each row needs four non-empty fields; for example
                    // "5\tcoin\t100\tGold" gives index 5, icon coin, value 100 and name Gold.
                    string[] str = txt.Split(delimiters.ToCharArray(),
                                               StringSplitOptions.RemoveEmptyEntries);
                    RouletteItem info = new RouletteItem();
                    int.TryParse(str[0], out info._index);
                    info._icon = str[1];
                    int.TryParse(str[2], out info._value);
                    info._name = str[3];
                    // Add throws ArgumentException if two rows share an index, which ends the
                    // coroutine before the flag below is set.
                    this._roulette_info.Add(info._index, info);
                }
                // Set only after every row is stored; the Resources path never sets it.
                FirstGame._resourcemanager._load_roulette_Complete = true;
                // Unload(false) releases the bundle but keeps the TextAsset already loaded from
                // it.
                download.assetBundle.Unload(false);
            }
            else
            {
                Debug.Log("Roulette Data Load Fail");
            }
        }
	}

	public void LoadResourceRouletteData()
	{
        TextAsset asset = Resources.Load("DataSheet/Roulette") as TextAsset;

        StringReader reader = new StringReader(asset.text);
        int cnt = 0;
        while (true)
        {
            string txt = reader.ReadLine();
            if (txt == null)
                break;
            cnt++;
            if (cnt == 1)
                continue;
            string delimiters = "\r\t";
            string[] str = txt.Split(delimiters.ToCharArray(),
                                       StringSplitOptions.RemoveEmptyEntries);
            RouletteItem info = new RouletteItem();
            int.TryParse(str[0], out info._index);
            info._icon = str[1];
            int.TryParse(str[2], out info._value);
            info._name = str[3];
            this._roulette_info.Add(info._index, info);
        }
	}
}
