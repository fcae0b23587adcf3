/*
 * Holds one enemy's profile and deck. SetEnemyInfo fills it from a BattleReadyUserInfo, ChangeDeck
 * swaps only the deck, and InitEnemyInfo blanks it. Each deck card adds 2, 4, 6 or 8 points to
 * _deck_rank by grade, and GetDeckRank maps that sum to a letter. An enemy uid equal to
 * Registry._uid marks the match as PvE, which switches to the PvE win/loss counts and to hero
 * cards derived from the avatar and level.
 */
using UnityEngine;
using System.Collections.Generic;

public class Enemy
{
	public int uid;										// 유저 uid
	public string nick_name;							// 유저 닉네임
	
	public int battle_score;							// 배틀포인트
	
	public short win;									// 승
	public short lose;									// 패
	
	public int _avatar;									// 아바타
	
	public int _deck_rank;								// PVP덱 등급
	
	public bool _is_PvE;
	
	public Dictionary <int, UserCard> _deck = new Dictionary<int, UserCard>();		// 덱
	
	public int _rank;									// 계급
	
	public UserCard []_enemy_heroCard = new UserCard [2];

	public int _level;
	public int _money;	
	
	public Enemy()
	{	
	}

	/// <summary>
	/// Leaves _rank, _level and _money unchanged.
	/// </summary>
	public void InitEnemyInfo()
	{
		uid = 0;				// 유저 uid
		nick_name = string.Empty;				// 유저 닉네임
		
		battle_score = 0;			// 배틀포인트
		
		win = 0;					// 승
		lose = 0;					// 패
		
		_avatar = 0;				// 아바타
		
		_is_PvE = false;
		
		_deck.Clear();
		_deck_rank = 0;
		
		for(int i = 0; i < 2; ++i)
		{
			_enemy_heroCard[i].card_id = 0;
			_enemy_heroCard[i].card_unique = 0;
		}
	}
	
	public void SetEnemyInfo(BattleReadyUserInfo info, int rank, int level, int money)
	{
		uid = info.uid;
		
		if (uid == Registry._uid) 
		{
			_is_PvE = true;
		} 
		else 
		{
			_is_PvE = false;
		}
	
		Debug.Log("_is_PvE : " + _is_PvE);
		
		nick_name = string.Empty;
		
		// Copies characters up to the first zero terminator, or the whole array if none is
		// present.
		for(int i = 0; i < info.nick_name.Length; i++)
		{
			if(info.nick_name[i] == 0)
			{
				break;
			}
			else
			{
				nick_name += info.nick_name[i];
			}
		}
		
		battle_score = info.battle_score;		// 배틀포인트
		
		if(_is_PvE == true)
		{
			win = info.pve_win;					// 승
			lose = info.pve_lose;					// 패
		}
		else if(_is_PvE == false)
		{
			win = info.pvp_win;					// 승
			lose = info.pvp_lose;					// 패
		}
		
		
		_avatar = info.avatar;				// 아바타
		
		_deck.Clear();
		_deck_rank = 0;
		// Every slot is added, empty ones included, so each slot must carry a distinct card_unique
		// or Dictionary.Add throws. Grades other than 0–3 add nothing to the rank.
		for(int i = 0; i < Registry._DeckMax; i++)
		{
			UserCard temp;
			temp.card_id = info.deck[i].card_id;
			temp.card_unique = info.deck[i].card_unique;
			_deck.Add(temp.card_unique, temp);
			
			int grade = Registry._cardinfo.GetGrade(temp.card_id);
			switch(grade)
			{
				case 0:
					{
						_deck_rank += 2;
					}break;
				case 1:
					{
						_deck_rank += 4;
					}break;
				case 2:
					{
						_deck_rank += 6;
					}break;
				case 3:
					{
						_deck_rank += 8;
					}break;	
			}
		}
		
		_rank = rank;
		_level = level;
		_money = money;
		
		// From here _enemy_heroCard is the very array held in info.hero, so the PvE writes below
		// also change info.hero.
		_enemy_heroCard = info.hero;
		
		if(this._is_PvE == true)
		{
			// Below level 9 only slot 0 is replaced, with unique 1, and slot 1 keeps what
			// info.hero held. From level 9 both slots come from the avatar's level-9 set, with
			// uniques 1 and 2.
			if(_level < 9)
			{
				int card_id = Registry._avatarinfo.GetLevelByCardIndex(_avatar, _level);
				_enemy_heroCard[0].card_id = card_id;
				_enemy_heroCard[0].card_unique = 1;
			}
			else if(_level >= 9)
			{			
				int []hero_Set = Registry._avatarinfo.GetLevel9_Hero(_avatar);
				_enemy_heroCard[0].card_id = hero_Set[0];
				_enemy_heroCard[1].card_id = hero_Set[1];
				_enemy_heroCard[0].card_unique = 1;
				_enemy_heroCard[1].card_unique = 2;
			}
		}
	}
	
	
	/// <summary>
	/// Example: twenty grade-2 cards sum to 120, which falls in 111–150 and gives "c"; any sum
	/// above 240 gives "s".
	/// </summary>
	public string GetDeckRank()
	{
		string tmp = "";
		
		if(_deck_rank == 0)
		{
			tmp = "empty";
		}
		else if(_deck_rank>0 && _deck_rank <= 110)
		{
			tmp="d";
		}
		else if(_deck_rank>=111 && _deck_rank <= 150)
		{
			tmp="c";
		}
		else if(_deck_rank>=151 && _deck_rank <= 200)
		{
			tmp="b";
		}
		else if(_deck_rank>=201 && _deck_rank <= 240)
		{
			tmp="a";
		}
		else
		{
			tmp ="s";
		}
		
		Debug.Log("enemy deck score : " + _deck_rank);
		
		return tmp;
	}
	
	public void ChangeDeck(UserDeck deck)
	{
		_deck.Clear();
		_deck_rank = 0;
		for(int i = 0; i < Registry._DeckMax; i++)
		{
			_deck.Add(deck.card_data[i].card_unique, deck.card_data[i]);
			
			int grade = Registry._cardinfo.GetGrade(deck.card_data[i].card_id);
			
			switch(grade)
			{
				case 0:
					{
						_deck_rank += 2;
					}break;
				case 1:
					{
						_deck_rank += 4;
					}break;
				case 2:
					{
						_deck_rank += 6;
					}break;
				case 3:
					{
						_deck_rank += 8;
					}break;
			}
		}
	}
}
