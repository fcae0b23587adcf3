/*
 * Loads the effect sheet into a dictionary keyed by effect index and answers lookups for fire and
 * loop effect names and for whether an effect loops. In bundle mode InitEffectList reads from the
 * 3.unity3d bundle through a coroutine; otherwise it reads synchronously from
 * DataSheet/EffectTable. Both paths skip the header and split rows on tab and carriage return.
 * Once every row is stored, the bundle path sets _load_Effect_Complete on
 * FirstGame._resourcemanager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;

public class EffectTable : MonoBehaviour 
{
	public Dictionary<int,EffectData>	_effect_info	=	new Dictionary<int,EffectData>();

	public void InitEffectList()
	{
		if(Registry._assetBundleMode)
		{
			StartCoroutine(LoadAssetBundleEffect());
		}
		else
		{
			LoadResourceEffect();
		}
	}
	
	IEnumerator LoadAssetBundleEffect()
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
			Debug.Log("Text Data error " + www.error);
		}
		else if ( www != null && www.isDone  )
		{		
			TextAsset txt = www.assetBundle.Load("EffectTable", typeof(TextAsset)) as TextAsset;
	
			StringReader sr = new StringReader(txt.text);
			int line_no = 0;
			while(true)
			{
				string s = sr.ReadLine();
				if(s==null) break;
				line_no++;
				
				if(line_no==1) continue; //타이틀 건너뜀	
					
				// Each row needs five non-empty cells: index, play type, missile, fire name and
				// loop name. The split drops blank cells, so a blank one shifts later columns or
				// throws on a short row.
				string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
				
				EffectData ei = new EffectData();
				int.TryParse(words[0],out ei._ef_index);
				int.TryParse(words[1],out ei._ef_playtype);
				int.TryParse(words[2],out ei._ef_missile);
				ei._ef_fire = words[3];
				ei._ef_loof = words[4];
		
				// A repeated effect index makes Add throw, ending the parse part way.
				_effect_info.Add(ei._ef_index,ei);
			}
			FirstGame._resourcemanager._load_Effect_Complete = true;
			www.assetBundle.Unload(false);
		}
		else
		{
			Debug.Log("Text Data Load Fail");
		}
	}

	public void LoadResourceEffect()
	{
		TextAsset excelData = Resources.Load("DataSheet/EffectTable") as TextAsset;
				
		StringReader sr = new StringReader(excelData.text);
		int line_no = 0;
		while(true)
		{
			string s = sr.ReadLine();
			if(s==null) break;
			line_no++;
			
			if(line_no==1) continue; //타이틀 건너뜀
						
			string[] words = s.Split("\r\t".ToCharArray(),System.StringSplitOptions.RemoveEmptyEntries);	
			
			EffectData ei = new EffectData();
			int.TryParse(words[0],out ei._ef_index);
			int.TryParse(words[1],out ei._ef_playtype);
			int.TryParse(words[2],out ei._ef_missile);
			ei._ef_fire = words[3];
			ei._ef_loof = words[4];
	
			_effect_info.Add(ei._ef_index,ei);
		}	
	}
	
	/// <summary>
	/// On a miss TryGetValue leaves ei at the default for EffectData, and that default is returned.
	/// </summary>
	public EffectData GetEffectData(int index)
	{
		EffectData ei;
		_effect_info.TryGetValue(index,out ei);
		return ei;
	}

	/// <summary>
	/// True only for play type 1; any other type, or an unknown index, gives false.
	/// </summary>
	public bool IsEffectPlayLoop(int index)
	{
		bool _playloop = false;
		EffectData ed;
		if(_effect_info.TryGetValue(index,out ed))
		{
			if(ed._ef_playtype == 1)
			{
				_playloop = true;
			}
			else
			{
				_playloop = false;
			}
		}
		return _playloop;
	}
	
	/// <summary>
	/// Returns the fire column, or an empty string for an unknown index.
	/// </summary>
	public string GetEffectFireName(int index)
	{
		string _effect_name = string.Empty;
		EffectData ed;
		if(_effect_info.TryGetValue(index, out ed))
		{
			_effect_name = ed._ef_fire;
		}
		
		return _effect_name;
	}

	public string GetEffectLoopName(int index)
	{
		string _effect_name = string.Empty;
		EffectData ed;
		if(_effect_info.TryGetValue(index, out ed))
		{
			_effect_name = ed._ef_loof;
		}
		
		return _effect_name;
	}

}
