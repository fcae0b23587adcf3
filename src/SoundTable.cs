/*
 * Loads the sound table, which maps each sound index to its type, file name and loop value, from a
 * tab-separated sheet. InitSoundList chooses between two loaders. One is a coroutine that reads
 * the "Sound" text asset from the patch bundle and then sets the resource manager's sound-complete
 * flag. The other is LoadSoundTable, which reads DataSheet/Sound from Resources before returning.
 * GetSoundListCount and GetSoundInfo read the same dictionary both loaders fill.
 */
using Global;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

public class SoundTable : MonoBehaviour
{
    /// <summary>
    /// Keyed by column 0; loaders only add to it, so loading a second time throws on the first
    /// repeated index.
    /// </summary>
    public Dictionary<int, SoundInfo> _soundList = new Dictionary<int, SoundInfo>();

	void Start()
	{

	}

	void Update()
	{


	}

	public void InitSoundList()
	{
		if (Registry._assetBundleMode)
		{
			base.StartCoroutine(this.LoadSoundAssetBundle());
		}
		else
		{
			LoadSoundTable();
		}
	}
    private IEnumerator LoadSoundAssetBundle()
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
            // Resumes only after the request completes; until then _soundList is empty and
            // GetSoundListCount returns 0.
            yield return download;
            if (download.error != null)
            {
                Debug.Log("Mail1 Data error " + download.error);
            }
            else if (download != null && download.isDone)
            {
                TextAsset asset = download.assetBundle.Load("Sound", typeof(TextAsset)) as TextAsset;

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
                    // Columns are index, type, file name and loop, and each row needs all four
                    // non-empty. A numeric cell that fails TryParse becomes 0; for example
                    // "12\t1\tbgm_title\t1" yields index 12, type 1, file bgm_title and loop 1.
                    string[] str = txt.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    SoundInfo info = new SoundInfo();
                    int.TryParse(str[0], out info.index);
                    int.TryParse(str[1], out info.type);
                    info.filename = str[2];
                    int.TryParse(str[3], out info.loop);
                    this._soundList.Add(info.index, info);
                }
                // Only the bundle path raises this flag, and only after every row was added; the
                // Resources path has filled the table by the time it returns.
                FirstGame._resourcemanager._load_SoundLoad_Complete = true;
                download.assetBundle.Unload(false);

            }
            else
            {
                Debug.Log("Sound Data Load Fail");
            }
        }
    }
    public void LoadSoundTable()
    {
        TextAsset asset = Resources.Load("DataSheet/Sound") as TextAsset;

        StringReader reader = new StringReader(asset.text);
        int cnt = 0;

        while (true)
        {
            string txt = reader.ReadLine();
            if (txt == null)
                break;
            cnt++;
            // The first line of the sheet is the column header and is never parsed.
            if (cnt == 1)
                continue;
            string delimiters = "\r\t";
            string[] str = txt.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            SoundInfo info = new SoundInfo();
            int.TryParse(str[0], out info.index);
            int.TryParse(str[1], out info.type);
            info.filename = str[2];
            int.TryParse(str[3], out info.loop);
            this._soundList.Add(info.index, info);
        }
    }
	public int GetSoundListCount()
	{
		return _soundList.Count;
	}
	/// <summary>
	/// Returns the live dictionary rather than a copy, so changes made by callers show up here and
	/// in GetSoundListCount.
	/// </summary>
	public Dictionary<int, SoundInfo> GetSoundInfo()
	{
		return _soundList;
	}

}
