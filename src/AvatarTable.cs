/*
 * Loads two tab-separated data sheets, one of avatar rows and one of hero experience rows, into
 * dictionaries keyed by their first column. It then answers per-avatar and per-level lookups from
 * those dictionaries. Each Init method picks a source from Registry._assetBundleMode: either a
 * coroutine that reads a text asset from the downloaded bundle file, or a synchronous Resources
 * load. Both sources parse rows the same way. The lookups work only after the matching Init has
 * filled its dictionary; in bundle mode that happens on a later frame and is signalled by flags on
 * FirstGame._resourcemanager. Lookups return defaults instead of throwing when a key is missing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AvatarTable : MonoBehaviour
{
	/// <summary>
	/// Avatar rows keyed by the first sheet column; filled by LoadAssetBundle or LoadResource and
	/// read by every avatar getter below.
	/// </summary>
	public Dictionary<int,AvatarItem> _avatar_info = new Dictionary<int, AvatarItem>();

	/// <summary>
	/// Fills _avatar_info from the bundle or from Resources; in bundle mode it returns before any
	/// rows have been added.
	/// </summary>
	public void InitAvartarTable()
	{
		if (Registry._assetBundleMode == true)
		{
			StartCoroutine(LoadAssetBundle());
		}
		else
		{
			LoadResource();
		}


	}

	private IEnumerator LoadAssetBundle()
	{
		string filename = "3.unity3d";
		// The bundle is read from the PatchBundle subfolder of the persistent data folder and
		// turned into a file URL for WWW below.
		string localFilePath = Application.persistentDataPath + "/PatchBundle/" + filename;
		string localpath = string.Empty;

		if (File.Exists(localFilePath))
		{
			if (Registry._pcorPhone)
			{
				localpath = string.Format("file:///{0}", localFilePath);
			}
			else
			{
				localpath = string.Format("file://{0}", localFilePath);
			}
		}


		WWW download = new WWW(localpath);
		// Suspends the coroutine until the WWW request finishes, so the parsing below runs on a
		// later frame.
		yield return download;


		if (download.error != null)
		{
			Debug.Log("Hero Data error " + download.error);
		}
		else
		{
			if (download != null && download.isDone)
			{
				// Reads the AvataTables text asset out of the bundle; its text holds one
				// tab-separated row per line.
				TextAsset asset = download.assetBundle.Load("AvataTables", typeof(TextAsset)) as TextAsset;

				System.IO.StringReader reader = new System.IO.StringReader(asset.text);
				int cnt = 0;

				while (true)
				{
					string txt = reader.ReadLine();
					if (txt == null)
					{
						break;
					}

					cnt ++;
					// The first line is a header row and is skipped.
					if(cnt == 1)
						continue;

					string delimiters = "\r\t";
					// Splitting on \r as well keeps a trailing carriage return out of the last
					// cell. Empty entries are removed, so a row with a blank cell or with fewer
					// than 32 cells throws IndexOutOfRangeException by str[31] and ends the
					// coroutine.
					string[] str = txt.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);

					AvatarItem info = new AvatarItem();
			
					// TryParse leaves a numeric field at 0 when its cell is not a whole number, so
					// a bad numeric cell loads as 0 without any error.
					int.TryParse(str[0],out info._index);
					info._name_en = str[1];
					info._name_kr = str[2];
					info._herofile = str[3];
					info._open_value = str[4];
					int.TryParse(str[5],out info._stone_price);
					int.TryParse(str[6],out info._gem_price);
					info._buy_term = str[7];
					int.TryParse(str[8],out info._condition1);
					int.TryParse(str[9],out info._condition2);
					info.tribe = str[10];
					int.TryParse(str[11],out info._hp);
					int.TryParse(str[12],out info._shield);
					info._info_desc = str[13];
					info._story_desc = str[14];
						info._skill_desc = str[15];
					int.TryParse(str[16],out info._use_lv1);
					int.TryParse(str[17],out info._use_lv3);
					int.TryParse(str[18],out info._use_lv5);
					int.TryParse(str[19],out info._use_lv7);
					int.TryParse(str[20],out info._use_lv9_1);
					int.TryParse(str[21],out info._use_lv9_2 );
					info._terms_desc = str[22];
					info._talk_description = str[23];

						int.TryParse(str[24],out info._result_lv2);
						int.TryParse(str[25],out info._result_lv3);
						int.TryParse(str[26],out info._result_lv4);
						int.TryParse(str[27],out info._result_lv5);
						int.TryParse(str[28],out info._result_lv6);
						int.TryParse(str[29],out info._result_lv7);
						int.TryParse(str[30],out info._result_lv8);
						int.TryParse(str[31],out info._result_lv9);

					// A repeated index throws ArgumentException from Add.
					this._avatar_info.Add(info._index,info);
				}
					// Only this bundle path sets the completion flag; it is set after every row is
					// parsed, and an exception above leaves it unset.
					FirstGame._resourcemanager._load_Avatar_Complete = true;
				// Unload(false) releases the bundle but keeps the text asset already loaded from
				// it.
				download.assetBundle.Unload(false);
			}
			else
				Debug.Log("Hero Data Load Fail");
		}
	}

	/// <summary>
	/// Synchronous counterpart of LoadAssetBundle: loads DataSheet/AvataTables from Resources and
	/// applies the same header skip, splitting and column mapping, but sets no completion flag.
	/// </summary>
	public void LoadResource()
	{

		TextAsset txtlistasset = Resources.Load("DataSheet/AvataTables") as TextAsset;
		System.IO.StringReader reader = new System.IO.StringReader(txtlistasset.text);
		int cnt = 0;
				
		while (true)
		{
			string txt = reader.ReadLine();
			if (txt == null)
			{
				break;
			}
				
			cnt ++;
			if(cnt == 1)
				continue;
				
			string delimiters = "\r\t";
			string[] str = txt.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
					
			AvatarItem info = new AvatarItem();
			
			int.TryParse(str[0],out info._index);
			info._name_en = str[1];
			info._name_kr = str[2];
			info._herofile = str[3];
			info._open_value = str[4];
			int.TryParse(str[5],out info._stone_price);
			int.TryParse(str[6],out info._gem_price);
			info._buy_term = str[7];
			int.TryParse(str[8],out info._condition1);
			int.TryParse(str[9],out info._condition2);
			info.tribe = str[10];
			int.TryParse(str[11],out info._hp);
			int.TryParse(str[12],out info._shield);
			info._info_desc = str[13];
			info._story_desc = str[14];
			info._skill_desc = str[15];
			int.TryParse(str[16],out info._use_lv1);
			int.TryParse(str[17],out info._use_lv3);
			int.TryParse(str[18],out info._use_lv5);
			int.TryParse(str[19],out info._use_lv7);
			int.TryParse(str[20],out info._use_lv9_1);
			int.TryParse(str[21],out info._use_lv9_2 );
			info._terms_desc = str[22];
			info._talk_description = str[23];

				int.TryParse(str[24],out info._result_lv2);
				int.TryParse(str[25],out info._result_lv3);
				int.TryParse(str[26],out info._result_lv4);
				int.TryParse(str[27],out info._result_lv5);
				int.TryParse(str[28],out info._result_lv6);
				int.TryParse(str[29],out info._result_lv7);
				int.TryParse(str[30],out info._result_lv8);
				int.TryParse(str[31],out info._result_lv9);

			this._avatar_info.Add(info._index,info);
		}

	}


	/// <summary>
	/// Like the other single-field getters here, returns a default (empty string or 0) when the
	/// index is not in _avatar_info, so callers cannot tell a missing avatar from an empty or zero
	/// cell.
	/// </summary>
	public string GetFileName(int index)
	{
		string strname = string.Empty;

		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{

			strname = item._herofile;

		}

		return strname;
	}

	public string GetName(int index)
	{
		string strname = string.Empty;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			strname = item._name_en;

		}
		
		return strname;
	}

	public int GetStonePrice(int index)
	{
		int nPrice = 0;

		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			nPrice = item._stone_price;
		}
		return nPrice;
	}

	public int GetGemPrice(int index)
	{
		int nPrice = 0;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			nPrice = item._gem_price;
		}
		return nPrice;
	}

	public int GetHP(int index)
	{
		int nHP = 0;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			nHP = item._hp;
		}
		return nHP;
	}

	public int GetShield(int index)
	{
		int nShield = 0;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			nShield = item._shield;
		}
		return nShield;
	}

	public string GetSKillDesc(int index)
	{
		string strname = string.Empty;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			strname = item._skill_desc;
		}
		
		return strname;
	}

	public string GetStoryDesc(int index)
	{
		string strname = string.Empty;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			strname = item._story_desc;
		}
		
		return strname;
	}


	public string GetInfoDesc(int index)
	{
		string strname = string.Empty;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			strname = item._info_desc;
		}
		
		return strname;
	}

	public string GetTermsDesc(int index)
	{
		string strname = string.Empty;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			strname = item._terms_desc;
		}
		
		return strname;
	}

	public string GetTribe(int index)
	{
		string strTribe = string.Empty;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			strTribe = item.tribe;
		}
		
		return strTribe;
	}

	public string    GetOpenValue(int index)
	{
		string strvalue = string.Empty;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			strvalue = item._open_value;
		}
		
		return strvalue;
	}

	public string GetBuyTerm(int index)
	{
		string strterm = string.Empty;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			strterm = item._buy_term;
		}
		
		return strterm;
	}

	public int GetCondition1(int index)
	{
		int nCondition = 0;

		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			nCondition = item._condition1;
		}

		return nCondition;
	}

	/// <summary>
	/// Returns the _result_lv field for lv 2 through 9; lv 1, lv 10 or any other value gives 0, as
	/// does an unknown index.
	/// </summary>
	public int  GetLevelByGem(int index, int lv)
	{
		int gem = 0;
		
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			
			if(lv == 2)
				gem = item._result_lv2;
			else if(lv == 3)
				gem = item._result_lv3;
			else if(lv == 4)
				gem = item._result_lv4;
			else if(lv == 5)
				gem = item._result_lv5;
			else if(lv == 6)
				gem = item._result_lv6;
			else if(lv == 7)
				gem = item._result_lv7;
			else if(lv == 8)
				gem = item._result_lv8;
			else if(lv == 9)
				gem = item._result_lv9;
		}
		
		return gem;
	}

	/// <summary>
	/// Maps a level band to a card index column: lv 0 to 2 uses _use_lv1, 3 to 4 _use_lv3, 5 to 6
	/// _use_lv5, 7 to 8 _use_lv7, and 9 and above _use_lv9_1. For example lv 4 gives _use_lv3. A
	/// negative lv or an unknown index returns 5000.
	/// </summary>
	public int GetLevelByCardIndex(int index, int lv)
	{
		int cardindex = 5000;
		AvatarItem item;
		if(this._avatar_info.TryGetValue(index,out item))
		{
			if(lv >= 0 && lv < 3)
				cardindex = item._use_lv1;
			else if(lv >= 3 && lv < 5)
				cardindex = item._use_lv3;
			else if(lv >= 5 && lv < 7)
				cardindex = item._use_lv5;
			else if(lv >= 7 && lv < 9)
				cardindex = item._use_lv7;
			else if(lv >= 9)
				cardindex = item._use_lv9_1;
		}
		return cardindex;
	}

	/// <summary>
	/// Returns a new two-element array of _use_lv9_1 and _use_lv9_2; for an unknown index both
	/// entries stay 0.
	/// </summary>
	public int[] GetLevel9_Hero(int avatarindex)
	{
		int[] lv9hero = new int[2];
		AvatarItem item;
		if(this._avatar_info.TryGetValue(avatarindex,out item))
		{
			lv9hero[0] = item._use_lv9_1;
			lv9hero[1] = item._use_lv9_2;
		}
		return lv9hero;
	}
	//////////////////////AvatarExp Table//////////////////////


	public Dictionary<int,AvatarExp> _exp_info = new Dictionary<int, AvatarExp>();

	/// <summary>
	/// Same source choice as InitAvartarTable, applied to the HeroExp sheet.
	/// </summary>
	public void InitAvartarExpTable()
	{
		if ( Registry._assetBundleMode == true )
		{
			StartCoroutine(LoadAssetBundleExp());
		}
		else
		{
			LoadResourceExp();
		}

	}
	private IEnumerator LoadAssetBundleExp()
	{
		string filename = "3.unity3d";
		string localFilePath = Application.persistentDataPath + "/PatchBundle/" + filename;
		string localpath = string.Empty;
		
		if (File.Exists(localFilePath))
		{
			if (Registry._pcorPhone)
			{
				localpath = string.Format("file:///{0}", localFilePath);
			}
			else
			{
				localpath = string.Format("file://{0}", localFilePath);
			}
		}

		WWW download = new WWW(localpath);
		yield return download;
		
		if (download.error != null)
		{
			Debug.Log("HeroExp Data error " + download.error);
		}
		else
		{
			if (download != null && download.isDone)
			{
				// Reads HeroExp from the same bundle file; each data row holds level, exp1 and
				// exp2 and is keyed by level.
				TextAsset asset = download.assetBundle.Load("HeroExp", typeof(TextAsset)) as TextAsset;
				
				System.IO.StringReader reader = new System.IO.StringReader(asset.text);
				int cnt = 0;
				
				while (true)
				{
					string txt = reader.ReadLine();
					if (txt == null)
					{
						break;
					}
					
					cnt ++;
					if(cnt == 1)
						continue;
					
					string delimiters = "\r\t";
					string[] str = txt.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
					
					AvatarExp info = new AvatarExp();

					int.TryParse(str[0],out info.level);
					int.TryParse(str[1],out info.exp1);
					int.TryParse(str[2],out info.exp2);

					this._exp_info.Add(info.level,info);
				}


					// Set only here, after all experience rows are parsed.
					FirstGame._resourcemanager._load_AvatarExp_Complete = true;

				


				download.assetBundle.Unload(false);
			}
			else
				Debug.Log("HeroExp Data Load Fail");
		}

   }

	/// <summary>
	/// Resources version of LoadAssetBundleExp. A row with fewer than three non-empty cells throws,
	/// and a repeated level throws from Add.
	/// </summary>
	public void LoadResourceExp()
	{
		TextAsset txtlistasset = Resources.Load("DataSheet/HeroExp") as TextAsset;
		System.IO.StringReader reader = new System.IO.StringReader(txtlistasset.text);
		int cnt = 0;
		
		while (true)
		{
			string txt = reader.ReadLine();
			if (txt == null)
			{
				break;
			}
			
			cnt ++;
			if(cnt == 1)
				continue;
			
			string delimiters = "\r\t";
			string[] str = txt.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			
			AvatarExp info = new AvatarExp();
			
			int.TryParse(str[0],out info.level);
			int.TryParse(str[1],out info.exp1);
			int.TryParse(str[2],out info.exp2);
			
			this._exp_info.Add(info.level,info);
		}
		
	}

	/// <summary>
	/// Returns exp1 from the given level's row, or 0 if that level is absent.
	/// </summary>
	public int GetNeedExp(int level)
	{
		int exp = 0;

		AvatarExp item;
		if(this._exp_info.TryGetValue(level,out item))
		{
			exp = item.exp1;
		}

		return exp;
	}

	/// <summary>
	/// Reads exp2 from the next level's row, capped at 9: level 3 reads row 4, and level 8 or 12
	/// both read row 9. Returns 0 if that row is absent.
	/// </summary>
	public int GetMaxExp(int level)
	{
		int exp = 0;
		int curlev = level + 1;
		if(curlev >= 9)
			curlev = 9;

		AvatarExp item;
		if(this._exp_info.TryGetValue(curlev,out item))
		{
			exp = item.exp2;
		}
		
		return exp;
	}

	/// <summary>
	/// Returns the level of the last entry, in dictionary enumeration order, whose exp2 is at most
	/// curexp, or 1 if none match or the table is empty. With exp2 of 0, 100 and 300 for levels 1
	/// to 3 enumerated in that order, curexp 150 matches levels 1 and 2 and returns 2.
	/// </summary>
	public int CompairExpHero(int curexp)
	{
		int level = 1;

		foreach(KeyValuePair<int ,AvatarExp> items in _exp_info)
		{
			if(curexp >= items.Value.exp2)
				level = items.Value.level;

		}

		return level;
	}
}
