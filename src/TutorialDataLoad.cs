/*
 * Loads tutorial entries, each holding a name, hp, shield and a list of card indices, into a
 * dictionary keyed by row index. InitTutorialData either starts a coroutine or calls
 * LoadResourceTutoData. The coroutine reads the "TutorialData" asset from the patch bundle and
 * then sets the resource manager's tutoinfo-complete flag. LoadResourceTutoData reads
 * DataSheet/TutorialData synchronously. Both skip the header line and parse rows identically.
 * GetTutoData looks entries up by index, so it only finds rows once the chosen loader has
 * finished.
 */
using Global;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Collections;

public class TutorialData : MonoBehaviour
{
	/// <summary>
	/// Filled by whichever loader ran; Add throws on a repeated index.
	/// </summary>
	public Dictionary<int, TutorialItem> _tuto_info = new Dictionary<int, TutorialItem>();

	public void InitTutorialData()
	{
		if (Registry._assetBundleMode)
		{
			base.StartCoroutine(this.LoadAssetBundleTutoData());
		}
		else
		{
			this.LoadResourceTutoData();
		}
	}

	

	private IEnumerator LoadAssetBundleTutoData()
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
            // Yields until the bundle request is done, so _tuto_info gets no rows before
            // InitTutorialData returns.
            yield return download;
            if (download.error != null)
            {
                Debug.Log("TutoData Data error " + download.error);
            }
            else if (download != null && download.isDone)
            {
                TextAsset asset = download.assetBundle.Load("TutorialData", typeof(TextAsset)) as TextAsset;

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
                    // Each row needs five non-empty tab-separated fields. An empty cell is dropped
                    // and shifts the following columns left.
                    string[] str = txt.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    TutorialItem info = new TutorialItem();
                    int.TryParse(str[0], out info._index);
                    info._name = str[1];
                    int.TryParse(str[2], out info._hp);
                    int.TryParse(str[3], out info._shield);

                    // Column 5 is a comma-separated card list. Each piece is parsed on its own,
                    // and a piece that is empty or not numeric becomes 0; for example "101,102,,x"
                    // gives 101, 102, 0, 0.
                    ArrayList cardlist = new ArrayList(str[4].Split(','));

                    info._cardlist = new ArrayList();
                    info._cardlist.Clear();

                    for (int i = 0; i < cardlist.Count; ++i)
                    {
                        int cardIndex = 0;

                        int.TryParse(cardlist[i].ToString(), out cardIndex);

                        // The card indices are stored as boxed ints in a non-generic ArrayList, so
                        // readers must cast each element back to int.
                        info._cardlist.Add(cardIndex);
                    }

                    this._tuto_info.Add(info._index, info);
                }
                // Raised only after every row parsed; LoadResourceTutoData does not touch it.
                FirstGame._resourcemanager._load_tutoinfo_Complete = true;

                download.assetBundle.Unload(false);
            }
            else
            {
                Debug.Log("TutoData Data Load Fail");
            }
        }
	}

	public void LoadResourceTutoData()
	{
        TextAsset asset = Resources.Load("DataSheet/TutorialData") as TextAsset;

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
            string[] str = txt.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            TutorialItem info = new TutorialItem();
            int.TryParse(str[0], out info._index);
            info._name = str[1];
            int.TryParse(str[2], out info._hp);
            int.TryParse(str[3], out info._shield);

            ArrayList cardlist = new ArrayList(str[4].Split(','));

            info._cardlist = new ArrayList();
            info._cardlist.Clear();

            for (int i = 0; i < cardlist.Count; ++i)
            {
                int cardIndex = 0;

                int.TryParse(cardlist[i].ToString(), out cardIndex);

                info._cardlist.Add(cardIndex);
            }
            this._tuto_info.Add(info._index, info);
        }
	}

	/// <summary>
	/// For a missing index, TryGetValue leaves result at its type's default, and that is what the
	/// final return hands back.
	/// </summary>
	public TutorialItem GetTutoData(int index)
	{
		TutorialItem result;
		if (this._tuto_info.TryGetValue(index, out result))
		{
			return result;
		}
		return result;
	}
}
