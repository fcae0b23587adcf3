/*
 * Holds each card's row data in CardData and loads the "CardTables" sheet into a dictionary keyed
 * by card id, then serves per-field lookups. Loading follows the same two sources as the other
 * tables: a coroutine over the "3.unity3d" patch bundle that sets _load_Card_Complete when done,
 * or a synchronous Resources.Load. Each data row must supply 25 non-empty tab-separated cells,
 * with column 14 holding comma-separated ability ids. Type and grade strings are kept as text and
 * converted to enum ints only when GetType or GetGrade is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One parsed card row; fields are assigned by column position 0 to 24 in both loaders.
/// </summary>
public class CardData {
	public int _id;
	public string _en_name;
	public string _kr_name; 
	
	public string _specialcard; 
	public string _grade;
	public string _type;
	
	public string _tribe;
	
	public int _att;	
	public int _def;
	public int _cost;
	
	public int _decklimit;
	public int _sellprice;
	
	public string _descript;
	public string _texname;
	
	/// <summary>
	/// Boxed ints parsed from column 14, one per comma-separated entry.
	/// </summary>
	public ArrayList _ability; 
	
	public int _active;	
	public int _attack_fx;
	
	public string _desc_info;
	public string _desc_skill;
	public string _desc_story;
	public string _desc_skillname;
	
	public string _abilname1;
	public string _abilname2;
	public string _abilname3;
	
	/// <summary>
	/// True when column 24 parses to a nonzero integer.
	/// </summary>
	public bool _cardguide;
}

public class CardTable : MonoBehaviour {
	/// <summary>
	/// Card id to row. Add throws on a repeated id, so each id must be unique and the table loaded
	/// once.
	/// </summary>
	public Dictionary<int, CardData> _card_info = new Dictionary<int, CardData>();
	
	//-----------------------------
	//카드정보 읽기
	//-----------------------------
	public void InitCardList(){
		if(Registry._assetBundleMode){
			StartCoroutine(LoadAssetBundle());
		} else {
			LoadResource();	
		}
	}
	
	/// <summary>
	/// Coroutine; the dictionary stays empty until the download resumes on a later frame.
	/// </summary>
	IEnumerator LoadAssetBundle(){
		//데이터 읽기
		string filename = "3.unity3d";
		string localFilePath = Application.persistentDataPath+"/PatchBundle/" + filename;
		
		string localpath = string.Empty;
		if(File.Exists(localFilePath)){
			if(Registry._pcorPhone){
				localpath = string.Format("file:///{0}", localFilePath);
			} else {
				localpath = string.Format("file://{0}", localFilePath);
			}
		} 
		
		WWW download = new WWW(localpath);
		
		yield return download;
		
		if(download.error != null){
			Debug.Log("Card Data error " + download.error);
		} else {
			if(download != null && download.isDone){
				TextAsset asset = download.assetBundle.Load("CardTables", typeof(TextAsset)) as TextAsset;
				
				StringReader reader = new StringReader(asset.text);
				int cnt = 0;
				while(true){  
					string txt = reader.ReadLine();
					if(txt == null) break;
					cnt++;
					if(cnt == 1){
						continue;	
					}
					string delimiters = "\r\t";
					// Empty cells are removed, so every column must be non-empty or the later
					// fields shift and index 24 may be out of range.
					string[] str = txt.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
					CardData info = new CardData();
					int.TryParse(str[0], out info._id);
					info._en_name = str[1];
					info._kr_name = str[2];
					info._specialcard = str[3];
					info._grade = str[4];
					info._type = str[5];
					info._tribe = str[6];
					int.TryParse(str[7], out info._att);
					int.TryParse(str[8], out info._def);
					int.TryParse(str[9], out info._cost);
					int.TryParse(str[10], out info._decklimit);
					int.TryParse(str[11], out info._sellprice);
					info._descript = str[12];
					info._texname = str[13];
					
					// Each comma-separated entry becomes one ability id. An entry that does not
					// parse adds 0, so "3,,x" gives [3,0,0] and the count still matches the
					// entries.
					ArrayList array = new ArrayList(str[14].Split(new char[]{','}));
					info._ability = new ArrayList();
					info._ability.Clear();
					
					for(int i =0; i < array.Count ; i++){
						int abilindex = 0;
						int.TryParse(array[i].ToString(), out abilindex);
						info._ability.Add(abilindex);
					}
					
					int.TryParse(str[15], out info._active);
					int.TryParse(str[16], out info._attack_fx);
					info._desc_info = str[17];
					info._desc_skill = str[18];
					info._desc_story = str[19];
					info._desc_skillname = str[20];
					
					info._abilname1 = str[21];
					info._abilname2 = str[22];
					info._abilname3 = str[23];
					
					// int.Parse, unlike the TryParse calls above, throws FormatException on
					// non-numeric text and stops the whole load.
					info._cardguide = int.Parse(str[24]) == 0 ? false : true;
					
					_card_info.Add(info._id, info);
				}
				
				// Set only after all rows are in the dictionary.
				FirstGame._resourcemanager._load_Card_Complete = true;	
				download.assetBundle.Unload(false);
			} else {
				Debug.Log("Card Data Load Fail");	
			}
		}
	}
	
	/// <summary>
	/// Synchronous load with the same column mapping; no completion flag is set.
	/// </summary>
	public void LoadResource(){
		//CSV 파일 읽기
		TextAsset asset = Resources.Load("DataSheet/CardTables") as TextAsset;
		
		StringReader reader = new StringReader(asset.text);
		int cnt = 0;
		while(true){  
			string txt = reader.ReadLine();
			if(txt == null) break;
			cnt++;
			if(cnt == 1){
				continue;	
			}
			string delimiters = "\r\t";
			string[] str = txt.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
			CardData info = new CardData();
			int.TryParse(str[0], out info._id);
			info._en_name = str[1];
			info._kr_name = str[2];
			info._specialcard = str[3];
			info._grade = str[4];
			info._type = str[5];
			info._tribe = str[6];

			int.TryParse(str[7], out info._att);
			int.TryParse(str[8], out info._def);
			int.TryParse(str[9], out info._cost);
			
			int.TryParse(str[10], out info._decklimit);
			int.TryParse(str[11], out info._sellprice);
			
			info._descript = str[12];
			info._texname = str[13];
			
			ArrayList array = new ArrayList(str[14].Split(new char[]{','}));
			info._ability = new ArrayList();
			info._ability.Clear();
			
			for(int i =0; i < array.Count ; i++){
				int abilindex = 0;
				int.TryParse(array[i].ToString(), out abilindex);
				info._ability.Add(abilindex);
			}
			
			int.TryParse(str[15], out info._active);
			int.TryParse(str[16], out info._attack_fx);
			info._desc_info = str[17];
			info._desc_skill = str[18];
			info._desc_story = str[19];
			info._desc_skillname = str[20];
			
			info._abilname1 = str[21];
			info._abilname2 = str[22];
			info._abilname3 = str[23];
			
			info._cardguide = int.Parse(str[24]) == 0 ? false : true;
			
			_card_info.Add(info._id, info);
		}
	}
	/// <summary>
	/// Returns the stored instance, not a copy, so changes through it alter the table. It returns
	/// null for an unknown id.
	/// </summary>
	public CardData GetCardData(int index){
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			return info; 
		}
		return null;
	}
	public string GetImage(int index){
		string image = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			image = info._texname; 
		}
		return image;
	}
	public int GetCost(int index){
		int cost = 0;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			cost = info._cost;
		}
		return cost;
	}
	public int GetAtt(int index){
		int att = 0;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			att = info._att;
		}
		return att;
	}
	public int GetDef(int index){
		int def = 0;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			def = info._def;
		}
		return def;
	}
	public string GetName(int index){
		string nname = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			nname = info._en_name;
		}
		return nname;
	}
	/// <summary>
	/// Returns the stored list itself, or null for an unknown id, so callers must null-check and
	/// should not modify it.
	/// </summary>
	public ArrayList GetAbility(int index){
		ArrayList abil = null;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			abil = info._ability;
		}
		return abil;
	}
	
	/// <summary>
	/// Matches exact, case-sensitive strings. An unknown id returns 0, while a known id with an
	/// unlisted type string returns CrType_NONE.
	/// </summary>
	public int GetType(int index){
		int _type = 0;
		string type = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			type = info._type;
			if(type == "Creature"){
				_type = (int)CardTypeIndex.CrType_Creature;	
			} else if(type == "Enchantment"){
				_type = (int)CardTypeIndex.CrType_Enchantment;
			} else if(type == "Equipment"){
				_type = (int)CardTypeIndex.CrType_Equipment;
			} else if(type == "Mana"){
				_type = (int)CardTypeIndex.CrType_Mana;	
			} else {
				_type = (int)CardTypeIndex.CrType_NONE;	
			}
		}
		return _type;
	}
	
	/// <summary>
	/// An unknown id and an unrecognized grade string both return 0; other grades map to
	/// CardGradeTypeIndex values.
	/// </summary>
	public int GetGrade(int index){
		int _grade = 0;
		string grade = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			grade = info._grade;
			if(grade == "Normal"){
				_grade = (int)CardGradeTypeIndex.CrGrade_Normal;	
			} else if(grade == "Rare"){
				_grade = (int)CardGradeTypeIndex.CrGrade_Rare;
			} else if(grade == "Unique"){
				_grade = (int)CardGradeTypeIndex.CrGrade_Unique;
			} else if(grade == "Legend"){
				_grade = (int)CardGradeTypeIndex.CrGrade_Legend;	
			} else if(grade == "Hero"){
				_grade = (int)CardGradeTypeIndex.CrGrade_Hero;
			} else {
				_grade = 0;	
			}
		}
		return _grade;
	}
	
	/// <summary>
	/// Returns "None" for an unknown id, otherwise column 3 verbatim.
	/// </summary>
	public string GetSpecial(int index){
		 string special = "None";
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			special = info._specialcard;
		}
		return special;
	}
	
	public int GetLimit(int index){
		int limit = 0;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			limit = info._decklimit;
		}
		return limit;
	}
	
	/// <summary>
	/// Raw type text, unlike GetType, which converts it to an enum int.
	/// </summary>
	public string GetTypeString(int index){
		string type = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			type = info._type;
		}
		return type;
	}
	
	public string GetDescInfo(int index){
		string desc = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			desc = info._desc_info;;
		}
		return desc;
	}
	
	public string GetDescSkill(int index){
		string desc = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			desc = info._desc_skill;;
		}
		return desc;
	}
	
	public string GetDescStory(int index){
		string desc = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			desc = info._desc_story;;
		}
		return desc;
	}
	
	public string GetDescSkillName(int index){
		string desc = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			desc = info._desc_skillname;;
		}
		return desc;
	}
	
	public string GetCardDesc(int index){
		string desc = string.Empty;
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			desc = info._descript;;
		}
		return desc;
	}
	
	/// <summary>
	/// Always returns a three-element array. For an unknown id every element stays null.
	/// </summary>
	public string[] GetAbilityName(int index){
		string[] name = new string[3];
		CardData info;
		if(_card_info.TryGetValue(index, out info)){
			name[0] = info._abilname1;
			name[1] = info._abilname2;
			name[2] = info._abilname3;
		}
		return name;
	}
	
}
