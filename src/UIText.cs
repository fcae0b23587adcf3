/*
 * Loads two independent index-to-text tables: UI strings and battle log strings. Each table has an
 * Init method that, in asset-bundle mode, starts a coroutine. That coroutine reads the named text
 * asset from the patch bundle and sets that table's own completion flag on the resource manager.
 * Otherwise the Init method reads the matching DataSheet from Resources before returning. All four
 * loaders skip the header line and keep only the first two columns of each row.
 */
using Global;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UIText : MonoBehaviour
{
	/// <summary>
	/// UI strings keyed by column 0, filled by LoadAssetBundleText or LoadResourceText.
	/// </summary>
	public Dictionary<int, UITextString> _uitext_info = new Dictionary<int, UITextString>();
    /// <summary>
    /// Battle log strings, filled the same way from the BattleLog sheet; the two tables share no
    /// entries or flags.
    /// </summary>
    public Dictionary<int, BattleLog> _battlelog_info = new Dictionary<int, BattleLog>();

	public void InitString()
	{
		if (Registry._assetBundleMode)
		{
			base.StartCoroutine(this.LoadAssetBundleText());
		}
		else
		{
			this.LoadResourceText();
		}
	}


	private IEnumerator LoadAssetBundleText()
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
            // Yields until the request is done; lookups in _uitext_info find nothing before it
            // resumes.
            yield return download;
            if (download.error != null)
            {
                Debug.Log("Text Data error " + download.error);
            }
            else if (download != null && download.isDone)
            {
                TextAsset asset = download.assetBundle.Load("UIText", typeof(TextAsset)) as TextAsset;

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
                    // Tab is a separator, so only the text up to the first tab in column 2 is
                    // kept. Each row needs at least two non-empty fields.
                    string[] str = txt.Split(delimiters.ToCharArray(),
                                               StringSplitOptions.RemoveEmptyEntries);
                    UITextString info = new UITextString();
                    int.TryParse(str[0], out info._index);
                    info._text = str[1];
                    // Add throws ArgumentException on a repeated index, which ends the coroutine
                    // before the completion flag is set.
                    this._uitext_info.Add(info._index, info);
                }
                // Set only after every row is stored; LoadResourceText never sets it.
                FirstGame._resourcemanager._load_Text_Complete = true;
                // Unload(false) releases the bundle but keeps the TextAsset already loaded from
                // it.
                download.assetBundle.Unload(false);
            }
            else
            {
                Debug.Log("Text Data Load Fail");
            }
        }
	}

	public void LoadResourceText()
	{
        TextAsset asset = Resources.Load("DataSheet/UIText") as TextAsset;

        StringReader reader = new StringReader(asset.text);
        int cnt = 0;
        while (true)
        {
            string txt = reader.ReadLine();
            if (txt == null)
                break;
            cnt++;
            // The first line is the sheet's column header.
            if (cnt == 1)
                continue;
            string delimiters = "\r\t";
            string[] str = txt.Split(delimiters.ToCharArray(),
                                       StringSplitOptions.RemoveEmptyEntries);
            UITextString info = new UITextString();
            int.TryParse(str[0], out info._index);
            info._text = str[1];
            this._uitext_info.Add(info._index, info);
        }
	}

    /// <summary>
    /// Independent of InitString; the two may run in either order.
    /// </summary>
    public void InitBattleLogString()
    {
        if (Registry._assetBundleMode)
        {
            base.StartCoroutine(this.LoadAssetBundleBattleLog());
        }
        else
        {
            this.LoadResourceBattleLog();
        }
    }


    private IEnumerator LoadAssetBundleBattleLog()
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
            // Waits for the request; _battlelog_info gets no rows before InitBattleLogString
            // returns.
            yield return download;
            if (download.error != null)
            {
                Debug.Log("BattleLog Data error " + download.error);
            }
            else if (download != null && download.isDone)
            {
                TextAsset asset = download.assetBundle.Load("BattleLog", typeof(TextAsset)) as TextAsset;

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
                    BattleLog info = new BattleLog();
                    int.TryParse(str[0], out info._index);
                    info._text = str[1];
                    this._battlelog_info.Add(info._index, info);
                }
                // A separate flag from the UI text one, so each table signals readiness on its
                // own.
                FirstGame._resourcemanager._load_BattleLog_Complete = true;
                download.assetBundle.Unload(false);
            }
            else
            {
                Debug.Log("BattleLog Data Load Fail");
            }
        }
    }

    public void LoadResourceBattleLog()
    {
        TextAsset asset = Resources.Load("DataSheet/BattleLog") as TextAsset;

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
            BattleLog info = new BattleLog();
            int.TryParse(str[0], out info._index);
            // Only column 2 is stored, so a tab inside the message cuts it off at that point.
            info._text = str[1];
            this._battlelog_info.Add(info._index, info);
        }
    }
}
