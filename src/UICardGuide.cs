using UnityEngine;
using System;
using System.Collections.Generic;

public class UICardGuide : MonoBehaviour {
	/// <summary>
	/// Instantiated once per child of Card_Group; the instance count sets the page size.
	/// </summary>
	GameObject _deckItem_prefab;							// 카드 등록 카드 아이템 프리팹
	
	private int _width_count;								// 가로 등록 카드 갯수
	private UISprite _back_ground;							// 뒷배경 유아이 스프라이트
	private Transform _card_group;							// 카드 그룹
	private Transform[] _cards;								// 등록 카드
	private UIDeckItem[] _deckItem;							// 덱 아이템 유아이
	
	public Vector3 _startCardPos = Vector3.zero;			// 시작 위치
	public float _cell_width = 100f;						// 카드 크기
	public float _cell_height = 100f;						// 카드 크기
	
	// 내 카드중 출력할 카드만 뽑아냄.
	private int curIndex = 0;
	
	private UILabel _page_label;							// 페이지 라벨
	
	// total,1코스트, 2코스트, 3코스트, 4코스트, 5코스트 이상
	enum CARD_CLASS_INDEX{ TOTAL = 0, ONE, TWO, THREE, FOUR, FIVE, Max };
	// 카드 리스트 0:total, 1:1cost, 2:2cost, 3:3cost, 4:4cost, 5:5cost
	private List<CardData>[] _class_card_list = new List<CardData>[(int)CARD_CLASS_INDEX.Max];
	private List<int> _view_card_list = new List<int>();							// 내 카드중 출력할 카드 리스트
	// 현재 페이지 정보
	private int totalPage;
	private int curPage;
	// 카드 미리보기용 변수
	private CARD_CLASS_INDEX _cur_card_class_index;									// 현재 출력 카드 종류
	private CardEnum.CARD_TYPE _cur_card_type;										// 현재 출력 서브타입 종류
	
	private string _search_string = string.Empty;									// 검색어
	private UILabel _search_input_label;											// 검색어 유아이 라벨
	
	private bool _have_card = false;												// 내가 가진 카드만 출력할때 사용
	private UIToggle _have_card_toggle;												// 가진카드만 토글
	
	/// <summary>
	/// Guards SettingObject so the lookups and the prefab load run once, whichever of Awake,
	/// CreateDeckItem or SettingCardPos calls it first.
	/// </summary>
	private bool setting_Object = false;											// 오브젝트 로딩 체크
	
	// Use this for initialization
	void Awake () {
		SettingObject();
		CreateDeckItem();
	}
	
	void Start()
	{
		SettingCardList();
		SettingPage(_cur_card_class_index, _cur_card_type);
		
		SettingCard();
	}
	
	public void ViewHaveCradChange()
	{
		if(_have_card == _have_card_toggle.value) return;
		_have_card = _have_card_toggle.value;
		SettingPage(_cur_card_class_index, _cur_card_type);
		curIndex = 0;
		curPage = 0;
		SettingCard();
	}
	
	public void ClickClose()
	{
		OutGame._ui.DisableUI("UICardGuide", false, true);
	}
	
	// 전체 카드 리스트 0:total, 1:1cost, 2:2cost, 3:3cost, 4:4cost, 5:5cost cardguide
	void SettingCardList()
	{
		// The lists are built once per component; later Start calls reuse them.
		if(_class_card_list[0] != null) return;
		
		for(int i = 0; i < _class_card_list.Length; ++i)
		{
			_class_card_list[i] = new List<CardData>();
		}
		
		string gradeData = string.Empty;
		string specialCardData = string.Empty;
		
		
		// registry unit cardinfo
		foreach(KeyValuePair<int, CardData> data in Registry._cardinfo._card_info)
		{
			if(data.Value._cardguide == false) continue;
			
			_class_card_list[(int)CARD_CLASS_INDEX.TOTAL].Add(data.Value);	
			
			gradeData = data.Value._grade;
			specialCardData = data.Value._specialcard;
			
			int classIndex = 0;
			
			// class별 분류
			if(gradeData == "Normal")
			{
				classIndex = (int)CARD_CLASS_INDEX.ONE;
			}
			else if(gradeData == "Rare")
			{
				if(specialCardData == "Special")
				{
					classIndex = (int)CARD_CLASS_INDEX.THREE;
				}
				else
				{
					classIndex = (int)CARD_CLASS_INDEX.TWO;
				}
			}
			else if(gradeData == "Unique")
			{
				if(specialCardData == "Special")
				{
					classIndex = (int)CARD_CLASS_INDEX.FIVE;
				}
				else
				{
					classIndex = (int)CARD_CLASS_INDEX.FOUR;
				}
			}
			
			if(classIndex != (int)CARD_CLASS_INDEX.TOTAL) _class_card_list[classIndex].Add(data.Value);
		}
		
		
	}
	// Update is called once per frame
	void Update () {
		
	}
	// 카드 중에 코스트별 카드 정렬
	void ClickSortBtn(UnityEngine.Object obj)
	{
		// Sort buttons are named by the CARD_CLASS_INDEX value, 0 to 5.
		CARD_CLASS_INDEX index = (CARD_CLASS_INDEX)(int.Parse(obj.name));
		if(_cur_card_class_index == index)	return;
		_cur_card_class_index = index;
		SettingPage(_cur_card_class_index, _cur_card_type);
		
		// 첫페이지로 다시...
		curIndex = 0;
		curPage = 0;
		SettingCard();
	}

	
	void OnDestroy()
	{
		for(int i = 0; i < _deckItem.Length; ++i)
		{
			Destroy(_deckItem[i].gameObject);
		}
		
		_deckItem = null;
	}
	
	// 카드 정보 세팅
	void SettingPage(CARD_CLASS_INDEX eIndex, CardEnum.CARD_TYPE eType)
	{
		// 검색어는 그대로이고, 카드종류만 바뀔때 검색어를 변경해준다.
		if(_search_string != _search_input_label.text)
		{
			_search_string = _search_input_label.text;
		}
		
		// 보여줄 카드 목록 초기화
		_view_card_list.Clear();
		
		// 전체 카드중 보여줄 카드 뽑아냄.
		int index = (int)eIndex;
		for(int i = 0; i < _class_card_list[index].Count; ++i)
		{
			// 전체가 아니고 전체가 아니고 카드타입과 다르면 passs
			if(eType != CardEnum.CARD_TYPE.NONE)
			{
				if(_class_card_list[index][i]._type != eType.ToString()) continue;
			}
			
			// 검색어가 있고 이름이 검색되지 않으면 pass 
			if(_search_string != string.Empty && _class_card_list[index][i]._en_name.Contains(_search_string) == false)		continue;
			
			// '내가 가진 카드만 보기'가 체크되어있으면..
			if(_have_card == true)
			{
				int cardId = _class_card_list[index][i]._id;
				bool have_flag = false;
				// Ownership is found by a linear scan of all player cards for each candidate card.
				foreach(KeyValuePair<int, UserCard> data in Registry._playerInfo._all_Card)
				{
					// 가진 카드만
					if(data.Value.card_id == cardId)
					{
						have_flag = true;
						break;
					}
				}
				
				
				if(have_flag == false)	continue;
				
			}
			
			// 앞이 체크가 끝나면 넣어준다.
			_view_card_list.Add(_class_card_list[index][i]._id);
		}
		
		// Ceiling division: for example 23 cards over 10 items gives 2, plus 1 for the remainder,
		// so 3 pages; no cards gives 0 pages.
		int pageCount = _view_card_list.Count / _deckItem.Length;
		if(_view_card_list.Count % _deckItem.Length != 0)
		{
			++pageCount;
		}
		
		totalPage = pageCount;
	}
	
	// 서포트 카드, 리더 카드 정렬
	void ClickSearchCardTypeBtn(UnityEngine.Object obj)
	{
		CardEnum.CARD_TYPE type = (CardEnum.CARD_TYPE)(int.Parse(obj.name));
		if(_cur_card_type == type)	return;
		_cur_card_type = type;
		SettingPage(_cur_card_class_index, _cur_card_type);
		
		// 첫페이지로 다시...
		curIndex = 0;
		curPage = 0;
		SettingCard();
	}
	// 선택된 카드 정보 세팅
	void SettingCard()
	{
		// 보여줄 카드 중 몇번째인지 인덱스임.
		// 0~9까지 10개만 노출
		int curItemCount = 0;
		
		// Walks the list from curIndex and fills items in order; each hit advances curIndex, so
		// the next index matches too until the items run out.
		for(int i = 0; i < _view_card_list.Count; ++i)
		{
			// 보여줄 카드를 다 보여줭으면...
			if(curItemCount >= _deckItem.Length)	break;
			
			// 현재 인덱스이면..
			if(i == curIndex)
			{
				_deckItem[curItemCount].gameObject.SetActive(true);
				// 보여줄 카드 아이템 정보 세팅(zero를 넣으면 idx가 아닌 id로 검색한다.)
				_deckItem[curItemCount++].InitCardItemInfo(0, _view_card_list[i], 1, false);
				++curIndex;
			}
		}
		
		// 보여줄 카드 갯수보다 작으면 꺼준다.
		for(int i = curItemCount; i < _deckItem.Length; ++i)
		{
			_deckItem[i].gameObject.SetActive(false);
		}
		
		// An empty result shows no page text instead of "1/0".
		if(totalPage == 0)
		{
			_page_label.text = string.Empty;
		}
		else
		{
			_page_label.text = string.Format("{0}/{1}", curPage + 1, totalPage);
		}
	}
	
	// 카드 위치 초기화
	public void SettingCardPos()
	{
		SettingObject();
		int heightcount = 0;
		
		for(int i = 0; i < _cards.Length; ++i)
		{
			// Moves to the next row each time i passes a full row; for example with 5 per row, i =
			// 7 sits in row 1, column 2.
			if(i >= _width_count * (heightcount + 1))
			{
				++heightcount;
			}
			
			_cards[i].localPosition = new Vector3(_startCardPos.x + (_cell_width * (i - (_width_count * heightcount)))
							,_startCardPos.y - (_cell_height * heightcount)
							,_startCardPos.z);
							
		}
	}
	
	void SettingObject()
	{
		if(setting_Object == true)	return;
		
		_card_group = transform.FindChild("Card_Group");
		
		// load deck item
		string filePath = string.Empty;
		filePath = "UI/2/Prefabs/DeckItem";
		
		_deckItem_prefab = Resources.Load(filePath) as GameObject;
		
		if(_deckItem_prefab == null)
		{
			Debug.Log("prefeb load fail  : " + filePath);
		}
		
		
		_cards = new Transform[_card_group.childCount];
		
		for(int i = 0; i < _card_group.childCount; ++i)
		{
			_cards[i] = _card_group.GetChild(i);
		}
		
		_back_ground = transform.FindChild("BackGround").GetComponent<UISprite>();
		_page_label = transform.FindChild("Page_Label").GetComponent<UILabel>();
		
		Transform tf = transform.FindChild("Search_Group");
		tf = tf.FindChild("SearchInputGroup");
		_search_input_label = tf.FindChild("Label").GetComponent<UILabel>();
		
		_have_card_toggle = transform.FindChild("Toggle").GetComponent<UIToggle>();
		
		if(_cell_width > 0)
		{
			// Cards per row is how many whole cells fit in the background width; for example 520
			// wide over 100 cells gives 5.
			_width_count = (int)(_back_ground.width / _cell_width);
		}
		else
		{
			_width_count = 0;
		}
	}
	
	// 검색
	void ClickSearchBtn()
	{
		UnityEngine.Debug.Log(_search_input_label.text);
		if(_search_string == _search_input_label.text) 			return;
		_search_string = _search_input_label.text;
		SettingPage(_cur_card_class_index, _cur_card_type);
		
		curIndex = 0;
		curPage = 0;	// 첫페이지로 다시...
		SettingCard();
	}
	// 검색 초기화
	void InitSearchString()
	{
		_page_label.text = string.Empty;
		_search_string = string.Empty;
	}
	// 이전 페이지
	void ClickPrevBtn()
	{
		if(curPage == 0) return;
		--curPage;
		// Page start assumes ten items per page; if Card_Group has another child count, paging and
		// totalPage disagree.
		curIndex = curPage * 10;
		SettingCard();
	}
	// 다음 페이지
	void ClickNextBtn()
	{
		// With 0 pages this returns at once, since 1 >= 0.
		if(curPage + 1 >= totalPage) return;
		++curPage;
		curIndex = curPage * 10;
		SettingCard();
	}
	
	public void CreateDeckItem()
	{
		// 이미 생성되었으면 생성안함.
		if(_deckItem != null)	return;
		SettingObject();
		_deckItem = new UIDeckItem[_cards.Length];
		
		for(int i = 0; i < _cards.Length; ++i)
		{
			GameObject deckitem = Instantiate(_deckItem_prefab) as GameObject;
			
			deckitem.transform.parent = _cards[i];
			deckitem.transform.localPosition = Vector3.zero;
			deckitem.transform.localScale = new Vector3(1f, 1f, 1f);
			_deckItem[i] = deckitem.GetComponent<UIDeckItem>();
			
			UIDragDropDeck drag = deckitem.GetComponent<UIDragDropDeck>();
			// Dragging is turned off because the guide only displays cards.
			drag.enabled = false;
			deckitem.SetActive(true);
		}
	}
}
