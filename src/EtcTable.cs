/*
 * Loads the result-value sheet into a dictionary keyed by its first column, a battle string, and
 * exposes the base value for a battle. In bundle mode InitResult reads the sheet from the
 * 3.unity3d bundle through a coroutine; otherwise it reads synchronously from
 * DataSheet/ResultValue. Both paths skip the header line. Only gm_base has a getter here; the
 * other parsed values stay reachable through the public _result_info.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;

public class EtcTable : MonoBehaviour 
{
	/// <summary>
	/// Keys are compared as exact, case-sensitive strings, and a repeated battle key makes Add
	/// throw.
	/// </summary>
	public Dictionary<string, ResultValue> _result_info = new Dictionary<string,ResultValue>();
	
	public void InitResult()
	{
		if(Registry._assetBundleMode)
		{
			StartCoroutine(LoadAssetBundleGM());
		}
		else
		{
			LoadResourceGM();
		}
	}
	
	IEnumerator LoadAssetBundleGM()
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
			Debug.Log("Etc Data error " + www.error);
		}
		else if ( www != null && www.isDone  )
		{		
			TextAsset txt = www.assetBundle.Load("ResultValue", typeof(TextAsset)) as TextAsset;
	
			StringReader sr = new StringReader(txt.text);
			int line_no = 0;
			while(true)
			{
				string s = sr.ReadLine();
				if(s==null) break;
				line_no++;
				
				if(line_no==1) continue; //타이틀 건너뜀	
					
				// Rows need eleven non-empty cells: the battle key, then six gm values and four
				// exp values. Each value becomes 0 when its cell is not an integer.
				string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
				
				ResultValue rv = new ResultValue();
				rv.battle = words[0];
				int.TryParse(words[1],out rv.gm_base);
				int.TryParse(words[2],out rv.gm_bouns1);
				int.TryParse(words[3],out rv.gm_bouns2);
				int.TryParse(words[4],out rv.gm_win);
				int.TryParse(words[5],out rv.gm_draw);
				int.TryParse(words[6],out rv.gm_lose);
				int.TryParse(words[7],out rv.exp_base);
				int.TryParse(words[8],out rv.exp_win);
				int.TryParse(words[9],out rv.exp_draw);
				int.TryParse(words[10],out rv.exp_lose);
				
				_result_info.Add(rv.battle,rv);
			}
			
			// Set only after all rows are stored.
			FirstGame._resourcemanager._load_EtcValue_Complete = true;
			www.assetBundle.Unload(false);
		}
		else
		{
			Debug.Log("ETc Data Load Fail");
		}
	}

	public void LoadResourceGM()
	{
		TextAsset excelData = Resources.Load("DataSheet/ResultValue") as TextAsset;
				
		StringReader sr = new StringReader(excelData.text);
		int line_no = 0;
		while(true)
		{
			string s = sr.ReadLine();
			if(s==null) break;
			line_no++;
			
			if(line_no==1) continue; //타이틀 건너뜀
						
			string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
			
			ResultValue rv = new ResultValue();
			rv.battle = words[0];
			int.TryParse(words[1],out rv.gm_base);
			int.TryParse(words[2],out rv.gm_bouns1);
			int.TryParse(words[3],out rv.gm_bouns2);
			int.TryParse(words[4],out rv.gm_win);
			int.TryParse(words[5],out rv.gm_draw);
			int.TryParse(words[6],out rv.gm_lose);
			int.TryParse(words[7],out rv.exp_base);
			int.TryParse(words[8],out rv.exp_win);
			int.TryParse(words[9],out rv.exp_draw);
			int.TryParse(words[10],out rv.exp_lose);
			
			_result_info.Add(rv.battle,rv);
		}	
	}
	
	/// <summary>
	/// Returns 0 when the battle key is absent, the same result as a row whose base is 0.
	/// </summary>
	public int GetGM_Base(string battle)
	{
		int gm = 0;
		ResultValue rv;
		if(_result_info.TryGetValue(battle,out rv))
		{
			gm = rv.gm_base;
		}
		return gm;
	}
}
