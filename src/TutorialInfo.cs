/*
 * Holds the per-stage tutorial setup and the message script for one stage at a time.
 * InitTutorialInfo loads the TutorialInfo sheet into _tuto_info, keyed by stage. In bundle mode it
 * does this through a coroutine that then sets the resource manager's tutodata-complete flag;
 * otherwise it reads synchronously from Resources. InitTutorialMsg looks a stage up there and
 * reads the TutorialMsg sheet named by that stage's message index into _tuto_msg_info, so it needs
 * the info table loaded first. The Get methods each return one field of a stage's entry, or 0 or
 * an empty string for an unknown stage.
 */
using Global;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Collections;

public class TutorialInfo : MonoBehaviour
{
    /// <summary>
    /// Keyed by column 0 of the info sheet; the Get methods and both message loaders look stages up
    /// here.
    /// </summary>
    public Dictionary<int, TutorialInfoData> _tuto_info = new Dictionary<int, TutorialInfoData>();
    /// <summary>
    /// Cleared and refilled each time a stage's message sheet loads; entries keep the sheet's row
    /// order.
    /// </summary>
    public List<TutorialMsgInfo> _tuto_msg_info = new List<TutorialMsgInfo>();


    /// <summary>
    /// Always reads from Resources, whatever Registry._assetBundleMode is set to.
    /// </summary>
    public void InitTutorialMsg(int stage)
    {
        this.LoadResourceTutoMsg(stage);
    }

    IEnumerator LoadAssetBundleTutoMsg(int stage)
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

        TutorialInfoData data;
        // The stage lookup runs before any download, so an unknown stage ends the coroutine
        // without touching the current messages.
        if (!this._tuto_info.TryGetValue(stage, out data))
            yield break;
        WWW download = new WWW(localpath);
        yield return download;
        if (download.error != null)
        {
            Debug.Log("TutoMsg Data error " + download.error);
        }
        else if (download != null && download.isDone)
        {
            // Cleared only after a successful download, so a failed request leaves the previous
            // stage's messages in place.
            this._tuto_msg_info.Clear();
            // The asset name comes from the stage's message index; for example _msgIndex 2 loads
            // "TutorialMsg2".
            TextAsset asset = download.assetBundle.Load(string.Format("TutorialMsg{0}", data._msgIndex), typeof(TextAsset)) as TextAsset;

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
                // Each row needs seven non-empty fields: index, message, type, box position,
                // OFF_DEF value, card index and title.
                string[] str = txt.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                TutorialMsgInfo info = new TutorialMsgInfo();
                int.TryParse(str[0], out info._index);
                info._msg = str[1];
                Debug.Log(str[1]);
                // Unlike the TryParse columns, int.Parse throws FormatException on a non-numeric
                // cell. The enum cast accepts any integer, whether or not it is a defined member.
                info._type = (TutorialType)(int.Parse(str[2]));
                int.TryParse(str[3], out info._msgboxpos);
                info._offense = (OFF_DEF)(int.Parse(str[4]));
                int.TryParse(str[5], out info._card_index);
                info._title = str[6];

                this._tuto_msg_info.Add(info);
            }
            download.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("TutoMsg Data Load Fail");
        }
    }
    public void LoadResourceTutoMsg(int stage)
    {
        TutorialInfoData data;
        // Returns before clearing, so an unknown stage leaves _tuto_msg_info as it was.
        if (!this._tuto_info.TryGetValue(stage, out data))
            return;
        this._tuto_msg_info.Clear();
        // For example, a stage whose _msgIndex is 3 reads DataSheet/TutorialMsg3.
        TextAsset asset = Resources.Load(string.Format("DataSheet/TutorialMsg{0}", data._msgIndex)) as TextAsset;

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
            TutorialMsgInfo info = new TutorialMsgInfo();
            int.TryParse(str[0], out info._index);
            info._msg = str[1];
            info._type = (TutorialType)(int.Parse(str[2]));
            int.TryParse(str[3], out info._msgboxpos);
            info._offense = (OFF_DEF)(int.Parse(str[4]));
            int.TryParse(str[5], out info._card_index);
            info._title = str[6];
            this._tuto_msg_info.Add(info);
        }
    }


    public void InitTutorialInfo()
    {
        if (Registry._assetBundleMode)
        {
            base.StartCoroutine(this.LoadAssetBundleTutoInfo());
        }
        else
        {
            this.LoadResourceTutoInfo();
        }
    }


    private IEnumerator LoadAssetBundleTutoInfo()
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
        // Waits for the bundle request; the info table gets no rows before InitTutorialInfo
        // returns.
        yield return download;
        if (download.error != null)
        {
            Debug.Log("TutoInfo Data error " + download.error);
        }
        else if (download != null && download.isDone)
        {
            TextAsset asset = download.assetBundle.Load("TutorialInfo", typeof(TextAsset)) as TextAsset;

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
                // Columns are index, message index, player deck, enemy deck, player icon, enemy
                // icon and stage index. The numeric ones become 0 when they do not parse.
                string[] str = txt.Split(delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                TutorialInfoData info = new TutorialInfoData();
                int.TryParse(str[0], out info._index);
                int.TryParse(str[1], out info._msgIndex);
                int.TryParse(str[2], out info._playerDeckIndex);
                int.TryParse(str[3], out info._enemyDeckIndex);
                info._playerIconName = str[4];
                info._enemyIconName = str[5];
                int.TryParse(str[6], out info._stageIndex);
                this._tuto_info.Add(info._index, info);
            }
            // Only this path raises the flag; LoadResourceTutoInfo fills the table synchronously
            // and sets nothing.
            FirstGame._resourcemanager._load_tutodata_Complete = true;
            download.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("TutoInfo Data Load Fail");
        }
    }

	public void LoadResourceTutoInfo()
	{
        TextAsset asset = Resources.Load("DataSheet/TutorialInfo") as TextAsset;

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
            TutorialInfoData info = new TutorialInfoData();
            int.TryParse(str[0], out info._index);
            int.TryParse(str[1], out info._msgIndex);
            int.TryParse(str[2], out info._playerDeckIndex);
            int.TryParse(str[3], out info._enemyDeckIndex);
            info._playerIconName = str[4];
            info._enemyIconName = str[5];
            int.TryParse(str[6], out info._stageIndex);
            this._tuto_info.Add(info._index, info);
        }
    }

	/// <summary>
	/// Each getter does one TryGetValue on _tuto_info. A missing stage yields 0 here, which callers
	/// cannot tell apart from a stored stage index of 0.
	/// </summary>
	public int GetStageIndex(int stage)
	{
		TutorialInfoData tutorialInfoData;
		if (this._tuto_info.TryGetValue(stage, out tutorialInfoData))
		{
			return tutorialInfoData._stageIndex;
		}
		return 0;
	}

	public string GetEnemyIconName(int stage)
	{
		TutorialInfoData tutorialInfoData;
		if (this._tuto_info.TryGetValue(stage, out tutorialInfoData))
		{
			return tutorialInfoData._enemyIconName;
		}
		// An empty string marks a missing stage for both icon getters.
		return string.Empty;
	}

	public string GetPlayerIconName(int stage)
	{
		TutorialInfoData tutorialInfoData;
		if (this._tuto_info.TryGetValue(stage, out tutorialInfoData))
		{
			return tutorialInfoData._playerIconName;
		}
		return string.Empty;
	}

	public int GetEnemyDeckIndex(int stage)
	{
		TutorialInfoData tutorialInfoData;
		if (this._tuto_info.TryGetValue(stage, out tutorialInfoData))
		{
			return tutorialInfoData._enemyDeckIndex;
		}
		return 0;
	}

	public int GetPlayerDeckIndex(int stage)
	{
		TutorialInfoData tutorialInfoData;
		if (this._tuto_info.TryGetValue(stage, out tutorialInfoData))
		{
			return tutorialInfoData._playerDeckIndex;
		}
		return 0;
	}
}
