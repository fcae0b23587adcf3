/*
 * Parses a tab-separated insert-cut sheet into a dictionary keyed by its first column and answers
 * lookups by index, by start stage and by column. InitInsertCutTable picks the source: with
 * Registry._assetBundleMode set, a coroutine reads the sheet from a patch bundle on disk and then
 * raises a completion flag on FirstGame._resourcemanager; otherwise the copy under Resources is
 * parsed at once. Until a load finishes, every lookup returns its default.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class InsertCutTable : MonoBehaviour {

    /// <summary>
    /// Add throws on a second row with the same index, so sheet indexes must be unique.
    /// </summary>
    private Dictionary<int, InsterCut> _insertcut_info = new Dictionary<int, InsterCut>();

    public void InitInsertCutTable()
    {
        if (Registry._assetBundleMode)
        {
            StartCoroutine(LoadAssetBundleInsert());
        }
        else
        {
            LoadResourceInsert();
        }
    }

    IEnumerator LoadAssetBundleInsert()
    {
        string fileName = "3.unity3d";

        string pathAddress, path;
        pathAddress = Application.persistentDataPath + "/PatchBundle/" + fileName;

        path = string.Empty;
        // If the bundle file is absent, path stays empty and goes to WWW unchanged; otherwise the
        // URL gets three slashes after file: when Registry._pcorPhone is set and two when it is
        // not.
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
            Debug.Log("insert Data error " + www.error);
        }
        else if (www != null && www.isDone == true)
        {
            //작동됨.//
            TextAsset textAsset = www.assetBundle.Load("InsertCutTables", typeof(TextAsset)) as TextAsset;
            StringReader data = new StringReader(textAsset.text);

            string line;
            int count = 0;
            while (true)
            {
                line = data.ReadLine();
                if (line == null)
                    break;

                ++count;
                // Counting starts at 1, so only the first line, the header, is skipped.
                if (count == 1) continue; // skip the header.

                string pattern = "\r\t";
                // Splitting on tab and carriage return strips the CR of CRLF lines;
                // RemoveEmptyEntries also drops empty cells, which shifts later columns left, so
                // each row needs seven nonempty fields or the indexing below throws.
                string[] contents = line.Split(pattern.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                InsterCut table;
                // TryParse leaves 0 on failure, so a non-numeric index such as "abc" is stored
                // under key 0.
                int.TryParse(contents[0], out table._index);

                table._titlebgname = contents[1];
                table._titletext = contents[2];
                table._subtitletext = contents[3]; // 설명

                int.TryParse(contents[4], out table._titleshowtime);
                table._insertcutbgname = contents[5];

                int.TryParse(contents[6], out table._startstage); //카드 시작전 컷씬

                _insertcut_info.Add(table._index, table);
            }

            FirstGame._resourcemanager._load_Insert_Complete = true;

            // False unloads the bundle but keeps objects already loaded from it; the rows are
            // already copied out.
            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("insert Data Load Fail");
        }
    }

    /// <summary>
    /// Same parse as the bundle coroutine, run synchronously; it sets no completion flag, which
    /// only the bundle path raises after every row is stored.
    /// </summary>
    public void LoadResourceInsert()
    {
        TextAsset textAsset = Resources.Load("DataSheet/InsertCutTables") as TextAsset;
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

            InsterCut table;
            int.TryParse(contents[0], out table._index);

            table._titlebgname = contents[1];
            table._titletext = contents[2];
            table._subtitletext = contents[3]; // 설명

            int.TryParse(contents[4], out table._titleshowtime);
            table._insertcutbgname = contents[5];

            int.TryParse(contents[6], out table._startstage); //카드 시작전 컷씬

            _insertcut_info.Add(table._index, table);
        }
    }
    public bool CheckIndex(int index) { return _insertcut_info.ContainsKey(index); }

    /// <summary>
    /// Linear scan that returns the first key whose start stage equals stage, or -1; when rows
    /// share a stage, which key wins follows dictionary enumeration order.
    /// </summary>
    public int GetIndexByStartStage(int stage)
    {
        foreach( KeyValuePair<int, InsterCut> item  in _insertcut_info)
        {
            InsterCut table = item.Value;
            if (table._startstage == stage)
                return item.Key;
        }

        return -1;
    }

    //==================================================================================================//
    public int GetIntValue(int index, INSERT_CUT_COLUMN_INDEX eColumnIndex)
    {
        // Only TITLE_SHOW_TIME is read as an int; any other column, or an unknown index, gives 0.
        int res = 0;
        InsterCut table;
        if (_insertcut_info.TryGetValue(index, out table) == false)
            return res;

        switch (eColumnIndex)
        {
            case INSERT_CUT_COLUMN_INDEX.TITLE_SHOW_TIME: { res = table._titleshowtime; } break;
        }
        return res;
    }

    public string GetStrValue(int index, INSERT_CUT_COLUMN_INDEX eColumnIndex)
    {
        string res = string.Empty;
        InsterCut table;
        if (_insertcut_info.TryGetValue(index, out table) == false)
            return res;

        switch (eColumnIndex)
        {
            case INSERT_CUT_COLUMN_INDEX.INSERT_CUT_BG_NAME: { res = table._insertcutbgname; } break;
            case INSERT_CUT_COLUMN_INDEX.SUB_TITLE_TEXT: { res = table._subtitletext; } break;
            case INSERT_CUT_COLUMN_INDEX.TITLE_BG_NAME: { res = table._titlebgname; } break;
            case INSERT_CUT_COLUMN_INDEX.TITLE_TEXT: { res = table._titletext; } break;
        }
        // A cell holding the literal "Null" reads as empty, so a sheet can mark a blank field
        // without a cell the split would drop.
        if (res == "Null")
            res = string.Empty;

        return res;
    }
}
