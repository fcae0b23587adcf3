/*
 * Loads two independent two-column sheets, mail1 into _mail_explain and mail2 into _mail_who, each
 * mapping an integer index to a description string. Each sheet has its own init method, which
 * either starts a coroutine reading the sheet from the shared patch bundle, setting
 * _load_Mail1_Complete or _load_Mail2_Complete on FirstGame._resourcemanager when done, or parses
 * the Resources copy synchronously. The two loads do not depend on each other and may run in any
 * order; GetMail1Ex and GetMail2Ex read the matching dictionary and return an empty string for any
 * index that is not loaded.
 */
using UnityEngine;
using System.IO; // StringReader 쓰기 위해 필요
using System.Collections;
using System.Collections.Generic;

//Mail
public class MailTable : MonoBehaviour
{
    /// <summary>
    /// Keyed by the first column of mail1; a repeated index makes Add throw.
    /// </summary>
    public Dictionary<int, MailExplain> _mail_explain = new Dictionary<int, MailExplain>();
    /// <summary>
    /// Keyed by the first column of mail2, filled only by the second pair of loaders.
    /// </summary>
    public Dictionary<int, MailWho> _mail_who = new Dictionary<int, MailWho>();

    public void InitMailList()
    {
        if (Registry._assetBundleMode)
        {
            StartCoroutine(LoadAssetBundleMail1());
        }
        else
        {
            LoadResourceMail1();
        }
    }

    IEnumerator LoadAssetBundleMail1()
    {
        string fileName = "3.unity3d";

        string pathAddress, path;
        pathAddress = Application.persistentDataPath + "/PatchBundle/" + fileName;

        path = string.Empty;
        // A missing bundle leaves path empty; an existing one gets a file URL with three slashes
        // when Registry._pcorPhone is set, two otherwise.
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
            Debug.Log("Mail1 Data error " + www.error);
        }
        else if (www != null && www.isDone == true)
        {
            //작동됨.//
            //Bundle에서 로드하기
            TextAsset textAsset = www.assetBundle.Load("mail1", typeof(TextAsset)) as TextAsset;
            StringReader data = new StringReader(textAsset.text);

            string line;
            int count = 0;
            while (true)
            {
                line = data.ReadLine();
                if (line == null)
                    break;

                ++count;
                // The counter starts at 1, so only the header line is skipped.
                if (count == 1) continue; // skip the header.

                string pattern = "\r\t";
                // RemoveEmptyEntries drops empty cells and the CR of CRLF endings, so a row needs
                // two nonempty cells or contents[1] throws; any tab inside the description splits
                // it, and only the part before the first tab is kept.
                string[] contents = line.Split(pattern.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                MailExplain table;
                // An index that fails to parse becomes 0, so two such rows collide on Add.
                int.TryParse(contents[0], out table.index);
                table.desc = contents[1];

                _mail_explain.Add(table.index, table);
            }

            // Set only by this bundle path, after the whole sheet is parsed; the Resources path
            // below sets nothing.
            FirstGame._resourcemanager._load_Mail1_Complete = true;

            // Unload(false) frees the bundle while the copied strings stay in the dictionary.
            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("Mail1 Data Load Fail");
        }
    }

    /// <summary>
    /// Synchronous twin of the coroutine above, reading DataSheet/mail1 from Resources.
    /// </summary>
    public void LoadResourceMail1()
    {
        TextAsset textAsset = Resources.Load("DataSheet/mail1") as TextAsset;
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

            MailExplain table;
            int.TryParse(contents[0], out table.index);
            table.desc = contents[1];

            _mail_explain.Add(table.index, table);
        }
    }

    //============================================================================//
    public void InitMailList2()
    {
        // Same choice as InitMailList, made for the mail2 sheet.
        if (Registry._assetBundleMode)
        {
            StartCoroutine(LoadAssetBundleMail2());
        }
        else
        {
            LoadResourceMail2();
        }
    }

    IEnumerator LoadAssetBundleMail2()
    {
        string fileName = "3.unity3d";

        string pathAddress, path;
        pathAddress = Application.persistentDataPath + "/PatchBundle/" + fileName;

        path = string.Empty;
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
            Debug.Log("Mail2 Data error " + www.error);
        }
        else if (www != null && www.isDone == true)
        {
            //작동됨.//
            //Bundle에서 로드하기
            TextAsset textAsset = www.assetBundle.Load("mail2", typeof(TextAsset)) as TextAsset;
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
                // Same split rule as mail1: two nonempty cells per row, with only the text before
                // any further tab kept.
                string[] contents = line.Split(pattern.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

                MailWho table;
                int.TryParse(contents[0], out table.index);
                table.desc = contents[1];

                _mail_who.Add(table.index, table);
            }

            FirstGame._resourcemanager._load_Mail2_Complete = true;

            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("Mail2 Data Load Fail");
        }
    }

    /// <summary>
    /// Reads DataSheet/mail2 the same way, filling _mail_who and setting no flag.
    /// </summary>
    public void LoadResourceMail2()
    {
        TextAsset textAsset = Resources.Load("DataSheet/mail2") as TextAsset;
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

            MailWho table;
            int.TryParse(contents[0], out table.index);
            table.desc = contents[1];

            _mail_who.Add(table.index, table);
        }
    }
    //==============================================================================//
    public string GetMail1Ex(int index)
    {
        // Empty string both for an unknown index and before mail1 has loaded.
        string res = string.Empty;
        MailExplain table;
        if (_mail_explain.TryGetValue(index, out table) == false)
            return res;

        res = table.desc;
        return res;
    }

    public string GetMail2Ex(int index)
    {
        // Same rule as GetMail1Ex, applied to the mail2 dictionary.
        string res = string.Empty;
        MailWho table;
        if (_mail_who.TryGetValue(index, out table) == false)
            return res;

        res = table.desc;
        return res;
    }
    //==============================================================================//
}
