/*
 * Loads three tab-separated data sheets (campaign entries, dialogue scripts and battle decks) into
 * dictionaries keyed by each row's first column, then serves lookups from them. Each Init method
 * picks a source from Registry._assetBundleMode. In bundle mode a coroutine reads the named
 * TextAsset from a bundle file under the persistent data path; otherwise the sheet is read
 * synchronously from Resources. Both paths skip the header row and parse every later row the same
 * way, but only the bundle path raises a completion flag on FirstGame._resourcemanager. Lookups
 * made before loading ends see empty dictionaries and return their fallback values.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System;

public class CampaignTable : MonoBehaviour {
	
	/// <summary>
	/// Campaign rows keyed by _index, filled by the campaign list loaders and read by the Get*
	/// accessors, which return 0 or an empty string for unknown keys.
	/// </summary>
	public  System.Collections.Generic.Dictionary<int,CampaignInfo > _camp_info = new System.Collections.Generic.Dictionary<int, CampaignInfo >();
	/// <summary>
	/// Dialogue rows keyed by _index, each holding 14 speaker lines; read through GetTalk.
	/// </summary>
	public  System.Collections.Generic.Dictionary<int,CampaignTalk > _talk_info = new System.Collections.Generic.Dictionary<int, CampaignTalk >();	
	/// <summary>
	/// Deck rows keyed by _index with hit points, shield and a card list; read through GetDeck.
	/// </summary>
	public  System.Collections.Generic.Dictionary<int,CampaignDeck > _deck_info = new System.Collections.Generic.Dictionary<int, CampaignDeck >();	
	
	
	
	
	//CampaignList Parsing
	public void InitCampaignList()
	{
		// The bundle branch finishes on a later frame, so callers cannot rely on _camp_info being
		// filled when this returns; the Resources branch fills it before returning.
		if( Registry._assetBundleMode )
		{
			StartCoroutine(LoadAssetBundleCampList());
		}
		else
		{
			LoadResourceCampList();
		}
	}

	/// <summary>
	/// Reads the "CampaignTable" asset out of the bundle file and parses it the same way as
	/// LoadResourceCampList. It then sets _load_Campaign_Complete, which callers can poll because
	/// this runs as a coroutine.
	/// </summary>
	IEnumerator LoadAssetBundleCampList()
	{
		string fname = "3.unity3d";
		// The talk and deck loaders open this same bundle file, each with its own request.
		string originalPath = Application.persistentDataPath + "/PatchBundle/" + fname;

		string downloadUrl = string.Empty;
		// When the file is absent, downloadUrl stays empty and the request below is still made
		// with it.
		if (File.Exists (originalPath)) 
		{
			// Registry._pcorPhone selects a three-slash or a two-slash file URL prefix for the
			// absolute path.
			if( Registry._pcorPhone )
			{
				downloadUrl = string.Format("file:///{0}", originalPath);
			}
			else
			{
				downloadUrl = string.Format("file://{0}", originalPath);
			}
		}	

		WWW	request = new WWW( downloadUrl );
		
		// Suspends the coroutine until the request completes; execution resumes on a later frame.
		yield return request;	  
		
		// On an error only a log line is written; _camp_info stays unfilled and the completion
		// flag stays false.
		if ( request.error != null ){
			
			Debug.Log("CamList Data error " + request.error );	   
			
		}
		else if(request != null && request.isDone)
		{	
			TextAsset table = request.assetBundle.Load("CampaignTable", typeof(TextAsset)) as TextAsset;
			
			StringReader reader = new StringReader(table.text);
			
			string line;
			int i_cnt = 0;
			while ((line = reader.ReadLine()) != null) 
			{    
				i_cnt++;
				
				// The first line is a header row and is skipped.
				if(i_cnt == 1)
					continue;
				
				string tabkey = "\r\t";
				// Splitting on both carriage return and tab strips a trailing \r and drops empty
				// cells, so every cell must hold text. An empty cell shifts all later columns left
				// by one, and a row with fewer than 18 cells throws IndexOutOfRangeException.
				string []datas = line.Split(tabkey.ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
				
				CampaignInfo c_data = new CampaignInfo();
				// int.TryParse leaves the field at 0 when a cell is not a valid integer, so
				// non-numeric data silently becomes 0.
				int.TryParse(datas[0],out c_data._index);
				int.TryParse( datas[1], out c_data._result_money);
				int.TryParse( datas[2], out c_data._result_cash);
				int.TryParse( datas[3], out c_data._result_card);
				int.TryParse( datas[4], out c_data._result_item);
				int.TryParse( datas[5], out c_data._result_pack);
				int.TryParse( datas[6], out c_data._open);
				c_data._name = datas[7];
				int.TryParse(datas[8],out c_data._mapindex);	
				c_data._enemyfile = datas[9];
				c_data._playerfile = datas[10];
				int.TryParse(datas[11],out c_data._intro);							
				int.TryParse(datas[12],out c_data._userdeck);							
				int.TryParse(datas[13],out c_data._enemydeck);		
				c_data._talk = datas[14];							
				int.TryParse(datas[15],out c_data._outro);							
				int.TryParse(datas[16],out c_data._herocard);							
				int.TryParse(datas[17],out c_data._heroindex);							
				
				// Dictionary.Add throws ArgumentException on a repeated index, which ends the
				// coroutine with later rows unread.
				_camp_info.Add(c_data._index,c_data);
			}	
			
			// Reached only when every row parsed without throwing; otherwise the coroutine stops
			// earlier and the flag stays false.
			FirstGame._resourcemanager._load_Campaign_Complete = true;
			
			// Unload(false) frees the bundle but keeps objects already loaded from it; the parsed
			// data lives in _camp_info either way.
			request.assetBundle.Unload(false);
		}
		else
		{
			Debug.Log("CamList Data Load Fail");
		}
		
	}
	
	/// <summary>
	/// Synchronous twin of LoadAssetBundleCampList, reading DataSheet/CampaignTable from Resources
	/// with the same row rules. It sets no completion flag. If the asset is missing, table is null
	/// and reading its text throws NullReferenceException.
	/// </summary>
	public void LoadResourceCampList ()
	{       
		TextAsset table = Resources.Load("DataSheet/CampaignTable") as TextAsset;
		
		StringReader reader = new StringReader(table.text);
		
		string line;
		int i_cnt = 0;
		while ((line = reader.ReadLine()) != null) 
		{    
			i_cnt++;
			
			if(i_cnt == 1)
				continue;
			
			string tabkey = "\r\t";
			string []datas = line.Split(tabkey.ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			
			CampaignInfo c_data = new CampaignInfo();
			int.TryParse(datas[0],out c_data._index);
			int.TryParse( datas[1], out c_data._result_money);
			int.TryParse( datas[2], out c_data._result_cash);
			int.TryParse( datas[3], out c_data._result_card);
			int.TryParse( datas[4], out c_data._result_item);
			int.TryParse( datas[5], out c_data._result_pack);
			int.TryParse( datas[6], out c_data._open);
			c_data._name = datas[7];
			int.TryParse(datas[8],out c_data._mapindex);	
			c_data._enemyfile = datas[9];
			c_data._playerfile = datas[10];
			int.TryParse(datas[11],out c_data._intro);							
			int.TryParse(datas[12],out c_data._userdeck);							
			int.TryParse(datas[13],out c_data._enemydeck);		
			c_data._talk = datas[14];							
			int.TryParse(datas[15],out c_data._outro);							
			int.TryParse(datas[16],out c_data._herocard);							
			int.TryParse(datas[17],out c_data._heroindex);							
			
			_camp_info.Add(c_data._index,c_data);
		}	
	}	

	/// <summary>
	/// Returns the enemy file of the campaign with this index, or an empty string if no such
	/// campaign was loaded. The accessors below follow the same lookup pattern, with 0 as the
	/// fallback for integer columns.
	/// </summary>
	public string GetEnemyFile(int index)
	{
		string temp = string.Empty;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._enemyfile;		
		}			
		return temp;
	}	
	
	
	public string GetUserFile(int index)
	{
		string temp = string.Empty;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._playerfile;		
		}			
		return temp;
	}	
	
	public string GetCampName(int index)
	{
		string temp = string.Empty;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._name;		
		}			
		return temp;
	}	

	public int GetIntroIndex(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._intro;		
		}			
		return temp;
	}	

	public int GetOutroIndex(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._outro;		
		}			
		return temp;
	}		
	
	public int GetMapIndex(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._mapindex;		
		}			
		return temp;
	}	
	
	public int GetPlayerDeckIndex(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._userdeck;		
		}			
		return temp;
	}	
	
	public int GetEnemyDeckIndex(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._enemydeck;		
		}			
		return temp;
	}	
	
	/// <summary>
	/// Returns the _herocard column, while GetHeroTableIndex returns the separate _heroindex
	/// column.
	/// </summary>
	public int GetHeroIndex(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._herocard;		
		}			
		return temp;
	}	

	public int GetHeroTableIndex(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._heroindex;		
		}			
		return temp;
	}		

	public int GetResultMoney(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._result_money;		
		}			
		return temp;
	}
	
	public int GetResultCash(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._result_cash;		
		}			
		return temp;
	}	
	
	public int GetResultCard(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._result_card;		
		}			
		return temp;
	}	
	
	public int GetResultItem(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._result_item;		
		}			
		return temp;
	}	
	
	public int GetResultPack(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._result_pack;		
		}			
		return temp;
	}	
	
	public int GetOpenIndex(int index)
	{
		int temp =0;
		CampaignInfo c_data;
		if( _camp_info.TryGetValue(index, out c_data) )
		{
			temp = c_data._open;		
		}			
		return temp;
	}		
	
	
	
	
	//Campaign Talk Parsing
	public void InitCampaignTalkList()
	{
		if( Registry._assetBundleMode )
		{
			StartCoroutine(LoadAssetBundleTalk());
		}
		else
		{
			LoadResourceTalk();
		}
	}
	
	/// <summary>
	/// Same bundle flow as LoadAssetBundleCampList, applied to the "CampaignTalk" asset and ending
	/// with _load_Talk_Complete.
	/// </summary>
	IEnumerator LoadAssetBundleTalk()
	{
		string fname = "3.unity3d";		
		string originalPath = Application.persistentDataPath + "/PatchBundle/" + fname;
		
		string downloadUrl = string.Empty;
		if (File.Exists (originalPath)) 
		{
			if( Registry._pcorPhone )
			{
				downloadUrl = string.Format("file:///{0}", originalPath);
			}
			else
			{
				downloadUrl = string.Format("file://{0}", originalPath);
			}
		}	
		
		WWW	request = new WWW( downloadUrl );
		
		yield return request;	  
		
		if ( request.error != null ){
			
			Debug.Log("Talk Data error " + request.error );	   
			
		}
		else if(request != null && request.isDone)
		{	
			TextAsset table = request.assetBundle.Load("CampaignTalk", typeof(TextAsset)) as TextAsset;
			
			StringReader reader = new StringReader(table.text);
			
			string line;
			int i_cnt = 0;
			while ((line = reader.ReadLine()) != null) 
			{    
				i_cnt++;
				
				if(i_cnt == 1)
					continue;
				
				string tabkey = "\r\t";
				string []datas = line.Split(tabkey.ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
				
				CampaignTalk c_data = new CampaignTalk();
				// Each row carries exactly 14 speaker slots after three leading columns, so a row
				// needs at least 45 non-empty cells.
				c_data._talk = new Talker[14];
				
				int.TryParse(datas[0],out c_data._index);
				c_data._bgfile = datas[1];
				int.TryParse( datas[2], out c_data._heroview);		
				for(int i = 0 ; i < 14; ++i)
				{
					// Slot i takes the three cells starting at (i+1)*3, for example slot 0 reads
					// columns 3, 4 and 5 and slot 13 reads columns 42, 43 and 44.
					int ifunc = (i+1)*3;
					int.TryParse( datas[ifunc], out c_data._talk[i]._talker);	
					c_data._talk[i]._talkname = datas[ifunc+1];
					c_data._talk[i]._talkcontent = datas[ifunc+2];
				}
				
				_talk_info.Add(c_data._index,c_data);
			}	
			
			FirstGame._resourcemanager._load_Talk_Complete = true;
			
			request.assetBundle.Unload(false);
		}
		else
		{
			Debug.Log("Talk Data Load Fail");
		}
		
	}
	
	/// <summary>
	/// Resources version of LoadAssetBundleTalk, with the same row layout and no completion flag.
	/// </summary>
	public void LoadResourceTalk()
	{       
		TextAsset table = Resources.Load("DataSheet/CampaignTalk") as TextAsset;
		
		StringReader reader = new StringReader(table.text);
		
		string line;
		int i_cnt = 0;
		while ((line = reader.ReadLine()) != null) 
		{    
			i_cnt++;
			
			if(i_cnt == 1)
				continue;
			
			string tabkey = "\r\t";
			string []datas = line.Split(tabkey.ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			
			CampaignTalk c_data = new CampaignTalk();
			c_data._talk = new Talker[14];
			
			int.TryParse(datas[0],out c_data._index);
			c_data._bgfile = datas[1];
			int.TryParse( datas[2], out c_data._heroview);		
			for(int i = 0 ; i < 14; ++i)
			{
				int ifunc = (i+1)*3;
				int.TryParse( datas[ifunc], out c_data._talk[i]._talker);	
				c_data._talk[i]._talkname = datas[ifunc+1];
				c_data._talk[i]._talkcontent = datas[ifunc+2];
			}
			
			_talk_info.Add(c_data._index,c_data);
		}		
	}	

	public CampaignTalk GetTalk(int index)
	{
		CampaignTalk c_data = new CampaignTalk();
		// TryGetValue always assigns its out argument, so for an unknown index the caller receives
		// the default value of CampaignTalk rather than a loaded entry.
		_talk_info.TryGetValue(index, out c_data);
		
		return c_data;
	}		
	
	
	
	//Campaign Deck Parsing
	public void InitCampaignDeck()
	{
		if( Registry._assetBundleMode )
		{
			StartCoroutine(LoadAssetBundleDeck());
		}
		else
		{
			LoadResourceDeck();
		}
	}
	
	/// <summary>
	/// Same bundle flow for the "CampaignDeck" asset, ending with _load_CDeck_Complete.
	/// </summary>
	IEnumerator LoadAssetBundleDeck()
	{
		string fname = "3.unity3d";
		string originalPath = Application.persistentDataPath + "/PatchBundle/" + fname;
		
		string downloadUrl = string.Empty;
		if (File.Exists (originalPath)) 
		{
			if( Registry._pcorPhone )
			{
				downloadUrl = string.Format("file:///{0}", originalPath);
			}
			else
			{
				downloadUrl = string.Format("file://{0}", originalPath);
			}
		}	
		
		WWW	request = new WWW( downloadUrl );
		
		yield return request;	  
		
		if ( request.error != null ){
			
			Debug.Log("CDeck Data error " + request.error );	   
			
		}
		else if(request != null && request.isDone)
		{	
			TextAsset table = request.assetBundle.Load("CampaignDeck", typeof(TextAsset)) as TextAsset;
			
			StringReader reader = new StringReader(table.text);
			
			string line;
			int i_cnt = 0;
			while ((line = reader.ReadLine()) != null) 
			{    
				i_cnt++;
				
				if(i_cnt == 1)
					continue;
				
				string tabkey = "\r\t";
				string []datas = line.Split(tabkey.ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
				
				CampaignDeck c_data = new CampaignDeck();
				
				// A deck row needs four non-empty cells: index, hit points, shield and a
				// comma-separated card list.
				int.TryParse(datas[0],out c_data._index);
				int.TryParse( datas[1], out c_data._hp);
				int.TryParse( datas[2], out c_data._shield);
				
				// The list is split on commas without dropping empty pieces, so "101,,102" gives
				// three entries.
				System.Collections.ArrayList stempary = new System.Collections.ArrayList(datas[3].Split(new char[]{','}));
				c_data._cards = new System.Collections.ArrayList();
				c_data._cards.Clear();
				
				for(int c = 0; c < stempary.Count; c++)
				{
					int temp = 0;
					// Each entry becomes an int, with 0 for anything unparsable; "101,,102" or
					// "101,x,102" both yield 101, 0, 102 in _cards.
					int.TryParse( stempary[c].ToString(), out temp);
					c_data._cards.Add(temp);
					
				}		
				
				_deck_info.Add(c_data._index,c_data);
			}	
			
			FirstGame._resourcemanager._load_CDeck_Complete = true;
			request.assetBundle.Unload(false);			  
		}
		else
		{
			Debug.Log("CDeck Data Load Fail");
		}
		
	}
	
	/// <summary>
	/// Resources version of LoadAssetBundleDeck, with the same parsing and no completion flag.
	/// </summary>
	public void LoadResourceDeck()
	{       
		TextAsset table = Resources.Load("DataSheet/CampaignDeck") as TextAsset;
		
		StringReader reader = new StringReader(table.text);
		
		string line;
		int i_cnt = 0;
		while ((line = reader.ReadLine()) != null) 
		{    
			i_cnt++;
			
			if(i_cnt == 1)
				continue;
			
			string tabkey = "\r\t";
			string []datas = line.Split(tabkey.ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);
			
			CampaignDeck c_data = new CampaignDeck();
			
			int.TryParse(datas[0],out c_data._index);
			int.TryParse( datas[1], out c_data._hp);
			int.TryParse( datas[2], out c_data._shield);
			
			System.Collections.ArrayList stempary = new System.Collections.ArrayList(datas[3].Split(new char[]{','}));
			c_data._cards = new System.Collections.ArrayList();
			c_data._cards.Clear();
			
			for(int c = 0; c < stempary.Count; c++)
			{
				int temp = 0;
				int.TryParse( stempary[c].ToString(), out temp);
				c_data._cards.Add(temp);
				
			}		
			
			_deck_info.Add(c_data._index,c_data);
		}		
	}
	
	public CampaignDeck GetDeck(int index)
	{
		CampaignDeck c_data = new CampaignDeck();
		// As in GetTalk, an unknown index yields the default value of CampaignDeck.
		_deck_info.TryGetValue(index, out c_data);
		
		return c_data;
	}			
	
}
