/*
 * Stores a player's state: currencies and scores, 30 avatar slots with level and experience, the
 * card collection with its set of newly obtained cards, three decks with grade-based rank sums,
 * mail and battle records. Most setters overwrite a field, while the Plus variants add to it. The
 * gold and battle-score Plus setters, like AddHeroExp, keep the last gain in _getGold, _getPoint
 * or _getExp. AllCardSetting and DeckSetting add onto existing contents, so InitCardDeck should
 * run first to clear the collections and zero the counters and ranks.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player 
{
	public int _select_avatar;												// 현재 선택된 아바타 (ENUM POS_AVATAR)(0이면 가이아다)

	public int _card_Count;													// 전체 카드컬렉션의 카드 수량(중복을 제외한)
	
	public int _deck_1_rank;												// 덱1의 총랭킹
	public int _deck_2_rank;												// 덱2의 총랭킹
	public int _deck_3_rank;												// 덱3의  총랭킹

	public bool _deck_1_open;												// 덱1번 런칭가능 여부
	public bool _deck_2_open;												// 덱2번 런칭 가능 여부
	public bool _deck_3_open;												// 덱3번 런칭 가능 여부

	public bool _isplay_Campaign;											// 캠페인 진행 여부
	public int _selectStage_Campaign;										// 캠페인시 현재 선택된 스테이지
	
	public int _deck_1_count;												// 1번 덱 카드 갯수
	public int _deck_2_count;												// 2번 덱 카드 갯수
	public int _deck_3_count;												// 3번 덱 카드 갯수
	public int _use_deck;													// 현재 사용중인 덱(1 또는 2 또는 3)
	public int _have_DeckCount;												// 보유 덱 갯수
	public int _player_Gold;												// 플레이어 골드
	public int _player_Cash;												// 플레이어 캐쉬
	public int _battle_Score;												// 플레이어 배틀포인트
	public int _win;														// 플레이어 승
	public int _lose;														// 플레이어 패
	public int _single_Stage;												// 플레이어 진행중인 스테이지
	public bool _change_Single_Stage;										// 플레이어 진행중인 스테이지가 이전보다 올라갔는지 여부(처음 클리어하고 서버로 부터 값을 받았다는 지표)
	public bool _replay_campaign;											// 플레이어 캠페인 맵 다시하기 여부
	public int _rank;														// 플레이어 계급
	public string _player_Name;												// 플레이어 이름
	public int _userMail_Count;												// 플레이어 보유중인 우편 수
	public int _userRecord_Count;											// 플레이어 배틀포스 기록
	
	public long plunder_item_time;
	public long exp_item_time;
	
	public short stamina;
	public long stamina_use_time;
	
	private int _draw;														// 무승부 누적 수량
	private int _win_streak;												// 연승 개수
	private int _pvewin;													// PVE 승
	private int _pvelose;													// PVE 패
	public short _card_possession;											// 보유 카드 갯수
	public int _combo_Point;												// 보유 콤보 수
	public int _roulette_count;												// 룰렛 카운트
	
	public int _getExp;
	public int _getGold;
	public int _getPoint;
	public int _oneday;


	public int[] _avatar_have_info = new int[30];					//	아바타 보유 정보 ( 0 미보유 1 보유 )
	public HeroData[] _avatar_level = new HeroData[30];				//	아바타들의 레벨 및 경험치 정보
	
	public Dictionary <int, UserCard> _all_Card = new Dictionary<int, UserCard>();			// 카드 컬렉션 목록
	public Dictionary <int, UserCard> _new_Card = new Dictionary<int, UserCard>();			// 신규 카드 목록

	public Dictionary <int, UserCard> _deck_1 = new Dictionary<int, UserCard>();			// 덱1
	public Dictionary <int, UserCard> _deck_2 = new Dictionary<int, UserCard>();			// 덱2
	public Dictionary <int, UserCard> _deck_3 = new Dictionary<int, UserCard>();			// 덱3
	
	public Dictionary <int, UserCard> _campdeck_Player = new Dictionary<int, UserCard>();	// 캠페인용 플레이어 덱
	public Dictionary <int, UserCard> _campdeck_Enemy = new Dictionary<int, UserCard>();	// 캠페인용 적 덱

	public UserCard []_heroCard = new UserCard [2];
	
	/// <summary>
	/// Replaced wholesale by SetUserMail; _userMail_Count, not the array length, says how many
	/// entries are valid.
	/// </summary>
	public UserMail [] _userMail = new UserMail [50];
	
	public RecordInfo [] _userRecord = new RecordInfo [10];
	
	public Player()
	{
	}
	
	/// <summary>
	/// Resets ownership and level/exp for all 30 avatar slots and selects avatar 0, then clears the
	/// cards and decks.
	/// </summary>
	public void InitPlayerInfo()
	{
		// 아바타 정보
		for(int i = 0; i < 30; i++) 
		{
			_avatar_have_info[i] = 0;
			
			_avatar_level[i].hero_level = 0;
			_avatar_level[i].hero_exp = 0;
		}
		
		_select_avatar = 0;
		InitCardDeck();	
	}
	
	/// <summary>
	/// Deck 1 starts open and decks 2 and 3 closed. _new_Card is not cleared here, only by
	/// ClearNewCard or, per card, by AllCardDel.
	/// </summary>
	public void InitCardDeck()
	{
		_all_Card.Clear();
		_deck_1.Clear();
		_deck_2.Clear();
		_deck_3.Clear();
		_deck_1_rank = 0;
		_deck_2_rank = 0;
		_deck_3_rank = 0;
		_card_Count = 0;
		
		_deck_1_count = 0;
		_deck_2_count = 0;
		_deck_3_count = 0;
		
		_use_deck = 0;
		
		_deck_1_open = true;
		_deck_2_open = false;
		_deck_3_open = false;
		
		for(int i = 0; i < 2; ++i)
		{
			_heroCard[i].card_id = 0;
			_heroCard[i].card_unique = 0;
		}
		
		Debug.Log(" registry init ");
	}
	
	/// <summary>
	/// Both arrays must have at least 30 entries; each slot overwrites the current one.
	/// </summary>
	public void SettingAvatarInfo(int [] info, HeroData [] leveldata)
	{
		for(int i =0; i < 30; i++)
		{
			_avatar_have_info[i] = info[i];
			_avatar_level[i] = leveldata[i];
		}
	}
	
	/// <summary>
	/// Marks the avatar as owned. The level is cast to byte, so in the default unchecked context a
	/// value such as 300 wraps to 44.
	/// </summary>
	public void UpdateAvatarInfo(int index, int level, int exp)
	{
		_avatar_have_info[index] = 1;
		_avatar_level[index].hero_level = (byte)level;
		_avatar_level[index].hero_exp = exp;
	}

	public void AllCardSetting(AllUserCard auc)
	{
		// Skips slots whose card_unique is 0 and counts the rest into _card_Count; a unique
		// already in _all_Card makes Dictionary.Add throw.
		for(int i = 0; i < Registry._UserMax; i++)
		{			
			if(auc.card_data[i].card_unique != 0)
			{	
				_all_Card.Add(auc.card_data[i].card_unique, auc.card_data[i]);
				_card_Count++;
			}			
		}
		Debug.Log(" all card count : " + _card_Count);
	}
	
	/// <summary>
	/// Adds the card, resyncs _card_Count from the dictionary, then decides whether the card is
	/// new. Example: the first copy of card_id 7 goes into _new_Card, and a second copy is added
	/// too while the first is still there. After ClearNewCard, a further copy is not new because
	/// the collection already holds another card_id 7.
	/// </summary>
	public void AllCardAdd(UserCard data)
	{
		_all_Card.Add(data.card_unique, data);
		_card_Count = _all_Card.Count;
		
		foreach(KeyValuePair<int,UserCard> value in _new_Card)
		{
			if(value.Value.card_id == data.card_id)
			{
				// Returning right after Add matters: continuing this foreach after changing
				// _new_Card would throw InvalidOperationException.
				_new_Card.Add(data.card_unique, data);
				return;
			}			
		}		
		// Skips the card just added by comparing card_unique, so only another copy with the same
		// card_id counts.
		foreach(KeyValuePair<int,UserCard> value in _all_Card)
		{
			if(value.Value.card_unique != data.card_unique)
			{
				if(value.Value.card_id == data.card_id)
				{
					return;
				}
			}			
		}
		_new_Card.Add(data.card_unique, data);
	}
	
	public void ClearNewCard()
	{
		_new_Card.Clear();
	}
	
	public void AllCardDel(int uniq)
	{
		_all_Card.Remove(uniq);
		_new_Card.Remove(uniq);
		_card_Count = _all_Card.Count;
	}
	
	/// <summary>
	/// Index 0 reads deck 1, 1 reads deck 2, and any other value reads deck 3. The sum maps to 0
	/// "empty", 1–110 "d", 111–150 "c", 151–200 "b", 201–240 "a", and above that "s"; for example,
	/// 25 grade-3 cards give 200, which is "b".
	/// </summary>
	public string GetDeckRank(int deck_index)
	{
		string tmp = "";
		int total_rank = 0;
		
		if(deck_index == 0)
		{
			total_rank = _deck_1_rank;
		}
		else if(deck_index == 1)
		{
			total_rank = _deck_2_rank;
		}
		else
		{
			total_rank = _deck_3_rank;
		}
		
		if(total_rank == 0)
		{
			tmp = "empty";
		}
		else if(total_rank > 0 && total_rank <= 110)
		{
			tmp="d";
		}
		else if(total_rank >= 111 && total_rank <= 150)
		{
			tmp="c";
		}
		else if(total_rank >=151 && total_rank <= 200)
		{
			tmp="b";
		}
		else if(total_rank >=201 && total_rank <= 240)
		{
			tmp="a";
		}
		else
		{
			tmp ="s";
		}
		
		return tmp;
	}
	
	/// <summary>
	/// Adds onto whatever the decks already hold, incrementing counts and ranks, so callers clear
	/// them first; empty slots (card_unique 0) are skipped. Grades 0–3 add 2, 4, 6 or 8 rank
	/// points, and other grades add none.
	/// </summary>
	public void DeckSetting(UserDeck ud1, UserDeck ud2, UserDeck ud3)
	{
		
		for(int i = 0; i < Registry._DeckMax ; i++)
		{
			if(ud1.card_data[i].card_unique != 0)
			{
				_deck_1.Add(ud1.card_data[i].card_unique, ud1.card_data[i]);
				_deck_1_count++;
				
				int grade = Registry._cardinfo.GetGrade(ud1.card_data[i].card_id);
				
				switch(grade)
				{
					case 0:
						{
							_deck_1_rank += 2;
						}break;
					case 1:
						{
							_deck_1_rank += 4;
						}break;
					case 2:
						{
							_deck_1_rank += 6;
						}break;
					case 3:
						{
							_deck_1_rank += 8;
						}break;
				}
			}
		}
		for(int i = 0; i < Registry._DeckMax ; i++)
		{
			if(ud2.card_data[i].card_unique != 0)
			{
				_deck_2.Add(ud2.card_data[i].card_unique, ud2.card_data[i]);
				_deck_2_count++;
				
				int grade = Registry._cardinfo.GetGrade(ud2.card_data[i].card_id);
				
				switch(grade)
				{
					case 0:
						{
							_deck_2_rank += 2;
						}break;
					case 1:
						{
							_deck_2_rank += 4;
						}break;
					case 2:
						{
							_deck_2_rank += 6;
						}break;
					case 3:
						{
							_deck_2_rank += 8;
						}break;
				}
			}
		}
		
		for(int i = 0; i < Registry._DeckMax ; i++)
		{
			if(ud3.card_data[i].card_unique != 0)
			{
				_deck_3.Add(ud3.card_data[i].card_unique, ud3.card_data[i]);
				_deck_3_count++;
				
				int grade = Registry._cardinfo.GetGrade(ud3.card_data[i].card_id);
				
				switch(grade)
				{
					case 0:
						{
							_deck_3_rank += 2;
						}break;
					case 1:
						{
							_deck_3_rank += 4;
						}break;
					case 2:
						{
							_deck_3_rank += 6;
						}break;
					case 3:
						{
							_deck_3_rank += 8;
						}break;
				}
			}		
		}
	}
	
	/// <summary>
	/// Resets each rank to 0 before summing, so repeated calls do not inflate the totals; deck
	/// counts are left as they are.
	/// </summary>
	public void ReCalculateDeckRank()
	{
		_deck_1_rank = 0;

		foreach(KeyValuePair<int,UserCard> value in _deck_1)
		{
			int grade = Registry._cardinfo.GetGrade(value.Value.card_id);
				
			switch(grade)
			{
				case 0:
					{
						_deck_1_rank += 2;
					}break;
				case 1:
					{
						_deck_1_rank += 4;
					}break;
				case 2:
					{
						_deck_1_rank += 6;
					}break;
				case 3:
					{
						_deck_1_rank += 8;
					}break;
			}
		}
		
		_deck_2_rank = 0;
		
		foreach(KeyValuePair<int,UserCard> value in _deck_2)
		{
			int grade = Registry._cardinfo.GetGrade(value.Value.card_id);
				
			switch(grade)
			{
				case 0:
					{
						_deck_2_rank += 2;
					}break;
				case 1:
					{
						_deck_2_rank += 4;
					}break;
				case 2:
					{
						_deck_2_rank += 6;
					}break;
				case 3:
					{
						_deck_2_rank += 8;
					}break;
			}
		}

		
		_deck_3_rank = 0;
		
		foreach(KeyValuePair<int,UserCard> value in _deck_3)
		{
			int grade = Registry._cardinfo.GetGrade(value.Value.card_id);
				
			switch(grade)
			{
				case 0:
					{
						_deck_3_rank += 2;
					}break;
				case 1:
					{
						_deck_3_rank += 4;
					}break;
				case 2:
					{
						_deck_3_rank += 6;
					}break;
				case 3:
					{
						_deck_3_rank += 8;
					}break;
			}
		}
	}

	/// <summary>
	/// Keeps a reference to the caller's array rather than copying it, so later changes by either
	/// side are shared.
	/// </summary>
	public void SetUserMail(UserMail [] mail, int count)
	{
		_userMail_Count = count;
		_userMail = mail;
	}
	
	/// <summary>
	/// Compacts the entries that do not match mailindex into a temporary array, then copies them
	/// back to the front of _userMail; slots past the new count keep their old contents. Every
	/// entry with that index is dropped, and _userMail_Count must not exceed 50.
	/// </summary>
	public void DelMail(int mailindex)
	{
		UserMail[] tmp_mail = new UserMail[50];
		int tmp_mail_count = 0;
		
		for(int i = 0; i < _userMail_Count; i++)
		{
			if(_userMail[i].mail_index != mailindex)
			{
				tmp_mail[tmp_mail_count] = _userMail[i];
				tmp_mail_count++;
			}
		}
		
		_userMail_Count = tmp_mail_count;
		for(int i = 0; i < _userMail_Count; i++)
		{
			_userMail[i] = tmp_mail[i];
		}
		
		
	}
	
	/// <summary>
	/// Returns the last matching entry, or a newly constructed UserMail when none matches.
	/// </summary>
	public UserMail GetMail(int mailindex)
	{
		UserMail tmp = new UserMail();
		
		for(int i = 0; i < _userMail_Count; i++)
		{
			if(_userMail[i].mail_index == mailindex)
			{
				tmp = _userMail[i];
			}
		}
		
		return tmp;
	}

	/// <summary>
	/// Like SetUserMail, stores the caller's array itself together with the count of valid entries.
	/// </summary>
	public void SetUserBattleRecord(RecordInfo [] record, int count)
	{
		_userRecord_Count = count;
		_userRecord = record;
	}

	public int GetBattleRecordCount()
	{
		return _userRecord_Count;
	}

	public RecordInfo [] GetBattleRecord()
	{
		return _userRecord;
	}

	public void SetPlayerName(string name)
	{
		_player_Name = string.Empty;
		_player_Name = name;
	}

	public void SetPlayerGold(int gold)
	{
		_player_Gold = gold;
	}

	/// <summary>
	/// _getGold ends up holding the amount of this call, not a running total; SetBattleScorePlus
	/// does the same with _getPoint.
	/// </summary>
	public void SetPlayerGoldPlus(int gold)
	{
		_getGold = 0;
		_player_Gold += gold;
		_getGold = gold;
	}

	public void SetPlayerCash(int cash)
	{
		_player_Cash = cash;
	}

	public void SetPlayerCashPlus(int cash)
	{
		_player_Cash += cash;
	}


	public void SetBattleScore(int bs)
	{
		_battle_Score = bs;
	}

	public void SetBattleScorePlus(int bs)
	{
		_getPoint = 0;
		_battle_Score += bs;
		_getPoint = bs;
	}
	
	public void SetPlayerWin(int win)
	{
		_win = win;
	}
	
	public void SetPlayerLose(int lose)
	{
		_lose = lose;
	}
	
	public void SetPlusWin(int win)
	{
		_win += win;
	}
	
	public void SetPlusLose(int lose)
	{
		_lose += lose;
	}

	public void SetPlayerSingleStage(int stage)
	{
		_single_Stage = stage;
		
		Debug.Log(" single stage : " + _single_Stage);
	}

	public void SetPlayerRank(int rank)
	{
		_rank = rank;
	}

	public void SetPlayerDraw(int draw)
	{
		_draw = draw;
	}

	public void SetPlayerWinStreak(int streak)
	{
		_win_streak = streak;
	}

	public void SetPlayerPveWin(int win)
	{
		_pvewin = win;
	}

	public void SetPlayerPveLose(int lose)
	{
		_pvelose = lose;
	}

	public void SetPlayerPlusPveWin(int win)
	{
		_pvewin += win;
	}

	public void SetPlayerPlusPveLose(int lose)
	{
		_pvelose += lose;
	}
	
	public void SetPlayerPlusDraw(int plus)
	{
		_draw += plus;
	}

	public void SetCardPossession(short card_possession)
	{
		_card_possession = card_possession;
	}

	public int GetPlayerGold()
	{
		return _player_Gold;
	}
	
	public int GetPlayerCash()
	{
		return _player_Cash;
	}

	public string GetPlayerName()
	{		
		return _player_Name;
	}

	public int GetPlayerRank()
	{
		return _rank;
	}

	public int GetPlayerBattlePoint()
	{
		return _battle_Score;
	}

	public int GetPlayerWin()
	{
		return _win;
	}

	public int GetPlayerLose()
	{
		return _lose;
	}

	public int GetPlayerSingleStage()
	{
		return _single_Stage;
	}

	public int GetPlayerDraw()
	{
		return _draw;
	}

	public int GetPlayerWinStreak()
	{
		return _win_streak;
	}

	public int GetPlayerPveWin()
	{
		return _pvewin;
	}

	public int GetPlayerPveLose()
	{
		return _pvelose;
	}

	public short GetCardPossession()
	{
		return _card_possession;
	}


	/// <summary>
	/// Level 9 is the cap: at that level the exp is not added, yet _getExp still reports the amount
	/// passed in. Works on the avatar at _select_avatar.
	/// </summary>
	public void AddHeroExp(int exp)
	{
		_getExp = 0;
		if(_avatar_level[_select_avatar].hero_level != 9)
		{
			_avatar_level[_select_avatar].hero_exp += exp;
		}
		
		_getExp = exp;
	}

	public void SetOneDayEvent(int eve)
	{
		_oneday = eve;
	}

	/// <summary>
	/// Same byte cast as UpdateAvatarInfo, applied to the selected avatar.
	/// </summary>
	public void SetHeroLevel(int lv)
	{
		_avatar_level[_select_avatar].hero_level = (byte)lv;
	}
}
