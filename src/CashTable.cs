/*
 * Loads two tab-separated data sheets into memory and answers lookups on them. Cash rows are keyed
 * by their index column, and enchant rows are kept in file order. Each Init method picks its
 * source from Registry._assetBundleMode: either a coroutine that reads a text asset from 3.unity3d
 * under persistentDataPath/PatchBundle, or a synchronous Resources.Load from DataSheet. Both paths
 * skip the header line and split rows the same way. In bundle mode the table fills a frame or more
 * later, and a completion flag on FirstGame._resourcemanager marks when that has happened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;

public class CashTable : MonoBehaviour 
{
	/// <summary>
	/// Keyed by the first column, so every cash row needs a distinct index; Dictionary.Add throws
	/// on a repeated one, which stops the parse part way.
	/// </summary>
	public Dictionary<int,CashItem>	_cash_info	=	new Dictionary<int,CashItem>();
	/// <summary>
	/// A list, so repeated grade and special pairs are kept; GetEnchantItem returns the first of
	/// them in file order.
	/// </summary>
	public List<EnchantItem>		_enchant_info = new List<EnchantItem>();
	
	/// <summary>
	/// In bundle mode this returns at once, and the coroutine fills the table later.
	/// </summary>
	public void InitCashTable()
	{
		if(Registry._assetBundleMode)
		{
			StartCoroutine(LoadAssetBundleCash());
		}
		else
		{
			LoadResourceCash();
		}
	}
	
	IEnumerator LoadAssetBundleCash()
	{

		string basic_url = "3.unity3d";
		string url = Application.persistentDataPath + "/PatchBundle/" + basic_url;
		string path = string.Empty;
		if(File.Exists(url))
		{
			if(Registry._pcorPhone)
			{
				path = string.Format("file:///{0}",url);
			}
			else
			{
				path = string.Format("file://{0}",url);
			}
		}
		WWW www = new WWW(path);
		yield return www;

		if ( www.error != null )
		{
			Debug.Log("Card Data error " + www.error);
		}
		else if ( www != null && www.isDone  )
		{	
			TextAsset txt = www.assetBundle.Load("CashTables", typeof(TextAsset)) as TextAsset;
	
			StringReader sr = new StringReader(txt.text);
			int line_no = 0;
			while(true)
			{
				string s = sr.ReadLine();
				if(s==null) break;
				line_no++;
				
				if(line_no==1) continue; //타이틀 건너뜀	
					
				// Splitting on both tab and carriage return removes a trailing \r from CRLF line
				// ends. RemoveEmptyEntries also drops blank cells, so a blank cell shifts later
				// values left, and a short row throws IndexOutOfRangeException. Example:
				// "5\tGem\tico\t300\t2.99\t3300" gives index 5, get_cash 300, price_dollar "2.99"
				// and price_won 3300.
				string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
				
				CashItem ci = new CashItem();
				// TryParse leaves the field at 0 when the cell is not an integer.
				int.TryParse(words[0],out ci._index);
				ci._name = words[1];
				ci._icon = words[2];
				int.TryParse(words[3],out ci._get_cash);
				ci._price_dollar = words[4];
				int.TryParse(words[5],out ci._price_won);
	
				_cash_info.Add(ci._index,ci);
			}
			
			// Set only after every row is stored, so code waiting on it sees the full table.
			FirstGame._resourcemanager._load_Cash_Complete = true;
			// Unload(false) releases the bundle but keeps the loaded TextAsset, whose text has
			// already been parsed.
			www.assetBundle.Unload(false);
		}
		else
		{
			Debug.Log("Card Data Load Fail");
		}
	}

	/// <summary>
	/// Same parse done synchronously from DataSheet/CashTables; it does not touch the completion
	/// flag.
	/// </summary>
	public void LoadResourceCash()
	{
		TextAsset excelData = Resources.Load("DataSheet/CashTables") as TextAsset;
				
		StringReader sr = new StringReader(excelData.text);
		int line_no = 0;
		while(true)
		{
			string s = sr.ReadLine();
			if(s==null) break;
			line_no++;
			
			if(line_no==1) continue; //타이틀 건너뜀
						
			string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
			
			CashItem ci = new CashItem();
			int.TryParse(words[0],out ci._index);
			ci._name = words[1];
			ci._icon = words[2];
			int.TryParse(words[3],out ci._get_cash);
			ci._price_dollar = words[4];
			int.TryParse(words[5],out ci._price_won);
			
			_cash_info.Add(ci._index,ci);
		}	
	}
	
	/// <summary>
	/// This and the getters below look up by index and return an empty string or 0 when the index
	/// is absent.
	/// </summary>
	public string GetIcon(int index)
	{
		string _name = string.Empty;
		CashItem ct;
		if(_cash_info.TryGetValue(index,out ct))
		{
			_name = ct._icon;
		}
		return _name;
	}
	
	public int GetCash(int index)
	{
		int val = 0;
		CashItem ct;
		if(_cash_info.TryGetValue(index,out ct))
		{
			val = ct._get_cash;
		}
		return val;
	}
	public string GetPriceDollar(int index)
	{
		string val = string.Empty;
		CashItem ct;
		if(_cash_info.TryGetValue(index,out ct))
		{
			val = ct._price_dollar;
		}
		return val;
	}
	public int GetPriceWon(int index)
	{
		int val = 0;
		CashItem ct;
		if(_cash_info.TryGetValue(index,out ct))
		{
			val = ct._price_won;
		}
		return val;
	}
	
	public string GetGemName(int index)
	{
		string val = string.Empty;
		CashItem ct;
		if(_cash_info.TryGetValue(index,out ct))
		{
			val = ct._name;
		}
		return val;
	}
	
	//강화
	public void InitEnchantTable()
	{
		if(Registry._assetBundleMode)
		{
			StartCoroutine(LoadAssetBundleEnchant());
		}
		else
		{
			LoadResourceEnchant();
		}
	}
	
	IEnumerator LoadAssetBundleEnchant()
	{

		string basic_url = "3.unity3d";
		string url = Application.persistentDataPath + "/PatchBundle/" + basic_url;
		string path = string.Empty;
		if(File.Exists(url))
		{
			if(Registry._pcorPhone)
			{
				path = string.Format("file:///{0}",url);
			}
			else
			{
				path = string.Format("file://{0}",url);
			}
		}
		WWW www = new WWW(path);
		yield return www;

		if ( www.error != null )
		{
			Debug.Log("Card Data error " + www.error);
		}
		else if ( www != null && www.isDone  )
		{	
			TextAsset txt = www.assetBundle.Load("Enchant", typeof(TextAsset)) as TextAsset;
	
			StringReader sr = new StringReader(txt.text);
			int line_no = 0;
			while(true)
			{
				string s = sr.ReadLine();
				if(s==null) break;
				line_no++;
				
				if(line_no==1) continue; //타이틀 건너뜀	
					
				string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
				
				EnchantItem ci = new EnchantItem();
				int.TryParse(words[0],out ci.special);
				int.TryParse(words[1],out ci.grade);
				int.TryParse(words[2],out ci.cost);
				ci.text = words[3];
				
				_enchant_info.Add(ci);
			}
			
			FirstGame._resourcemanager._load_Enchant_Complete = true;
			www.assetBundle.Unload(false);
		}
		else
		{
			Debug.Log("Card Data Load Fail");
		}
	}

	public void LoadResourceEnchant()
	{
		TextAsset excelData = Resources.Load("DataSheet/Enchant") as TextAsset;
				
		StringReader sr = new StringReader(excelData.text);
		int line_no = 0;
		while(true)
		{
			string s = sr.ReadLine();
			if(s==null) break;
			line_no++;
			
			if(line_no==1) continue; //타이틀 건너뜀
						
			string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
			
			EnchantItem ci = new EnchantItem();
			int.TryParse(words[0],out ci.special);
			int.TryParse(words[1],out ci.grade);
			int.TryParse(words[2],out ci.cost);
			ci.text = words[3];
			
			_enchant_info.Add(ci);
		}	
	}
	
	/// <summary>
	/// Linear scan matching grade, then special. On a miss it returns a new EnchantItem with
	/// default fields instead of null, so a miss looks like a row of defaults.
	/// </summary>
	public EnchantItem GetEnchantItem(int grade, int special)
	{
		for(int i = 0; i < _enchant_info.Count; ++i)
		{
			if(_enchant_info[i].grade == grade)
			{
				if(_enchant_info[i].special == special)
				{
					return _enchant_info[i];
				}
			}
		}
		
		EnchantItem tEnchantItem = new EnchantItem();
		return tEnchantItem;
	}

}
