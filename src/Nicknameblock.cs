/*
 * Fills _nickname_block_info from the Nicknameblock sheet, one entry per row, pairing an integer
 * index with a name string. InitString either starts a coroutine that reads the sheet from the
 * patch bundle and then sets _load_NickBlock_Complete on FirstGame._resourcemanager, or parses the
 * Resources copy synchronously without setting that flag. No lookup is defined here, so callers
 * read the public dictionary, which stays empty until a load completes.
 */
using UnityEngine;
using System.IO; // StringReader 쓰기 위해 필요
using System.Collections;
using System.Collections.Generic;


public class Nicknameblock : MonoBehaviour
{
    /// <summary>
    /// Keyed by the first column; a repeated index, including two that both fail to parse and
    /// become 0, makes Add throw.
    /// </summary>
    public Dictionary<int, NicknameblockString> _nickname_block_info = new Dictionary<int, NicknameblockString>();

    public void InitString()
    {
        if (Registry._assetBundleMode)
        {
            StartCoroutine(LoadAssetBundleNickBlock());
        }
        else
        {
            LoadResourceNickBlock();
        }
    }

    IEnumerator LoadAssetBundleNickBlock()
    {
        string fileName = "3.unity3d";

        string pathAddress, path;

        pathAddress = Application.persistentDataPath + "/PatchBundle/" + fileName;

        path = string.Empty;
        // Without the bundle file path stays empty; with it, Registry._pcorPhone selects the
        // three-slash or two-slash file URL.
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
            Debug.Log("Card Data error " + www.error);
        }
        else if (www != null && www.isDone == true)
        {
            //작동됨.//
            //Bundle에서 로드하기
            TextAsset textAsset = www.assetBundle.Load("Nicknameblock", typeof(TextAsset)) as TextAsset;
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
                // Tabs and CRs separate cells and empty cells vanish, so each row needs two
                // nonempty cells; a name containing a tab keeps only its first piece.
                string[] contents = line.Split(pattern.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                NicknameblockString table;
                int.TryParse(contents[0], out table._index);
                table._name = contents[1];
                 _nickname_block_info.Add(table._index, table);
            }

            FirstGame._resourcemanager._load_NickBlock_Complete = true;

            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("Card Data Load Fail");
        }
    }

    public void LoadResourceNickBlock()
    {
        TextAsset textAsset = Resources.Load("DataSheet/Nicknameblock") as TextAsset;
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

            NicknameblockString table;
            int.TryParse(contents[0], out table._index);
            table._name = contents[1];
            _nickname_block_info.Add(table._index, table);
        }
    }
}
