/*
 * Runs the client side of one networked card battle, from connecting to the result screen. Start
 * waits half a second and sends a connect request. Recv_BattleLoadComplete then stores the opening
 * hand and plays the field animation, and BattleStart opens the redraw window with a one-second
 * countdown driven by Update. Once the deck is confirmed, Recv_DoNetwork_DeckOK assigns the two
 * hands by matching uids, and the other Recv_ methods pass turn, stat, draw, attack, defense and
 * ability events to the battle manager under NetGame._gm._net_dm. Player actions leave through the
 * SendNetwork_ wrappers, and Recv_DoNetwork_BattleEnd records the outcome before switching stages.
 */
using UnityEngine;
using System.Collections;

public class StageNetBattle : MonoBehaviour 
{
	#region redraw, deckok

		/// <summary>
		/// The player's five-card opening hand, read by index 0 to 4 in ReDrawView and
		/// UIInputReDraw; it is replaced by the load, redraw and DeckOK replies.
		/// </summary>
		private UserCard[]	_redraw_Hand	=	new UserCard[5];
		/// <summary>
		/// Player's remaining card count taken from the DeckOK packet; it is only stored and
		/// printed here.
		/// </summary>
		private int		_first_Left_PlayerCount;
		/// <summary>
		/// Set by either deck-confirm method so that only the first of UIInputReDrawOK and
		/// UIInputReDrawOK_ex does any work.
		/// </summary>
		private bool	 	_redraw_ok 		= 	false;
		/// <summary>
		/// Time.time of the last countdown tick, so Update can step once per elapsed second.
		/// </summary>
		private float		_redraw_leftTime 	= 	0.0f;
		/// <summary>
		/// Enables the countdown in Update; it is cleared when the count reaches zero.
		/// </summary>
		private bool	 	_redraw_view 		= 	false;
		/// <summary>
		/// Seconds left in the redraw window, counted down by one each tick.
		/// </summary>
		public int		_redraw_AllTime 	= 	0;
		/// <summary>
		/// Makes ClickNextState act once per turn; Recv_DoNetwork_Turn clears it again.
		/// </summary>
		private bool		_nextclick_once 	= 	false;
		/// <summary>
		/// True while a gold redraw request is waiting for its reply, which blocks repeat requests.
		/// </summary>
		public bool		senduseRedrawRecv	=	false;
		/// <summary>
		/// When true, a redraw reply confirms the deck instead of showing the new cards.
		/// </summary>
		public bool		sendTimesUp		=	false;
		/// <summary>
		/// Makes ReDrawView fill the redraw window only once.
		/// </summary>
		private bool		redrawinput		=	false;
	
		/// <summary>
		/// True while the in-game card view is open; it blocks CardViewOn until a close, release or
		/// offer reset.
		/// </summary>
		private bool		_cardview		=	false;

		/// <summary>
		/// Opponent's pack from the DeckOK packet, handed to EnemyHandSetting in DataBothRecv.
		/// </summary>
		private CardPack5 _other_Pack;
		/// <summary>
		/// Lets Recv_DoNetwork_DeckOK run only once per battle.
		/// </summary>
		private bool		redrawok_once_ok = true;
		/// <summary>
		/// Opponent's remaining card count taken from the DeckOK packet.
		/// </summary>
		private int 	_first_LeftOtherCount;

		public StageNetBattle()
		{
			_other_Pack = new CardPack5();
			redrawok_once_ok = true;
		}
		
	#endregion

	#region 2014/04/08
		/// <summary>
		/// Resets the countdown state and the DeckOK guard when the component wakes.
		/// </summary>
		void Awake ()
		{
			_redraw_leftTime = 0.0f;
			_redraw_view 	= false;
			_redraw_AllTime 	= 0;

			redrawok_once_ok = true;
		}

		/// <summary>
		/// Hides the loading UI and resets the result counters before the delayed connect request
		/// goes out.
		/// </summary>
		void Start ()
		{
			// 일단 로딩 숨기고 
			NetGame._ui.VisibleUI("UILoading", false);
			NetGame._gm.InitResultCount();
			StartCoroutine(FirstSendBattle());
		}
		
		/// <summary>
		/// Redraw countdown: once at least a second has passed since the last tick, it drops one
		/// second and refreshes the label. The equality test means ClickOk fires only when the
		/// count lands exactly on 0. For example, a start of 10 fires after ten ticks.
		/// </summary>
		void Update ()
		{
			// 리드로우 타임 체크 
			if ( _redraw_view && NetGame._ui.GetBattleReDraw() != null && (Time.time - _redraw_leftTime) >= 1.0f )
			{
				// Resetting the stamp to now, rather than adding one second, measures each tick
				// from when it was actually handled.
				_redraw_leftTime = Time.time;
				_redraw_AllTime--;

				NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().SetLeftTime(_redraw_AllTime);

				if ( _redraw_AllTime == 0 )
				{
					_redraw_view = false;
					NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().ClickOk();
				}
			}
		}
		
	#endregion
		
		/// <summary>
		/// The half-second wait holds the connect request back until the scene has started.
		/// </summary>
		IEnumerator FirstSendBattle () 
		{
			yield return new WaitForSeconds(0.5f);
			print(" battle connect ");
			NetGame._net.SendBattleConnectRequest(Registry._uid, Registry._battle_Room_Index);
		}
		
		public void BattleInit ()
		{
			NetGame._gm._net_bs.LoadCardObject();
		}

		public void FieldAnimationStart ()
		{
			NetGame._ui.DisableUI("UILoading", true, true);
			NetGame._gm._net_bs._field.PlayAnimation("openingcredit", WrapMode.Once, this.transform);
		}
		
		/// <summary>
		/// The type argument is ignored; any animation-end notice starts the redraw phase.
		/// </summary>
		public void FieldAniEndRecv (int type)
		{
			BattleStart();
		}
		
		/// <summary>
		/// Runs after the opening animation: it shows the redraw hand, then starts the countdown at
		/// the configured whole number of seconds.
		/// </summary>
		public void BattleStart () // 제일 마지막
		{
			ReDrawView();
			
			// Setting the stamp to now makes the first tick come one second later.
			_redraw_leftTime = Time.time;
			_redraw_AllTime 	= (int)Registry._battle_redraw_Time;
			_redraw_view 	= true;
			NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().SetLeftTime(_redraw_AllTime);
		}
		
		/// <summary>
		/// resulttype 1 plays BGM 2; every other value, draw (2) included, plays BGM 3. It stores
		/// the destroy count and the current time in the game manager before the stage changes.
		/// </summary>
		public void BattleEnd (int resulttype)
		{
			NetGame._ui.DisableUI("UINext", true, true);
			NetGame._ui.DisableUI("UIPlayer", true, true);
			NetGame._ui.DisableUI("UIEnemy", true, true);
			
			Registry._battle_end_result = resulttype;
			Registry._is_battle = true;

			NetGame._gsound.StopGameBGM();
			if ( Registry._battle_end_result == 1 ) // win
			{
				NetGame._gsound.PlayBGM(2);
			}
			else // lose
			{
				NetGame._gsound.PlayBGM(3);
			}

			NetGame._gm._game_DestroyCount = NetGame._gm._net_dm._lib_Player.GetDieCount();
			NetGame._gm._playTime = Time.time;

			NetGame._stage.ChangeStage("StageBattleResult"); 
		}		
		
	#region UI, Effect
		
		/// <summary>
		/// Prepares the in-turn UI after the redraw phase: the next panel with its button hidden
		/// and attack input off, both stat panels, and both avatar icons.
		/// </summary>
		public void SettingUIPlayerEnemy ()
		{
			NetGame._ui.VisibleUI("UINext", true);
			NextTurnTextView();
			NextButtonViewImm(false);
			NetGame._ui.VisibleUI("UIPlayer", false);
			NetGame._ui.VisibleUI("UIEnemy", false);

			NetGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetPlayerIcon(Registry._playerInfo._select_avatar, Registry._playerInfo._player_Name);
			NetGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetPlayerIcon(Registry._enemyInfo._avatar, Registry._enemyInfo.nick_name);
		}
		
		#region Next & Turn Title View

		public void NextTurnTextView ()
		{
			NetGame._ui.GetBattleNextComp().TurnTextFirstView();
		}
			
		/// <summary>
		/// Hiding also stops any pending delayed reveal or attack enable and turns attack input off
		/// at once. Because those coroutines were started by string name, StopCoroutine with the
		/// same string stops them.
		/// </summary>
		public void NextButtonViewImm (bool view)
		{
			if ( view == false )
			{
				StopCoroutine("InvokeNextFrame");
				StopCoroutine("InvokeAttackAll");
				SetPossibleAttack(false);
			}
			NetGame._ui.GetBattleNextComp().ViewButton(view);
		}
		
		/// <summary>
		/// Shows or hides the button after a 0.6-second delay; NextButtonViewImm(false) can cancel
		/// the delay before it runs.
		/// </summary>
		public void NextButtonView (bool view)
		{
			StartCoroutine("InvokeNextFrame", view);
		}
		
		IEnumerator InvokeNextFrame ( bool view )
		{
			yield return new WaitForSeconds(0.6f);
			NetGame._ui.GetBattleNextComp().ViewButton(view);
		}

		public void AddTextLog (int index, string text)
		{
			NetGame._ui.GetBattleNextComp().AddTextLog(index, text);
		}		
		
		public void WarnningText (UITextIndex index, bool reset = false)
		{
			NetGame._ui.GetBattleNextComp().ViewWarnning(index, reset);
		}
		
		public void ViewCardMagicDesc (int cardIndex) // 스킬버튼 누르면 우측에 표기되는 메시지 
		{
			NetGame._ui.GetBattleNextComp().CardMagicDescription(cardIndex);
		}
		
		public void LeftSecondView (bool view, int sec)
		{
			NetGame._ui.GetBattleNextComp().SetLeftSecond(view, sec);
		}

		public void TurnPhaseView (int back, int texval, int turncount)
		{
			NetGame._ui.GetBattleNextComp().TurnPhaseTextView(back, texval, turncount);
		}

		/// <summary>
		/// Type 0 highlights the player avatar and 1 the enemy; any other type only sets the title.
		/// </summary>
		public void TurnTitleView (int type)
		{
			NetGame._ui.GetBattleNextComp().SetViewTurnTitle(type);
			if ( type == 0 ) // player
			{
				NetGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetTurnEffect(true);
				NetGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetTurnEffect(false);
			}
			else if ( type == 1 ) // enemy
			{
				NetGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetTurnEffect(true);
				NetGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetTurnEffect(false);
			}
		}

		public void ViewSprWarnning (bool view)
		{
			NetGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SprWarnning(view);
		}
		
		#endregion

		#region Attack Button

		public void SetPossibleAttack (bool poss)
		{
			NetGame._ui.GetBattleNextComp().SetAttackInputPossible(poss);
		}
		
		/// <summary>
		/// Applies the attack-input state after 0.8 seconds; NextButtonViewImm(false) cancels it if
		/// it is still pending.
		/// </summary>
		public void SetPossibleDelay (bool poss)
		{
			StartCoroutine("InvokeAttackAll", poss);
		}
		
		IEnumerator InvokeAttackAll ( bool view )
		{
			yield return new WaitForSeconds(0.8f);
			SetPossibleAttack(view);
		}

		#endregion
		
		public void ClickEventAllAttack ()
		{
			NetGame._gm._net_dm.AttackAll();
		}
		
		/// <summary>
		/// _nextclick_once swallows repeat clicks until Recv_DoNetwork_Turn reports the next turn,
		/// so NextState is asked for once per turn.
		/// </summary>
		public void ClickNextState ()
		{
			if ( _nextclick_once == true )
			{
				return;
			}

			_nextclick_once = true;
			NetGame._gm._net_dm.NextState();
			NextButtonViewImm(false);
		}

		/// <summary>
		/// A true argument shakes the enemy avatar and false shakes the player's; the second test
		/// is equivalent to else.
		/// </summary>
		public void AvatarUI_effect (bool player)
		{
			// 공격 or 스킬 발동시 캐릭터 아이콘 흔들림 효과
			if ( player )
			{
				NetGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().ShakeAvatar(0.6f, 5.3f);
			}
			else if ( player == false )
			{
				NetGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().ShakeAvatar(0.6f, 5.3f);
			}
		}
		
		public void AvatarAbilityEffect (bool bPlayer, int effval)
		{
			if ( bPlayer )
			{
				NetGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().MagicTypeEffect(effval);
			}
			else if ( bPlayer == false )
			{
				NetGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().MagicTypeEffect(effval);
			}
		}

		public void AvatarUIEffect_End ()
		{
			NetGame._gm._net_dm.AvatarAttackEndNext();
		}


		// 2014/04/24 net leftcount
		public void UISetMana (int mana, bool bplayer = true)
		{
			if ( bplayer )
			{
				NetGame._ui.GetBattlePlayerUI().SetLabel_Mana(mana);
			}
			else if ( bplayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().SetLabel_Mana(mana);
			}
		}
		
		public void UISetLeftCard (int count, bool bplayer = true)
		{
			if ( bplayer )
			{
				NetGame._ui.GetBattlePlayerUI().SetLeftCard(count);
			}
			else if ( bplayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().SetLeftCard(count);
			}
		}
		
		public void UISetHP (int hp, bool bplayer = true)
		{
			if ( bplayer )
			{
				NetGame._ui.GetBattlePlayerUI().SetHP(hp);
			}
			else if ( bplayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().SetHP(hp);
			}
		}
		
		public void UISetShield (int shield, bool bplayer = true)
		{
			if ( bplayer )
			{
				NetGame._ui.GetBattlePlayerUI().SetShield(shield);
			}
			else if ( bplayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().SetShield(shield);
			}
		}

		public void UIHpPlusTween ( int val, bool bPlayer = true )
		{
			if ( bPlayer == true )
			{
				NetGame._ui.GetBattlePlayerUI().HPPlusTween(val);
			}
			else if ( bPlayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().HPPlusTween(val);
			}

		}

		public void UIHpDamageTween( int val, bool bPlayer = true )
		{
			if ( bPlayer == true )
			{
				NetGame._ui.GetBattlePlayerUI().HPDamageTween(val);
			}
			else if ( bPlayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().HPDamageTween(val);
			}

		}

		public void UIShieldPlusTween ( int val, bool bPlayer = true )
		{
			if ( bPlayer == true )
			{
				NetGame._ui.GetBattlePlayerUI().ShieldPlusTween(val);
			}
			else if ( bPlayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().ShieldPlusTween(val);
			}
			
		}

		public void UIShieldDamageTween( int val, bool bPlayer = true )
		{
			if ( bPlayer == true )
			{
				NetGame._ui.GetBattlePlayerUI().ShieldDamageTween(val);
			}
			else if ( bPlayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().ShieldDamageTween(val);
			}
			
		}

		public void UIManaUpTween ( int val, bool bPlayer = true )
		{
			if ( bPlayer )
			{
				NetGame._ui.GetBattlePlayerUI().ManaUpTween(val);
			}
			else if ( bPlayer == false )
			{
				NetGame._ui.GetBattleEnemyUI().ManaUpTween(val);
			}
		}
		
		#region ReDraw Window

		/// <summary>
		/// Fills the redraw window from the five cards of _redraw_Hand once; later calls return at
		/// the redrawinput guard.
		/// </summary>
		public void ReDrawView ()
		{
			if ( redrawinput == true )
			{
				return;
			}

			NetGame._ui.VisibleUI("UIRedraw", false);

			for ( int i = 0; i < 5; i++ )
			{
				int		uniq = _redraw_Hand[i].card_unique;
				int id = _redraw_Hand[i].card_id;
				
				NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().SetDrawItem(uniq, id);
			}

			redrawinput = true;
		}

		/// <summary>
		/// Asks to pay for a redraw. The gold must stay above zero after paying: with 100 gold and
		/// a cost of 100, 100 - 100 = 0, so the request is refused and redraw input is enabled
		/// again.
		/// </summary>
		public void SendRedrawUseGold ()
		{
			if ( senduseRedrawRecv == true )
			{
				return;
			}

			int isredraw = 0;
			int usegold = Registry._redraw_Stone;

			if ( Registry._playerInfo.GetPlayerGold() - usegold <= 0 )
			{
				NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>()._inputRedrawPossible = true;
				return;
			}
				
			NetGame._net.SendUseRedrawRequest(isredraw, usegold);
			// Blocks further requests until Recv_UseRedrawGold reports a refusal or
			// Recv_RedrawRecv delivers cards.
			senduseRedrawRecv = true;
		}

		/// <summary>
		/// Refreshes the redraw window with the new hand, shows current gold and accepts redraw
		/// input again.
		/// </summary>
		public void UIInputReDraw ()
		{
			NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().ClearDrawItem();
			NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().ViewPlayerGold(Registry._playerInfo.GetPlayerGold());
			NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>()._inputRedrawPossible = true;
	
			for ( int i = 0; i < 5; i++ )
			{
				int		uniq = _redraw_Hand[i].card_unique;
				int id = _redraw_Hand[i].card_id;
				
				NetGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().SetDrawItem(uniq, id);
			}
		}

		/// <summary>
		/// Confirms the deck locally and sends a DeckOK request with a five-card pack of all-zero
		/// ids and a 0 argument.
		/// </summary>
		public void UIInputReDrawOK ()
		{
			if ( _redraw_ok == true )
			{
				return;
			}

			NetGame._ui.DisableUI("UIRedraw", false, true);
			NetGame._ui.VisibleUI("UILoading", false);

			NetGame._gm._play_StartTime = Time.time;
			SettingUIPlayerEnemy();
			
			CardPack5 pack;
			// Every slot gets zero id and unique before sending.
			pack.card_data = new UserCard[5];

			for ( int i = 0; i < 5; i++ )
			{
				pack.card_data[i].card_id 		= 0;
				pack.card_data[i].card_unique 	= 0;
			}

			NetGame._net.SendDeckOKRequest(pack, 0);
			_redraw_ok = true;
		}

		/// <summary>
		/// Confirms the deck like UIInputReDrawOK but sends nothing and shows the loading UI.
		/// Recv_DoNetwork_DeckOK calls it, and the shared _redraw_ok flag makes whichever runs
		/// second return at once.
		/// </summary>
		public void UIInputReDrawOK_ex ()
		{
			if ( _redraw_ok == true )
			{
				return;
			}
			
			NetGame._ui.DisableUI("UIRedraw", true, true);

			NetGame._ui.VisibleUI("UILoading", true);
			
			NetGame._gm._play_StartTime = Time.time;
			SettingUIPlayerEnemy();
			
			_redraw_ok = true;
		}

		#endregion

		#region Card view OK Close Release Offer 
		// inhand recv,,, targetcard view
		public void CardViewOn (int index, int uniq, bool btnview = true)
		{
			if ( _cardview == true )
			{
				return;
			}
			
			NetGame._ui.VisibleUI("UICardViewIngame", false);
			NetGame._ui.GetCardViewIngame().GetComponent<UIInGameCardView>().SetCardInfo(index, uniq);
			NetGame._ui.GetCardViewIngame().GetComponent<UIInGameCardView>().ViewButtonRelease(btnview);
			_cardview = true;
			
		}
		
		// ui button click   닫기
		public void ClickCardViewClose ()
		{
			NetGame._ui.DisableUI("UICardViewIngame", false, true);
			_cardview = false;
			
			NetGame._gm._net_dm.CloseCardView();
		}
		
		// box collider click  손패,, 필드로 끌어내기
		public void CardViewRelease (int index, int uniq)
		{
			NetGame._ui.DisableUI("UICardViewIngame", false, true);
			NetGame._gm._net_dm.ReleaseCardView(index, uniq);
			_cardview = false;
		}

		public void CardViewOfferInit ()
		{
			_cardview = false;
			NetGame._gm._net_dm.CloseCardView();
		}

		#endregion

	#endregion
		
		#region 2014/04/09 Network Recv
		
			/// <summary>
			/// Stores the opening hand before the field animation, so ReDrawView has cards to show
			/// once BattleStart runs.
			/// </summary>
			public void Recv_BattleLoadComplete (UserCard[] cards)
		{
			// 서버로 부터  정보 받아오기
			_redraw_Hand = cards;

			FieldAnimationStart(); // 배틀 필드 에니메이션 시작 

		}

		/// <summary>
		/// Result 0 means the payment succeeded: it requests the new cards and stores the gold
		/// total from the reply. Result 1 clears the pending flag so the player can try again, and
		/// other values are ignored.
		/// </summary>
		public void Recv_UseRedrawGold (int result, int gold)
		{
			if ( result == 0 ) // 재드로우 티켓 없이 ok
			{
				NetGame._net.SendRedrawCardRequest();
				Registry._playerInfo.SetPlayerGold(gold);
			}
			else if ( result == 1 ) // false
			{
				senduseRedrawRecv = false; // call again
			}
		}

		/// <summary>
		/// If time has run out, the new cards are dropped and the deck is confirmed at once. The
		/// pending flag is cleared in both cases.
		/// </summary>
		public void Recv_RedrawRecv (UserCard[] cards)
		{
			if ( sendTimesUp ) // 2014/06/27
			{
				UIInputReDrawOK();
			}
			else
			{
				_redraw_Hand = cards;
				UIInputReDraw();
			}
			senduseRedrawRecv = false;

		}
	
		/// <summary>
		/// Runs once per battle. It works out which half of the packet belongs to this client: if
		/// the host uid is another player and the guest uid is ours, the guest half is our hand. If
		/// neither test matches, the earlier hands stay in place. Both hands are then set up after
		/// a delay.
		/// </summary>
		public void Recv_DoNetwork_DeckOK (InGameDeckOK data)
		{
			if ( redrawok_once_ok == false )
			{
				return;
			}
			redrawok_once_ok = false;

			UIInputReDrawOK_ex(); // 2014/07/10
			
			if ( data._recv_uid != Registry._uid &&
			     data._recv_guest_uid == Registry._uid )
			{
				_other_Pack = data._recv_card;
				_first_LeftOtherCount = data._recv_count;
				
				_redraw_Hand 			= data._recv_guest_card.card_data;
				_first_Left_PlayerCount	= data._recv_guest_count;

				print("11 first left other count : " + _first_LeftOtherCount.ToString() + 
				      "    player left count : " + _first_Left_PlayerCount.ToString());
			}
			else if ( data._recv_guest_uid != Registry._uid &&
			     	  data._recv_uid == Registry._uid )
			{
				_other_Pack = data._recv_guest_card;
				_first_LeftOtherCount = data._recv_guest_count;

				_redraw_Hand 			= data._recv_card.card_data;
				_first_Left_PlayerCount	= data._recv_count;

				print("22  first left other count : " + _first_LeftOtherCount.ToString() + 
				      "    player left count : " + _first_Left_PlayerCount.ToString());
			}
			
			
			
			StartCoroutine(DataBothRecv());
		}
		
		/// <summary>
		/// The half-second wait runs before the loading UI is removed and both hands are dealt.
		/// </summary>
		IEnumerator DataBothRecv ()
		{
			yield return new WaitForSeconds(0.5f);
			
			NetGame._ui.DisableUI("UILoading", true, true);
			NetGame._gm._net_dm.FirstHandSetting(_redraw_Hand);
			NetGame._gm._net_dm.EnemyHandSetting(_other_Pack.card_data);
		}
		
		/// <summary>
		/// The int is cast directly to TURNPHASE, so the sender must use the same numbering.
		/// Clearing _nextclick_once re-enables the next-state click for the new turn.
		/// </summary>
		public void Recv_DoNetwork_Turn (int uid, int turn)
		{
			TURNPHASE tp = (TURNPHASE)turn;
			
			print(" turn change send uid ::::         " + uid.ToString() + "              network set turn   : " + tp.ToString());
			NetGame._gm._net_dm.SetPhaseNetwork_Recv(tp);
			this._nextclick_once = false;
		}

		// 2014/04/24 net leftcount
		public void Recv_DoNetwork_PlayerInfo (int uid, int hp, int mana, int shield, int leftcount)
		{
			if ( uid == Registry._uid ) 
			{
				// During the defense and battle phases the values are not shown; they are stored
				// in _delayinfo with _change_info set instead of going to the UI.
				if ( NetGame._gm._net_dm.GetPhase() == TURNPHASE.TP_DEFENSE || NetGame._gm._net_dm.GetPhase() == TURNPHASE.TP_BATTLE )
				{
					NetGame._gm._net_dm._lib_Player._delayinfo._change_info = true;
					NetGame._gm._net_dm._lib_Player._delayinfo._delay_hp = hp;
					NetGame._gm._net_dm._lib_Player._delayinfo._delay_mana = mana;
					NetGame._gm._net_dm._lib_Player._delayinfo._delay_shield = shield;
					NetGame._gm._net_dm._lib_Player._delayinfo._delay_leftcount = leftcount;
				}
				else
				{
					// Outside those phases the UI labels and the library values are updated
					// together.
					UISetHP(hp);
					UISetMana(mana);
					UISetLeftCard(leftcount);
					UISetShield(shield);
					
					NetGame._gm._net_dm._lib_Player.SetMana(mana);
					NetGame._gm._net_dm._lib_Player.SetHP(hp);
					NetGame._gm._net_dm._lib_Player.SetShield(shield);
					NetGame._gm._net_dm._lib_Player.SetLeftCard(leftcount);
				}
			}
			else
			{
				if ( NetGame._gm._net_dm.GetPhase() == TURNPHASE.TP_DEFENSE || NetGame._gm._net_dm.GetPhase() == TURNPHASE.TP_BATTLE )
				{
					NetGame._gm._net_dm._lib_Opp._delayinfo._change_info = true;
					NetGame._gm._net_dm._lib_Opp._delayinfo._delay_hp = hp;
					NetGame._gm._net_dm._lib_Opp._delayinfo._delay_mana = mana;
					NetGame._gm._net_dm._lib_Opp._delayinfo._delay_shield = shield;
					NetGame._gm._net_dm._lib_Opp._delayinfo._delay_leftcount = leftcount;
				}
				else
				{
					
					UISetHP(hp, false);
					UISetMana(mana, false);
					UISetLeftCard(leftcount, false);
					UISetShield(shield, false);
					
					NetGame._gm._net_dm._lib_Opp.SetMana(mana);
					NetGame._gm._net_dm._lib_Opp.SetHP(hp);
					NetGame._gm._net_dm._lib_Opp.SetShield(shield);
					NetGame._gm._net_dm._lib_Opp.SetLeftCard(leftcount);
				}
			}
			
		}
		
		/// <summary>
		/// Our own drops are ignored, so only the opponent's drop is applied.
		/// </summary>
		public void Recv_DoNetwork_Drop (int uid, int index, int uniq)
		{
			if ( uid == Registry._uid )
			{
				return;
			}

			NetGame._gm._net_dm.DropSelectOpp(uniq);
		}

		
		public void Recv_DoNetwork_Draw (int uid, int index, int uniq)
		{
			if ( uid == Registry._uid )
			{
				NetGame._gm._net_dm.DrawPlayer(uniq);
			}
			else
			{
				NetGame._gm._net_dm.DrawOpp(uniq);
			}
		}

		/// <summary>
		/// The uid picks which hand-to-field path runs, ours or the opponent's.
		/// </summary>
		public void DoNetwork_Release (int uid, int index, int uniq)
		{
			if ( uid == Registry._uid )
			{
				NetGame._gm._net_dm.Recv_HandToField(index, uniq);
			}
			else
			{
				NetGame._gm._net_dm.HandToFieldOpp(index, uniq);
			}
		}

		
		/// <summary>
		/// Our own attacks are ignored. A target index or unique of 0 marks an attack, 1 marks a
		/// cancel, and any other pair is ignored; the 0 check comes first.
		/// </summary>
		public void Recv_DoNetwork_Attack (int uid, int attindex, int attuniq, int targetindex, int targetuniq)
		{
			if ( uid == Registry._uid )
			{
				return;
			}
			
			if ( targetindex == 0 || targetuniq == 0 )
			{
				NetGame._gm._net_dm.FieldToAttack_Opp(attuniq);
			}
			else if ( targetindex == 1 || targetuniq == 1 )
			{
				NetGame._gm._net_dm.FieldAttack_Cancel_Opp(attuniq);
			}
		}
		
		/// <summary>
		/// Clears the attack list, then marks each of the first seven uniques as an attacker,
		/// skipping zero entries; the array needs at least seven elements.
		/// </summary>
		public void Recv_DoNetwork_AllAttack (int uid, int[] attackuniq)
		{
			if ( uid == Registry._uid )
			{
				return;
			}
			
			NetGame._gm._net_dm.AttackListClear();

			for ( int i = 0; i < 7; i++ )
			{
				if ( attackuniq[i] != 0 )
				{
					NetGame._gm._net_dm.FieldToAttack_Opp(attackuniq[i]);
				}
			}
		}
		
		public void Recv_DoNetwork_Defense (int uid, int defindex, int defuniq, int targetindex, int targetuniq)
		{
			if ( uid == Registry._uid )
			{
				return;
			}
			
			NetGame._gm._net_dm.DefenseSelect_Opp(defuniq, targetuniq);
			
		}
		
		/// <summary>
		/// Ignores our own abilities. It copies the unique numbers of the first seven target cards,
		/// so targetcard needs at least seven entries however small targetcount is.
		/// </summary>
		public void Recv_DoNetwork_Abillity (int uid, int abilityindex, int cardindex, int carduniq, int libtype, int targetcount, UserCard[] targetcard)
		{
			if ( uid == Registry._uid )
			{
				return;
			}

			int 		ability = abilityindex;
			int 		actor = carduniq;
			int 		acttype = libtype;
			int 		target_count = targetcount;
			int[] 	targetuniq = new int[7];

			for ( int i = 0; i < 7; i++ )
			{
				targetuniq[i] = targetcard[i].card_unique;
			}

			NetGame._gm._net_dm.ActiveSkill_Pvp(ability, actor, acttype, target_count, targetuniq);
		}

		/// <summary>
		/// Maps the winner uid to a result: our uid is a win (1), while 0, -1 (timeover) and -2
		/// (enemyout) are draws (2). Any other uid is a loss (0). For example, uid -1 gives result
		/// 2 and a draw count. Gold, score and experience are added whatever the result.
		/// </summary>
		public void Recv_DoNetwork_BattleEnd (int uid, int point, int gold, int exp, int oneday)
		{
			// Set first so the battle manager sees the end before the stage changes.
			NetGame._gm._net_dm._battle_End_Loof = true;
			
			int timeover = -1;
			int enemyout = -2;

			int iuid 	= uid;
			int ipoint 	= point;
			int igold 	= gold;
			int iexp 	= exp;
			int ioneday	= oneday;

			int result = 0;

			if ( iuid == Registry._uid ) // win
			{
				result = 1;
				// Win and loss counts are kept separately for PvE and PvP opponents; draws share
				// one counter.
				if ( Registry._enemyInfo._is_PvE == true )
				{
					Registry._playerInfo.SetPlayerPlusPveWin(1);
				}
				else
				{
					Registry._playerInfo.SetPlusWin(1);
				}
			}
			else if ( iuid == 0 || iuid == timeover || iuid == enemyout ) // draw
			{
				result = 2;
				Registry._playerInfo.SetPlayerPlusDraw(1);
			}
			else // lose
			{
				result = 0;
				if ( Registry._enemyInfo._is_PvE == true )
				{
					Registry._playerInfo.SetPlayerPlusPveLose(1);
				}
				else
				{
					Registry._playerInfo.SetPlusLose(1);
				}
			}

			Registry._playerInfo.SetPlayerGoldPlus(igold);
			Registry._playerInfo.SetBattleScorePlus(ipoint);
			Registry._playerInfo.AddHeroExp(iexp);
			
			BattleEnd(result);
		}

		public void Recv_DoNetwork_NotifyOut ()
		{
			NetGame._gm._net_dm._battle_End_Loof = true;
			int youdie = NetGame._gm._net_dm._lib_Player.GetDieCount();
		}
		
		#endregion

		#region Send
		/// <summary>
		/// TP_NONE is the default phase sent when the caller gives none.
		/// </summary>
		public void SendNetwork_TurnPass (TURNPHASE tp = TURNPHASE.TP_NONE)
		{
			NetGame._net.SendTurnPassRequest(tp);
		}
		
		public void SendNetwork_Drop (int index, int uniq)
		{
			NetGame._net.SendDropCardRequest(index, uniq);
		}
		
		public void SendNetwork_Release (int index, int uniq)
		{
			NetGame._net.SendReleaseCardRequest(index, uniq);
		}
		
		public void SendNetwork_Abillity (int abilIndex, int relcardIndex, int relCardUniq, int libType, int count, UserCard[] selcards)
		{
			// 스킬 사용시 스킬 종류, 자신 인덱스 및 유니크 번호, 선택된 차례 파악 필요, 공격 대상(카드)
			NetGame._net.SendAbilityTargetRequest (abilIndex, relcardIndex, relCardUniq, libType, count, selcards);
		}
		
		public void SendNetwok_Attack (int sindex, int suniq, int isAttack)
		{
			// sindex : 공격카드 object index, senum : 공격 카드 고유번호(카드 identity 고유번호)
			NetGame._net.SendSetAttackRequest(sindex, suniq, isAttack);
		}
		
		public void SendNetwok_Defense (int sindex, int suniq, int tindex, int tuniq)
		{
			// sindex : 공격카드 object index, senum : 공격 카드 고유번호(카드 identity 고유번호)
			// tindex : 방어카드 object index, tuniq : 방어 카드 고유번호
			NetGame._net.SendSetDefenseRequest(sindex, suniq, tindex, tuniq);
		}
		
		public void SendNetwork_AllAttack (int uid, int[] attuniq)
		{
			NetGame._net.SendAllAttackRequest(uid, attuniq);
		}
		#endregion 
	
}
