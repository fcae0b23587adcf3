/*
 * Loads the PopupString sheet into _popup_info, keyed by its first column, and serves popup title,
 * body text and button count looked up by a POPUP_KEY value cast to int. InitPopupString either
 * runs a coroutine that reads the sheet from the patch bundle and sets _load_Popup_Complete on
 * FirstGame._resourcemanager, or parses the Resources copy synchronously. The getters fall back to
 * an empty string or to one button when the key is not loaded.
 */
using UnityEngine;
using System.IO; // StringReader 쓰기 위해 필요
using System.Collections;
using System.Collections.Generic;
public class PopupString : MonoBehaviour
{
    /// <summary>
    /// Its keys must match the integer values of POPUP_KEY for the getters to find rows.
    /// </summary>
    public Dictionary<int, PopString> _popup_info = new Dictionary<int, PopString>();
    
    public void InitPopupString()
    {
        if (Registry._assetBundleMode)
        {
            StartCoroutine(LoadAssetBundlePop());
        }
        else
        {
            LoadResourcePop();
        }
    }

    IEnumerator LoadAssetBundlePop()
    {
        string fileName = "3.unity3d";

        string pathAddress, path;
        pathAddress = Application.persistentDataPath + "/PatchBundle/" + fileName;

        path = string.Empty;
        // A missing bundle leaves path empty; otherwise Registry._pcorPhone picks between three
        // and two slashes after file:.
        if (File.Exists(pathAddress))
        {
            if (Registry._pcorPhone)
            {
                path = string.Format("file:///{0}", pathAddress);
            }
            else
            {
                path = string.Format("file://{0}", pathAddress);
            }
        }

        WWW www = new WWW(path);
        yield return www;

        if (www.error != null)
        {
            Debug.Log("pop Data error " + www.error);
        }
        else if (www != null && www.isDone == true)
        {
            //작동됨.//
            //Bundle에서 로드하기
            TextAsset textAsset = www.assetBundle.Load("PopupString", typeof(TextAsset)) as TextAsset;
            StringReader data = new StringReader(textAsset.text);

            string line;
            int count = 0;
            while (true)
            {
                line = data.ReadLine();
                if (line == null)
                    break;

                ++count;
                if (count == 1) continue; // skip the header.

                string pattern = "\r\t";
                // Empty cells are dropped, so a blank title or body would shift the button count
                // into the wrong slot; each row needs five nonempty cells or contents[4] throws.
                string[] contents = line.Split(pattern.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                PopString table;
                int.TryParse(contents[0], out table._index);
                table._keyname = contents[1];
                table._popuptitle = contents[2];
                table._popstring = contents[3];
                // A non-numeric button count is stored as 0.
                int.TryParse(contents[4], out table._btnuse);

                _popup_info.Add(table._index, table);
            }

            FirstGame._resourcemanager._load_Popup_Complete = true;

            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("pop Data Load Fail");
        }
    }

    public void LoadResourcePop()
    {
        TextAsset textAsset = Resources.Load("DataSheet/PopupString") as TextAsset;
        StringReader data = new StringReader(textAsset.text);

        string line;
        int count = 0;
        while (true)
        {
            line = data.ReadLine();
            if (line == null)
                break;

            ++count;
            if (count == 1) continue; // skip the header.

            string pattern = "\r\t";
            string[] contents = line.Split(pattern.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

            PopString table;
            int.TryParse(contents[0], out table._index);
            table._keyname = contents[1];
            table._popuptitle = contents[2];
            table._popstring = contents[3];
            int.TryParse(contents[4], out table._btnuse);

            _popup_info.Add(table._index, table);
        }
    }

    public string GetPopupTitle(POPUP_KEY pk)
    {
        string res = string.Empty;
        PopString table;
        if (_popup_info.TryGetValue((int)pk, out table) == false)
            return res;
        
        res = table._popuptitle;
        // The literal "None" stands for no title and comes back as an empty string.
        if (res == "None")
            res = string.Empty;

        return res;
    }

    public string GetPopupString(POPUP_KEY pk)
    {
        string res = string.Empty;
        PopString table;
        if (_popup_info.TryGetValue((int)pk, out table) == false)
            return res;

        // Unlike the title, the body is returned as stored, with no "None" check.
        res = table._popstring;

        return res;
    }

    public int GetUseBtnCount(POPUP_KEY pk)
    {
        // Defaults to 1 when the key is missing; a row whose count failed to parse returns 0.
        int res = 1;
        PopString table;
        if (_popup_info.TryGetValue((int)pk, out table) == false)
            return res;

        res = table._btnuse;

        return res;
    }
}
