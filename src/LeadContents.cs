/*
 * Reads a tab-separated sheet whose rows hold an index, an image name, a text and an integer terms
 * value into _leadcontents_info, keyed by the index. InitLeadContentsData chooses between a
 * coroutine that loads the LeadContents asset from the patch bundle and then sets
 * _load_leadcontents_Complete on FirstGame._resourcemanager, and a synchronous load from Resources
 * that sets no flag. The dictionary is public and has no lookup methods here, so callers read it
 * directly once loading is done.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class LeadContents : MonoBehaviour
{
    /// <summary>
    /// Add throws if two rows share an index; a non-numeric index parses as 0 and can collide the
    /// same way.
    /// </summary>
    public Dictionary<int, LeadContentsItem> _leadcontents_info = new Dictionary<int, LeadContentsItem>();

    public void InitLeadContentsData()
    {
        if (Registry._assetBundleMode)
        {
            StartCoroutine(LoadAssetBundleLeadContentsData());
        }
        else
        {
            LoadResourceLeadContentsData();
        }
    }

    IEnumerator LoadAssetBundleLeadContentsData()
    {
        string fileName = "3.unity3d";

        string pathAddress, path;
        pathAddress = Application.persistentDataPath + "/PatchBundle/" + fileName;

        path = string.Empty;
        // With no bundle file the path stays empty; otherwise Registry._pcorPhone picks a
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
            Debug.Log("Roulette Data error " + www.error);
        }
        else if (www != null && www.isDone == true)
        {
            //작동됨.//
            TextAsset textAsset = www.assetBundle.Load("LeadContents", typeof(TextAsset)) as TextAsset;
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
                // Tab and CR are both separators and empty cells are dropped, so a row needs four
                // nonempty cells or contents[3] throws.
                string[] contents = line.Split(pattern.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                LeadContentsItem table;
                int.TryParse(contents[0], out table._index);
                table._image = contents[1];
                table._text = contents[2];
                // A terms cell that is not a number, such as "x", leaves _terms at 0.
                int.TryParse(contents[3], out table._terms);

                _leadcontents_info.Add(table._index, table);
            }

            FirstGame._resourcemanager._load_leadcontents_Complete = true;

            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("Roulette Data Load Fail");
        }
    }

    public void LoadResourceLeadContentsData()
    {
        TextAsset textAsset = Resources.Load("DataSheet/LeadContents") as TextAsset;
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

            LeadContentsItem table;
            int.TryParse(contents[0], out table._index);
            table._image = contents[1];
            table._text = contents[2];
            int.TryParse(contents[3], out table._terms);

            _leadcontents_info.Add(table._index, table);
        }
    }
}
