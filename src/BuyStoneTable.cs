/*
 * Loads the BuyStone sheet into _buy_stone_info, keyed by index; each data row holds an index, a
 * gem cost and a stone amount. InitBuyStoneTable chooses between the bundle coroutine and the
 * Resources load from Registry._assetBundleMode, as the avatar tables do. Only the bundle path
 * sets FirstGame._resourcemanager._load_BuyStone_Complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class BuyStoneTable : MonoBehaviour
{
	public Dictionary<int,BuyStoneData> _buy_stone_info = new Dictionary<int, BuyStoneData>();

	public void InitBuyStoneTable()
	{
		if ( Registry._assetBundleMode == true )
		{
			StartCoroutine(LoadAssetBundleBuy());
		}
		else
		{
			LoadResourceBuy();
		}

	}


	private IEnumerator LoadAssetBundleBuy()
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
			Debug.Log("BuyStone Data error " + download.error);
		}
		else
		{
			if (download != null && download.isDone)
			{
				TextAsset asset = download.assetBundle.Load("BuyStone", typeof(TextAsset)) as TextAsset;
				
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
					
					// BuyStoneData is a struct, since its fields are assigned without new; all
					// three fields are set before it is stored.
					BuyStoneData info;
			
			
					// int.Parse throws FormatException on a non-numeric cell, which ends the
					// coroutine before the completion flag is set.
					info.index = int.Parse(str[0]);
					info.costgem =  int.Parse(str[1]);
					info.givestone =  int.Parse(str[2]);
										
					this._buy_stone_info.Add(info.index,info);
				}

				FirstGame._resourcemanager._load_BuyStone_Complete = true;
				download.assetBundle.Unload(false);
			}
			else
				Debug.Log("BuyStone Data Load Fail");
		}
	}


	public void LoadResourceBuy()
	{

		TextAsset txtlistasset = Resources.Load("DataSheet/BuyStone") as TextAsset;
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
			
			BuyStoneData info;
			
			
			// Here a bad cell throws out of LoadResourceBuy to its caller, and rows already added
			// stay in the dictionary.
			info.index = int.Parse(str[0]);
			info.costgem =  int.Parse(str[1]);
			info.givestone =  int.Parse(str[2]);
			
			this._buy_stone_info.Add(info.index,info);
		}

	}
}
