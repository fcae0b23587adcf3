/*
 * Keeps the shop's two tab rows in step with the lobby: a pack row (card packs or item packs) and
 * a sort row (all, cash, stone). Awake finds each button and its background by child name, then
 * marks the card-pack tab and the all sort as active. Each click handler forwards to the current
 * StageLobby taken from OutGame._stage and then repaints the tabs. Choosing a pack tab also resets
 * the sort row to all. Highlighting swaps sprite names between plain and _activated variants, on
 * both the background UISprite and the button's UIImageButton.
 */
using UnityEngine;

public class UIShop : MonoBehaviour {
	
	// 카드팩

	private GameObject _Btn_Card;
	private GameObject _back_Card;

	// 아이템팩

	private GameObject _Btn_Item;
	private GameObject _back_Item;

	// 전체

	private GameObject _Btn_Sort_All;
	private GameObject _back_Sort_All;
	
	// 캐쉬
	
	private GameObject _Btn_Sort_Cash;
	private GameObject _back_Sort_Cash;
	
	// 스톤
	
	private GameObject _Btn_Sort_Stone;
	private GameObject _back_Sort_Stone;

	// Use this for initialization
	void Awake () {
		// SettingObject has to run before the two repaint calls, because they dereference the
		// cached objects. Passing 0 to both opens the shop on the card-pack tab with the all sort
		// selected.
		SettingObject();
		ChangeButton_BackImage(0);
		ChangeButton_BackImage_Sort(0);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SettingObject() {
		// GetComponentsInChildren includes this object itself and, by default, only active
		// objects, so a child that is inactive at this moment stays null. Names are matched
		// exactly. If two children share a name, the later one in the traversal overwrites the
		// earlier.
		Transform[] transforms = GetComponentsInChildren<Transform>();
		foreach( Transform go in transforms)
		{
			if(go.gameObject.name == "Card_Background")
			{
				_back_Card = go.gameObject;
			}
			else if(go.gameObject.name == "Item_Background")
			{
				_back_Item = go.gameObject;
			}
			else if(go.gameObject.name == "All_Background")
			{
				_back_Sort_All = go.gameObject;
			}
			else if(go.gameObject.name == "Cash_Background")
			{
				_back_Sort_Cash = go.gameObject;
			}
			else if(go.gameObject.name == "Stone_Background")
			{
				_back_Sort_Stone = go.gameObject;
			}
			else if(go.gameObject.name == "CardPack_BTN")
			{
				_Btn_Card = go.gameObject;
			}
			else if(go.gameObject.name == "ItemPack_BTN")
			{
				_Btn_Item = go.gameObject;
			}
			else if(go.gameObject.name == "Sort_All_BTN")
			{
				_Btn_Sort_All = go.gameObject;
			}
			else if(go.gameObject.name == "Sort_Cash_BTN")
			{
				_Btn_Sort_Cash = go.gameObject;
			}
			else if(go.gameObject.name == "Sort_Stone_BTN")
			{
				_Btn_Sort_Stone = go.gameObject;
			}
		}
	}

	public void AlphaPushBack()
	{
		// Resetting before PlayForward restarts the fade from its beginning on every call, even if
		// a previous fade is still running. A TweenAlpha must sit on this same object.
		TweenAlpha tween_alpha = transform.GetComponent<TweenAlpha>();
		tween_alpha.ResetToBeginning();
		tween_alpha.PlayForward();
	}
	
	public void ClickCardPack() {
		// The explicit cast requires the current stage component to be a StageLobby; any other
		// type throws InvalidCastException.
		StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
		stage_lobby.ClickCardPack();
		// Switching the pack tab always returns the sort row to all, so the sort highlight never
		// carries over from the other pack type.
		ChangeButton_BackImage(0);
		ChangeButton_BackImage_Sort(0);
	}
	
	public void ClickItemPack() {
		StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
		stage_lobby.ClickItemPack();
		ChangeButton_BackImage(1);
		ChangeButton_BackImage_Sort(0);
	}
	
	public void ClickAllSort() {
		StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
		stage_lobby.Click_SortAll();
		// The sort handlers repaint only the sort row and leave the pack tabs as they are.
		ChangeButton_BackImage_Sort(0);
	}
	
	public void ClickCashSort() {
		StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
		stage_lobby.Click_SortCash();
		ChangeButton_BackImage_Sort(1);
	}
	
	
	public void ClickStoneSort() {
		StageLobby stage_lobby = (StageLobby)OutGame._stage.GetCurComponent();
		stage_lobby.Click_SortStone();
		ChangeButton_BackImage_Sort(2);
	}
	
	/// <summary>
	/// Type 0 highlights card packs and 1 highlights item packs; any other value matches no case
	/// and changes nothing. The null check re-scans the children when either background is missing,
	/// so a call before the objects are cached still finds them.
	/// </summary>
	public void ChangeButton_BackImage(int type) {
		if(_back_Card == null || _back_Item == null) {
			SettingObject();
		}
		
		switch(type)
		{
		case 0:				
			_back_Card.GetComponent<UISprite>().spriteName = "btn_cardpacks_activated";
			_back_Item.GetComponent<UISprite>().spriteName = "btn_items";

			// Normal and hover sprites are set to the same name, so hovering a tab shows the same
			// image as its current state.
			_Btn_Card.GetComponent<UIImageButton>().normalSprite = "btn_cardpacks_activated";
			_Btn_Card.GetComponent<UIImageButton>().hoverSprite = "btn_cardpacks_activated";
			
			_Btn_Item.GetComponent<UIImageButton>().normalSprite = "btn_items";
			_Btn_Item.GetComponent<UIImageButton>().hoverSprite = "btn_items";
			break;
		case 1:
			_back_Card.GetComponent<UISprite>().spriteName = "btn_cardpacks";
			_back_Item.GetComponent<UISprite>().spriteName = "btn_items_activated";
						
			_Btn_Card.GetComponent<UIImageButton>().normalSprite = "btn_cardpacks";
			_Btn_Card.GetComponent<UIImageButton>().hoverSprite = "btn_cardpacks";
			
			_Btn_Item.GetComponent<UIImageButton>().normalSprite = "btn_items_activated";
			_Btn_Item.GetComponent<UIImageButton>().hoverSprite = "btn_items_activated";
			break;
		}
	}
	
	/// <summary>
	/// Type 0 highlights all, 1 cash and 2 stone. Exactly one of the three tabs gets its _activated
	/// sprite and the other two get their plain names. Values outside 0 to 2 leave every sprite as
	/// it was.
	/// </summary>
	public void ChangeButton_BackImage_Sort(int type) {
		if(_back_Sort_All == null || _back_Sort_Cash == null || _back_Sort_Stone == null) {
			SettingObject();
		}
		
		switch(type)
		{
		case 0:
			_back_Sort_All.GetComponent<UISprite>().spriteName = "btn_tab_all_activated";
			_back_Sort_Cash.GetComponent<UISprite>().spriteName = "btn_tab_cash";
			_back_Sort_Stone.GetComponent<UISprite>().spriteName = "btn_tab_stone";
						
			_Btn_Sort_All.GetComponent<UIImageButton>().normalSprite = "btn_tab_all_activated";
			_Btn_Sort_All.GetComponent<UIImageButton>().hoverSprite = "btn_tab_all_activated";
			
			_Btn_Sort_Cash.GetComponent<UIImageButton>().normalSprite = "btn_tab_cash";
			_Btn_Sort_Cash.GetComponent<UIImageButton>().hoverSprite = "btn_tab_cash";
			
			_Btn_Sort_Stone.GetComponent<UIImageButton>().normalSprite = "btn_tab_stone";
			_Btn_Sort_Stone.GetComponent<UIImageButton>().hoverSprite = "btn_tab_stone";
			break;
		case 1:
			_back_Sort_All.GetComponent<UISprite>().spriteName = "btn_tab_all";
			_back_Sort_Cash.GetComponent<UISprite>().spriteName = "btn_tab_cash_activated";
			_back_Sort_Stone.GetComponent<UISprite>().spriteName = "btn_tab_stone";
						
			_Btn_Sort_All.GetComponent<UIImageButton>().normalSprite = "btn_tab_all";
			_Btn_Sort_All.GetComponent<UIImageButton>().hoverSprite = "btn_tab_all";
			
			_Btn_Sort_Cash.GetComponent<UIImageButton>().normalSprite = "btn_tab_cash_activated";
			_Btn_Sort_Cash.GetComponent<UIImageButton>().hoverSprite = "btn_tab_cash_activated";
			
			_Btn_Sort_Stone.GetComponent<UIImageButton>().normalSprite = "btn_tab_stone";
			_Btn_Sort_Stone.GetComponent<UIImageButton>().hoverSprite = "btn_tab_stone";
			break;
		case 2:
			_back_Sort_All.GetComponent<UISprite>().spriteName = "btn_tab_all";
			_back_Sort_Cash.GetComponent<UISprite>().spriteName = "btn_tab_cash";
			_back_Sort_Stone.GetComponent<UISprite>().spriteName = "btn_tab_stone_activated";
						
			_Btn_Sort_All.GetComponent<UIImageButton>().normalSprite = "btn_tab_all";
			_Btn_Sort_All.GetComponent<UIImageButton>().hoverSprite = "btn_tab_all";
			
			_Btn_Sort_Cash.GetComponent<UIImageButton>().normalSprite = "btn_tab_cash";
			_Btn_Sort_Cash.GetComponent<UIImageButton>().hoverSprite = "btn_tab_cash";
			
			_Btn_Sort_Stone.GetComponent<UIImageButton>().normalSprite = "btn_tab_stone_activated";
			_Btn_Sort_Stone.GetComponent<UIImageButton>().hoverSprite = "btn_tab_stone_activated";
			break;
		}
	}
	
	/// <summary>
	/// Each cached object that is still set is destroyed and its field cleared, so a reference is
	/// never left pointing at a destroyed object.
	/// </summary>
	private void OnDestroy()
	{
		if ( _Btn_Card != null )
		{
			Destroy( _Btn_Card );
			_Btn_Card = null;
		}
		
		if ( _back_Card != null )
		{
			Destroy( _back_Card );
			_back_Card = null;
		}
		
		if ( _Btn_Item != null )
		{
			Destroy( _Btn_Item );
			_Btn_Item = null;
		}
		
		if ( _back_Item != null )
		{
			Destroy( _back_Item );
			_back_Item = null;
		}
		
		// All
		
		if ( _Btn_Sort_All != null )
		{
			Destroy( _Btn_Sort_All );
			_Btn_Sort_All = null;
		}
		
		if ( _back_Sort_All != null )
		{
			Destroy( _back_Sort_All );
			_back_Sort_All = null;
		}
		
		// Cash
		
		if ( _Btn_Sort_Cash != null )
		{
			Destroy( _Btn_Sort_Cash );
			_Btn_Sort_Cash = null;
		}
		
		if ( _back_Sort_Cash != null )
		{
			Destroy( _back_Sort_Cash );
			_back_Sort_Cash = null;
		}
		
		// Stone
		
		if ( _Btn_Sort_Stone != null )
		{
			Destroy( _Btn_Sort_Stone );
			_Btn_Sort_Stone = null;
		}
		
		if ( _back_Sort_Stone != null )
		{
			Destroy( _back_Sort_Stone );
			_back_Sort_Stone = null;
		}
	}
}
