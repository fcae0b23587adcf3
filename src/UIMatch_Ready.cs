/*
 * Runs the pre-match ready screen. It counts down from ten seconds and accepts the match by itself
 * at zero. It fills the player and opponent panels with avatar, nickname, level, rank and
 * rank-class sprite, and sets up three deck buttons whose sprites and clickability depend on the
 * selected deck and the deck counts. It also shows deck grade icons and, for PvE opponents, a
 * reward range. Child objects are found by name in Awake and looked up again when a method finds
 * its references null. Accept, cancel and deck choice go to the current stage component cast to
 * StageMatch, and OnDestroy destroys each cached child GameObject.
 */
using UnityEngine;

public class UIMatch_Ready : MonoBehaviour {

	/// <summary>
	/// Seconds the countdown starts from; curStartTime takes it only at field initialization and
	/// nothing here resets it, so the countdown runs once per component instance.
	/// </summary>
	private const int limitStartTime = 10;

	/// <summary>
	/// Panel, label and sprite references filled by name in SettingObejct.
	/// </summary>
	private GameObject _textvs;
	private GameObject _mineInfo;
	private GameObject _enemyInfo;
	
	private GameObject _mine_Hero;
	private GameObject _mine_Label_Nick;
	private GameObject _mine_Label_Level;
	private GameObject _mine_Label_Rank;
	private GameObject _mine_Label_RankPoint;
	private GameObject _mine_Spr_RankClass;

	private GameObject _enemy_Hero;
	private GameObject _enemy_Label_Nick;
	private GameObject _enemy_Label_Level;
	private GameObject _enemy_Label_Rank;
	private GameObject _enemy_Label_Score;
	private GameObject _enemy_Spr_Class;

	/// <summary>
	/// Deck button, background and grade references filled by name in SettingObjectBTN.
	/// </summary>
	private GameObject _btn_Deck1;
	private GameObject _btn_Deck1BG;
	private GameObject _btn_Deck2;
	private GameObject _btn_Deck2BG;
	private GameObject _btn_Deck3;
	private GameObject _btn_Deck3BG;
	private GameObject _btn_Deck1_Grade;
	private GameObject _btn_Deck2_Grade;
	private GameObject _btn_Deck3_Grade;
	private GameObject _enemy_DeckGrade;

	private GameObject _reward_View;
	private GameObject _reward_Min_Label;
	private GameObject _reward_Max_Label;

	/// <summary>
	/// Start and Update write to this label without a null check, so a child named startTime must
	/// exist.
	/// </summary>
	private UILabel _startTime;

	/// <summary>
	/// Click gates for the three deck buttons: DeckButtonView sets them and InitSetMatchUI clears
	/// them, so deck clicks are ignored until DeckButtonView has run after setup.
	/// </summary>
	private bool _deckBtn1 = false;
	private bool _deckBtn2 = false;
	private bool _deckBtn3 = false;

	/// <summary>
	/// Counts tween-finished notifications from MoveEndCheck; InitTweenAll resets it to 0.
	/// </summary>
	private int _tweencheck = 0;

	/// <summary>
	/// Seconds remaining, time of the last tick, and whether Update still counts; bCheckTime goes
	/// false after accept or cancel.
	/// </summary>
	private int curStartTime = limitStartTime;
	private float checkTime = 0.0f;
	private bool bCheckTime = true;

	/// <summary>
	/// Running both lookups in Awake means the references exist before Start writes the countdown
	/// label.
	/// </summary>
	void Awake()
	{
		//아날로그 UI 세팅
		SettingObejct();
		SettingObjectBTN();
	}

	// Use this for initialization
	void Start () 
	{
		// Base time for the one-second ticks in Update.
		checkTime = Time.time; 

		_startTime.text = limitStartTime.ToString();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(bCheckTime == false)
			return;

		// checkTime is set to the current time, not advanced by exactly 1, so each tick's
		// overshoot is dropped: a frame 1.03 s after the last tick starts the next second from
		// there, and the full countdown can run a little past 10 s.
		if(Time.time - checkTime >= 1.0f)
		{
			checkTime = Time.time;

			curStartTime --;

			_startTime.text = curStartTime.ToString();

			// After ten ticks the count reaches 0 and the match is accepted; ClickMatchStart
			// clears bCheckTime, so the count never goes below zero.
			if(curStartTime == 0)
				ClickMatchStart();
		}
	}

	//매치 시작 클릭
	public void ClickMatchStart()
	{
		// The cast requires the current stage component to be a StageMatch; any other type throws
		// InvalidCastException.
		StageMatch stage = (StageMatch)OutGame._stage.GetCurComponent();

		stage.ClickMatchAccept();

		// Stops the countdown so a later zero cannot accept again.
		bCheckTime = false;
	}

	//매치 취소 클릭 
	public void ClickMatchCancel()
	{
		StageMatch stage = (StageMatch)OutGame._stage.GetCurComponent();

		stage.ClickMatchAcceptCancel();

		// Cancel also stops the countdown, so it cannot run on to zero and accept the match.
		bCheckTime = false;
	}



	//#################################################################################
	#region 처음 상태 초기화 함수

	//UI 초기화 함수
	public void InitTweenAll()
	{
		// Replays both info-panel slides and the VS scale from their start; the VS text stays
		// hidden until MoveEndCheck has counted two finished tweens.
		TweenPosition T_P = _mineInfo.GetComponent<TweenPosition>();
		T_P.ResetToBeginning(); //초기 상태로 리셋
		T_P.PlayForward(); //움직임 시작

		TweenPosition T_P2 = _enemyInfo.GetComponent<TweenPosition>();
		T_P2.ResetToBeginning(); //초기 상태로 리셋
		T_P2.PlayForward(); //움직임 시작
		
		TweenScale T_S = _textvs.GetComponent<TweenScale>();
		T_S.ResetToBeginning(); //초기 상태로 리셋
		T_S.PlayForward(); //움직임 시작

		_textvs.SetActive(false);

		// Reset so the next two notifications trigger the VS reveal again.
		_tweencheck = 0;
	}

	//UI 값 세팅 하기
	public void InitSetMatchUI(int heroindex , string nick , int level , int enemheroindex , string enemnick , int enemlevel , int enemyrank , int enemybs , int enemymoney )
	{
		// Re-runs the name lookup when any of these references is null, such as a call that comes
		// before Awake.
		if(_textvs == null || _mineInfo == null || _enemyInfo == null ||
		   _mine_Hero == null || _mine_Label_Nick == null || _mine_Label_Level == null ||
		   _enemy_Hero == null || _enemy_Label_Nick == null || _enemy_Label_Level == null)
		{
			SettingObejct();
		}

		// The avatar path is the PvP texture folder plus the file name from the avatar registry;
		// if no asset matches, the `as Texture` result is null and the avatar shows no texture.
		string resname = "Textures/PvPTextures/" + Registry._avatarinfo.GetFileName(heroindex );
		
		Texture mine_avatar = Resources.Load(resname) as Texture;
		
		_mine_Hero.GetComponent<UITexture>().mainTexture = mine_avatar;
		_mine_Label_Nick.GetComponent<UILabel>().text = nick;
		_mine_Label_Level.GetComponent<UILabel>().text = string.Format("等级 : {0}" , level);

		// The player's rank comes from Registry, not from the parameters.
		MineRankSet();
		
		string resname2 = "Textures/PvPTextures/" +  Registry._avatarinfo.GetFileName(enemheroindex);
		
		Texture enemy_avatar = Resources.Load(resname2) as Texture;
		
		_enemy_Hero.GetComponent<UITexture>().mainTexture = enemy_avatar;
		_enemy_Label_Nick.GetComponent<UILabel>().text = enemnick;
		_enemy_Label_Level.GetComponent<UILabel>().text = string.Format("等级 : {0}" , enemlevel);

		// The opponent's rank and battle score come from the parameters.
		EnemyRankSet(enemyrank , enemybs);
		
		// Only the VS text is reset and hidden here; the panel slides are replayed by
		// InitTweenAll.
		TweenScale T_S = _textvs.GetComponent<TweenScale>();
		T_S.ResetToBeginning(); //초기 상태로 리셋
		T_S.PlayForward(); //움직임 시작
		_textvs.SetActive(false);

		// Clearing the gates makes deck clicks do nothing until DeckButtonView is called again.
		_deckBtn1 = false;
		_deckBtn2 = false;
		_deckBtn3 = false;
	}

	//모션 끝 검사
	public void MoveEndCheck()
	{
		// Each call adds one; the second call (one per info panel) shows the VS text and plays the
		// voice, and any later call before a reset triggers it again.
		_tweencheck ++;

		if(_tweencheck >= 2)
		{
			AvatarMoveEndTween();
		}
	}

	//내 랭크 관련 세팅
	public void MineRankSet()
	{
		//순위
		int rank = Registry._playerInfo .GetPlayerRank();
		// Stored rank is 0-based, so 12345 displays as 12,346; n0 adds group separators according
		// to the current culture.
		string r_str = string.Format("排名 : {0:n0}" , (rank + 1 ));
		_mine_Label_Rank.GetComponent<UILabel>().text = r_str;

		//배틀 점수
		int bs_score = Registry._playerInfo.GetPlayerBattlePoint();
		string bs_str = string.Format("排名积分 : {0:n0}" , bs_score);
		_mine_Label_RankPoint.GetComponent<UILabel>().text = bs_str;

		// The rank-class sprite follows battle points, not rank position.
		string classname = GetSprClass(bs_score);
		_mine_Spr_RankClass.GetComponent<UISprite>().spriteName = classname;
	}
	
	//상대 랭크 관련 세팅
	public void EnemyRankSet( int rank , int score)
	{
		//순위
		string r_str = string.Format("排名 : {0:n0}" , (rank + 1 ));
		_enemy_Label_Rank.GetComponent<UILabel>().text = r_str;
		
		//배틀 점수
		string bs_str = string.Format("排名积分 : {0:n0}" , score);
		_enemy_Label_Score.GetComponent<UILabel>().text = bs_str;

		string classname = GetSprClass(score);
		_enemy_Spr_Class.GetComponent<UISprite>().spriteName = classname;
	}

	//스코어로 스프라이트 네임 찾는거
	public string GetSprClass( int score)
	{
		// Scans 23 class ranges, minimum inclusive and maximum exclusive; the last matching index
		// wins, and when none matches the index stays 0, giving Bronze1. Registry._point_ClassAll
		// must hold at least 23 entries.
		int rankTemp = 0;

		for(int i=0; i<23; i++)
		{
			if(score >= Registry._point_ClassAll[i]._min && score < Registry._point_ClassAll[i]._max)
			{
				rankTemp = i;
			}
		}

		string rankSprName = "Bronze1";
		
		// Index to tier: 0–2 Bronze1–3, 3–7 Silver1–5, 8–12 Gold1–5, 13–17 Platinum1–5, 18–22
		// Diamond1–5; for example index 9 gives Gold2.
		if(rankTemp >= 0 && rankTemp <= 2)
		{
			rankSprName = "Bronze";
			int levelnum = rankTemp + 1;
			rankSprName += levelnum.ToString();
		}
		else if(rankTemp >= 3 && rankTemp <= 7)
		{
			rankSprName = "Silver";
			int levelnum = rankTemp-2;
			rankSprName += levelnum.ToString();
		}
		else if(rankTemp >= 8 && rankTemp <= 12)
		{
			rankSprName = "Gold";
			int levelnum = rankTemp-7;
			rankSprName += levelnum.ToString();
		}
		else if(rankTemp == 13 || rankTemp == 14 || rankTemp == 15 || rankTemp == 16 || rankTemp == 17 )
		{
			rankSprName = "Platinum";
			int levelnum = rankTemp-12;
			rankSprName += levelnum.ToString();
		}
		else if(rankTemp == 18 || rankTemp == 19 || rankTemp == 20 || rankTemp == 21 || rankTemp == 22 )
		{
			rankSprName = "Diamond";
			int levelnum = rankTemp-17;
			rankSprName += levelnum.ToString();
		}
		
		return rankSprName;
	}

	//아바타 모션 Tween이 끝나면 호출하는 사운드 
	public void AvatarMoveEndTween()
	{
		// Reveal of the VS text together with the PvP voice clip.
		_textvs.SetActive(true);
		OutGame._gsound.Play(eGameSndFxList.VoicePvp);
	}

	//덱1 클릭
	public void ClickDeckBtn1()
	{
		// Ignored while the gate is false, before DeckButtonView has run or after InitSetMatchUI.
		if(_deckBtn1 == false)
			return;

		StageMatch stage = (StageMatch)OutGame._stage.GetCurComponent();
		// StageMatch takes 0-based deck indices.
		stage.SelectDeck(0);
	}

	//덱2 클릭
	public void ClickDeckBtn2()
	{
		if(_deckBtn2 == false)
			return;


		StageMatch stage = (StageMatch)OutGame._stage.GetCurComponent();
		stage.SelectDeck(1);
	}

	//덱3 클릭
	public void ClickDeckBtn3()
	{
		if(_deckBtn3 == false)
			return;

		StageMatch stage = (StageMatch)OutGame._stage.GetCurComponent();
		stage.SelectDeck(2);
	}

	//버튼 뷰 설정 하기
	public void DeckButtonView(int selectdeck)
	{
		// Only the six button and background references are checked; the grade icons are refreshed
		// too because SettingObjectBTN also finds them.
		if(_btn_Deck1 == null || _btn_Deck1BG == null ||
		   _btn_Deck2 == null || _btn_Deck2BG == null ||
		   _btn_Deck3 == null || _btn_Deck3BG == null)
		{
			SettingObjectBTN();
		}

		// The selected deck shows its _over sprite in every button state; deck 1 is always
		// clickable, and decks 2 and 3 unlock only when their count reaches Registry._DeckMax, so
		// a deck one card short shows the lock sprite and ignores clicks.
		if(selectdeck == 0) //1번 덱 셀렉트
		{
			_btn_Deck1.GetComponent<UIImageButton>().normalSprite = "btn_deck1_over";
			_btn_Deck1.GetComponent<UIImageButton>().hoverSprite = "btn_deck1_over";
			_btn_Deck1.GetComponent<UIImageButton>().pressedSprite = "btn_deck1_over";
			_btn_Deck1BG.GetComponent<UISprite>().spriteName = "btn_deck1_over";

			_deckBtn1 = true;
		
			if(Registry._playerInfo._deck_2_count >= Registry._DeckMax)
			{
				_deckBtn2 = true;

				_btn_Deck2.GetComponent<UIImageButton>().normalSprite =  "btn_deck2" ;
				_btn_Deck2.GetComponent<UIImageButton>().hoverSprite =  "btn_deck2";
				_btn_Deck2.GetComponent<UIImageButton>().pressedSprite =  "btn_deck2";
				_btn_Deck2BG.GetComponent<UISprite>().spriteName =  "btn_deck2" ;
			}
			else
			{
				_deckBtn2 = false;

				_btn_Deck2.GetComponent<UIImageButton>().normalSprite =  "btn_decklock";
				_btn_Deck2.GetComponent<UIImageButton>().hoverSprite =  "btn_decklock" ;
				_btn_Deck2.GetComponent<UIImageButton>().pressedSprite =  "btn_decklock";
				_btn_Deck2BG.GetComponent<UISprite>().spriteName =  "btn_decklock";
			}


			if(Registry._playerInfo._deck_3_count >= Registry._DeckMax)
			{
				_deckBtn3 = true;

				_btn_Deck3.GetComponent<UIImageButton>().normalSprite =  "btn_deck3";
				_btn_Deck3.GetComponent<UIImageButton>().hoverSprite =  "btn_deck3";
				_btn_Deck3.GetComponent<UIImageButton>().pressedSprite =  "btn_deck3";
				_btn_Deck3BG.GetComponent<UISprite>().spriteName =  "btn_deck3";
			}
			else
			{
				_deckBtn3 = false;

				_btn_Deck3.GetComponent<UIImageButton>().normalSprite =  "btn_decklock" ;
				_btn_Deck3.GetComponent<UIImageButton>().hoverSprite =  "btn_decklock";
				_btn_Deck3.GetComponent<UIImageButton>().pressedSprite =  "btn_decklock";
				_btn_Deck3BG.GetComponent<UISprite>().spriteName =  "btn_decklock" ;
			}
		}
		else if(selectdeck == 1) //2번덱 셀렉트
		{
			_btn_Deck1.GetComponent<UIImageButton>().normalSprite = "btn_deck1";
			_btn_Deck1.GetComponent<UIImageButton>().hoverSprite = "btn_deck1";
			_btn_Deck1.GetComponent<UIImageButton>().pressedSprite = "btn_deck1";
			_btn_Deck1BG.GetComponent<UISprite>().spriteName = "btn_deck1";

			_deckBtn1 = true;
			
			_btn_Deck2.GetComponent<UIImageButton>().normalSprite = "btn_deck2_over";
			_btn_Deck2.GetComponent<UIImageButton>().hoverSprite = "btn_deck2_over";
			_btn_Deck2.GetComponent<UIImageButton>().pressedSprite = "btn_deck2_over";
			_btn_Deck2BG.GetComponent<UISprite>().spriteName = "btn_deck2_over";

			_deckBtn2 = true;

			if(Registry._playerInfo._deck_3_count >= Registry._DeckMax)
			{
				_deckBtn3 = true;

				_btn_Deck3.GetComponent<UIImageButton>().normalSprite = "btn_deck3" ;
				_btn_Deck3.GetComponent<UIImageButton>().hoverSprite = "btn_deck3" ;
				_btn_Deck3.GetComponent<UIImageButton>().pressedSprite =  "btn_deck3";
				_btn_Deck3BG.GetComponent<UISprite>().spriteName = "btn_deck3";
			}
			else
			{
				_deckBtn3 = false;

				_btn_Deck3.GetComponent<UIImageButton>().normalSprite =  "btn_decklock" ;
				_btn_Deck3.GetComponent<UIImageButton>().hoverSprite =  "btn_decklock";
				_btn_Deck3.GetComponent<UIImageButton>().pressedSprite =  "btn_decklock";
				_btn_Deck3BG.GetComponent<UISprite>().spriteName =  "btn_decklock";
			}
		}
		else if(selectdeck == 2) //3번덱 셀렉트
		{
			_deckBtn1 = true;

			_btn_Deck1.GetComponent<UIImageButton>().normalSprite = "btn_deck1";
			_btn_Deck1.GetComponent<UIImageButton>().hoverSprite = "btn_deck1";
			_btn_Deck1.GetComponent<UIImageButton>().pressedSprite = "btn_deck1";
			_btn_Deck1BG.GetComponent<UISprite>().spriteName = "btn_deck1";
			
			_deckBtn2 = Registry._playerInfo._deck_2_count >= Registry._DeckMax;
			string deck2Spr = _deckBtn2 ? "btn_deck2" : "btn_decklock";

			_btn_Deck2.GetComponent<UIImageButton>().normalSprite = deck2Spr;
			_btn_Deck2.GetComponent<UIImageButton>().hoverSprite = deck2Spr;
			_btn_Deck2.GetComponent<UIImageButton>().pressedSprite = deck2Spr;
			_btn_Deck2BG.GetComponent<UISprite>().spriteName = deck2Spr;

			_deckBtn3 = true;

			_btn_Deck3.GetComponent<UIImageButton>().normalSprite = "btn_deck3_over";
			_btn_Deck3.GetComponent<UIImageButton>().hoverSprite = "btn_deck3_over";
			_btn_Deck3.GetComponent<UIImageButton>().pressedSprite = "btn_deck3_over";
			_btn_Deck3BG.GetComponent<UISprite>().spriteName = "btn_deck3_over";
		}
	}

	//덱 등급 보여주기
	public void ViewDeckGrade()
	{
		// Deck 1's grade is always shown; decks 2 and 3 show theirs only when their open flag is
		// set. These flags differ from the counts DeckButtonView uses, so a grade can show on a
		// locked-looking button.
		_btn_Deck1_Grade.SetActive(true);
		string sprname = "deckgrade_" ;
		// The sprite name is "deckgrade_" followed by the rank value converted to text.
		sprname += Registry._playerInfo.GetDeckRank(0);

		_btn_Deck1_Grade.GetComponent<UISprite>().spriteName = sprname;

		if(Registry._playerInfo._deck_2_open == true)
		{
			_btn_Deck2_Grade.SetActive(true);
			string sprname2 = "deckgrade_" ;
			sprname2 += Registry._playerInfo.GetDeckRank(1);
		
			_btn_Deck2_Grade.GetComponent<UISprite>().spriteName = sprname2;
		}
		else
		{
			_btn_Deck2_Grade.SetActive(false);
		}

		if(Registry._playerInfo._deck_3_open == true)
		{
			_btn_Deck3_Grade.SetActive(true);
			string sprname3 = "deckgrade_" ;
			sprname3 += Registry._playerInfo.GetDeckRank(2);
			
			_btn_Deck3_Grade.GetComponent<UISprite>().spriteName = sprname3;
		}
		else
		{
			_btn_Deck3_Grade.SetActive(false);
		}
	}

	//상대 덱 등급 보여주기
	public void EnemyDeckGrade()
	{
		string sprname = "deckgrade_" ;
		// The opponent has a single deck grade, read without a deck index.
		sprname += Registry._enemyInfo.GetDeckRank();
		
		_enemy_DeckGrade.GetComponent<UISprite>().spriteName = sprname;
	}


	/// PvE 보상
	public void ViewReward()
	{
		// The reward panel shows only for PvE opponents.
		if(Registry._enemyInfo._is_PvE == false)
		{
			_reward_View.SetActive(false);		
		}
		else if(Registry._enemyInfo._is_PvE == true)
		{
			_reward_View.SetActive(true);

			int gm_base = Registry._etcTable.GetGM_Base("PvE");

			float min_v = 0.5f;
			float max_v = 1.5f;

			// The range is base × 0.5 × 1.3 to base × 1.5 × 1.3, so a base of 100 gives about 65
			// and 195; the (int) cast truncates, so float rounding can show one less.
			float min_value = gm_base * min_v * 1.3f;
			float max_value = gm_base * max_v * 1.3f;

			_reward_Min_Label.GetComponent<UILabel>().text = string.Format("{0}" , (int)min_value);
			_reward_Max_Label.GetComponent<UILabel>().text = string.Format("{0}" , (int)max_value);
		}
	}

	#endregion

	//#################################################################################


	
	//오브젝트 세팅
	public void SettingObejct()
	{
		//지금 붙어져 있는 트렌스폼 알아낸다.
		Transform[] a_TRS = this.GetComponentsInChildren<Transform>(); 
		
		//알아낸 트랜스폼의 오브젝트 하나하나 비교해서 오브젝트 발견
		foreach(Transform TRS in a_TRS)
		{
			// GetComponentsInChildren skips inactive children by default and includes this object
			// itself; each name matched fills its field, the last match wins for duplicate names,
			// and a missing name leaves the field as it was.
			if(TRS.gameObject.name == "TEXTVS")
			{
				_textvs = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "MineInfo")
			{
				_mineInfo = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "EnemyInfo")
			{
				_enemyInfo = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "HeroAvatar")
			{
				_mine_Hero = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "NickNameLabel")
			{
				_mine_Label_Nick = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Level_Label")
			{
				_mine_Label_Level = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "EnemyHero")
			{
				_enemy_Hero = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Enem_Nick_Label")
			{
				_enemy_Label_Nick = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Enem_Level_Label")
			{
				_enemy_Label_Level = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Rank_Label")
			{
				_mine_Label_Rank = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "RankPoint_Label")
			{
				_mine_Label_RankPoint = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "RankClass")
			{
				_mine_Spr_RankClass = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Enem_Rank_Label")
			{
				_enemy_Label_Rank = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Enem_RankPoint_Label")
			{
				_enemy_Label_Score = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "EnemRankClass")
			{
				_enemy_Spr_Class = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "EnemyDeckGrade")
			{
				_enemy_DeckGrade = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Reward_BG")
			{
				_reward_View = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Reward_Label1")
			{
				_reward_Min_Label = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Reward_Label2")
			{
				_reward_Max_Label = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "startTime")
			{
				// The only reference stored as a component rather than a GameObject, which is why
				// OnDestroy leaves it alone.
				_startTime = TRS.gameObject.GetComponent<UILabel>();
			}
		}
	}

	//오브젝트 버튼 세팅
	public void SettingObjectBTN()
	{
		//지금 붙어져 있는 트렌스폼 알아낸다.
		Transform[] a_TRS = this.GetComponentsInChildren<Transform>(); 
		
		//알아낸 트랜스폼의 오브젝트 하나하나 비교해서 오브젝트 발견
		foreach(Transform TRS in a_TRS)
		{
			// The grade icons are found here rather than in SettingObejct, so they are refreshed
			// together with the buttons.
			if(TRS.gameObject.name == "DeckBTN_1")
			{
				_btn_Deck1 = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Deck1BG")
			{
				_btn_Deck1BG = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "DeckBTN_2")
			{
				_btn_Deck2 = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Deck2BG")
			{
				_btn_Deck2BG = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "DeckBTN_3")
			{
				_btn_Deck3 = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Deck3BG")
			{
				_btn_Deck3BG = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Deck1Grade")
			{
				_btn_Deck1_Grade = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Deck2Grade")
			{
				_btn_Deck2_Grade = TRS.gameObject;
			}
			else if(TRS.gameObject.name == "Deck3Grade")
			{
				_btn_Deck3_Grade = TRS.gameObject;
			}

		}
	}


	/// <summary>
	/// Destroys each cached child GameObject that is still set and clears its field; Unity's
	/// overloaded == makes the checks also skip objects already destroyed.
	/// </summary>
	void OnDestroy()
	{
		if(_textvs != null)
		{
			Destroy(_textvs);
			_textvs = null;
		}

		if(_mineInfo != null)
		{
			Destroy(_mineInfo);
			_mineInfo = null;
		}

		if(_enemyInfo != null)
		{
			Destroy(_enemyInfo);
			_enemyInfo = null;
		}

		if(_mine_Hero != null)
		{
			Destroy(_mine_Hero);
			_mine_Hero = null;
		}

		if(_mine_Label_Nick != null)
		{
			Destroy(_mine_Label_Nick);
			_mine_Label_Nick = null;
		}

		if(_mine_Label_Level != null)
		{
			Destroy(_mine_Label_Level);
			_mine_Label_Level = null;
		}

		if(_mine_Label_Rank != null)
		{
			Destroy(_mine_Label_Rank);
			_mine_Label_Rank = null;
		}

		if(_mine_Label_RankPoint != null)
		{
			Destroy(_mine_Label_RankPoint);
			_mine_Label_RankPoint = null;
		}

		if(_mine_Spr_RankClass != null)
		{
			Destroy(_mine_Spr_RankClass);
			_mine_Spr_RankClass = null;
		}
	    

		if(_enemy_Hero != null)
		{
			Destroy(_enemy_Hero);
			_enemy_Hero = null;
		}

		if(_enemy_Label_Nick != null)
		{
			Destroy(_enemy_Label_Nick);
			_enemy_Label_Nick = null;
		}

		if(_enemy_Label_Level != null)
		{
			Destroy(_enemy_Label_Level);
			_enemy_Label_Level = null;
		}

		if(_enemy_Label_Rank != null)
		{
			Destroy(_enemy_Label_Rank);
			_enemy_Label_Rank = null;
		}

		if(_enemy_Label_Score != null)
		{
			Destroy(_enemy_Label_Score);
			_enemy_Label_Score = null;
		}

		if(_enemy_Spr_Class != null)
		{
			Destroy(_enemy_Spr_Class);
			_enemy_Spr_Class = null;
		}

		// Deck buttons, backgrounds and grade icons cached by SettingObjectBTN.
		if(_btn_Deck1 != null)
		{
			Destroy(_btn_Deck1);
			_btn_Deck1 = null;
		}

		if(_btn_Deck1BG != null)
		{
			Destroy(_btn_Deck1BG);
			_btn_Deck1BG = null;
		}

		if(_btn_Deck2 != null)
		{
			Destroy(_btn_Deck2);
			_btn_Deck2 = null;
		}

		if(_btn_Deck2BG != null)
		{
			Destroy(_btn_Deck2BG);
			_btn_Deck2BG = null;
		}

		if(_btn_Deck3 != null)
		{
			Destroy(_btn_Deck3);
			_btn_Deck3 = null;
		}

		if(_btn_Deck3BG != null)
		{
			Destroy(_btn_Deck3BG);
			_btn_Deck3BG = null;
		}

		if(_btn_Deck1_Grade != null)
		{
			Destroy(_btn_Deck1_Grade);
			_btn_Deck1_Grade = null;
		}

		if(_btn_Deck2_Grade != null)
		{
			Destroy(_btn_Deck2_Grade);
			_btn_Deck2_Grade = null;
		}

		if(_btn_Deck3_Grade != null)
		{
			Destroy(_btn_Deck3_Grade);
			_btn_Deck3_Grade = null;
		}

		// Opponent deck grade and PvE reward objects cached by SettingObejct.
		if(_enemy_DeckGrade != null)
		{
			Destroy(_enemy_DeckGrade);
			_enemy_DeckGrade = null;
        }

		if(_reward_View != null)
		{
			Destroy(_reward_View);
			_reward_View = null;
		}

		if(_reward_Min_Label != null)
		{
			Destroy(_reward_Min_Label);
			_reward_Min_Label = null;
		}

		if(_reward_Max_Label != null)
		{
			Destroy(_reward_Max_Label);
			_reward_Max_Label = null;
        }
	}
}
