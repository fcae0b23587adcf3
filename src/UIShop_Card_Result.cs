/*
 * Lays out the cards from a purchase in a row under the child named Result_ListTable.
 * InitResultList loads the Shop_Result_Item prefab on every call, places each copy 149 units times
 * the width scale after the previous one and passes index and uniq to its UIShop_Result_Item.
 * ResultItems is keyed by uniq, and ClearDicTable destroys the entries and springs the panel back
 * to the origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShop_Card_Result : MonoBehaviour {
	private GameObject _resultList;
	private int _index_count;
	
	public Dictionary<int, GameObject> ResultItems = new Dictionary<int, GameObject>();
	// Use this for initialization
	void Start () {
		InitListTable();	
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	public void InitListTable() {
		Transform[] transforms = GetComponentsInChildren<Transform>();
		foreach( Transform go in transforms)
		{
			if(go.gameObject.name == "Result_ListTable")
			{
				_resultList = go.gameObject;
				
			}			
		}
		
	}
	
	public void ClickClose() {
		StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
		stage_lobby.ClickShopBuy_Card_Result_Close();
	}
	
	public void InitResultList(int index, int uniq) {
		string path = string.Empty;
		path = "UI/2/Prefabs/Shop_Result_Item";
		
		// The table is normally found in Start, but this lazy scan covers calls that arrive before
		// Start has run.
		if(_resultList == null) {
			InitListTable();
		}
		
		GameObject _loadItem = (GameObject)Resources.Load(path);
		if(_loadItem == null) {
			Debug.Log("prefeb load fail  : " + path);
		}
		
		GameObject tempItem = (GameObject)Object.Instantiate(_loadItem);
		tempItem.transform.parent = _resultList.transform;
		
		Vector3 position;
		// For example, the second card (_index_count 1) at width scale 1 sits at x = 149.
		position.x = 149f * _index_count * OutGame._ui._width_Scale;
		position.y = 0f;
		position.z = 0f;
						
		Vector3 temp_scale;
		temp_scale.x = 1f * OutGame._ui._width_Scale;
		temp_scale.y = 1f * OutGame._ui._height_Scale;
		temp_scale.z = 1f;
		tempItem.transform.localScale = temp_scale;		
		
		tempItem.transform.localPosition = position;
		tempItem.GetComponent<UIShop_Result_Item>().SetCardInfo(index, uniq);
		// A repeated uniq makes Add throw ArgumentException.
		ResultItems.Add(uniq, tempItem);
		
		_index_count++;
	}
	
	public void ClearDicTable() {
		_index_count = 0;
		foreach(KeyValuePair<int, GameObject> pair in ResultItems)
		{
			Object.Destroy(pair.Value);
		}
		ResultItems.Clear();		
		
		SpringPanel.Begin(this.gameObject, Vector3.zero, 10.0f);
	}
}
