/*
 * Checks for and downloads changed asset bundles as a chain of coroutines. The chain runs from the
 * app version check to the local list, then the server list, then the comparison and the download
 * loop, and ends by handing control to the login stage. A remote app version that differs from
 * Registry._appStore_Ver shows the update popup and stops the chain. Local and server lists share
 * one line format, and files whose version differs are fetched into the PatchBundle folder. The
 * server list text is then saved as the new local list. The counters and the current request are
 * exposed so the UI can poll progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class GameUpdate : MonoBehaviour {

    private bool _all_downmode;
    private WWW wwwPatch;

    /// <summary>
    /// These URLs are built when the field is initialised. Each bundle's download URL is _patchUrl
    /// plus the file name plus ".unity3d".
    /// </summary>
    private string _appStoreVer_Url = Registry.WebUrl() + "/nw/asset_android/AppStoreVer.txt";
    private string _fileListVer_Url = Registry.WebUrl() + "/nw/asset_android/NWVersionList.txt";
    private string _patchUrl = Registry.WebUrl() + "/nw/asset_android/";

    /// <summary>
    /// _allDownCount grows by one per queued file. _cur_DownCount grows by one per bundle actually
    /// written. UI code reads both through the getters.
    /// </summary>
    private int _allDownCount;
    private int _cur_DownCount;
    /// <summary>
    /// Holds the local list text first and is then replaced by the server list text.
    /// PatchFileDownLoad saves that text as the new local list.
    /// </summary>
    private string verText;

    /// <summary>
    /// Local entries are keyed by lowercased file name and server entries by the name as given.
    /// CompairVersionDownList lowercases server names before the lookup so the two match.
    /// </summary>
    private Dictionary<string,ListFileInfo> _local_verList = new Dictionary<string,ListFileInfo>();
    private Dictionary<string,ListFileInfo> _server_verList = new Dictionary<string,ListFileInfo>();
    private List<string> _patch_List = new List<string>();

    void Awake()
    {
        _local_verList.Clear();
        _server_verList.Clear();
        _patch_List.Clear();
    }
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    public IEnumerator CheckAppStoreVersion()
    {
        // Set only on a version mismatch. That case leaves the rest of the chain to the update
        // popup.
        bool check = false;

        using (WWW AppStoreDownload = new WWW(_appStoreVer_Url))
        {
            yield return AppStoreDownload;
            if (AppStoreDownload.error != null)
            {
                Debug.Log("AppStoreVersion error " + AppStoreDownload.error.ToString());
            }
            else
            {
                if (AppStoreDownload != null && AppStoreDownload.isDone)
                {
                    {
                        string str_Trim = AppStoreDownload.text.Trim();
                        int appver = 1;
                        // TryParse sets appver to 0 when the text is not a number, so the initial
                        // 1 is lost. For example, a server reply of "3" against a registry value
                        // of 3 counts as equal.
                        Int32.TryParse( str_Trim, out appver );
                        if(Registry._appStore_Ver != appver)
                        {
                            check = true;
                            print(" app store version not equal ");
                            StageLogin stg = (StageLogin)FirstGame._stage.GetCurComponent();
                            stg.UpdatePopup();
                        }
                        else
                        {
                            print(" app store version equal ok ");
                        }
                    }
                }
                else
                {
                    Debug.Log("Load CheckAppStoreVersion Fail");
                }
            }
        }
                 
        // A download error and an equal version both continue to the local check. Only a mismatch
        // stops here.
        if(!check)
            StartCoroutine( CheckLocalFileVersion() );
    }

    public IEnumerator CheckLocalFileVersion()
    {
        // Makes sure the PatchBundle folder exists before any bundle or list file is written into
        // it.
        CheckAssetBundleDir();
        {
            string localPath = FirstGame._downpath + "NWVersionList.txt";
            if(File.Exists ( localPath ))    
            {
                StreamReader streamReader = new StreamReader ( localPath );
                verText = streamReader.ReadToEnd();
                streamReader.Close();

                StringReader reader = new StringReader (verText);

                _local_verList.Clear();
                string text = null;
                // Each line holds name, directory, count, size and version, separated by commas.
                // For example, "ui_main,bundle,1,2048,7" is stored under "ui_main" with version 7.
                // A non-numeric field makes Int32.Parse throw, and a repeated lowercase name makes
                // Add throw.
                while((text = reader.ReadLine()) != null)
                {
                    string[] temp = text.Split (',');

                    ListFileInfo file = new ListFileInfo();
                    file.filename = temp[ 0 ];
                    file.filedir = temp[ 1 ];
                    file.filecount = Int32.Parse( temp[ 2 ] );
                    file.filesize = Int32.Parse( temp[ 3 ] );
                    file.filever = Int32.Parse( temp[ 4 ] );

                    _local_verList.Add(file.filename.ToLower(),file);
                }
            }

            StageLogin stg = (StageLogin)FirstGame._stage.GetCurComponent();
            stg.SetDownStatus (1.0f);
            
            {
                Debug.Log (FirstGame._stage._logFile.ClassName);
                FirstGame._stage._logFile.Log ("Assetbundle CheckLocalFile Start");
                
                // The server check starts whether or not a local list existed. With no local list,
                // every server entry counts as missing and is downloaded.
                StartCoroutine( CheckServerFileVersion() );
            }
        }
        // The method has no wait of its own. It yields only so it can run as a coroutine.
        yield break;
    }
    
    
    public IEnumerator CheckServerFileVersion()
    {
        using (WWW www = new WWW(_fileListVer_Url))
        {
            yield return www;
            if (www.error != null)
            {
                Debug.Log("CheckServerFileVersion error " + www.error.ToString());
            }
            else
            {
                if (www != null && www.isDone)
                {
                    // The server list arrives as an asset bundle whose main asset is a TextAsset,
                    // not as plain text.
                    TextAsset asset = (TextAsset)www.assetBundle.mainAsset;
                    
                    if(asset == null){
                        Debug.Log("CheckServerFileVersion AssetBundle Load Fail");
                        yield break;
                    }
                    else
                    {
                        verText = asset.text.Trim();
                        _patch_List.Clear();
                        StringReader reader = new StringReader (asset.text.Trim ());
                        string text = null;
                        // Reading stops at the end of the text or at the first empty line. Each
                        // line is trimmed before it is split.
                        while((text = reader.ReadLine()) != null && !text.Equals("")) 
                        {
                            text = text.Trim ();
                            
                            string[] temp = text.Split (',');

                            ListFileInfo file = new ListFileInfo();
                            file.filename = temp[ 0 ];
                            file.filedir = temp[ 1 ];
                            file.filecount = Int32.Parse( temp[ 2 ] );
                            file.filesize = Int32.Parse( temp[ 3 ] );
                            file.filever = Int32.Parse( temp[ 4 ] );

                            _server_verList.Add(file.filename,file);
                        }
                                              
                        Debug.Log (FirstGame._stage._logFile.ClassName);
                        FirstGame._stage._logFile.Log ("Assetbundle CheckServerFile Start");

                        // The comparison runs straight away, inside this coroutine, once every
                        // server line has been added.
                        CompairVersionDownList();
                    }
                }
                else
                {
                    Debug.Log("CheckServerFileVersion Fail");
                }
                
                // Unload(true) also frees the loaded TextAsset. Its text has already been copied
                // into verText.
                www.assetBundle.Unload(true);
            }
        }
    }

    /// <summary>
    /// For each server entry, the name is queued when the local list lacks it or when the versions
    /// differ. Examples: local 7 and server 8 queues the file; 8 and 8 skips it; no local entry
    /// queues it. Any difference counts, so a lower server version also downloads.
    /// </summary>
    public void CompairVersionDownList()
    {
        _patch_List.Clear();

        foreach(KeyValuePair<string,ListFileInfo> pair in _server_verList)
        {
            ListFileInfo local_info;
            if(_local_verList.TryGetValue(pair.Value.filename.ToLower(),out local_info))
            {
                if(local_info.filever != pair.Value.filever)
                {
                    _patch_List.Add( pair.Value.filename );
                    _allDownCount ++;
                }
            }
            else
            {
                _patch_List.Add( pair.Value.filename );
                _allDownCount ++;
            }
        }

        Debug.Log(" version 3 end ");
        StartCoroutine( PatchFileDownLoad() );
    }
    
    public IEnumerator PatchFileDownLoad()
    {
        StageLogin stg = (StageLogin)FirstGame._stage.GetCurComponent();
        // The login stage can read this flag while bundles are loading. It is cleared on the first
        // error and again after the loop.
        stg._download_start = true;
        
        foreach(string filename in _patch_List)
        {
            string allfilename = filename + ".unity3d";
            string downurl = _patchUrl + allfilename;
            
            using (wwwPatch = new WWW(downurl))
            {
                // wait for download to complete 
                yield return wwwPatch;
                
                // handle errors 
                if (wwwPatch.error != null)
                {
                    Debug.Log("error " + wwwPatch.error.ToString());
                    stg._download_start = false;
                    yield break;
                }
                else
                {
                    if (wwwPatch != null && wwwPatch.isDone)
                    {
                        // Write all bytes to file 
                        WriteStreamToFile(wwwPatch.bytes,allfilename);
                        
                        // Unload(false) frees the bundle but leaves any objects already loaded
                        // from it.
                        wwwPatch.assetBundle.Unload(false);
                        
                        _cur_DownCount ++;
                    }
                    else
                    {
                        Debug.Log(" Down Assetbundle Fail ");
                    }
                }
            }
        }

        _local_verList.Clear();
        _server_verList.Clear();
        _patch_List.Clear();

        Debug.Log(" load 3 end ");
        // Saving the server list as the local list records the new versions, so the next run only
        // fetches later changes.
        WriteStreamToFile(verText, "NWVersionList.txt");

        stg._download_start = false;

        stg.LoginStartDoitDoit();
    }
    
    /// <summary>
    /// Reports progress of the current file only, from 0 to 1. It returns 0 when no request is
    /// held.
    /// </summary>
    public float GetDownLoadProgress()
    {
        float ret = 0.0f;
        if(wwwPatch != null)
        {
            ret = wwwPatch.progress;
        }
        return ret;
    }

    /// <summary>
    /// After this, GetDownLoadProgress returns 0 until the next download starts.
    /// </summary>
    public void WWWDoNull()
    {
        wwwPatch = null;
    }
    
    public bool GetAllDownMode()
    {
        return _all_downmode;
    }
    
    public int GetAllDownCount()
    {
        return _allDownCount;
    }
    
    public int GetCurDownCount()
    {
        return _cur_DownCount;
    }
    
    
    /// <summary>
    /// The folder is persistentDataPath/PatchBundle. If it exists, files directly inside are kept,
    /// but every subfolder is deleted with its contents unless it is itself named PatchBundle.
    /// Calling Create on the same path again does nothing when the directory is already there.
    /// </summary>
    private void CheckAssetBundleDir()
    {      
        string localDir = Application.persistentDataPath + "/PatchBundle";
        
        DirectoryInfo folder = new DirectoryInfo (localDir);
        
        if (!folder.Exists) {
            // if it doesn't exist, create it 
            folder.Create ();
            folder = new DirectoryInfo (string.Format ("{0}", localDir));
            folder.Create ();
        } else {
            // if it does exist now we need to clean out any sub folders 
            var folders = false;
            // walk through each of the subfolders and kill them 
            foreach (DirectoryInfo childFolder in folder.GetDirectories()) {
                if (childFolder.Name.Equals ("PatchBundle")) {
                    folders = true;
                } else {
                    childFolder.Delete (true);
                }
            } 
            if (folders == false) {
                folder = new DirectoryInfo (string.Format ("{0}", localDir));
                folder.Create ();
            }
        }
    }
    
    
    //Write Function
    public void WriteStreamToFile (byte[] bytes, string filename) {
        string localPath = Application.persistentDataPath + "/PatchBundle/" + filename;

        // FileMode.Create overwrites any existing file of that name. Write errors are logged and
        // not rethrown.
        FileStream fs = new FileStream(localPath, FileMode.Create);
        try{
            fs.Seek(0, SeekOrigin.Begin);
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }
        catch( Exception e ){  
            Debug.Log(e.Message);  
            fs.Close(); 
        }        
    }
    
    public void WriteStreamToFile (string text, string filename) {
        string localPath = Application.persistentDataPath + "/PatchBundle/" + filename;  
        
        FileStream fs = new FileStream(localPath, FileMode.Create, FileAccess.Write);
        // ASCII encoding turns any non-ASCII character into '?'. WriteLine also adds a line break
        // after the text.
        StreamWriter sw = new StreamWriter(fs, Encoding.ASCII);

        try{
            sw.WriteLine(text); 
            sw.Close();
            fs.Close();
        }
        catch( Exception e ){  
            Debug.Log(e.Message);  
            sw.Close();
            fs.Close();  
        }
    }
}
