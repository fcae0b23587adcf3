/*
 * Runs the hero shop window: a row of hero items built from a prefab, and a detail panel with
 * name, skill text, purchase terms, HP, shield, prices and buy or select buttons. Awake finds the
 * list table among its own children, and the detail widgets anywhere under its parent, by name.
 * Each detail method searches again if its widgets are null. SetHeroList adds one item per call.
 * ChangeHeroMain loads a hero, refreshes the panel and records _select_Avatar_Index, which the
 * buy, select and info clicks pass to StageLobby. Sale prices come from Registry's event list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAvatar : MonoBehaviour
{
		private GameObject _avatarList;				// 영웅을 보여줄 테이블 오브젝트
		private int _index_count;					// 영웅 오브젝트를 만들 하나의 인덱스 
		public Dictionary<int, GameObject> AvatarItems;	// 영웅 오브젝트 딕션너리

		/// <summary>
		/// Holds the item prefab, loaded on first use in SetHeroList and reused for later items.
		/// </summary>
		private GameObject _loadItem;

		/// <summary>
		/// Records the hero shown in the detail panel, which may differ from the player's equipped
		/// hero; ClickSelect compares the two.
		/// </summary>
		private int _select_Avatar_Index;
		public int SelectAvatarIndex
		{
				set{
						_select_Avatar_Index = value;
				}
		}

		private GameObject _avatar_Name_Label;		// 영웅 상세창 영웅 이름
		private GameObject _avatar_Desc_Label;		// 영웅 상세창 영웅 설명
		private GameObject _buySet;					// 영웅 상세창 - 아직 산 영웅
		private GameObject _SelectSet;				// 영웅 상세창 - 샀지만 고르지 않은 영웅
		private GameObject _buySet_CashLabel;		// 영웅 상세창 - 영웅잠금: 캐시 가격
		private GameObject _buySet_StoneLabel;		// 영웅 상세창 - 영웅잠금: 스톤 가격
		private GameObject _avatar_Terms_Label;		// 영웅 상세창 영웅 구매 조건 텍스트
		private GameObject _btn_Stone;				// 영웅 상세창 스톤 버튼
		private GameObject _btn_Cash;				// 영웅 상세창 캐시 버튼
		private GameObject _label_HP;				// 영웅 상세창 HP 텍스트
		private GameObject _label_Shield;			// 영웅 상세창 Shield 텍스트
		/// <summary>
		/// Marks a sale and is shown only when GetEvent finds an avatar event for the displayed
		/// hero.
		/// </summary>
		private GameObject _spr_Sale;

		// Use this for initialization
		void Awake ()
		{
				// The window search runs first, so _spr_Sale is set before it is hidden below.
				SettingWindowObject();
				SettingTableObject();
				AvatarItems = new Dictionary<int, GameObject>();
				_loadItem = null;
				_spr_Sale.SetActive (false);
		}
		
		void Start ()
		{
		}

		void Update ()
		{
		}

		// 영웅을 보여줄 테이블을 찾는다.
		public void SettingTableObject()
		{
				Transform[] findObject = GetComponentsInChildren<Transform>();
				foreach ( var _find in findObject){
						// If several children share this name, the last one enumerated wins.
						if(_find.gameObject.name == "Avatar_ListTable"){
								_avatarList = _find.gameObject;
						}
				}
		}

		// 상세창 오브젝트들을 찾는다.
		public void SettingWindowObject()
		{
				// The search covers the whole hierarchy under the parent, so detail widgets
				// outside this object are found.
				Transform[] findObject = transform.parent.GetComponentsInChildren<Transform>();
				foreach ( var _find in findObject){
						if(_find.gameObject.name == "BuySet"){
								_buySet = _find.gameObject;
						}else if(_find.gameObject.name == "SelectSet"){
								_SelectSet = _find.gameObject;
						}else if(_find.gameObject.name == "Desc_Label"){
								_avatar_Desc_Label = _find.gameObject;
						}else if(_find.gameObject.name == "HeroName_Label"){
								_avatar_Name_Label = _find.gameObject;
						}else if(_find.gameObject.name == "CashBuyLabel"){
								_buySet_CashLabel = _find.gameObject;
						}else if(_find.gameObject.name == "StoneBuyLabel"){
								_buySet_StoneLabel = _find.gameObject;
						}else if(_find.gameObject.name == "Terms_Label"){
								_avatar_Terms_Label = _find.gameObject;
						}else if(_find.gameObject.name == "StoneBuyBtn"){
								_btn_Stone = _find.gameObject;
						}else if(_find.gameObject.name == "CashBuyBtn"){
								_btn_Cash = _find.gameObject;
						}else if(_find.gameObject.name == "Shield_Label"){
								_label_Shield = _find.gameObject;
						}else if(_find.gameObject.name == "HP_Label"){
								_label_HP = _find.gameObject;
						}else if(_find.gameObject.name == "Spr_Sale"){
								_spr_Sale = _find.gameObject;
						}
				}
		}

		// 상세창을 샀지만 선택 안 했는 지 아직 사지 않은 영웅인지 판단하는 함수
		public void BuyOrSelectSetView(int type, int index)
		{
				if(_buySet == null || _SelectSet == null )
				{
						SettingWindowObject();
				}
			
				// A type of 0 means not bought: the buy set is shown with prices and buttons. A
				// type of 1 means owned: the select set is shown unless this hero is already
				// equipped. Any other value changes nothing.
				if(type == 0)
				{
						_buySet.SetActive(true);
						_SelectSet.SetActive(false);
						SetCashAndStoneLabel(index);
						BuyBtnView(index);
				}
				else if(type == 1)
				{	
						_buySet.SetActive(false);
						_SelectSet.SetActive(!(Registry._playerInfo._select_avatar == index));
				}
		}

		// 상세창 캐시 스톤 버튼 보여지고 숨겨지게 함수
		public void BuyBtnView(int index)
		{
				if(_btn_Stone == null || _btn_Cash == null)
				{
						SettingWindowObject();
				}

				// A hero is buyable only when the open value is "Yes". In that case the cash
				// button always shows; otherwise both buttons and the buy set are hidden.
				string openValue = Registry._avatarinfo.GetOpenValue(index);

				if(openValue == "Yes")
				{
						_btn_Cash.SetActive(true);
						string buyTerm = Registry._avatarinfo.GetBuyTerm(index);
				
						// The stone button depends on the term. "None" always shows it. "Campaign"
						// needs single-stage progress of at least Condition1, so condition 5 with
						// stage 4 hides it. "Play_pvp" needs a win count of at least Condition1.
						// Any other term leaves the button as it was.
						if(buyTerm == "None")
				{
								_btn_Stone.SetActive(true);
						}
						else if(buyTerm =="Campaign")
				{
								int stage = Registry._avatarinfo.GetCondition1(index);
								int player = Registry._playerInfo.GetPlayerSingleStage();

								if(player >= stage)
						{
										_btn_Stone.SetActive(true);
								}
								else
						{
										_btn_Stone.SetActive(false);
								}

						}else if(buyTerm == "Play_pvp")
				{
								int playCount = Registry._avatarinfo.GetCondition1(index);
								int  playerPlay = Registry._playerInfo.GetPlayerWin();

								if(playerPlay >= playCount)
						{
										_btn_Stone.SetActive(true);
								}
								else{
										_btn_Stone.SetActive(false);
								}
						}
				}else
		{
				_btn_Stone.SetActive(false);
				_btn_Cash.SetActive(false);
				_buySet.SetActive(false);
		}
		}

		// 상세창 상세 정보 새로고침
		public void SetCashAndStoneLabel(int index)
		{
				if(_buySet_CashLabel == null || _buySet_StoneLabel == null )
				{
						SettingWindowObject();
				}

				int stonePrice = Registry._avatarinfo.GetStonePrice(index);
				int cashPrcie = Registry._avatarinfo.GetGemPrice(index);

				bool isEvent = GetEvent (index);

				// During an avatar event, the gem price is replaced by the event's apply_value.
				if(isEvent)
				{
					cashPrcie = GetEventPrice(index);
				}

				string cash = string.Empty;

				// Event prices are wrapped in a bracket color tag closed by [-], so the label
				// shows them tinted.
				if(isEvent)
					cash = string.Format("[C80000]{0:n0}[-]", 	cashPrcie);
				else
					cash = string.Format("{0:n0}", 	cashPrcie);
			
				// The "n0" format adds group separators and no decimals, so 12500 shows as
				// "12,500" in an English culture.
				string stone = string.Format("{0:n0}", 	stonePrice);
				
				_buySet_CashLabel.GetComponent<UILabel>().text = cash;
				_buySet_StoneLabel.GetComponent<UILabel>().text = stone;
		}

		// 상세창 상세 텍스트 채우기
		public void WindowHeroNameAndDesc(int index)
		{
				if(_avatar_Name_Label == null || _avatar_Desc_Label == null || _avatar_Terms_Label == null)
				{
						SettingWindowObject();
				}

				string name = Registry._avatarinfo.GetName(index);
				_avatar_Name_Label.GetComponent<UILabel>().text = name;

				string desc = Registry._avatarinfo.GetSKillDesc(index);
				_avatar_Desc_Label.GetComponent<UILabel>().text = desc;

				string terms = Registry._avatarinfo.GetTermsDesc(index);
				_avatar_Terms_Label.GetComponent<UILabel>().text = terms;

				string HP = Registry._avatarinfo.GetHP(index).ToString();
				_label_HP.GetComponent<UILabel>().text = HP;

				string Shield = Registry._avatarinfo.GetShield(index).ToString();
				_label_Shield.GetComponent<UILabel>().text = Shield;

				// The sale marker follows the same event lookup used for pricing.
				bool isEvent = GetEvent (index);
				_spr_Sale.SetActive (isEvent);
		}

		// 상세창에서 영웅 바꾸는 함수
		public void ChangeHeroMain(int index, bool have = true)
		{
				// The hero's model is loaded by file name before the panel is refreshed.
				string heroFileName = Registry._avatarinfo.GetFileName(index);
				OutGame._gm.LoadHero (heroFileName);

				// The have flag maps to BuyOrSelectSetView's type code, 1 for owned and 0 for not
				// bought. It defaults to owned.
				int bought = 0;
				if(have)
						bought = 1;
				else
						bought = 0;
				WindowHeroNameAndDesc(index);
				BuyOrSelectSetView (bought, index);
				_select_Avatar_Index = index;
		}

		// 영웅 사고 난 다음 상세창 딕션너리 및 상세창 갱신
		public void ChangeHeroList(int index, int openinfo)
		{
				GameObject objHeroItem = null;
				// Only an item already in the dictionary is refreshed; an unknown index does
				// nothing. The arguments mirror SetHeroList's call, with the third fixed to false.
				if (AvatarItems.TryGetValue (index, out objHeroItem)) {
						bool check = false;
						if (openinfo == 1)
								check = true;
						objHeroItem.GetComponent<UIAvatarItem> ().InitHeroItem (index, openinfo, false, check);
				}
		}
	
		// 아바타 아이템 채우기
		public void SetHeroList (int index, int openinfo)
		{
				// Lazy lookups cover calls that arrive before or without Awake's search.
				if (_avatarList == null)
					SettingTableObject();
				if(_loadItem == null)
				{
					string prefabsPath = string.Empty;
					prefabsPath = "UI/2/Prefabs/HeroItem";
					// Resources.Load returns null for a path it cannot find, which is only logged
					// here.
					_loadItem = Resources.Load(prefabsPath) as GameObject;
					
					if (_loadItem == null)
					{
						Debug.Log ("prefeb load fail  : " + prefabsPath);
					}
				}
			
				Vector3 startPos = Vector3.zero;
				GameObject tempObj = Instantiate(_loadItem) as GameObject;
				tempObj.transform.parent = _avatarList.transform;
				startPos = Vector3.zero;
			
				// Items sit in one row 160 units apart, scaled by screen width. The third item,
				// _index_count 2, at width scale 1.5 lands at x = 480.
				startPos.x = 160f * _index_count * OutGame._ui._width_Scale;
				startPos.y = 0;
				startPos.z = 0;

				Vector3 scale;
				scale.x = 1.0f * OutGame._ui._width_Scale;
				scale.y = 1.0f * OutGame._ui._height_Scale;
				scale.z = 1f;
				
				tempObj.transform.localScale = scale;
				tempObj.transform.localPosition = startPos;
			
				bool check = false;
				if(index == Registry._playerInfo._select_avatar)
						check = true;

				bool check_open = false;
				if(openinfo == 1)
						check_open = true;
				

				tempObj.GetComponent<UIAvatarItem>().InitHeroItem(index, openinfo, check, check_open);

				// Dictionary.Add throws on a duplicate key, so each hero index may be added once
				// until ClearDicTable empties the dictionary.
				AvatarItems.Add(index, tempObj);

				_index_count++;

				// Only the equipped hero's item fills the detail panel, whenever it is added.
				if(index != Registry._playerInfo._select_avatar)
				{
						return;
				}

				_select_Avatar_Index = Registry._playerInfo._select_avatar;
				ChangeHeroMain(index);
		}

		// 딕션너지 상에 있는 아바타 아이템을 모두 없에고, 딕션너리 초기화.
		public void ClearDicTable()
		{
				// Resetting the slot counter makes the next SetHeroList place its first item at x
				// = 0 again.
				_index_count = 0;

				foreach( KeyValuePair<int, GameObject> item in AvatarItems)
				{
						Destroy( item.Value);
				}
				AvatarItems.Clear();

				Transform tf = transform;
				UIScrollView sv = tf.GetComponent<UIScrollView>();
				sv.ResetPosition();
				// The scroll view is reset and the panel springs back to the origin at strength
				// 10.
				SpringPanel.Begin(gameObject, Vector3.zero, 10);
		}

		// 아바타 상세창 선택한 게 바뀔 때
		public void ListObjectUpdate()
		{
				// Entries are copied out and re-added with the same keys and objects. Along the
				// way each item's selected look is updated, and only the equipped hero is marked
				// and has its details written to the panel.
				Dictionary<int, GameObject> dicItem = new Dictionary<int, GameObject>();

				foreach(KeyValuePair<int, GameObject> item in AvatarItems)
				{
						dicItem.Add(item.Key, item.Value);
				}

				AvatarItems.Clear();

				foreach(KeyValuePair<int, GameObject> item in dicItem)
				{
						GameObject tempObj = item.Value;

						bool select = false;

						if(item.Key == Registry._playerInfo._select_avatar)
						{
								select = true;
								WindowHeroNameAndDesc (item.Key);
						}
					tempObj.GetComponent<UIAvatarItem>().BackSelectUpdate(select);
					AvatarItems.Add(item.Key, tempObj);
				}

			dicItem.Clear ();
			// The select set is hidden after every refresh.
			_SelectSet.SetActive (false);
		}

		// 아바타 선택
		public void ClickSelect()
		{
				// Choosing the already equipped hero does nothing. The second argument to
				// BuyAndSelectAvatar is 9 here, 1 for cash and 0 for stone.
				if(_select_Avatar_Index == Registry._playerInfo._select_avatar)
						return;
				// The cast throws InvalidCastException if the current stage component is not a
				// StageLobby.
				StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
				stageLobby.BuyAndSelectAvatar(_select_Avatar_Index, 9);
		}

		// 아비타 캐시 구매
		public void ClickBuyCash()
		{
				StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
				stageLobby.BuyAndSelectAvatar(_select_Avatar_Index, 1);
		}
	
	// 아바타 스톤 구매
		public void ClickBuyStone()
		{
			StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
			stageLobby.BuyAndSelectAvatar(_select_Avatar_Index, 0);
		}

		public void ClickMoreInfo()
		{
			StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
			stageLobby.ClickMoreInfoHero(_select_Avatar_Index);
		}

		// 아바타 윈도우 없 애 질 때 상세창 오브젝트 삭제
		void OnDestroy()
		{
				// Each reference is destroyed only if it was found and still exists, then cleared.
				if(_avatar_Name_Label != null)
				{
						Destroy(_avatar_Name_Label);
						_avatar_Name_Label = null;
				}

				if(_avatar_Desc_Label != null)
				{
						Destroy(_avatar_Desc_Label);
						_avatar_Desc_Label = null;
				}

				if(_buySet != null)
				{
						Destroy(_buySet);
						_buySet = null;
				}

				if(_SelectSet != null)
				{
						Destroy(_SelectSet);
						_SelectSet = null;
				}

				if(_buySet_CashLabel != null)
				{
						Destroy(_buySet_CashLabel);
						_buySet_CashLabel = null;
				}

				if(_buySet_StoneLabel != null)
				{
						Destroy(_buySet_StoneLabel);
						_buySet_StoneLabel = null;
				}

				if(_avatar_Terms_Label != null)
				{
						Destroy(_avatar_Terms_Label);
						_avatar_Terms_Label = null;
				}

				if(_btn_Stone != null)
				{
						Destroy(_btn_Stone);
						_btn_Stone = null;
				}

				if(_btn_Cash != null)
				{
						Destroy(_btn_Cash);
						_btn_Cash = null;
				}
		}

	public bool GetEvent (int index)
	{
		// Scans the first _event_list_count entries of the event list for an AVATAR event carrying
		// this hero index.
		bool isEvent = false;
		
		for (var i = 0; i < Registry._event_list_count; ++i) {
			if (Registry._event_info [i].type == NetCommon.EVENT_TYPE.AVATAR) {
				if (Registry._event_info [i].index == index) {
					isEvent = true;
				}
			}
		}
		return isEvent;
	}

	public int GetEventPrice (int index)
	{
		// If several events match, the last one's apply_value wins; with no match the price is 0.
		int priceValue = 0;

		for (var i = 0; i < Registry._event_list_count; ++i) {
			if (Registry._event_info [i].type == NetCommon.EVENT_TYPE.AVATAR) {
				if (Registry._event_info [i].index == index) {
					priceValue = Registry._event_info [i].apply_value;
				}
			}
		}

		return priceValue;
	}
}
