/*
 * Loads insert-cut dialogue rows and groups them by cut index into lists kept in file order. It
 * then serves each line's location, image, speaker name and text by cut index and position. In
 * bundle mode loading goes through the 3.unity3d bundle by coroutine; otherwise it reads
 * synchronously from DataSheet/InsertCutDetailTables, skipping the header row. GetMaxOrder gives a
 * cut's line count, and the value getters accept positions up to one less than that count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;
public class InsertCutDetailTable : MonoBehaviour 
{
 	/// <summary>
 	/// Each list holds a cut's rows in the order they appear in the sheet; the lists are not sorted
 	/// by the _order column.
 	/// </summary>
 	private Dictionary<int,List<InsterCutDetail>> _insertcut_info	=	new Dictionary<int,List<InsterCutDetail>>();

	public void InitInsertCutDetailTable()
	{
		if(Registry._assetBundleMode)
		{
			StartCoroutine(LoadAssetBundleInsertDetail());
		}
		else
		{
			LoadResoureceInsertDetail();
		}
	}
	
	IEnumerator LoadAssetBundleInsertDetail()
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
			Debug.Log("Insert Data error " + www.error);
		}
		else if ( www != null && www.isDone  )
		{					
			TextAsset txt = www.assetBundle.Load("InsertCutDetailTables", typeof(TextAsset)) as TextAsset;

			StringReader sr = new StringReader(txt.text);
			int line_no = 0;
			while(true)
			{
				string s = sr.ReadLine();
				if(s==null) break;
				line_no++;
				
				if(line_no==1) continue; //타이틀 건너뜀	
					
				// Each row needs six non-empty cells: cut index, order, character location, image,
				// name and conversation.
				string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
				
				InsterCutDetail ici = new InsterCutDetail();
				
				int.TryParse(words[0],out ici._insertcutindex);
				int.TryParse(words[1],out ici._order);
				int.TryParse(words[2],out ici._characterlocation);
				ici._characterimg = words[3];
				ici._charactername = words[4];
				ici._conversation = words[5];
				
				List<InsterCutDetail> incl;
				// Rows for one cut need not be adjacent; a later row with the same cut index is
				// appended to the existing list.
				if(_insertcut_info.ContainsKey(ici._insertcutindex))
				{
					_insertcut_info[ici._insertcutindex].Add(ici);
				}
				else
				{
					incl = new List<InsterCutDetail>();
					incl.Add(ici);
					_insertcut_info.Add(ici._insertcutindex, incl);
				}
			}
			FirstGame._resourcemanager._load_InsertDetail_Complete = true;
			www.assetBundle.Unload(false);
		}
		else
		{
			Debug.Log("Insert Data Load Fail");
		}
	}
	
	
	public void LoadResoureceInsertDetail()
	{
		TextAsset excelData = Resources.Load("DataSheet/InsertCutDetailTables") as TextAsset;
				
		StringReader sr = new StringReader(excelData.text);
		int line_no = 0;
		while(true)
		{
			string s = sr.ReadLine();
			if(s==null) break;
			line_no++;
			
			if(line_no==1) continue; //타이틀 건너뜀
						
			string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
			
			InsterCutDetail ici = new InsterCutDetail();
			
			int.TryParse(words[0],out ici._insertcutindex);
			int.TryParse(words[1],out ici._order);
			int.TryParse(words[2],out ici._characterlocation);
			ici._characterimg = words[3];
			ici._charactername = words[4];
			ici._conversation = words[5];
			
			List<InsterCutDetail> incl;
			if(_insertcut_info.ContainsKey(ici._insertcutindex))
			{
				_insertcut_info[ici._insertcutindex].Add(ici);
			}
			else
			{
				incl = new List<InsterCutDetail>();
				incl.Add(ici);
				_insertcut_info.Add(ici._insertcutindex,incl);
			}
		}	
	}

	/// <summary>
	/// Returns the row count for a cut, or 0 for an unknown cut. For example, three rows with cut
	/// index 4 give 3, so positions 0 to 2 are valid.
	/// </summary>
	public int GetMaxOrder(int index)
	{
		int order = 0;
		List<InsterCutDetail> incl = null;
		if(!_insertcut_info.TryGetValue(index,out incl))
		{
			return order;
		}
		
		order = incl.Count;
		
		return order;
	}

	/// <summary>
	/// Only CHARACTER_LOCATION yields a value. Any other column, an unknown cut, or an order at or
	/// past the count returns 0.
	/// </summary>
	public int GetIntValue(int index, INSERT_CUT_DETAIL_COLUMN_INDEX eColumnIndex, int order)
	{
		int val = 0;
		List<InsterCutDetail> incl = null;
		if(!_insertcut_info.TryGetValue(index,out incl))
		{
			return val;
		}
		
		// order is a list position, so it selects the nth row read from the sheet for that cut.
		if(incl.Count <= order)
		{
			return val;
		}

		if(eColumnIndex == INSERT_CUT_DETAIL_COLUMN_INDEX.CHARACTER_LOCATION)
		{
			val = incl[order]._characterlocation;
		}
		
		return val;
	}
	
	public string GetStrValue(int index, INSERT_CUT_DETAIL_COLUMN_INDEX eColumnIndex, int order)
	{
		string str = string.Empty;
		List<InsterCutDetail> incl = null;
		if(!_insertcut_info.TryGetValue(index,out incl))
		{
			return str;
		}
		
		if(incl.Count <= order)
		{
			return str;
		}
		
		// Columns other than these three leave str empty.
		switch(eColumnIndex)
		{
		case INSERT_CUT_DETAIL_COLUMN_INDEX.CHARACTER_IMG:			str = incl[order]._characterimg;			break;
		
		case INSERT_CUT_DETAIL_COLUMN_INDEX.CHARACTER_NAME:			str = incl[order]._charactername;			break;

		case INSERT_CUT_DETAIL_COLUMN_INDEX.CONVERSATION:			str = incl[order]._conversation;			break;		
		}
		
		// A cell holding the literal word Null comes back as an empty string. Such a placeholder
		// keeps the column count, which a blank cell would not, because the split drops empty
		// entries.
		if(str == "Null")
		{
			str = string.Empty;
		}
		
		return str;
	}
}
