/*
 * Loads the ability and passive tables from tab-separated text assets into two dictionaries keyed
 * by each row's first column, then answers lookups by that key. InitAbility and InitPassive pick
 * the source from Registry._assetBundleMode: either a coroutine that reads the asset out of the
 * patch bundle 3.unity3d under persistentDataPath, or a synchronous read from Resources under
 * DataSheet. Both paths parse the same way: skip the header line, split each row on tabs and
 * carriage returns, and add one record per row. Only the bundle coroutines set the completion
 * flags on FirstGame._resourcemanager.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AbilityTable : MonoBehaviour
{
    /// <summary>
    /// Keyed by column 0 of the Ability sheet and filled only by the two ability loaders, so
    /// running a loader twice on the same instance makes Dictionary.Add throw on the first repeated
    /// key.
    /// </summary>
    public Dictionary<int, AbilityData> _ability_info = new Dictionary<int,AbilityData> ();
    public Dictionary<int, PassiveItem> _passive_info = new Dictionary<int, PassiveItem>();

    /// <summary>
    /// In bundle mode this returns at once and the table fills at least a frame later, when the
    /// coroutine sets _load_Ability_Complete, so callers that read right after this call may see an
    /// empty table.
    /// </summary>
    public void InitAbility()
    {
        if (Registry._assetBundleMode)
        {
            StartCoroutine (LoadAssetBundleAbility());
        }
        else
        {
            LoadResourceAbility();
        }
    }

    private IEnumerator LoadAssetBundleAbility()
    {
        const string assetFilename = "3.unity3d";
        string path = Application.persistentDataPath + "/PatchBundle/" + assetFilename;
        string filepath = string.Empty;
        if (File.Exists (path))
        {
            if (Registry._pcorPhone)
            {
                filepath = string.Format("file:///{0}", path);
            }
            else
            {
                filepath = string.Format("file://{0}", path);
            }
        }
        
        WWW www = new WWW (filepath);
        // Suspends the coroutine until the request has finished, so the checks below see its final
        // error and isDone state.
        yield return www;
        
        if (www.error != null)
        {
            Debug.Log("Ability Data error " + www.error );
        }
        else if (www != null && www.isDone)
        {
            // Unity's older AssetBundle.Load API, looking up the asset named Ability as a
            // TextAsset.
            TextAsset _abilityText = www.assetBundle.Load("Ability", typeof(TextAsset)) as TextAsset;
            StringReader reader = new StringReader (_abilityText.text);
            string line;
            int lineNum = 0;
            while( true )
            {
                line = reader.ReadLine();
                
                if( line == null )
                    break;
                
                ++lineNum;
                
                if( lineNum == 1 ) continue;
                
                string delimiters = "\r\t";
                // Including \r strips the trailing carriage return of CRLF files, and
                // RemoveEmptyEntries drops empty cells, so a blank cell shifts every later column
                // left; for example 5<tab>Fire<tab><tab>2 yields tokens 5, Fire, 2, and 2 is read
                // as tokens[2].
                string[] tokens = line.Split( delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
                
                AbilityData sAbilityData = new AbilityData();
                // A cell that fails int.TryParse leaves the field at 0 rather than stopping the
                // load.
                int.TryParse(tokens[0], out sAbilityData.index_); 
                sAbilityData.kr_name_ = tokens[1];
                sAbilityData.en_name_ = tokens[2];
                int.TryParse(tokens[3], out sAbilityData.propensity);
                int.TryParse(tokens[4], out sAbilityData.choice);
                int.TryParse(tokens[5], out sAbilityData.place1);
                int.TryParse(tokens[6], out sAbilityData.place2);
                int.TryParse(tokens[7], out sAbilityData.target);
                int.TryParse(tokens[8], out sAbilityData.targetnum);
                int.TryParse(tokens[9], out sAbilityData.targettypeterm);
                int.TryParse(tokens[10], out sAbilityData.targetcostterm);
                int.TryParse(tokens[11], out sAbilityData.chainability);
                int.TryParse(tokens[12], out sAbilityData.fun1);
                int.TryParse(tokens[13], out sAbilityData.value1);
                int.TryParse(tokens[14], out sAbilityData.value2);
                int.TryParse(tokens[15], out sAbilityData.value3);
                sAbilityData.desc = tokens[16];
                int.TryParse(tokens[17], out sAbilityData.effect);
                
                // A repeated index makes Add throw, which ends the coroutine before the completion
                // flag below is set.
                _ability_info.Add(sAbilityData.index_, sAbilityData);
            }
            
            // The flag is set only after every row has been added, so a true flag means the whole
            // sheet is in the table.
            FirstGame._resourcemanager._load_Ability_Complete = true;
            // Passing false frees the bundle's own data but keeps the already loaded TextAsset
            // alive.
            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("Ability Data Load Fail");
        }
    }

    public void LoadResourceAbility()
    {
        // Synchronous and sets no completion flag; the table is complete as soon as this method
        // returns.
        TextAsset _abilityText = Resources.Load ("DataSheet/Ability") as TextAsset;
        
        StringReader reader = new StringReader (_abilityText.text);
        string line;
        int lineNum = 0;
        while( true )
        {
            line = reader.ReadLine();
            
            if( line == null )
                break;
            
            ++lineNum;
            
            if( lineNum == 1 ) continue;
            
            string delimiters = "\r\t";
            string[] tokens = line.Split( delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
            
            AbilityData sAbilityData = new AbilityData();
            int.TryParse(tokens[0], out sAbilityData.index_); 
            sAbilityData.kr_name_ = tokens[1];
            sAbilityData.en_name_ = tokens[2];
            int.TryParse(tokens[3], out sAbilityData.propensity);
            int.TryParse(tokens[4], out sAbilityData.choice);
            int.TryParse(tokens[5], out sAbilityData.place1);
            int.TryParse(tokens[6], out sAbilityData.place2);
            int.TryParse(tokens[7], out sAbilityData.target);
            int.TryParse(tokens[8], out sAbilityData.targetnum);
            int.TryParse(tokens[9], out sAbilityData.targettypeterm);
            int.TryParse(tokens[10], out sAbilityData.targetcostterm);
            int.TryParse(tokens[11], out sAbilityData.chainability);
            int.TryParse(tokens[12], out sAbilityData.fun1);
            int.TryParse(tokens[13], out sAbilityData.value1);
            int.TryParse(tokens[14], out sAbilityData.value2);
            int.TryParse(tokens[15], out sAbilityData.value3);
            sAbilityData.desc = tokens[16];
            int.TryParse(tokens[17], out sAbilityData.effect);
            
            _ability_info.Add(sAbilityData.index_, sAbilityData);
        }
    }

    /// <summary>
    /// When the index is absent, TryGetValue sets result to the default value of AbilityData, so
    /// that default is what the caller receives.
    /// </summary>
    public AbilityData GetAbilityData(int index)
    {
        AbilityData result;
        if (_ability_info.TryGetValue (index, out result))
        {
            return result;
        }
        return result;
    }
    
    /// <summary>
    /// Same split as InitAbility; in bundle mode the passive table is ready only once
    /// _load_Passive_Complete is true.
    /// </summary>
    public void InitPassive()
    {
        if (Registry._assetBundleMode)
        {
            StartCoroutine (LoadAssetBundlePassive());
        }
        else
        {
            LoadResourcePassive();
        }
    }
    
    private IEnumerator LoadAssetBundlePassive()
    {
        const string assetFilename = "3.unity3d";
        string path = Application.persistentDataPath + "/PatchBundle/" + assetFilename;
        string filepath = string.Empty;
        if (File.Exists (path))
        {
            if (Registry._pcorPhone)
            {
                filepath = string.Format("file:///{0}", path);
            }
            else
            {
                filepath = string.Format("file://{0}", path);
            }
        }
        
        WWW www = new WWW (filepath);
        yield return www;
        
        if (www.error != null)
        {
            Debug.Log("Ability Data error " + www.error );
        }
        else if (www != null && www.isDone)
        {
            // The Passive asset comes from the same 3.unity3d bundle as the ability sheet, loaded
            // in a separate request.
            TextAsset _abilityText = www.assetBundle.Load("Passive", typeof(TextAsset)) as TextAsset;
            StringReader reader = new StringReader (_abilityText.text);
            string line;
            int lineNum = 0;
            while( true )
            {
                line = reader.ReadLine();
                
                if( line == null )
                    break;
                
                ++lineNum;
                
                if( lineNum == 1 ) continue;
                
                string delimiters = "\r\t";
                string[] tokens = line.Split( delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
                
                // Only columns 0 and 1 are read; any further cells in the row are ignored.
                PassiveItem sPassiveItem = new PassiveItem();
                int.TryParse(tokens[0], out sPassiveItem._index);
                sPassiveItem._passivename = tokens[1];
                
                _passive_info.Add(sPassiveItem._index, sPassiveItem);
            }
            
            // Set only after the last row is added, so readers can use this flag to tell when
            // _passive_info is complete.
            FirstGame._resourcemanager._load_Passive_Complete = true;
            www.assetBundle.Unload(false);
        }
        else
        {
            Debug.Log("passive Data Load Fail");
        }
    }

    public void LoadResourcePassive()
    {
        // Reads DataSheet/Passive with the same header skip and splitting rules as the bundle
        // path.
        TextAsset _abilityText = Resources.Load ("DataSheet/Passive") as TextAsset;
        
        StringReader reader = new StringReader (_abilityText.text);
        string line;
        int lineNum = 0;
        while( true )
        {
            line = reader.ReadLine();
            
            if( line == null )
                break;
            
            ++lineNum;
            
            if( lineNum == 1 ) continue;
            
            string delimiters = "\r\t";
            string[] tokens = line.Split( delimiters.ToCharArray(), StringSplitOptions.RemoveEmptyEntries );
            
            PassiveItem sPassiveItem = new PassiveItem();
            int.TryParse(tokens[0], out sPassiveItem._index);
            sPassiveItem._passivename = tokens[1];
            
            _passive_info.Add(sPassiveItem._index, sPassiveItem);
        }
    }

    /// <summary>
    /// Returns the default value of PassiveItem when no row with this index was loaded.
    /// </summary>
    public PassiveItem GetPassiveData(int index)
    {
        PassiveItem result;
        if (_passive_info.TryGetValue (index, out result))
        {
            return result;
        }
        return result;
    }
}
