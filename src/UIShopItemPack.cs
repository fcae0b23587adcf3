/*
 * Shows one item pack in the shop row, in the same way as the card-pack entry but with item names,
 * icons and prices from Registry._cardpack and event entries of type 3. Awake caches the children
 * by name, and InitItemInfo stores type and index and then fills the view. A discounted price
 * replaces the listed one and is wrapped in NGUI color tags. Every click forwards type and index
 * to the lobby's SelectShopItem.
 */
using UnityEngine;

public class UIShopItemPack : MonoBehaviour {
	private int _item_Type;
	private int _item_index;
	
	private GameObject _pack_img;
	private GameObject _pay_image;
	private GameObject _price_label;
	private GameObject _pack_Name_Label;
	private GameObject _event;
	
	// Use this for initialization
	void Awake () {
		SettingObject();
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void ClickBuy() {
		StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
		stage_lobby.ClickItemPopup_Buy(_item_Type, _item_index);
	}
	
	// Setting
	
	public void SettingObject() {
		Transform[] transforms = GetComponentsInChildren<Transform>();
		foreach( Transform go in transforms)
		{
			if(go.gameObject.name == "ItemBG")
			{
				_pack_img = go.gameObject;
			}
			else if(go.gameObject.name == "ItemPayBG")
			{
				_pay_image = go.gameObject;
			}
			else if(go.gameObject.name == "ItemPrice_Label")
			{
				_price_label = go.gameObject;
			}
			else if(go.gameObject.name == "ItemName_Label")
			{	
				_pack_Name_Label = go.gameObject;
			}
			else if(go.gameObject.name == "Event")
			{
				_event = go.gameObject;
			}
		}
	}
	
	public void InitItemInfo(int type, int index, string name) {
		_item_Type = type;
		_item_index = index;
		SettingItemPack();
	}
	
	public void OnClick() {
		StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
		stage_lobby.SelectShopItem(_item_Type, _item_index);
	}
	
	public void SettingItemPack() {
		
		// This check also includes the name label, so a missing label triggers a re-scan before it
		// is written.
		if(_pack_img == null || _pay_image == null || _price_label == null || _pack_Name_Label == null) {
			SettingObject();
		}
			
		string item_img = Registry._cardpack.GetItemIcon(_item_index);
		_pack_img.GetComponent<UISprite>().spriteName = item_img;
		_pack_Name_Label.GetComponent<UILabel>().text = Registry._cardpack.GetItemName(_item_index);
		
		int stone = Registry._cardpack.GetItemStonePrice(_item_index);
		int gem = Registry._cardpack.GetItemGemPrice(_item_index);
		int type = 0;
		
		// Stone takes priority when both prices are positive. With both at 0, type stays 0 and the
		// stone icon shows a price of 0.
		if(stone > 0) {
			type = 0;
		} else if( gem > 0){
			type = 1;
		}
		
		
		bool event_item = GetEvent(_item_index);
		_event.SetActive(event_item);
		
		// The event amount replaces the price only in the currency already chosen. For example,
		// gem 50 with apply_value 30 shows 30 next to the cash icon.
		if(event_item) {
			if(stone > 0) {
				stone = GetEventPrice(_item_index);
			} else if( gem > 0){
				gem = GetEventPrice(_item_index);
			}			
		}
		
		
		
		if(type == 0) {
			_pay_image.GetComponent<UISprite>().spriteName = "icn_stones_20x20";
			// The n0 format groups thousands and drops decimals, for example 1500 becomes 1,500
			// under a comma-grouping culture.
			string price = string.Format("{0:n0}", stone);
			if(event_item) {
				string event_price = string.Format("[C80000]{0}[-]", price);
				_price_label.GetComponent<UILabel>().text = event_price;
			} else {
				_price_label.GetComponent<UILabel>().text = price;
			}
		} else if(type == 1) {
			_pay_image.GetComponent<UISprite>().spriteName = "icn_cash_20x20";
			string price = string.Format("{0:n0}", gem);
			if(event_item) {
				string event_price = string.Format("[C80000]{0}[-]", price);
				_price_label.GetComponent<UILabel>().text = event_price;
			} else {
				_price_label.GetComponent<UILabel>().text = price;
			}
		}
	}
	
	public bool GetEvent(int index) {
		bool isevent = false;
		for (int i = 0; i < Registry._event_list_count; i++)
		{
			// Event type 3 marks item packs. The loop does not stop early, so a match anywhere in
			// the list sets the flag.
			if(Registry._event_info[i].type == 3 && Registry._event_info[i].index == index) {
				isevent = true;
			}
		}
		
		return isevent;
	}
	
	public int GetEventPrice(int index) {
		int event_price = 0;
		for (int i = 0; i < Registry._event_list_count; i++)
		{
			// The last matching entry's apply_value wins; the result is 0 when nothing matches.
			if(Registry._event_info[i].type == 3 && Registry._event_info[i].index == index) {
				event_price = Registry._event_info[i].apply_value;
			}
		}
		
		return event_price;
	}
}
