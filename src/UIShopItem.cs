/*
 * Shows one card pack in the shop row and passes clicks on it to the lobby. Awake caches the child
 * objects by name. InitItemInfo then stores the type and registry index and fills the icon, name,
 * currency icon and price from Registry._cardpack. When Registry._event_info holds a type 4 entry
 * for the same index, the Event marker is shown and the price becomes that entry's apply_value,
 * drawn inside NGUI color tags.
 */
using UnityEngine;

public class UIShopItem : MonoBehaviour {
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
			if(go.gameObject.name == "CardPackBG")
			{
				_pack_img = go.gameObject;
			}
			else if(go.gameObject.name == "PayBG")
			{
				_pay_image = go.gameObject;
			}
			else if(go.gameObject.name == "Price_Label")
			{
				_price_label = go.gameObject;
			}
			else if(go.gameObject.name == "PackName_Label")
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
		
		SettingCardPack();
	}
	
	// 카드팩
	public void SettingCardPack() {
		// The re-scan covers a call made before the child objects were cached. _pack_Name_Label
		// and _event are not part of this check, but both are read below.
		if(_pack_img == null || _pay_image == null || _price_label == null) {
			SettingObject();
		}
		
		string Cardpack_img = Registry._cardpack.GetIcon(_item_index);		
		_pack_img.GetComponent<UISprite>().spriteName = Cardpack_img;
		_pack_Name_Label.GetComponent<UILabel>().text = Registry._cardpack.GetName(_item_index);
		
		int stone = Registry._cardpack.GetStonePrice(_item_index);
		int gem = Registry._cardpack.GetGemPrice(_item_index);
		// The currency is chosen from the registry prices before any event is applied: stone wins
		// when positive, otherwise gem. If both are 0, type stays 0 and a stone icon with 0 is
		// shown.
		int type = 0;
		
		if(stone > 0) {
			type = 0;
		} else if( gem > 0){
			type = 1;
		}
		
		bool event_item = GetEvent(_item_index);
		_event.SetActive(event_item);
		
		if(event_item) {
			// Only the amount in the currency already chosen is replaced. For example, stone 1000
			// with an event apply_value of 800 displays 800.
			if(stone > 0) {
				stone = GetEventPrice(_item_index);
			} else if( gem > 0){
				gem = GetEventPrice(_item_index);
			}			
		}
		
		
		if(type == 0) {
			_pay_image.GetComponent<UISprite>().spriteName = "icn_stones_20x20";
			// The n0 format adds group separators and no decimals, so 12000 becomes 12,000 under a
			// culture that uses commas.
			string price = string.Format("{0:n0}", stone);
			if(event_item) {
				// The NGUI color tags tint only the price text, and [-] closes the color.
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
		
	public void OnClick() {
		// Only card entries (type 0) forward the selection; a click on any other type does
		// nothing.
		if(_item_Type == 0) {
			StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
			stage_lobby.SelectShopItem(_item_Type, _item_index);
		}
	}
	
	/// <summary>
	/// Every event entry is scanned; the result is true if any entry of type 4 names this index.
	/// </summary>
	public bool GetEvent(int index) {
		bool isevent = false;
		for (int i = 0; i < Registry._event_list_count; i++)
		{
			if(Registry._event_info[i].type == 4 && Registry._event_info[i].index == index) {
				isevent = true;
			}
		}
		
		return isevent;
	}
	
	/// <summary>
	/// When several type 4 entries match, the last one's apply_value is returned; when none match,
	/// the result is 0.
	/// </summary>
	public int GetEventPrice(int index) {
		int event_price = 0;
		for (int i = 0; i < Registry._event_list_count; i++)
		{
			if(Registry._event_info[i].type == 4 && Registry._event_info[i].index == index) {
				event_price = Registry._event_info[i].apply_value;
			}
		}
		
		return event_price;
	}
}
