/*
 * Loads two tab-separated tables, card packs and item packs, into dictionaries keyed by their
 * first column, then answers lookups by that key. Each Init method picks a source from
 * Registry._assetBundleMode: either a coroutine that reads a TextAsset out of the "3.unity3d"
 * bundle under persistentDataPath/PatchBundle, or a synchronous Resources.Load from DataSheet.
 * Both sources are parsed the same way. The first line is skipped as a header, and each later line
 * is split and assigned to fields by column position. Only the bundle coroutines set the
 * completion flags on FirstGame._resourcemanager, and until they run the dictionaries are empty.
 * Getters return a default value (empty string, 0 or "No") when the index is absent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CardPackTable : MonoBehaviour {
	
	/// <summary>
	/// Card packs keyed by column 0 parsed as int. Dictionary.Add throws on a duplicate key, so
	/// loading twice into the same instance fails at the first repeated row.
	/// </summary>
	public Dictionary<int, CardPack> _cardpack_info = new Dictionary<int, CardPack>();
	/// <summary>
	/// Item packs keyed by column 0 parsed as int, with the same duplicate-key rule as the card
	/// pack dictionary.
	/// </summary>
	public Dictionary<int, ItemPack> _itempack_info = new Dictionary<int, ItemPack>();
	
	/// <summary>
	/// Call once per instance, since a second load adds keys that are already present.
	/// </summary>
	public void InitCardPackTable(){
		if(Registry._assetBundleMode){
			StartCoroutine(LoadAssetBundle());
		} else {
			LoadResource();	
		}
	}
	
	/// <summary>
	/// Reads the "CardpackTables" asset from the patch bundle and fills the card pack dictionary
	/// over several frames.
	/// </summary>
	IEnumerator LoadAssetBundle(){
		string filename = "3.unity3d";
		string localFilePath = Application.persistentDataPath+"/PatchBundle/" + filename;
		
		string localpath = string.Empty;
		if(File.Exists(localFilePath)){
			// When Registry._pcorPhone is true the URL gets three slashes after "file:", otherwise
			// two.
			if(Registry._pcorPhone){
				localpath = string.Format("file:///{0}", localFilePath);
			} else {
				localpath = string.Format("file://{0}", localFilePath);
			}
		} 
		
		WWW download = new WWW(localpath);
		
		// Yielding the WWW suspends the coroutine until the download ends, so parsing happens on a
		// later frame.
		yield return download;
		
		if(download.error != null){
			Debug.Log("Card Data error " + download.error);
		} else {
			if(download != null && download.isDone){
				TextAsset asset = download.assetBundle.Load("CardpackTables", typeof(TextAsset)) as TextAsset;
				
				StringReader reader = new StringReader(asset.text);
				int cnt = 0;
				while(true){  
					string txt = reader.ReadLine();
					if(txt == null) break;
					cnt++;
					// Row 1 is the header and is skipped, so data starts at the second line.
					if(cnt == 1){
						continue;	
					}
					string delimiters = "\r\t";
					// Splitting on '\r' as well as '\t' strips the carriage return from CRLF
					// lines. Because empty entries are removed, an empty cell takes no slot and
					// later cells move down, e.g. "5\tA\t\tB" yields ["5","A","B"]. A row with
					// fewer than nine non-empty cells throws IndexOutOfRangeException.
					string[] str = txt.Split(delimiters.ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
					
					CardPack sinfo = new CardPack();
					// TryParse leaves the field at 0 when the text is not a number.
					int.TryParse(str[0], out sinfo._index);
					sinfo._name_en = str[1];
					sinfo._name_kr = str[2];
					sinfo._icon = str[3];
					sinfo._sell_inshop = str[4];
					int.TryParse(str[5], out sinfo.stone_price);
					int.TryParse(str[6], out sinfo.gem_price);
					int.TryParse(str[7], out sinfo._dropnumber);
					sinfo._descript = str[8];
					_cardpack_info.Add(sinfo._index, sinfo);
				}
				
				// Set only after every row is added, so a reader that checks this flag sees a
				// complete table.
				FirstGame._resourcemanager._load_CardPack_Complete = true;	
				// Unload(false) frees the bundle but keeps objects already loaded from it. The
				// parsed rows live in the dictionary regardless.
				download.assetBundle.Unload(false);
			} else {
				Debug.Log("Card Data Load Fail");	
			}
		}
		
	}
	
	/// <summary>
	/// Synchronous path: the table is full when this returns, and no completion flag is set.
	/// </summary>
	public void LoadResource(){
		//CSV 파일 읽기
		TextAsset asset = Resources.Load("DataSheet/CardpackTables") as TextAsset;
		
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
			
			CardPack sinfo = new CardPack();
			int.TryParse(str[0], out sinfo._index);
			sinfo._name_en = str[1];
			sinfo._name_kr = str[2];
			sinfo._icon = str[3];
			sinfo._sell_inshop = str[4];
			int.TryParse(str[5], out sinfo.stone_price);
			int.TryParse(str[6], out sinfo.gem_price);
			int.TryParse(str[7], out sinfo._dropnumber);
			sinfo._descript = str[8];
			_cardpack_info.Add(sinfo._index, sinfo);
		}
	}
	
	/// <summary>
	/// This and the getters below look up the index once and return the stored field, or a default
	/// when the key is absent.
	/// </summary>
	public string GetIcon(int index){
		string icon = string.Empty;
		CardPack info;
		if(_cardpack_info.TryGetValue(index, out info)){
			icon = info._icon;
		}
		return icon;
	}

	public int GetStonePrice(int index){
		int price = 0;
		CardPack info;
		if(_cardpack_info.TryGetValue(index, out info)){
			price = info.stone_price;
		}
		return price;
	}
	
	public int GetGemPrice(int index){
		int price = 0;
		CardPack info;
		if(_cardpack_info.TryGetValue(index, out info)){
			price = info.gem_price;
		}
		return price;
	}
	public string GetName(int index){
		string _name = string.Empty;
		CardPack info;
		if(_cardpack_info.TryGetValue(index, out info)){
			// Returns the English name only; _name_kr is stored but not read here.
			_name = info._name_en;
		}
		return _name;
	}
	public string GetDescript(int index){
		string descript = string.Empty;
		CardPack info;
		if(_cardpack_info.TryGetValue(index, out info)){
			descript = info._descript;
		}
		return descript;
	}
	
	/// <summary>
	/// Returns "No" for an unknown index, otherwise column 4 verbatim.
	/// </summary>
	public string GetSellInshop(int index){
		string sell = "No";
		CardPack info;
		if(_cardpack_info.TryGetValue(index, out info)){
			sell = info._sell_inshop;
		}
		return sell;
	}
	
	/// <summary>
	/// Same source choice as InitCardPackTable, for the item pack sheet.
	/// </summary>
	public void InitItemPackTable(){
		if(Registry._assetBundleMode){
			StartCoroutine(LoadAssetBundleItem());
		} else {
			LoadResourcesItem();	
		}
	}
	
	/// <summary>
	/// Reads the "ItemPack" asset from the same bundle file and expects 20 non-empty columns per
	/// row.
	/// </summary>
	IEnumerator LoadAssetBundleItem(){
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
				TextAsset asset = download.assetBundle.Load("ItemPack", typeof(TextAsset)) as TextAsset;
				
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
					
					ItemPack info = new ItemPack();
					int.TryParse(str[0], out info._index);
					info._en_name = str[1];
					info._kr_name = str[2];
					info._filename = str[3];
					
					int.TryParse(str[4], out info._timetype);
					int.TryParse(str[5], out info._time);
					int.TryParse(str[6], out info._type);
					// Here the shop flag is parsed as an int, whereas the card pack sheet keeps it
					// as a string.
					int.TryParse(str[7], out info.sell_inshop);
					
					int.TryParse(str[8], out info.stone_price);
					int.TryParse(str[9], out info.gem_price);
					
					int.TryParse(str[10], out info.discountrate);
					
					// Columns 11 to 17 are read into the component fields in order; a
					// blank-but-present value would shift them, because empty cells are dropped by
					// the split.
					int.TryParse(str[11], out info.component_item1);
					int.TryParse(str[12], out info.component_item2);
					int.TryParse(str[13], out info.component_item3);
					int.TryParse(str[14], out info.component_card1);
					int.TryParse(str[15], out info.component_card2);
					int.TryParse(str[16], out info.component_card3);
					int.TryParse(str[17], out info.component_stone);
					
					info.desc = str[18];
					
					info.iconfile = str[19];
					
					_itempack_info.Add(info._index, info);
				}
				
				// Signals that the item pack table is complete; it is set after the loop, as in
				// the card pack loader.
				FirstGame._resourcemanager._load_Item_Complete = true;	
				download.assetBundle.Unload(false);
			} else {
				Debug.Log("Card Data Load Fail");	
			}
		}
		
	}
	/// <summary>
	/// Synchronous counterpart of LoadAssetBundleItem with identical column mapping.
	/// </summary>
	public void LoadResourcesItem(){
		
		TextAsset asset = Resources.Load("DataSheet/ItemPack") as TextAsset;
		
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
			
			ItemPack info = new ItemPack();
			int.TryParse(str[0], out info._index);
			info._en_name = str[1];
			info._kr_name = str[2];
			info._filename = str[3];
			
			int.TryParse(str[4], out info._timetype);
			int.TryParse(str[5], out info._time);
			int.TryParse(str[6], out info._type);
			int.TryParse(str[7], out info.sell_inshop);
			
			int.TryParse(str[8], out info.stone_price);
			int.TryParse(str[9], out info.gem_price);
			
			int.TryParse(str[10], out info.discountrate);
			
			int.TryParse(str[11], out info.component_item1);
			int.TryParse(str[12], out info.component_item2);
			int.TryParse(str[13], out info.component_item3);
			int.TryParse(str[14], out info.component_card1);
			int.TryParse(str[15], out info.component_card2);
			int.TryParse(str[16], out info.component_card3);
			int.TryParse(str[17], out info.component_stone);
			
			info.desc = str[18];
			
			info.iconfile = str[19];
			
			_itempack_info.Add(info._index, info);
		}
	}
	
	public string GetItemPackDescript(int index){
		string descript = string.Empty;
		ItemPack info;
		if(_itempack_info.TryGetValue(index, out info)){
			descript = info.desc;
		}
		return descript;
	}
	
	public string GetItemFile(int index){
		string file = string.Empty;
		ItemPack info;
		if(_itempack_info.TryGetValue(index, out info)){
			file = info._filename;
		}
		return file;
	}
	
	/// <summary>
	/// Returns 0 for an unknown index.
	/// </summary>
	public int GetItemSellInshop(int index){
		int sell = 0;
		ItemPack info;
		if(_itempack_info.TryGetValue(index, out info)){
			sell = info.sell_inshop;
		}
		return sell;
	}
	
	/// <summary>
	/// Reads _filename, the same field GetItemFile returns; GetItemSmallIcon reads iconfile from
	/// column 19.
	/// </summary>
	public string GetItemIcon(int index){
		string icon = string.Empty;
		ItemPack info;
		if(_itempack_info.TryGetValue(index, out info)){
			icon = info._filename;
		}
		return icon;
	}
	
	public string GetItemName(int index){
		string _name = string.Empty;
		ItemPack info;
		if(_itempack_info.TryGetValue(index, out info)){
			_name = info._en_name;
		}
		return _name;
	}
	
	public int GetItemStonePrice(int index){
		int price = 0;
		ItemPack info;
		if(_itempack_info.TryGetValue(index, out info)){
			price = info.stone_price;
		}
		return price;
	}

	public int GetItemGemPrice(int index){
		int price = 0;
		ItemPack info;
		if(_itempack_info.TryGetValue(index, out info)){
			price = info.gem_price;
		}
		return price;
	}
	
	/// <summary>
	/// Returns column 19, or an empty string for an unknown index.
	/// </summary>
	public string GetItemSmallIcon(int index){
		string file = string.Empty;
		ItemPack info;
		if(_itempack_info.TryGetValue(index, out info)){
			file = info.iconfile;
		}
		return file;
	}
}
