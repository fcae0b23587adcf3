/*
 * Builds the horizontal shop row inside the child named ShopListTable. AddListTable sends type 0
 * to CardPackList and type 1 to ItemPackList. Each of these skips entries the registry marks as
 * not sold, caches its prefab after the first load, instantiates it under the table at the next
 * slot and hands type, index and name to the entry's own script. ShopItems maps the registry index
 * to the spawned object so ClearDicTable can destroy every entry and rewind the slot counter and
 * scroll view.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIShopList : MonoBehaviour {	
	private GameObject _shopList;
	/// <summary>
	/// The next free slot, shared by card and item entries; ClearDicTable resets it to 0.
	/// </summary>
	private int _index_count;
	
	private GameObject _loadItem;
	private GameObject _loadItemPack;
	
	/// <summary>
	/// Keys are the registry index alone, for both entry types.
	/// </summary>
	public Dictionary<int, GameObject> ShopItems = new Dictionary<int, GameObject>();

	void Awake () {
		InitListTable();
	}
	
	// Use this for initialization
	void Start () {
		UIScrollView scrollview = transform.GetComponent<UIScrollView>();
		scrollview.ResetPosition();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void InitListTable() {
		Transform[] transforms = GetComponentsInChildren<Transform>();
		foreach( Transform go in transforms)
		{
			if(go.gameObject.name == "ShopListTable")
			{
				_shopList = go.gameObject;
				
			}			
		}
		
	}
	
	public void AddListTable(int type, int index, string name) {
		// Any type other than 0 or 1 adds nothing.
		if(type == 0) {
			CardPackList( type,  index,  name);
		} else if (type == 1) {
			ItemPackList( type,  index,  name);
		}
	}
	
	public void CardPackList(int type, int index, string name) {
		string value = Registry._cardpack.GetSellInshop(index);
		// For card packs the registry marks an unsold pack with the string "No"; ItemPackList
		// checks for 0 instead.
		if(value == "No") {
			return;
		}
		
		if(_shopList == null) {
			InitListTable();
		}
		
		// The prefab is loaded once and reused for every later card entry until this component is
		// destroyed.
		if( _loadItem == null ) {
			string path = string.Empty;
			path = "UI/2/Prefabs/UIShopItem_Card";

			_loadItem = (GameObject)Resources.Load(path);
			
			if(_loadItem == null) {
				Debug.Log("prefeb load fail  : " + path);
			}
		}
		
		GameObject tempItem = (GameObject)Object.Instantiate(_loadItem);
		// localScale and localPosition are written after parenting, so both are measured in the
		// table's space.
		tempItem.transform.parent = _shopList.transform;
		
		Vector3 position;
		// Slots are 170 units apart, scaled by the UI width factor. For example, the third entry
		// (_index_count 2) at scale 1.5 sits at x = 510.
		position.x = 170f * _index_count * OutGame._ui._width_Scale;
		position.y = 0f;
		position.z = 0f;
				
		Vector3 temp_scale;
		temp_scale.x = 1f * OutGame._ui._width_Scale;
		temp_scale.y = 1f * OutGame._ui._height_Scale;
		temp_scale.z = 1f;
		tempItem.transform.localScale = temp_scale;	
		
		tempItem.transform.localPosition = position;
		tempItem.GetComponent<UIShopItem>().InitItemInfo(type, index, name);
		// Dictionary.Add throws ArgumentException when this index is already a key, so each index
		// can be listed once until ClearDicTable runs.
		ShopItems.Add(index, tempItem);
		
		_index_count++;	
	}
	
	public void ItemPackList(int type, int index, string name) {
		int value = Registry._cardpack.GetItemSellInshop(index);
		if(value == 0) {
			return;
		}
		
		if(_shopList == null) {
			InitListTable();
		}
		
		if( _loadItemPack == null ) {
			string path = string.Empty;
			path = "UI/2/Prefabs/UIShopItem_Item";
			
			_loadItemPack = (GameObject)Resources.Load(path);
			
			if(_loadItemPack == null) {
				Debug.Log("prefeb load item fail  : " + path);
			}
		}
		
		GameObject tempItem = (GameObject)Object.Instantiate(_loadItemPack);
		tempItem.transform.parent = _shopList.transform;
		
		Vector3 position;
		position.x = 170f * _index_count * OutGame._ui._width_Scale;
		position.y = 0f;
		position.z = 0f;
				
		Vector3 temp_scale;
		temp_scale.x = 1f * OutGame._ui._width_Scale;
		temp_scale.y = 1f * OutGame._ui._height_Scale;
		temp_scale.z = 1f;
		tempItem.transform.localScale = temp_scale;	
		
		tempItem.transform.localPosition = position;
		tempItem.GetComponent<UIShopItemPack>().InitItemInfo(type, index, name);
		ShopItems.Add(index, tempItem);
		
		_index_count++;	
	}
	
	public void ClearDicTable() {
		_index_count = 0;
		// Every spawned entry is destroyed before the dictionary is cleared, so none is left in
		// the row without a key.
		foreach(KeyValuePair<int, GameObject> pair in ShopItems)
		{
			Object.Destroy(pair.Value);
		}
		ShopItems.Clear();
		
		Transform bottomAppear = transform;
		UIScrollView scrollView = bottomAppear.GetComponent<UIScrollView>();
		// Refreshing the panel before ResetPosition lets the scroll bounds reflect the now-empty
		// table. SpringPanel then eases the panel back toward the origin with strength 10.
		scrollView.panel.Refresh();
		scrollView.ResetPosition();
		
		SpringPanel.Begin(this.gameObject, Vector3.zero, 10.0f);
	}
	private void OnDestroy() {
		// The prefab references are dropped here, while the spawned entries stay children of the
		// table under this object.
		ShopItems.Clear();
		
		if( _loadItem != null )
		{
			_loadItem = null;
		}
		
		if( _loadItemPack != null )
		{
			_loadItemPack = null;
		}
	}
}
