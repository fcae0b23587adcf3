/*
 * Drives the lobby screen, which has five navigation tabs and a ten-step first-run tutorial
 * overlay. SettingObject finds child objects by name in Awake, before Awake hides them, and every
 * other method works through those references. Tab clicks forward to the StageLobby held by
 * OutGame._stage and then swap the highlighted tab sprites. The tutorial runs only while
 * Registry._info_ExplainMain is "0". Each click on this object either finishes the typing text or,
 * once the current step's fade-in has ended, advances _explain_Index and lets ExplainMain redraw
 * the overlay. Leaving step 9 stores "1" and writes the login info.
 */
using UnityEngine;

public class UILobby : MonoBehaviour {
	GameObject _btn_Hero = null;
	GameObject _back_Hero = null;
	GameObject _btn_Shop = null;
	GameObject _back_Shop = null;
	GameObject _btn_Battle = null;
	GameObject _back_Battle = null;
	GameObject _btn_Deck = null;
	GameObject _back_Deck = null;
	GameObject _btn_Rank = null;
	GameObject _back_Rank = null;
	
	GameObject _tutorial_Group = null;
	
	UILabel _explain_Title_Label = null;
	UILabel _explain_Desc_Label = null;
	GameObject _sprMark = null;

	/// <summary>
	/// One highlight sprite for each tutorial step from 1 to 8, stored at the step number minus
	/// one. Steps 0 and 9 have none.
	/// </summary>
	GameObject [] _explainSpr = new GameObject[8];
	/// <summary>
	/// Typing effect on DescLabel. OnClick uses IsShowText and SkipText so that a click during
	/// typing finishes the text instead of advancing.
	/// </summary>
	TextEffect Desc_Label_TextEffect = null;
	
	/// <summary>
	/// Current tutorial step, from 0 to 9. OnClick takes it to 10 to end the tutorial. It indexes
	/// popPos directly and arrPos and arrRot at minus one.
	/// </summary>
	int _explain_Index = 0;
	/// <summary>
	/// Container moved to popPos[step] at each step.
	/// </summary>
	GameObject _explainAll = null;
	GameObject _explain_Arrow = null;
	/// <summary>
	/// Number of highlight fades that have finished. Steps 1 to 8 each start exactly one fade, so
	/// once the current step's fade is done this equals the step number, which is what OnClick
	/// waits for.
	/// </summary>
	int _tweenEndCount = 0;
	
	/// <summary>
	/// Overlay position for each step from 0 to 9, read by ExplainMain with the step number as the
	/// index, so it needs ten entries.
	/// </summary>
	Vector3 [] popPos = {
		new Vector3(170f,-48f,0f), // 0.
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),
		new Vector3(-7f,-174f,0f), // 4,

		new Vector3(24f,-174f,0f), 
		new Vector3(313f,-174f,0f),
		new Vector3(328f,-174f,0f),
		new Vector3(192f,-93f,0f), 
		new Vector3(105f,-85f,0f), // 9.
	};
	
	/// <summary>
	/// Arrow position for steps 1 to 8, read at the step number minus one, so entry 0 belongs to
	/// step 1. It has eight entries.
	/// </summary>
	Vector3 [] arrPos = {
		new Vector3(110f,147f,0f), // 0.
		new Vector3(110f,45f,0f),
		new Vector3(110f,-50f,0f),
		new Vector3(-350f,-210f,0f),
		new Vector3(-160f,-210f,0f), // 4,
		
		new Vector3(160f,-210f,0f), 
		new Vector3(350f,-210f,0f),
		new Vector3(230f,-138f,0f), 
	};
	
	/// <summary>
	/// Arrow rotation in degrees, paired entry by entry with arrPos.
	/// </summary>
	Vector3 [] arrRot = {
		new Vector3(0f,0f,90f), // 0.
		new Vector3(0f,0f,90f),
		new Vector3(0f,0f,90f),
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f), // 4,
		
		new Vector3(0f,0f,0f), 
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,45f), 
	};

	
	/// <summary>
	/// Children are looked up first, because GetComponentsInChildren without arguments skips
	/// inactive objects and the lines below switch them off. Both counters return to zero so the
	/// tutorial starts at step 0.
	/// </summary>
	void Awake() {
		SettingObject();
		_sprMark.SetActive(false);
		
		for(int i=0; i<8; i++) {
			_explainSpr[i].SetActive(false);
		}
		
		_explain_Title_Label.transform.gameObject.SetActive(false);
		_explain_Desc_Label.transform.gameObject.SetActive(false);
		
		_tutorial_Group.SetActive(false);
		_explain_Arrow.SetActive(false);
		
		_tweenEndCount = 0;
		_explain_Index = 0;
	}
	
	// Use this for initialization
	void Start () {
		// Highlights Battle as the starting tab before the tutorial check.
		ChangeButton_BackImage(0);
		CheckSingleStage();
	}
	
	/// <summary>
	/// Only the exact string "0" starts the tutorial. Any other value, null included, hides the
	/// overlay.
	/// </summary>
	void CheckSingleStage() {
		if(Registry._info_ExplainMain == "0") {
			ViewExplainMain(true);
			ExplainMain();
		} else {
			_tutorial_Group.SetActive(false);
			ViewExplainMain(false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick() {
		// Clicks are ignored unless the tutorial overlay is active.
		if(_tutorial_Group.activeSelf) {
			// A click during typing only completes the current text, and a later click advances
			// the step.
			if(Desc_Label_TextEffect.IsShowText()) {
				Desc_Label_TextEffect.SkipText();
			} else {
				// Steps 0 and 9 start no fade, so they advance at once. From step 9 the index
				// becomes 10 and the tutorial closes instead of drawing a step.
				if(_explain_Index == 0 || _explain_Index == 9) {
					_explain_Index++;
					if(_explain_Index == 10) {
						ViewExplainMain(false);
						// Marks the tutorial as seen, and CheckSingleStage will not start it while
						// this value is not "0".
						Registry._info_ExplainMain = "1";
						Registry._loginfo.WriteLoginInfo();
					} else {
						ExplainMain();
					}
				} else {
					// Steps 1 to 8 wait for their fade. At step 3, for example, the fades for
					// steps 1, 2 and 3 must all have called ExplainAlphaEnd, making _tweenEndCount
					// 3, and any earlier click does nothing. The previous step's sprite is then
					// hidden before the next one fades in.
					if(_explain_Index == _tweenEndCount) {
						SpriteDelTweenAlpha(_explain_Index-1);
						_explain_Index++;
						ExplainMain();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Unlike the tab handlers, this does not change the highlighted tab. The cast throws if the
	/// current stage component is not a StageLobby.
	/// </summary>
	public void ClickCampaign() {
		StageLobby stage = (StageLobby) OutGame._stage.GetCurComponent();
		stage.StartCampaign();
	}
	
	/// <summary>
	/// Matches children by exact GameObject name. A name that is not found leaves its field null,
	/// and if two children share a name, the one visited later wins. The search includes this
	/// object itself but only active objects.
	/// </summary>
	public void SettingObject() {
		Transform[] trans = GetComponentsInChildren<Transform>();
		foreach(Transform tr in trans) {
			if(tr.gameObject.name == "Back_Hero") {
				_back_Hero = tr.gameObject;
			}
			else if(tr.gameObject.name == "Back_Shop") {
				_back_Shop = tr.gameObject;
			}
			else if(tr.gameObject.name == "Back_Battle") {
				_back_Battle = tr.gameObject;
			}
			else if(tr.gameObject.name == "Back_Deck") {
				_back_Deck = tr.gameObject;
			}
			else if(tr.gameObject.name == "Back_Rank") {
				_back_Rank = tr.gameObject;
			}
			else if(tr.gameObject.name == "Btn_Battle") {
				_btn_Battle = tr.gameObject;
			}
			else if(tr.gameObject.name == "Btn_Deck") {
				_btn_Deck = tr.gameObject;
			}
			else if(tr.gameObject.name == "Btn_Hero") {
				_btn_Hero = tr.gameObject;
			}
			else if(tr.gameObject.name == "Btn_Rank") {
				_btn_Rank = tr.gameObject;
			}
			else if(tr.gameObject.name == "Btn_Shop") {
				_btn_Shop = tr.gameObject;
			}
			else if(tr.gameObject.name == "Tutorial_Group") {
				_tutorial_Group = tr.gameObject;
			}
			else if(tr.gameObject.name == "TitleLabel") {
				// Needs a UILabel on TitleLabel. Its text starts empty.
				_explain_Title_Label = tr.gameObject.GetComponent<UILabel>();
				_explain_Title_Label.text = string.Empty;
			}
			else if(tr.gameObject.name == "DescLabel") {
				_explain_Desc_Label = tr.gameObject.GetComponent<UILabel>();
				_explain_Desc_Label.text = string.Empty;
				// The typing effect must sit on the same object as DescLabel's UILabel.
				Desc_Label_TextEffect = tr.gameObject.GetComponent<TextEffect>();
			}
			else if(tr.gameObject.name == "Sprite_1") {
				_explainSpr[0] = tr.gameObject;
			}
			else if(tr.gameObject.name == "Sprite_2") {
				_explainSpr[1] = tr.gameObject;
			}
			else if(tr.gameObject.name == "Sprite_3") {
				_explainSpr[2] = tr.gameObject;
			}
			else if(tr.gameObject.name == "Sprite_4") {
				_explainSpr[3] = tr.gameObject;
			}
			else if(tr.gameObject.name == "Sprite_5") {
				_explainSpr[4] = tr.gameObject;
			}
			else if(tr.gameObject.name == "Sprite_6") {
				_explainSpr[5] = tr.gameObject;
			}
			else if(tr.gameObject.name == "Sprite_7") {
				_explainSpr[6] = tr.gameObject;
			}
			else if(tr.gameObject.name == "Sprite_8") {
				_explainSpr[7] = tr.gameObject;
			}
			else if(tr.gameObject.name == "SprMark") {
				_sprMark = tr.gameObject;
			}
			else if(tr.gameObject.name == "Explain") {
				_explainAll = tr.gameObject;
			}
			else if(tr.gameObject.name == "ArrowExplain") {
				_explain_Arrow = tr.gameObject;
			}
		}
	}
	
	/// <summary>
	/// Each tab handler forwards to StageLobby and then highlights its own tab, using the type
	/// numbers handled in ChangeButton_BackImage.
	/// </summary>
	public void ClickHero() {
		StageLobby stage = (StageLobby) OutGame._stage.GetCurComponent();
		stage.NaviClick_Hero();
		ChangeButton_BackImage(1);
	}
	
	public void ClickShop() {
		StageLobby stage = (StageLobby) OutGame._stage.GetCurComponent();
		stage.NaviClick_Shop();
		ChangeButton_BackImage(2);
	}
	
	public void ClickBattle() {
		StageLobby stage = (StageLobby) OutGame._stage.GetCurComponent();
		stage.NaviClick_Battle();
		ChangeButton_BackImage(0);
	}
	public void ClickDeck() {
		StageLobby stage = (StageLobby) OutGame._stage.GetCurComponent();
		stage.NaviClick_Deck();
		ChangeButton_BackImage(3);
	}
	public void ClickRank() {
		StageLobby stage = (StageLobby) OutGame._stage.GetCurComponent();
		stage.NaviClick_Rank();
		ChangeButton_BackImage(4);
	}
	
	/// <summary>
	/// Types are 0 battle, 1 hero, 2 shop, 3 deck and 4 rank. The chosen tab's background and its
	/// button's normal and hover sprites get the name ending in _activated, and all other tabs get
	/// the plain name. Any other type leaves every sprite unchanged.
	/// </summary>
	public void ChangeButton_BackImage(int type) {
		// Searches again if any tab reference is missing. An object that is inactive at that
		// moment still will not be found.
		if(_back_Hero == null || _back_Shop == null || _back_Battle == null
		|| _back_Deck == null || _back_Rank == null || _btn_Battle == null
		|| _btn_Deck == null || _btn_Hero == null || _btn_Rank == null
		|| _btn_Shop==null ) {
			SettingObject();
		}
		
		switch(type) {
		case 0:	// battle
			_back_Battle.GetComponent<UISprite>().spriteName = "btn_battle_activated";
			_back_Hero.GetComponent<UISprite>().spriteName = "btn_hero";
			_back_Shop.GetComponent<UISprite>().spriteName = "btn_shop";
			_back_Deck.GetComponent<UISprite>().spriteName = "btn_deck";
			_back_Rank.GetComponent<UISprite>().spriteName = "btn_rank";
			
			// Normal and hover get the same name, so hovering a button shows no different sprite.
			_btn_Battle.GetComponent<UIImageButton>().normalSprite = "btn_battle_activated";
			_btn_Battle.GetComponent<UIImageButton>().hoverSprite = "btn_battle_activated";
			
			_btn_Deck.GetComponent<UIImageButton>().normalSprite = "btn_deck";
			_btn_Deck.GetComponent<UIImageButton>().hoverSprite = "btn_deck";

			_btn_Hero.GetComponent<UIImageButton>().normalSprite = "btn_hero";
			_btn_Hero.GetComponent<UIImageButton>().hoverSprite = "btn_hero";
			
			_btn_Rank.GetComponent<UIImageButton>().normalSprite = "btn_rank";
			_btn_Rank.GetComponent<UIImageButton>().hoverSprite = "btn_rank";
			
			_btn_Shop.GetComponent<UIImageButton>().normalSprite = "btn_shop";
			_btn_Shop.GetComponent<UIImageButton>().hoverSprite = "btn_shop";
			break;
		case 1:	// hero
			_back_Hero.GetComponent<UISprite>().spriteName = "btn_hero_activated";
			_back_Battle.GetComponent<UISprite>().spriteName = "btn_battle";
			_back_Shop.GetComponent<UISprite>().spriteName = "btn_shop";
			_back_Deck.GetComponent<UISprite>().spriteName = "btn_deck";
			_back_Rank.GetComponent<UISprite>().spriteName = "btn_rank";
			
			_btn_Battle.GetComponent<UIImageButton>().normalSprite = "btn_battle";
			_btn_Battle.GetComponent<UIImageButton>().hoverSprite = "btn_battle";
			
			_btn_Deck.GetComponent<UIImageButton>().normalSprite = "btn_deck";
			_btn_Deck.GetComponent<UIImageButton>().hoverSprite = "btn_deck";

			_btn_Hero.GetComponent<UIImageButton>().normalSprite = "btn_hero_activated";
			_btn_Hero.GetComponent<UIImageButton>().hoverSprite = "btn_hero_activated";
			
			_btn_Rank.GetComponent<UIImageButton>().normalSprite = "btn_rank";
			_btn_Rank.GetComponent<UIImageButton>().hoverSprite = "btn_rank";
			
			_btn_Shop.GetComponent<UIImageButton>().normalSprite = "btn_shop";
			_btn_Shop.GetComponent<UIImageButton>().hoverSprite = "btn_shop";
			break;
		case 2:	// shop
			_back_Shop.GetComponent<UISprite>().spriteName = "btn_shop_activated";
			_back_Battle.GetComponent<UISprite>().spriteName = "btn_battle";
			_back_Hero.GetComponent<UISprite>().spriteName = "btn_hero";
			_back_Deck.GetComponent<UISprite>().spriteName = "btn_deck";
			_back_Rank.GetComponent<UISprite>().spriteName = "btn_rank";
			
			_btn_Battle.GetComponent<UIImageButton>().normalSprite = "btn_battle";
			_btn_Battle.GetComponent<UIImageButton>().hoverSprite = "btn_battle";
			
			_btn_Deck.GetComponent<UIImageButton>().normalSprite = "btn_deck";
			_btn_Deck.GetComponent<UIImageButton>().hoverSprite = "btn_deck";

			_btn_Hero.GetComponent<UIImageButton>().normalSprite = "btn_hero";
			_btn_Hero.GetComponent<UIImageButton>().hoverSprite = "btn_hero";
			
			_btn_Rank.GetComponent<UIImageButton>().normalSprite = "btn_rank";
			_btn_Rank.GetComponent<UIImageButton>().hoverSprite = "btn_rank";
			
			_btn_Shop.GetComponent<UIImageButton>().normalSprite = "btn_shop_activated";
			_btn_Shop.GetComponent<UIImageButton>().hoverSprite = "btn_shop_activated";
		
			break;
		case 3:	// deck
			_back_Deck.GetComponent<UISprite>().spriteName = "btn_deck_activated";
			_back_Battle.GetComponent<UISprite>().spriteName = "btn_battle";
			_back_Shop.GetComponent<UISprite>().spriteName = "btn_shop";
			_back_Hero.GetComponent<UISprite>().spriteName = "btn_hero";
			_back_Rank.GetComponent<UISprite>().spriteName = "btn_rank";
			
			_btn_Battle.GetComponent<UIImageButton>().normalSprite = "btn_battle";
			_btn_Battle.GetComponent<UIImageButton>().hoverSprite = "btn_battle";
			
			_btn_Deck.GetComponent<UIImageButton>().normalSprite = "btn_deck_activated";
			_btn_Deck.GetComponent<UIImageButton>().hoverSprite = "btn_deck_activated";

			_btn_Hero.GetComponent<UIImageButton>().normalSprite = "btn_hero";
			_btn_Hero.GetComponent<UIImageButton>().hoverSprite = "btn_hero";
			
			_btn_Rank.GetComponent<UIImageButton>().normalSprite = "btn_rank";
			_btn_Rank.GetComponent<UIImageButton>().hoverSprite = "btn_rank";
			
			_btn_Shop.GetComponent<UIImageButton>().normalSprite = "btn_shop";
			_btn_Shop.GetComponent<UIImageButton>().hoverSprite = "btn_shop";
		
			break;
		case 4:	// rank
			_back_Rank.GetComponent<UISprite>().spriteName = "btn_rank_activated";
			_back_Battle.GetComponent<UISprite>().spriteName = "btn_battle";
			_back_Shop.GetComponent<UISprite>().spriteName = "btn_shop";
			_back_Deck.GetComponent<UISprite>().spriteName = "btn_deck";
			_back_Hero.GetComponent<UISprite>().spriteName = "btn_hero";
			
			_btn_Battle.GetComponent<UIImageButton>().normalSprite = "btn_battle";
			_btn_Battle.GetComponent<UIImageButton>().hoverSprite = "btn_battle";
			
			_btn_Deck.GetComponent<UIImageButton>().normalSprite = "btn_deck";
			_btn_Deck.GetComponent<UIImageButton>().hoverSprite = "btn_deck";

			_btn_Hero.GetComponent<UIImageButton>().normalSprite = "btn_hero";
			_btn_Hero.GetComponent<UIImageButton>().hoverSprite = "btn_hero";
			
			_btn_Rank.GetComponent<UIImageButton>().normalSprite = "btn_rank_activated";
			_btn_Rank.GetComponent<UIImageButton>().hoverSprite = "btn_rank_activated";
			
			_btn_Shop.GetComponent<UIImageButton>().normalSprite = "btn_shop";
			_btn_Shop.GetComponent<UIImageButton>().hoverSprite = "btn_shop";
			break;
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// Hiding also turns off all eight highlight sprites, while showing leaves them alone because
	/// ExplainMain turns them on one per step. Both labels are cleared either way, so step 0 shows
	/// no title. The arrow and the mark are not changed here.
	/// </summary>
	public void ViewExplainMain(bool view) {
		if(!view) {
			for(int i=0; i<8; i++) {
				_explainSpr[i].SetActive(false);
			}
		}
		
		_explain_Title_Label.text = string.Empty;
		_explain_Desc_Label.text = string.Empty;

		_explain_Title_Label.transform.gameObject.SetActive(view);
		_explain_Desc_Label.transform.gameObject.SetActive(view);
		
		_tutorial_Group.SetActive(view);

	}
	
	/// <summary>
	/// Draws the overlay for _explain_Index, with text taken from Registry._uitext._uitext_info.
	/// Step 0 uses entry 41 and step 9 uses entry 58, both as description only. Step k from 1 to 8
	/// uses entry 40+2k for the title and 41+2k for the description, so step 3 uses 46 and 47.
	/// Steps 1 to 8 also fade in highlight sprite k-1 and show the arrow. An index outside 0 to 9
	/// changes nothing.
	/// </summary>
	public void ExplainMain() {
		switch(_explain_Index) {
		case(0):
			string _str_main_0 = Registry._uitext._uitext_info[41]._text;
			_explain_Desc_Label.text = _str_main_0;
			// The second argument is 30 for steps 0 to 2 and 50 from step 3 on.
			Desc_Label_TextEffect.ShowTextEffect(_str_main_0, 30);
			Vector3 _popPos = _explainAll.transform.localPosition;
			// Only popPos[step] is used, and the position read on the line before is replaced.
			_popPos = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos;
			
			// The arrow must stay hidden at step 0, because a shown arrow would read arrPos at
			// index -1.
			ViewArrow(false);
			break;
		case(1):
			string _str_main_1_1 = Registry._uitext._uitext_info[42]._text;
			_explain_Title_Label.text = _str_main_1_1;
			string _str_main_1_2 = Registry._uitext._uitext_info[43]._text;
			_explain_Desc_Label.text = _str_main_1_2;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_1_2, 30);
			SpriteAddTweenAlpha(_explain_Index-1);
			
			// Steps 1 to 3 show the mark with their own sprite, and MakePixelPerfect resizes it to
			// that sprite. Steps 4 to 8 hide it again.
			_sprMark.SetActive(true);
			_sprMark.GetComponent<UISprite>().spriteName = "popup_text_campaign";
			_sprMark.GetComponent<UISprite>().MakePixelPerfect();
			
			Vector3 _popPos_1 = _explainAll.transform.localPosition;
			_popPos_1 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_1;
			ViewArrow(true);
			break;
		case(2):
			string _str_main_2_1 = Registry._uitext._uitext_info[44]._text;
			_explain_Title_Label.text = _str_main_2_1;
			string _str_main_2_2 = Registry._uitext._uitext_info[45]._text;
			_explain_Desc_Label.text = _str_main_2_2;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_2_2, 30);
			SpriteAddTweenAlpha(_explain_Index-1);
			
			_sprMark.SetActive(true);
			_sprMark.GetComponent<UISprite>().spriteName = "popup_text_pve";
			_sprMark.GetComponent<UISprite>().MakePixelPerfect();
			
			Vector3 _popPos_2 = _explainAll.transform.localPosition;
			_popPos_2 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_2;
			ViewArrow(true);
			break;
		case(3):
			string _str_main_3_1 = Registry._uitext._uitext_info[46]._text;
			_explain_Title_Label.text = _str_main_3_1;
			string _str_main_3_2 = Registry._uitext._uitext_info[47]._text;
			_explain_Desc_Label.text = _str_main_3_2;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_3_2, 50);
			SpriteAddTweenAlpha(_explain_Index-1);
			
			_sprMark.SetActive(true);
			_sprMark.GetComponent<UISprite>().spriteName = "popup_text_pvp";
			_sprMark.GetComponent<UISprite>().MakePixelPerfect();
			
			Vector3 _popPos_3 = _explainAll.transform.localPosition;
			_popPos_3 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_3;
			ViewArrow(true);
			break;
		case(4):
			string _str_main_4_1 = Registry._uitext._uitext_info[48]._text;
			_explain_Title_Label.text = _str_main_4_1;
			string _str_main_4_2 = Registry._uitext._uitext_info[49]._text;
			_explain_Desc_Label.text = _str_main_4_2;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_4_2, 50);
			SpriteAddTweenAlpha(_explain_Index-1);
			
			// Hidden from step 4 on, so the mark left over from step 3 disappears.
			_sprMark.SetActive(false);
			
			Vector3 _popPos_4 = _explainAll.transform.localPosition;
			_popPos_4 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_4;
			ViewArrow(true);
			break;
		case(5):
			string _str_main_5_1 = Registry._uitext._uitext_info[50]._text;
			_explain_Title_Label.text = _str_main_5_1;
			string _str_main_5_2 = Registry._uitext._uitext_info[51]._text;
			_explain_Desc_Label.text = _str_main_5_2;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_5_2, 50);
			SpriteAddTweenAlpha(_explain_Index-1);
			
			_sprMark.SetActive(false);
			
			Vector3 _popPos_5 = _explainAll.transform.localPosition;
			_popPos_5 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_5;
			ViewArrow(true);
			break;
		case(6):
			string _str_main_6_1 = Registry._uitext._uitext_info[52]._text;
			_explain_Title_Label.text = _str_main_6_1;
			string _str_main_6_2 = Registry._uitext._uitext_info[53]._text;
			_explain_Desc_Label.text = _str_main_6_2;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_6_2, 50);
			SpriteAddTweenAlpha(_explain_Index-1);
			
			_sprMark.SetActive(false);
			
			Vector3 _popPos_6 = _explainAll.transform.localPosition;
			_popPos_6 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_6;
			ViewArrow(true);
			break;
		case(7):
			string _str_main_7_1 = Registry._uitext._uitext_info[54]._text;
			_explain_Title_Label.text = _str_main_7_1;
			string _str_main_7_2 = Registry._uitext._uitext_info[55]._text;
			_explain_Desc_Label.text = _str_main_7_2;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_7_2, 50);
			SpriteAddTweenAlpha(_explain_Index-1);
			
			_sprMark.SetActive(false);
			
			Vector3 _popPos_7 = _explainAll.transform.localPosition;
			_popPos_7 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_7;
			ViewArrow(true);
			break;
		case(8):
			string _str_main_8_1 = Registry._uitext._uitext_info[56]._text;
			_explain_Title_Label.text = _str_main_8_1;
			string _str_main_8_2 = Registry._uitext._uitext_info[57]._text;
			_explain_Desc_Label.text = _str_main_8_2;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_8_2, 50);
			SpriteAddTweenAlpha(_explain_Index-1);
			
			_sprMark.SetActive(false);
			
			Vector3 _popPos_8 = _explainAll.transform.localPosition;
			_popPos_8 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_8;
			ViewArrow(true);
			break;
		case(9):
			string _str_main_9 = Registry._uitext._uitext_info[58]._text;
			_explain_Desc_Label.text = _str_main_9;
			Desc_Label_TextEffect.ShowTextEffect(_str_main_9, 50);
			Vector3 _popPos_9 = _explainAll.transform.localPosition;
			_popPos_9 = popPos[_explain_Index];
			_explainAll.transform.localPosition = _popPos_9;
			// arrPos has no entry for step 9, so the arrow must stay hidden here.
			ViewArrow(false);
			break;
		}
	}
	
	/// <summary>
	/// Hides the sprite at this index. The index must be 0 to 7, or the array access throws.
	/// </summary>
	public void SpriteDelTweenAlpha(int delindex) {
		if(_explainSpr[delindex] != null) {
			_explainSpr[delindex].SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows sprite viewindex and fades its alpha from 0 to 1 over 0.7 seconds, adding a TweenAlpha
	/// the first time and reusing it afterwards. ResetToBeginning makes a reused tween start again
	/// from 0. When the fade ends, the tween calls ExplainAlphaEnd by name on this object, so
	/// renaming that method stops the count and OnClick never advances past steps 1 to 8.
	/// </summary>
	public void SpriteAddTweenAlpha(int viewindex) {
		_explainSpr[viewindex].SetActive(true);
		TweenAlpha _alpha = null;
		if(_explainSpr[viewindex].GetComponent<TweenAlpha>() == null) {
			_alpha = _explainSpr[viewindex].AddComponent<TweenAlpha>();
		} else {
			_alpha = _explainSpr[viewindex].GetComponent<TweenAlpha>();
		}

		_alpha.from = 0f;
		_alpha.to = 1f;
		_alpha.duration = 0.7f;
		_alpha.eventReceiver = gameObject;
		_alpha.callWhenFinished = "ExplainAlphaEnd";
		_alpha.ResetToBeginning();
		_alpha.PlayForward();		
	}
	
	/// <summary>
	/// Called by name from each highlight fade when it finishes. OnClick compares this count with
	/// the step number.
	/// </summary>
	public void ExplainAlphaEnd() {
		_tweenEndCount++;
	}
	
	/// <summary>
	/// Shows or hides the arrow. When shown, it takes position and rotation from arrPos and arrRot
	/// at _explain_Index minus one, so the index must be 1 to 8.
	/// </summary>
	public void ViewArrow(bool view) {
		_explain_Arrow.SetActive(view);
		if(view) {
			Vector3 _arrPos = _explain_Arrow.transform.localPosition;
			_arrPos = arrPos[_explain_Index-1];
			_explain_Arrow.transform.localPosition = _arrPos;
			Vector3 _arrRot =_explain_Arrow.transform.localEulerAngles;
			_arrRot = arrRot[_explain_Index-1];
			_explain_Arrow.transform.localEulerAngles = _arrRot;
		}
	}
}
