/*
 * Runs a turn-based card duel between the local player and an opponent, which is either a local AI
 * (PvE) or a remote player (PvP). Each Update reads the current phase's input, runs that phase's
 * one-time entry code when the phase differs from the last one seen, and then runs the phase's
 * per-frame code, so setting a phase is how control moves on. Phases run change, start, drop,
 * draw, release, attack, defense, battle, end and back to change, and turns 0 and 1 end right
 * after release. In PvE the next phase is set directly; in PvP it is requested over the network
 * and arrives through SetPhaseNetwork_Recv. Two CardLibrary components hold each side's cards, and
 * lists of unique ids carry the attack and defense declarations into battle, which is its own
 * state machine that pauses and is resumed by DamageEndNext, DieEffectEnd and AvatarAttackEndNext.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Each value is one more than the count in its name, because ALLSELECT takes the value 1. For
/// example, SELECTCOUNT_3SELECT is 4 and SELECTCOUNT_7SELECT is 8.
/// </summary>
public enum SELECTCOUNT {

	SELECTCOUNT_NOSELECT = 0,
	SELECTCOUNT_ALLSELECT,
	SELECTCOUNT_1SELECT,
	SELECTCOUNT_2SELECT,
	SELECTCOUNT_3SELECT,
	SELECTCOUNT_4SELECT,
	SELECTCOUNT_5SELECT,
	SELECTCOUNT_6SELECT,
	SELECTCOUNT_7SELECT,
}

/// <summary>
/// Every other member assumes that Awake has already built both CardLibrary components. Most
/// members also reach the battle UI by casting InGame._stage.GetCurComponent() to StageBattle.
/// </summary>
public class DualManager : MonoBehaviour {

	/* Lib */
	public GameObject _Library_Player;
	public GameObject _Library_Opp;
	
	/// <summary>
	/// Added at runtime in InitDualManager. _lib_Player is always the local user's side and
	/// _lib_Opp the other side, whichever of them is attacking this turn.
	/// </summary>
	public CardLibrary _lib_Player;
	public CardLibrary _lib_Opp;

	/// <summary>
	/// Set once in FirstHandSetting and swapped in InitPhase_Change_First. Nearly every branch in
	/// the class asks GetOffense or GetDefense which side is acting locally.
	/// </summary>
	private OFF_DEF _offense;
	private OFF_DEF _defense;

	/// <summary>
	/// DoInitDualProcess compares these two values. A difference means the phase changed since the
	/// last frame, so the new phase's entry code runs once and the old value is brought level.
	/// </summary>
	private TURNPHASE _game_phase;
	private TURNPHASE _old_game_phase;

	/// <summary>
	/// Unique ids of declared attackers. The attack phase fills it, and battle pops it one entry at
	/// a time.
	/// </summary>
	public ArrayList _attack_list;
	/// <summary>
	/// Unique ids of the defending side's cards that were assigned to block. InitTurnPhaseBefore
	/// uses it to clear their defense lines.
	/// </summary>
	public ArrayList _defense_list;
	/// <summary>
	/// Unique ids of attackers already popped in battle. At the next TP_CHANGE, InitTurnPhaseBefore
	/// passes each one to AfterAttackSleep on the side that attacked.
	/// </summary>
	public ArrayList _sleep_attack_list;

	/// <summary>
	/// True while a PvP phase request is waiting for its reply. It stops SetPhaseNetwork_Send from
	/// sending again on later frames until SetPhaseNetwork_Recv clears it.
	/// </summary>
	private bool _phase_send_wait;

	/// <summary>
	/// Set true by CheckChangeInfo each time it sends the player's HP, mana, count and shield.
	/// </summary>
	public bool _is_Info_Change_Send = true;
	
	/* ! Phase is change Send Wait*/
	public bool IsSend_Wait
	{
		get{ return _phase_send_wait; }
		set{ _phase_send_wait = value; }
	}

	/* Turn Count*/
	private int _turn_Count;
	/// <summary>
	/// Counts TP_CHANGE entries from 0. Counts 0 and 1 skip attack, and the count drives the mana
	/// per turn and the turn limit.
	/// </summary>
	public int Turn_Count
	{
		get{ return _turn_Count; }
		set{ _turn_Count = value; }
	}

	/* Drop phase */
	private bool _drop_Select;
	/// <summary>
	/// Only ever set from outside, through this property. Process_Drop treats it together with
	/// _drop_touch as the signal that a drop choice is complete.
	/// </summary>
	public bool IsDrop_Select
	{
		get{ return _drop_Select; }
		set{ _drop_Select = value; }
	}

	/// <summary>
	/// True once a press has landed on a glowing card in the player's hand during the drop phase.
	/// </summary>
	private bool _drop_touch;
	private Transform _drop_hand_card;

	private Vector3 _begin_Drop_Pos;
	private Vector3 _end_Drop_Pos;

	/// <summary>
	/// Seconds left on the drop timer, counted down by CheckDropTimer while _drop_Timer is true.
	/// </summary>
	private float _drop_Timer_sec;
	private bool _drop_Timer;

	/// <summary>
	/// Set once a PvP drop-phase pass has been requested, so Process_Drop does nothing on later
	/// frames of the same phase. InitPhase_Draw_First clears it.
	/// </summary>
	private bool _once_drop;
	/* Drop phase */

	/* CardView */

	private bool _cardview_Input;
	/// <summary>
	/// While true, every phase's input handler and TabViewRay ignore presses, so this flag works as
	/// the input lock while a card view or a release move is in progress.
	/// </summary>
	public bool IsCard_View
	{
		get{ return _cardview_Input; }
		set{ _cardview_Input = value; }
	}

	/// <summary>
	/// Face-up card hit by the last tap start. EndTab opens it in the card view if the press barely
	/// moved.
	/// </summary>
	public Transform _view_card;
	public Vector3 _begin_view_Pos;
	public Vector3 _end_view_Pos;

	/* CardView */

	public bool _battle_End_Loof;

	/* Ability buff change Var*/
	private bool _buff_Mode;

	/// <summary>
	/// _buff_Mode marks a released card whose active skill still needs resolving. _buff_Select
	/// means the player picks the target, _buff_Player and _buff_Opp say which side's field the
	/// target comes from, and _buff_After asks BuffDoIt_After to finish the release.
	/// </summary>
	private bool _buff_Select;
	private bool _buff_Player;
	private bool _buff_Opp;
	private bool _buff_After;
	/// <summary>
	/// Ability table index of the skill being resolved. It is also sent in every PvP ability
	/// message.
	/// </summary>
	private int _cur_Ability_Index;

	/// <summary>
	/// Set when a pick-your-target skill finds no valid target, so BuffDoIt_After can dispose of
	/// the card without applying anything.
	/// </summary>
	private bool _no_buff_target;

	/* Ability buff change Var*/

	/* Attack Phase */
	private float _Time_Attack;
	/// <summary>
	/// Attack-phase countdown. When Process_Attack sees it reach 0 it ends the attack phase for the
	/// player.
	/// </summary>
	private bool _phase_Timer_Attack;
	private Transform _attack_Field_Card;
	private Vector3 _begin_Att_Pos;
	private Vector3 _end_Att_Pos;
	/// <summary>
	/// True after a press on a player field card that is glowing or already attacking.
	/// EndInputAttack needs it to accept a drag.
	/// </summary>
	private bool _attack_click;

	/* Attack Phase */

	/* Battle */
	private bool battle_processing_;
	/// <summary>
	/// Current step of the battle state machine in Process_Battle.
	/// </summary>
	private BATTLEPHASE _bp_state;
	/// <summary>
	/// Pause flag for Process_Battle. States that start an animation clear it, and the callback
	/// that ends the animation sets it again, so one step runs per animation.
	/// </summary>
	private bool _battle_process = true;

	private int _cur_attack_uniq;
	private GameObject _attack_card_obj;

	private int _cur_defense_uniq;
	private GameObject _defense_card_obj;

	/// <summary>
	/// How many attackers may still be popped this battle. InitBattleTurn sets it to the attack
	/// list size, which bounds the loop even if entries are re-added.
	/// </summary>
	private int _attack_pops_left;
	/* Battle */
	/* Defense */

	private float _Time_Defense;
	private bool _phase_Timer_Defense;

	private Vector3 _begin_Def_Pos;
	private bool _defense_click;
	private Transform _defense_Field_Card;
	private bool _defense_other_click;
	private Transform _defense_slide_other;

	private bool _defense_UX;
	/// <summary>
	/// Field slot of the card chosen to block, or -1 when none is chosen. Every UX move and release
	/// path checks for -1 before using it.
	/// </summary>
	private int _select_DefenseIndex = -1;
	private Vector3 _ux_OriginPos;
	/* Defense */

	/* Release Phase */

	private float _phase_Time;
	/// <summary>
	/// Release-phase countdown, read only on the player's offense turn in Process_Release.
	/// </summary>
	private bool _phase_Timer;

	public Vector3 _begin_Pos;
	public Vector3 _end_Pos;
	/// <summary>
	/// Card being released or resolved. The release input, ability, AI and remote paths all share
	/// it, and ReleaseAfter_Check watches its MoveEnd flag.
	/// </summary>
	public Transform _offer_hand_card;

	public bool _click_card;

	public Vector3 _begin_buff_Pos;
	public Vector3 _end_buff_Pos;
	/// <summary>
	/// True while a press that began on the targeting UX is being dragged in buff mode.
	/// </summary>
	private bool _buff_UX_;

	/// <summary>
	/// Target card under the targeting UX when the drag ends. UpBuffPostion applies the ability to
	/// it.
	/// </summary>
	private GameObject _buff_SelectObject;
	private float _release_time_term;

	/// <summary>
	/// Stops RayToCard from accepting another hand card while a released card is still moving or
	/// resolving.
	/// </summary>
	private bool _possible_release;
	
	/* Release Phase */


	public static LayerMask card_layer_mask_ = 512;
	/// <summary>
	/// card_layer_mask_ (512, bit 9) makes raycasts hit only cards on layer 9, and this mask (1024,
	/// bit 10) hits only the drag-handle UX on layer 10.
	/// </summary>
	public static LayerMask ux_layer_mask_ = 1024;

	// Use this for initialization
	void Awake () {
	
		// Runs in Awake so the libraries and lists exist before any other component's Start can
		// call into this one.
		InitDualManager();
	}
	
	// Update is called once per frame
	void Update ()
	{ 
		// Once this flag is set, the duel stops reading input and moving phases.
		if(_battle_End_Loof){ return; }

		// Input runs first so a press made this frame is seen before the phase logic. Entry code
		// runs before per-frame code, so a phase set by input or by the network gets its setup
		// before its first per-frame step in the same frame.
		InputProcess();

		DoInitDualProcess();

		DoDualProcess();
	}

	public void DoInitDualProcess()
	{
		// Entry work runs only on the first frame after a phase change, whoever set the phase:
		// local code, a coroutine or SetPhaseNetwork_Recv.
		if(GetOldPhase() != GetPhase())
		{
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			// Called with true on every phase change. InitPhase_Drop_First calls the same warning
			// with false when the hand is full.
			sb.WarnningText(UITextIndex.HAND_DECK_FULL, true);

			// Step index shown in the phase bar. Change and start share 0, and the others count up
			// to 7 for end; a phase with no case, such as TP_NONE, keeps 0.
			int cp=0;

			switch(GetPhase())
			{
				case TURNPHASE.TP_CHANGE : InitPhase_Change_First();
										   cp=0;
									       break;
				case TURNPHASE.TP_START : InitPhase_Start_First();
										   cp=0;
						                   break;
				case TURNPHASE.TP_DROP : InitPhase_Drop_First();
										  cp=1;
						                  break;
				case TURNPHASE.TP_DRAW : InitPhase_Draw_First();
										  cp=2;
						                  break;
				case TURNPHASE.TP_RELEASE : InitPhase_Release_First();
											cp=3;
					                       break;
				case TURNPHASE.TP_ATTCK : InitPhase_Attack_First();
	 									   cp=4;
						                 break;
				case TURNPHASE.TP_DEFENSE : InitPhase_Defense_First();
											cp=5;
					                      break;
				// Battle has no InitPhase method of its own. InitBattleTurn here sizes the
				// attacker pop count and puts the state machine at BP_ATT_POP.
				case TURNPHASE.TP_BATTLE : BattleLog(BATTLELOG.BATTLELOG_BATTLESTART, string.Empty);
										   InitBattleTurn();
										   cp=6;
						                   break;
				case TURNPHASE.TP_END : InitPhase_End_First();
										cp=7;
						                break;
				default : break;
			}

			int offset=0;
			// The phase bar takes 0 for the player's turn and 1 for the opponent's. The turn shown
			// is one-based, so a count of 0 appears as turn 1.
			if(GetOffense() == OFF_DEF.PLAYER){ offset=0;} else{ offset=1; }

			sb.TurnPhaseView (offset, cp, _turn_Count+1);
			
			SetOldPhase (GetPhase());
		}
	}

	
	public void DoDualProcess()
	{
		switch(GetPhase())
		{
			case TURNPHASE.TP_CHANGE : break;
			case TURNPHASE.TP_START : break;
			case TURNPHASE.TP_DROP : Process_Drop();
									 break;
			case TURNPHASE.TP_DRAW : break;
			// Runs on every release frame, so a new CheckChangeInfo call is scheduled 0.3 seconds
			// out each frame. Invoke finds the method by its name string, so renaming the method
			// needs this string changed too.
			case TURNPHASE.TP_RELEASE : Invoke ("CheckChangeInfo", 0.3f);
										Process_Release();
										break;
			case TURNPHASE.TP_ATTCK : Process_Attack();
									  break;
			case TURNPHASE.TP_DEFENSE : Process_Defense();
										break;
			case TURNPHASE.TP_BATTLE : 
				// Process_Battle is only called until BP_END sets battle_processing_.
				// InitBattleTurn clears it at the next battle.
				if (battle_processing_ == false) { Process_Battle(); };
										  break;
			case TURNPHASE.TP_END : break;
		}
	}

	
	public void InputProcess()
	{
		// Tap-to-view runs in every phase, next to the phase's own drag input, and both start from
		// the same press.
		TabViewRay();

		switch(GetPhase())
		{				
				
			case TURNPHASE.TP_DROP : InputDrop();
									 break;
			case TURNPHASE.TP_RELEASE : InputRelease();
										break;
			case TURNPHASE.TP_ATTCK : InputAttack();
										break;
			case TURNPHASE.TP_DEFENSE : InputDefense();
										break;
		}
	}

	public void NextState()
	{
		// Ends the interactive phase the local user currently controls. It clears any pending tap
		// first so the closing press cannot open a card view.
		InitTabView();

		switch(GetPhase())
		{
			case TURNPHASE.TP_RELEASE : DoNextRelease();
										break;
			case TURNPHASE.TP_ATTCK : DoNextAttack();
										break;
			case TURNPHASE.TP_DEFENSE : DoNextDefense();
										break;
		}
	}

	/// <summary>
	/// Ends the release phase early. It only acts on the player's own turn, and it stops the timer
	/// and glows before passing on.
	/// </summary>
	public void DoNextRelease()
	{
		if(GetOffense() == OFF_DEF.PLAYER)
		{

			InitPhaseTimer();
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.LeftSecondView(false, 0);

			_lib_Player.OffGlow();
			
			_lib_Player.OffAllGlow();
			_lib_Opp.OffAllGlow();

			InGame._gm._bs.ViewPlate(2);
			InGame._gm._bs.ViewUX(2);

			// On turns 0 and 1 the turn ends after release with no attack. In PvP the branch
			// re-checks offense, which is already known to be the player here.
			if(_turn_Count == 0 || _turn_Count == 1)
			{
				if(Registry._enemyInfo._is_PvE == true)
				{
					SetPhase (TURNPHASE.TP_CHANGE);
				}
				else if(GetOffense() == OFF_DEF.PLAYER)
				{
					SetPhaseNetwork_Send (TURNPHASE.TP_CHANGE);
				}
			}
			else{

				if(Registry._enemyInfo._is_PvE == true)
				{
					SetPhase (TURNPHASE.TP_ATTCK);
				}
				else if(GetOffense() == OFF_DEF.PLAYER)
				{
					SetPhaseNetwork_Send (TURNPHASE.TP_ATTCK);
				}
			}
		}
	}

	/// <summary>
	/// Ends the attack phase with whatever is in _attack_list and hands the defense phase to the
	/// other side. Only the attacking player may do this.
	/// </summary>
	public void DoNextAttack()
	{
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			InitPhaseTimer_Attack();
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.LeftSecondView(false, 0);

			BattleLog(BATTLELOG.BATTLELOG_SETATTACK, string.Empty);
			
			_lib_Player.OffGlow();		
			_lib_Player.OffAllGlow();

			_lib_Opp.OffAllGlow();

			// Called with false, the same call that InitPhase_Attack_First makes with true when
			// attacks become possible.
			sb.SetPossibleAttack(false);
			
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase (TURNPHASE.TP_DEFENSE);
			}
			else
			{
				SetPhaseNetwork_Send (TURNPHASE.TP_DEFENSE);
			}
		}
	}

	/// <summary>
	/// Ends the defense phase and starts battle, and only the defending player may do this. The
	/// same steps run on timeout in Process_Defense.
	/// </summary>
	public void DoNextDefense()
	{
		if(GetDefense() == OFF_DEF.PLAYER)
		{
			InitPhaseTimer_Defense();
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.LeftSecondView(false, 0);

			BattleLog(BATTLELOG.BATTLELOG_SETDEFENDE, string.Empty);
			
			_lib_Player.OffGlow();		
			_lib_Player.OffAllGlow();
			
			_lib_Opp.OffAllGlow();

			InGame._gm._bs.UnViewDefenseUx();
			
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase (TURNPHASE.TP_BATTLE);
			}
			else
			{
				SetPhaseNetwork_Send (TURNPHASE.TP_BATTLE);
			}
		}
	}

	/// <summary>
	/// Turn switch. Last turn's lines and lists are cleared, the turn count goes up, the turn limit
	/// is checked, and offense and defense swap before start is scheduled.
	/// </summary>
	public void InitPhase_Change_First()
	{

		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.NextButtonView (false);

		// This runs before the swap, so GetOffense inside it still names the side that attacked in
		// the turn that just ended.
		InitTurnPhaseBefore();

		_turn_Count++;
		// On reaching the turn limit the duel ends as a draw, with 0 as the first argument to
		// SendNetwork_BattleEnd; the return skips the swap. Elsewhere the first argument is
		// Registry._uid for a victory, and -Registry._uid (PvE) or the enemy's uid (PvP) for a
		// defeat.
		if(_turn_Count >= Registry._TURN_MAXCOUNT)
		{
			BattleLog(BATTLELOG.BATTLELOG_DRAWN, string.Empty);


			if(GetOffense() == OFF_DEF.PLAYER)
			{
				//무승부
				SetPhase (TURNPHASE.TP_NONE);
				sb.SendNetwork_BattleEnd(0, _lib_Player.GetDieCount());
			}
			else if(GetOffense() == OFF_DEF.OPPONENT)
			{
				SetPhase (TURNPHASE.TP_NONE);
				sb.SendNetwork_BattleEnd(0, _lib_Player.GetDieCount());
			}
			return;
		}

		// Offense and defense are always set as a pair, so exactly one side attacks.
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			SetOffense(OFF_DEF.OPPONENT);
			SetDefense(OFF_DEF.PLAYER);
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			SetOffense(OFF_DEF.PLAYER);
			SetDefense(OFF_DEF.OPPONENT);
		}

		// Runs after the swap, so CheckSleepOff applies to the side that is about to attack.
		InitTurnAfter();

		// The 0.5-second delay leaves time for the turn change to show before start.
		StartCoroutine(InvokeTurnChangeNext());
	}

	public void InitPhase_Start_First()
	{
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.NextButtonView (false);

		//// 턴이 넘어감에 따라 마나 조각 반환
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			// The base mana is reset at each of the player's turn starts, and the offered mana
			// then depends on the turn count.
			_lib_Player.SetOriginMana(Registry._battle_Mana);

			//// 마나 조각 수정.
			// 마나 조각 딜레이 계산.
			int turn_mana = (_turn_Count/2) + (_turn_Count%2); 

			// The player's offered mana is count/2 rounded up, with a cap of 8. Turn count 3 gives
			// 1 + 1 = 2, 4 gives 2 + 0 = 2, and 15 or more gives 8.
			if(turn_mana >= 8 ){ turn_mana = 8; }

			_lib_Player.SetOfferMana(turn_mana);
		
			sb.TurnTitleView (0);
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				_lib_Opp.SetOriginMana(Registry._battle_Mana);
				// The PvE opponent gets count/2 + 1 with a cap of 8, so count 4 gives 3 where the
				// player would get 2. In PvP the opponent's mana is not set here.
				int turn_mana = (_turn_Count/2) + 1; 
				if(turn_mana >= 8){ turn_mana = 8; }
				_lib_Opp.SetOfferMana(turn_mana);
			}

			sb.TurnTitleView (1);
		}

		BattleLog(BATTLELOG.BATTLELOG_TURNSTART, string.Empty);
		StartCoroutine(InvokeTurnStartNext());
	}

	/// <summary>
	/// End of turn. Regeneration and the per-turn reset apply to both sides, and then every type 2
	/// card left on either field is killed.
	/// </summary>
	public void InitPhase_End_First()
	{
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.NextButtonView (false);

		BattleLog(BATTLELOG.BATTLELOG_TURNOFF, string.Empty);

		_lib_Player.ReFieldRegeneration();
		_lib_Opp.ReFieldRegeneration();

		_lib_Player.InitBattleTurn();
		_lib_Opp.InitBattleTurn();

		
		// The field count and the field list are read again on each pass through the loop.
		for(int i=0; i<_lib_Player.GetFieldCount(); i++)
		{
			int t = Registry._cardinfo.GetType (_lib_Player.GetCard(_lib_Player.GetFieldCard()[i]).Index);
			if(t == 2)
			{
				_lib_Player.SetCardDie (_lib_Player.GetFieldCard()[i]);
			}
		}
		for(int i=0; i<_lib_Opp.GetFieldCount(); i++)
		{
			int t = Registry._cardinfo.GetType (_lib_Opp.GetCard(_lib_Opp.GetFieldCard()[i]).Index);
			if(t == 2)
			{
				_lib_Opp.SetCardDie (_lib_Opp.GetFieldCard()[i]);
			}
		}

		StartCoroutine(InvokeTurnEndNext());
	}

	/// <summary>
	/// Draw-phase entry. It first checks whether the drawing side has run out of cards anywhere,
	/// and otherwise draws and schedules release.
	/// </summary>
	public void InitPhase_Draw_First()
	{
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.NextButtonView (false);

		int shuff = 0;
		int hand = 0;
		int field = 0;

		if(GetOffense() == OFF_DEF.PLAYER)
		{
			shuff = _lib_Player.GetShuffleCount();
			hand = _lib_Player.GetHandCount();
			field = _lib_Player.GetFieldCount();
			
			// With no cards in the shuffle, in hand or on the field, the player loses; the first
			// argument of SendNetwork_BattleEnd marks the loser as in Check_BlockList_After.
			if(shuff <= 0 && hand <= 0 && field <= 0)
			{
				SetPhase (TURNPHASE.TP_NONE);

				if(Registry._enemyInfo._is_PvE == true)
				{
					sb.SendNetwork_BattleEnd(-Registry._uid, _lib_Player.GetDieCount());
				}
				else
				{
					sb.SendNetwork_BattleEnd(Registry._enemyInfo.uid, _lib_Player.GetDieCount());
				}
				return;
			}
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				shuff = _lib_Opp.GetShuffleCount();
				hand = _lib_Opp.GetHandCount();
				field = _lib_Opp.GetFieldCount();

				if(shuff <= 0 && hand <= 0 && field <= 0)
				{
					SetPhase (TURNPHASE.TP_NONE);
					// The PvE opponent is out of cards, so the player wins and Registry._uid goes
					// as the first argument.
					sb.SendNetwork_BattleEnd(Registry._uid, _lib_Player.GetDieCount());
					return;
				}
			}
		}

		// Cleared here so the next drop phase can send its own pass request.
		_once_drop = false;
		DoDrawPhase();

		BattleLog(BATTLELOG.BATTLELOG_DRAWSTART, string.Empty);
		StartCoroutine(InvokeTurnDrawNext());
	}

	/// <summary>
	/// Drop-phase entry. A drop is only forced when the player attacks holding 6 or more cards;
	/// otherwise Process_Drop passes straight on to draw.
	/// </summary>
	public void InitPhase_Drop_First()
	{
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.NextButtonView (false);

		InitDrop();
		InitDropTimer();
		
		//드롭 페이즈 넘어갈때 핸드카드가 6개 이상이면 드롭 select 시킴
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(_lib_Player.GetHandCount() >= 6)
			{
				_lib_Player.DropHandAllGlowOn();
				_lib_Player.DropOnHand();
				SetDropTimer ();

				sb.WarnningText(UITextIndex.HAND_DECK_FULL, false);
			}
		}
	}

	/// <summary>
	/// Starts the drop countdown from Registry._battle_draw_drop_Time seconds.
	/// </summary>
	public void SetDropTimer()
	{
		_drop_Timer_sec = Registry._battle_draw_drop_Time;
		_drop_Timer = true;
	}

	/// <summary>
	/// Counts down by the frame time and returns the whole seconds left, truncated. With 2.7
	/// seconds left it returns 2, and with 0.4 left it returns 0, so a caller that waits for 0 acts
	/// up to one second before the time is fully used.
	/// </summary>
	public int CheckDropTimer()
	{
		int intsec = 0;
		if(_drop_Timer == true)
		{
			_drop_Timer_sec = _drop_Timer_sec - Time.deltaTime;
			intsec = (int)_drop_Timer_sec;
			if(_drop_Timer_sec <= 0)
			{
				_drop_Timer = false;
				_drop_Timer_sec = 0;
				intsec = 0;
			}
		}
		return intsec;
	}

	/// <summary>
	/// Stops the drop countdown and zeroes it.
	/// </summary>
	public void InitDropTimer()
	{
		_drop_Timer_sec = 0;
		_drop_Timer = false;
	}

	////////////////////////////////////////////////////////////

	
	public void DoDropSelect()
	{
		// Without a chosen card the drop is abandoned. The glow and timer stay as they were, so
		// the player can try again.
		if(_drop_hand_card == null)
		{
			InitDrop();
			return;
		}

		// SetOfferMana(1) runs for the dropped card. DropSelectOpp makes the same call for the
		// opponent, but only in PvE.
		_lib_Player.SetOfferMana(1);
		_lib_Player.HandAllGlowOff();
		_lib_Player.DropOffHand();

		_lib_Player.SetHandDrop(_drop_hand_card.GetComponent<Card>().Unique);
		
		// In PvP the other client is told which card was dropped, by its index and unique id.
		if(Registry._enemyInfo._is_PvE == false)
		{
			int uniq = _drop_hand_card.GetComponent<Card>().Unique;
			int index = _drop_hand_card.GetComponent<Card>().Index;

			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.SendNetwork_Drop (index, uniq);
		}

		InitDropTimer();
	}
	
	/// <summary>
	/// Applies the opponent's drop by unique id. It runs for remote drops and for the AI.
	/// </summary>
	public void DropSelectOpp(int uniq)
	{
		if(Registry._enemyInfo._is_PvE == true)
		{
			_lib_Opp.SetOfferMana(1);
		}
		_lib_Opp.SetHandDrop(uniq);
	}

	//////////////////////

	public void Process_Drop()
	{
		// In PvP, a pass to draw has already been requested this phase, so nothing more is done
		// until the phase changes.
		if(_once_drop == true){ return; }

		if(GetOffense() == OFF_DEF.PLAYER)
		{
			// A hand below 6 that the player has not pressed needs no drop, so the phase goes
			// straight to draw.
			if(_lib_Player.GetHandCount() < 6 && _drop_touch == false)
			{	
				InitDropTimer();
				if(Registry._enemyInfo._is_PvE == true)
				{
					SetPhase(TURNPHASE.TP_DRAW);
				}
				else{
					SetPhaseNetwork_Send (TURNPHASE.TP_DRAW);
					_once_drop = true;
				}
			}

			

			// The drop finished: a card was touched and IsDrop_Select was set from outside.
			if(_drop_touch == true && _drop_Select == true)
			{
				InitDrop();
				InitDropTimer();

				if(Registry._enemyInfo._is_PvE == true)
				{
					SetPhase(TURNPHASE.TP_DRAW);
				}
				else{

					SetPhaseNetwork_Send (TURNPHASE.TP_DRAW);
					_once_drop = true;
				}
			}

			
			if(_drop_Timer == true)
			{
				int sec = CheckDropTimer();
				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.LeftSecondView(_drop_Timer, sec);
				// The timer ran out, so the lowest-cost card in hand is dropped automatically
				// through the same DoDropSelect path as a manual drop.
				if(sec == 0)
				{
					InitDropTimer();
					sb.LeftSecondView(_drop_Timer, 0);
					
					int lowest = _lib_Player.SearchLowCost();
					
					_drop_hand_card = _lib_Player.GetCardObject(lowest).transform;
					_drop_touch = true;

					DoDropSelect();
				}
			}

		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				// The AI drops only when it holds exactly 6 cards. It thinks once; when it signals
				// TurnOver its flags are reset and the phase goes to draw.
				if(_lib_Opp.GetHandCount() < 6)
				{
					SetPhase(TURNPHASE.TP_DRAW);
				}
				else if(_lib_Opp.GetHandCount() == 6)
				{
					if(InGame._gm._ai.IsThinking == false)
					{
						InGame._gm._ai.AIThink("Drop");
					}
					else if(InGame._gm._ai.TurnOver == true)
					{
						InGame._gm._ai.IsThinking = false;
						InGame._gm._ai.TurnOver = false;
						SetPhase(TURNPHASE.TP_DRAW);
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws one card for the side that attacks, if its shuffle still has cards. The PvE opponent's
	/// AI flags are reset first, ready for its release phase.
	/// </summary>
	public void DoDrawPhase()
	{
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(_lib_Player.GetShuffleCount() > 0)
			{
				// Draw(0, true) draws from the local shuffle and returns the new card's unique id,
				// which PvP then sends with the card index.
				int uniqnum = _lib_Player.Draw (0, true);

				if(Registry._enemyInfo._is_PvE == false)
				{
					int index = _lib_Player.GetCardObject(uniqnum).GetComponent<Card>().Index;
						
					StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
					sb.SendNetwork_Draw (index, uniqnum);
				}
			}
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				InGame._gm._ai.IsThinking = false;
				InGame._gm._ai.TurnOver = false;

				if(_lib_Opp.GetShuffleCount() > 0)
				{
					_lib_Opp.Draw (0, true);
				}
			}
		}
	}

	/// <summary>
	/// Puts a card that the remote side drew into the opponent's library under the unique id it
	/// reported.
	/// </summary>
	public void DrawOpp(int uniq)
	{
		_lib_Opp.Draw (uniq, false);
	}

	//////////////////////
	//// For Drop input 
	//////////////////////

	public void InputDrop()
	{

		// Only the attacking player drops cards. Press and release are split between
		// BeginDropPosition and EndDropPosition.
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(_cardview_Input == false)
				{
					BeginDropPosition();
				}
			}
			else if(Input.GetMouseButtonUp(0))
			{
				if(_cardview_Input == false)
				{
					EndDropPosition();
				}
			}
		}
	}
	
	public void BeginDropPosition()
	{
		_begin_Drop_Pos = Vector3.zero;
		// With no touches the mouse position is used, otherwise the first touch. Every drag
		// handler in the class uses this same rule.
		if(Input.touchCount == 0)
		{ 
			_begin_Drop_Pos = Input.mousePosition;
		}else{
			_begin_Drop_Pos = Input.GetTouch(0).position;
		}

		RayDropFirst();
	}

	public void EndDropPosition()
	{
		_end_Drop_Pos = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			_end_Drop_Pos = Input.mousePosition;
		}else{
			_end_Drop_Pos = Input.GetTouch(0).position;
		}
	
		// The drag length is in screen pixels. Dragging a touched card 100 pixels or more drops
		// it; for example, going from (200, 100) to (200, 230) is 130 and drops it, while a
		// 60-pixel drag only resets the drop.
		float vlen = Vector3.Distance(_begin_Drop_Pos, _end_Drop_Pos);

		if(_drop_touch == true)
		{
			if(vlen >= 100.0f)
			{
				DoDropSelect();
			}else{
				InitDrop();
			}
		}
	}

	public void RayDropFirst()
	{
		RaycastHit cardhit;
		Ray camray = Camera.main.ScreenPointToRay(_begin_Drop_Pos);
		// Only the player's own glowing hand cards can be picked for a drop. InitPhase_Drop_First
		// turns the hand glow on.
		if(Physics.Raycast(camray, out cardhit, float.PositiveInfinity, card_layer_mask_))
		{
			if(_lib_Player.SearchHand (cardhit.transform.GetComponent<Card>().Unique) == true)
			{
				if(cardhit.transform.GetComponent<Card>().IsGlow == true)
				{
					_drop_hand_card = cardhit.transform;
					_drop_touch = true;
				}
			}
		}
	}

	/// <summary>
	/// Clears the drop touch, the choice and the drag positions. The drop timer is left running.
	/// </summary>
	public void InitDrop()
	{
		_drop_touch = false;
		_drop_Select = false;
		_drop_hand_card = null;
		
		_begin_Drop_Pos = Vector3.zero;
		_end_Drop_Pos = Vector3.zero;
	}

	////////////

	public void InitTurnPhaseBefore()
	{
		// The offense is not swapped yet, so the side that just attacked puts its attackers to
		// sleep, and the other side clears its defense lines.
		if(GetOffense() == OFF_DEF.PLAYER)
		{

			foreach(int uniq in _sleep_attack_list)
			{
				_lib_Player.AfterAttackSleep(uniq, true);
			}
			foreach(int uniq in _defense_list)
			{
				_lib_Opp.DefenseLine_Clear(uniq);
			}
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			foreach(int uniq in _sleep_attack_list)
			{
				_lib_Opp.AfterAttackSleep(uniq, true);
			}
			foreach(int uniq in _defense_list)
			{
				_lib_Player.DefenseLine_Clear(uniq);
			}
		}

		// All lines are cleared and the three lists emptied before the libraries reset, so no
		// stale unique ids carry into the next turn.
		_lib_Player.ClearAllLine();
		_lib_Opp.ClearAllLine();
		
		_defense_list.Clear();
		_attack_list.Clear();
		_sleep_attack_list.Clear();

		_lib_Player.InitTurnPhase_Library();
		_lib_Opp.InitTurnPhase_Library();
	}

	/// <summary>
	/// Wakes the cards of the side now attacking, using CheckSleepOff.
	/// </summary>
	public void InitTurnAfter()
	{
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			_lib_Player.CheckSleepOff();
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			_lib_Opp.CheckSleepOff();
		}
	}

	/// <summary>
	/// Start follows change after 0.5 seconds. The phase moves on only when Registry._battle_First
	/// is true; otherwise it waits for SetPhase or SetPhaseNetwork_Recv from elsewhere. The start
	/// and end coroutines work the same way.
	/// </summary>
	IEnumerator InvokeTurnChangeNext()
	{	
		yield return new WaitForSeconds (0.5f);

		if(Registry._battle_First == true)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase(TURNPHASE.TP_START);
			}
			else{
				SetPhaseNetwork_Send (TURNPHASE.TP_START);
			}
		}
	}

	IEnumerator InvokeTurnStartNext()
	{	
		yield return new WaitForSeconds (0.5f);

		if(Registry._battle_First == true)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase(TURNPHASE.TP_DROP);
			}
			else{
				SetPhaseNetwork_Send (TURNPHASE.TP_DROP);
			}
		}
	}

	IEnumerator InvokeTurnEndNext()
	{	
		yield return new WaitForSeconds (0.5f);
		
		if(Registry._battle_First == true)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase (TURNPHASE.TP_CHANGE);
			}
			else{
				SetPhaseNetwork_Send (TURNPHASE.TP_CHANGE);
			}
		}
	}
	
	/// <summary>
	/// Release follows draw. In PvP only the attacking player sends the pass; the opponent's own
	/// client sends the pass for its turn.
	/// </summary>
	IEnumerator InvokeTurnDrawNext()
	{	
		yield return new WaitForSeconds (0.5f);

		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase(TURNPHASE.TP_RELEASE);
			}
			else{
				SetPhaseNetwork_Send (TURNPHASE.TP_RELEASE);
			}
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase(TURNPHASE.TP_RELEASE);
			}
		}
	}

	/// <summary>
	/// PvP only. The player's HP, mana, count and shield are compared with their last-sent values,
	/// and the Old values are sent when any of them changed.
	/// </summary>
	public void CheckChangeInfo()
	{
		if(Registry._enemyInfo._is_PvE == false)
		{
			bool _change_check_hp = false;
			bool _change_check_mana = false;
			bool _change_check_count = false;
			bool _change_check_shield = false;

			//old 이랑 CUR 이랑 비교하여 차이가 있는것이 있으면 Old를 해당 Cur 에 맞춘다.
			//Old 가 변경되면 업데이트된 old 를 send network 해준다.
			
			_change_check_hp = _lib_Player.CheckHp_by_Old(); 	
			// All four checks run before the OR, so every Old value is brought up to date, not
			// just the first one that changed.
			_change_check_mana = _lib_Player.CheckMana_by_Old();			
			_change_check_count = _lib_Player.CheckCount_by_Old();			
			_change_check_shield = _lib_Player.CheckShield_by_Old();	
		
			if(_change_check_hp == true || _change_check_mana == true || _change_check_count == true || _change_check_shield == true)
			{
				int m_hp = _lib_Player.OldHP;
				int m_mana = _lib_Player.OldMana;
				int m_count = _lib_Player.OldLeftCount;
				int m_shield = _lib_Player.OldShield;

				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();

				// The Old values are what gets sent, so the other client receives exactly what the
				// checks just recorded.
				sb.SendNetwork_PlayerInfo(m_hp, m_mana, m_count, m_shield);
				_is_Info_Change_Send = true;
			}
		}
	}

	/// <summary>
	/// Builds a log line from the template at the BATTLELOG index and adds it to the battle log UI.
	/// </summary>
	public void BattleLog(BATTLELOG log, string playerenemy, string cardname="", int damage = 0)
	{
		string battlelog_string = Registry._uitext._battlelog_info[(int)log]._text;
		// The prefix uses the zero-based count. Count 4 gives "[Turn 4] ", while the phase bar
		// shows turn 5.
		string turn_count_string = "[Turn " + _turn_Count.ToString () + "] ";
		
		// The game manager's play count is updated with each log line.
		InGame._gm._turn_PlayCount = _turn_Count;
		
		// The template's placeholders depend on the log kind. Destroy logs take side then card
		// name, effect logs take the card name, and hero damage takes damage then side; all other
		// kinds are used unformatted.
		if(log == BATTLELOG.BATTLELOG_LAMDADIE || log == BATTLELOG.BATTLELOG_BEENDESTROY)
		{
			turn_count_string = turn_count_string + string.Format(battlelog_string, playerenemy, cardname);
		}
		else if(log == BATTLELOG.BATTLELOG_EFFECTAPPLY)
		{
			turn_count_string = turn_count_string + string.Format(battlelog_string, cardname);
		}
		else if(log == BATTLELOG.BATTLELOG_DAMAGEHERO)
		{
			turn_count_string = turn_count_string + string.Format(battlelog_string, damage, playerenemy);
		}
		else{
			turn_count_string = turn_count_string + battlelog_string;
		}

		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.AddTextLog ((int)log, turn_count_string);
	}

	public void SetOffense(OFF_DEF od)
	{
		_offense = od;
	}

	public OFF_DEF GetOffense()
	{
		return _offense;
	}

	public void SetDefense(OFF_DEF od)
	{
		_defense = od;
	}

	public OFF_DEF GetDefense()
	{
		return _defense;
	}

	/// <summary>
	/// Only the stored value changes. The entry code runs on the next Update, when
	/// DoInitDualProcess sees the change.
	/// </summary>
	public void SetPhase(TURNPHASE tp)
	{
		_game_phase = tp;
	}

	public TURNPHASE GetPhase()
	{
		return _game_phase;
	}

	public void SetPhaseNetwork_Send(TURNPHASE tp)
	{
		// Sends at most one pass per wait, so callers that call this every frame still send once.
		// In PvE it does nothing, so callers use SetPhase instead.
		if(Registry._enemyInfo._is_PvE == false && _phase_send_wait == false)
		{
			_phase_send_wait = true;
			
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.SendNetwork_TurnPass(tp);
		}
	}

	/// <summary>
	/// Applies a phase the network reported and allows the next send.
	/// </summary>
	public void SetPhaseNetwork_Recv(TURNPHASE tp)
	{
		_phase_send_wait = false;
		_game_phase = tp;
	}

	public void SetOldPhase(TURNPHASE tp)
	{
		_old_game_phase = tp;
	}

	public TURNPHASE GetOldPhase()
	{

		return _old_game_phase;
	}

	public void ShuppleLibrary() // Shuffle ArrayTable for InitPhase
	{
		// The PvE opponent's deck is shuffled locally; in PvP only the player's own deck is.
		_lib_Player.Shuffle ();
		
		if(Registry._enemyInfo._is_PvE == true)
		{
			_lib_Opp.Shuffle();
		}
	}
	
	/// <summary>
	/// Returns the player's shuffled order from the library.
	/// </summary>
	public List<int> GetShuffleLibrary() // Shuffle ArrayTable for InitPhase
	{
		return _lib_Player.GetShuffle();
	}

	public void ReShuffle()
	{
		_lib_Player.Shuffle ();
	}

	public int LeftShuffleCount()
	{
		return _lib_Player.GetShuffleCount();
	}
	
	/// <summary>
	/// Deals the player's opening hand of 5 - minuscount cards. In PvE it also fixes offense,
	/// starts the AI and puts both sides' starting HP, mana and shield on screen.
	/// </summary>
	public void FirstHandSetting(int minuscount) // Setting First Hand_Player
	{
		if(Registry._enemyInfo._is_PvE == true)
		{
			SetOffense (OFF_DEF.PLAYER); 
			SetDefense (OFF_DEF.OPPONENT); 	

			InGame._gm._ai.InitAI();

			// The CheckX_by_Old calls copy the current values into the Old fields, which are then
			// read for the UI below.
			_lib_Player.CheckHp_by_Old();
			_lib_Player.CheckMana_by_Old();
			_lib_Player.CheckCount_by_Old();
			_lib_Player.CheckShield_by_Old();
	
			_lib_Opp.CheckHp_by_Old();
			_lib_Opp.CheckMana_by_Old();
			_lib_Opp.CheckCount_by_Old();
			_lib_Opp.CheckShield_by_Old();
		
			int my_hp = _lib_Player.OldHP;
			int my_mana = _lib_Player.OldMana;
			int my_sheild = _lib_Player.OldShield;

			int opp_hp = _lib_Opp.OldHP;
			int opp_mana = _lib_Opp.OldMana;
			int opp_sheild = _lib_Opp.OldShield;

			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();

			sb.UISetHP(my_hp, true);
			sb.UISetHP(opp_hp, false);
			
			sb.UISetMana(my_mana, true);
			sb.UISetMana(opp_mana, false);
			
			sb.UISetShield(my_sheild, true);
			sb.UISetShield(opp_sheild, false);
		}
		else
		{	
			// In PvP, Registry._battle_First decides who attacks first.
			if(Registry._battle_First == true)
			{
				SetOffense (OFF_DEF.PLAYER); 
				SetDefense (OFF_DEF.OPPONENT); 	
			}
			else{
				SetOffense (OFF_DEF.OPPONENT); 
				SetDefense (OFF_DEF.PLAYER); 	
			}
		}

		// For example, minuscount 1 draws 4 cards, and 5 or more draws none.
		for(int i=0; i<5-minuscount; i++)
		{
			_lib_Player.Draw (0, true);
		}
	}

	public void EnemyHandSetting(int uniq=0) // Setting First Hand_Opp
	{
		if(Registry._enemyInfo._is_PvE == true)
		{
			// PvE deals the opponent five cards from its local shuffle. In PvP each call adds the
			// single card the remote side reported by unique id.
			for(int i=0; i<5; i++)
			{
				_lib_Opp.Draw (0, true);
			}
		}
		else{
		
			_lib_Opp.Draw (uniq, false);
		}
	}


	//////////////////////////////////////
	////   For Initialize DualMaster ////
	//////////////////////////////////////

	public void InitDualManager()
	{
		// For Library Access 

		_Library_Player = GameObject.Find ("/GameSystem/DualManager/Player");
		// Each library lives on a child found by absolute path. If a child is missing the error is
		// logged and setup stops there, so nothing after that point is initialised.
		if(_Library_Player == null)
		{
			Debug.LogError(" DualManager Player Initialize fail");
			return;
		}
		// CardLibrary is added by its type name, and the component is then fetched to keep a typed
		// reference.
		_Library_Player.AddComponent ("CardLibrary");
		_lib_Player = _Library_Player.GetComponent<CardLibrary>();
		_lib_Player.LIB_TYPE = LIBTYPE.LIBTYPE_PLAYER;
		

		_Library_Opp = GameObject.Find ("/GameSystem/DualManager/Opp");
		if(_Library_Opp == null)
		{
			Debug.LogError(" DualManager Opp Initialize fail");
			return;
		}
		_Library_Opp.AddComponent ("CardLibrary");
		_lib_Opp = _Library_Opp.GetComponent<CardLibrary>();
		_lib_Opp.LIB_TYPE = LIBTYPE.LIBTYPE_OPP;

		// Both phases start equal at TP_NONE, so no entry code runs until a phase is set.
		_game_phase = TURNPHASE.TP_NONE;
		_old_game_phase = TURNPHASE.TP_NONE;

		_attack_list = new ArrayList();
		_defense_list = new ArrayList();
		_sleep_attack_list = new ArrayList();

		_turn_Count = 0;
		_cardview_Input = false;
		_phase_send_wait = false;
		_view_card = null;
		_begin_view_Pos = Vector3.zero;
		_end_view_Pos = Vector3.zero;
		
	}

	////////////////////////////////////
	//// For Tabing previliew ////
	////////////////////////////////////
	
	public void TabViewRay()
	{
		// Tap detection for the card view. It runs in every phase, beside the phase's own input.
		if(Input.GetMouseButtonDown(0))
		{
			if(_cardview_Input == false)
			{
				BeginTab();
			}
		}
		else if(Input.GetMouseButtonUp(0))
		{
			if(_cardview_Input == false)
			{
				EndTab();
			}
		}
	}
	
	public void BeginTab()
	{
		_begin_view_Pos = Vector3.zero;
		// The press position is recorded and the face-up card under it is remembered.
		if(Input.touchCount == 0)
		{ 
			_begin_view_Pos = Input.mousePosition;
		}else{
			_begin_view_Pos = Input.GetTouch(0).position;
		}
		
		RayViewFirst();
	}

	public void EndTab()
	{		
		_end_view_Pos = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			_end_view_Pos = Input.mousePosition;
		}else{
			_end_view_Pos = Input.GetTouch(0).position;
		}
		
		// A tap counts only if the pointer moved 5 pixels or less between press and release. A
		// 3-pixel wobble opens the view; an 8-pixel drag does not.
		float vlen = Vector3.Distance(_begin_view_Pos, _end_view_Pos);

		if(_view_card != null)
		{		
			if(vlen <= 5.0f)
			{
				HandToView();	
			}
		}
	}

	public void RayViewFirst()
	{
		RaycastHit cardhit;
		Ray camray = Camera.main.ScreenPointToRay(_begin_view_Pos);


		// Cards whose back object is active are not viewable. A miss leaves any earlier _view_card
		// in place until InitTabView clears it.
		if(Physics.Raycast(camray, out cardhit, float.PositiveInfinity, card_layer_mask_))
		{
			//앞면 만 뷰
			if(cardhit.transform.GetComponent<Card>()._back_CardObject.activeSelf == false)
			{
				_view_card = cardhit.transform;
			}
		}
	}

	/// <summary>
	/// Input the Touch event in CardView
	/// </summary>
	public void HandToView()
	{
		// Sets the input lock so no phase input runs while the view is open. CloseCardView clears
		// it.
		_cardview_Input = true;

		int index = _view_card.GetComponent<Card>().Index;
		int uniq = _view_card.GetComponent<Card>().Unique;

		bool use_glow = false;

		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(GetPhase() == TURNPHASE.TP_RELEASE)
			{
				//lib에 들어있는 카드 objcet 검사, 손에 있는지 검사
				GameObject selct_card_obj = _lib_Player.GetCardObject (uniq);
				// The Release button is offered only on the player's release turn, for a card that
				// really is this library's object in hand, when mana covers the cost and the field
				// holds fewer than 7 cards.
				if(selct_card_obj != null && selct_card_obj.GetComponent<Card>().Index == index)
				{
					if(_lib_Player.SearchHand(uniq) == true)
					{
						//sp 검사 
						int cost = Registry._cardinfo.GetCost(index);
						// For example, with mana 3 a cost-3 card glows on a field of 6, but not on
						// a full field of 7.
						if(_lib_Player.GetMana () >= cost && _lib_Player.GetFieldCount() < 7)
						{
							use_glow = true;
						}
					}
				}
			}
		}
		
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.CardViewOn(index , uniq, use_glow);
	}


	/// <summary>
	/// Unlocks input, clears the tap, and resets release, attack, defense and drop input, so a
	/// press that was half made before the view opened is dropped.
	/// </summary>
	public void CloseCardView()
	{
		_cardview_Input = false;
		InitTabView();

		if(GetPhase() != TURNPHASE.TP_NONE)
		{
			InitInputTab_Release();
			
			//Attack 
			InitAttackInput();
		
			//Defense
			InitDefenseInput();

			//Drop
			InitDrop();
		}
	}

	/// <summary>
	/// Releases the card view. View to Field
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="uniq">Uniq.</param>
	public void ReleaseCardView(int index, int uniq)
	{
		// Releasing from the card view uses the same HandToField path as a drag release, with the
		// card looked up by unique id in the player's library.
		_offer_hand_card = _lib_Player.GetCardObject(uniq).transform;
		_click_card = true;

		HandToField();
	}

	/// <summary>
	/// Inits the tab view.
	/// </summary>
	public void InitTabView()
	{
		// Clears the tap positions and the remembered card.
		_begin_view_Pos = Vector3.zero;
		_end_view_Pos = Vector3.zero;
		_view_card = null;
	}

	/// <summary>
	/// Inits the buff mode var
	/// </summary>
	public void InitAbilityVar()
	{
		// Leaves no skill pending. Clearing _buff_After also stops BuffDoIt_After from running
		// again.
		_buff_Mode = false;
		_buff_Select = false;
		_buff_Player = false;
		_buff_Opp = false;
		_buff_After = false;
		_cur_Ability_Index = 0;
		_no_buff_target = false;
	}

	/// <summary>
	/// Sets the card libraries. Attacker = Offense
	/// </summary>
	/// <param name="attacker_lib">Attacker_lib.</param>
	/// <param name="defenser_lib">Defenser_lib.</param>
	private void SetCardLibraries(ref CardLibrary attacker_lib, ref CardLibrary defenser_lib)
	{
		// If offense is neither side, both ref arguments keep the values they came in with.
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			attacker_lib = _lib_Player;
			defenser_lib = _lib_Opp;
		} 
		else if ( GetOffense() == OFF_DEF.OPPONENT)
		{
			attacker_lib = _lib_Opp;
			defenser_lib = _lib_Player;
		}
	}

	/// <summary>
	/// Having choice = true, 
	/// </summary>
	/// <returns><c>true</c>, if ability decision was activeed, <c>false</c> otherwise.</returns>
	/// <param name="index">Index.</param>
	public bool ActiveAbility_Decision(int index)
	{
		// Choice 0 is the case in which CheckActiveAbility lets the player pick the target.
		bool choice_result = false;
		
		if(Registry._abilityinfo.GetAbilityData(index).choice == 0)
		{
			choice_result = true;
		}
		else{
			choice_result = false;
		}
		
		return choice_result;
	}

	/// <summary>
	/// Gets the ability target.( 0 = enemy, 1 = mine) 
	/// </summary>
	/// <returns>The ability target.</returns>
	/// <param name="index">Index.</param>
	public int ActiveAbility_Target(int index)
	{
		return Registry._abilityinfo.GetAbilityData(index).target;
		
	}

	/// <summary>
	/// Gets the ability place.(0 = field, 1 = invite, 2 = graveyard)
	/// </summary>
	/// <returns>The ability place.</returns>
	/// <param name="index">Index.</param>
	public int ActiveAbility_Place(int index)
	{
		// CheckActiveAbility uses this value to pick the target side: 0 selects the player's field
		// and 1 the opponent's.
		return Registry._abilityinfo.GetAbilityData(index).place1;
	}

	/// <summary>
	/// Gets the ability place.(0 = field, 1 = invite, 2 = graveyard)
	/// </summary>
	/// <returns>The ability place.</returns>
	/// <param name="index">Index.</param>
	public int ActiveAbility_Place2(int index)
	{
		return Registry._abilityinfo.GetAbilityData(index).place2;
	}


	/// <summary>
	/// Gets the ability taget number.( 0 = all target) 
	/// </summary>
	/// <returns>The ability target number.</returns>
	/// <param name="index">Index.</param>
	public int ActiveAbility_TargetNum(int index)
	{
		return Registry._abilityinfo.GetAbilityData(index).targetnum;
	}

	////////////////////////////////
	//// For Active Skill ////
	////////////////////////////////


	public void ActiveSkill_SelectProcess()
	{
		// A pick-your-target skill starts here. If the chosen side has a valid target, the targets
		// and the targeting UX light up at the released card; otherwise the skill is dropped and
		// the card is handed to BuffDoIt_After as having no target.
		if(_buff_Mode == true)
		{
			if(_buff_Player == true || _buff_Opp == true)
			{
				if(_buff_Select == true)
				{
					if(_buff_Player == true)
					{
						// Plate and UX 0 belong to a target on the player's side and 1 to the
						// opponent's. Index 2 is what ReleaseAfter uses to reset them.
						if(_lib_Player.BuffFieldCount(true) == true)
						{
							_lib_Player.SelectBuffGlow(_offer_hand_card.GetComponent<Card>().Unique, true);
							_offer_hand_card.GetComponent<Card>().BuffGlow(true);
							InGame._gm._bs.ViewPlate(0);
							InGame._gm._bs.ViewUX(0);
							InGame._gm._bs.SetUXPos(_offer_hand_card.transform.position);
						}
						else{
							// With no target, buff mode ends and _buff_After is set, so
							// BuffDoIt_After finishes the release this frame and sees
							// _no_buff_target.
							_buff_Mode = false;
							_buff_Player = false;
							_buff_Opp = false;
							_buff_Select = false;
							_buff_After = true;
							
							_no_buff_target = true;
						}
					}
					else if(_buff_Opp == true)
					{
						if(_lib_Opp.BuffFieldCount(false) == true)
						{
							_lib_Opp.SelectBuffGlow(_offer_hand_card.GetComponent<Card>().Unique, false);

							_offer_hand_card.GetComponent<Card>().DeBuffGlow(true);
							InGame._gm._bs.ViewPlate(1);
							InGame._gm._bs.ViewUX(1);
							InGame._gm._bs.SetUXPos(_offer_hand_card.transform.position);
						}
						else{
							_buff_Mode = false;
							_buff_Player = false;
							_buff_Opp = false;
							_buff_Select = false;
							_buff_After = true;
							
							_no_buff_target = true;
						}
					}
				}
			}
		}
	}

	public void ActiveSkill_AutoProcess()
	{
		// Runs a skill that needs no pick, chosen by the ability's choice value: 1 takes random
		// targets, 2 takes all, and 4 hits an avatar. Any other value does nothing here.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int choice = ad.choice;
		if(choice == 1)		//random
		{
			ChoicePlaceRandom();
		}
		else if(choice == 2)	//all
		{
			ChoicePlaceAll();
		}
		else if(choice == 4)  //avatar
		{
			ChoicePlaceAvatar();
		}
	}

	public void ChoicePlaceRandom()
	{
		// place1 picks the side (0 is the player's library, 1 the opponent's) and place2 picks the
		// zone (1 field, 2 graveyard, 3 hand). Other pairs apply nothing.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int place1 = ad.place1;
		int place2 = ad.place2;
		int target = ad.target;
		int targetnum = ad.targetnum;
		
		int setcount=0;
		int maxcount=0;
		int libtype=0;
		
		
		GameObject[] selectcards = new GameObject[7];
		if(place1 == 0 && place2 == 1)
		{
			int release_card_uniq = _offer_hand_card.GetComponent<Card>().Unique;
			// On the player's own field the released card's unique id is passed in, while the
			// opponent's field passes 1 in that slot.
			selectcards = _lib_Player.GetAbilityTarget_Random_Field (targetnum, ref maxcount, ref setcount, release_card_uniq, 1);

			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);
		}
		else if(place1 == 1 && place2 == 1)
		{
			selectcards = _lib_Opp.GetAbilityTarget_Random_Field (targetnum, ref maxcount, ref setcount, 1, 1);

			
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
		}
		else if(place1 == 0 && place2 == 2)
		{
			selectcards = _lib_Player.GetAbilityTarget_Random_Grave (targetnum, ref maxcount, ref setcount);
			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);

		}
		else if(place1 == 1 && place2 == 2)
		{
			selectcards = _lib_Opp.GetAbilityTarget_Random_Grave (targetnum, ref maxcount, ref setcount);

			
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
		}
		else if(place1 == 0 && place2 == 3)
		{
			selectcards = _lib_Player.GetAbilityTarget_Random_Hand (targetnum, ref maxcount, ref setcount);

			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);

		}
		else if(place1 == 1 && place2 == 3)
		{
			selectcards = _lib_Opp.GetAbilityTarget_Random_Hand (targetnum, ref maxcount, ref setcount);

			
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
		}

		
		// After use, a type 2 card always dies, and a type 3 card dies only when no target was
		// set. For example, a type 3 card with setcount 2 stays on the field.
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)
		{
			_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3 && setcount == 0)
		{
			_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}


		// PvP sends the ability with up to setcount targets in seven zeroed slots, so the other
		// client can replay it through ActiveSkill_Pvp.
		if(Registry._enemyInfo._is_PvE == false)
			{
				UserCard[] ablecards = new UserCard[7];
				for(int j=0; j<7; j++)
				{
					ablecards[j].card_id = 0;
					ablecards[j].card_unique = 0;
				}

				int release_index = _offer_hand_card.GetComponent<Card>().Index;
				int release_uniq = _offer_hand_card.GetComponent<Card>().Unique;

				// A self-destroy ability sends no targets, only the released card.
				if(ad.fun1 != (int)ABILITYMETHOD.ABILITYMETHOD_SELFDESTROY)
				{
					for(int j=0; j<setcount; j++)
					{
						if(selectcards[j] != null)
						{
							ablecards[j].card_id = selectcards[j].GetComponent<Card>().Index;
							ablecards[j].card_unique = selectcards[j].GetComponent<Card>().Unique;
						}
					}
				}	
			
				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.SendNetwork_Abillity(_cur_Ability_Index, release_index, release_uniq, libtype, setcount, ablecards);
			}
		
		// Has BuffDoIt_After finish the release on this frame.
		_buff_After = true; //For Release After Call
	}


	//전체
	public void ChoicePlaceAll()
	{
		// The same as ChoicePlaceRandom, but it takes every card in the zone, and only field (1)
		// and hand (3) are handled.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int place1 = ad.place1;
		int place2 = ad.place2;
		int target = ad.target;
		int targetnum = ad.targetnum;
		
		int setcount=0;
		int maxcount=0;
		int libtype=0;

		GameObject[] selectcards = new GameObject[7];
		if(place1 == 0 && place2 == 1)
		{
			selectcards = _lib_Player.GetAbilityTarget_All_Field (ref maxcount, ref setcount);

			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);
		}
		else if(place1 == 1 && place2 == 1)
		{
			selectcards = _lib_Opp.GetAbilityTarget_All_Field (ref maxcount, ref setcount);
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
		}
		else if(place1 == 0 && place2 == 3)
		{
			selectcards = _lib_Player.GetAbilityTarget_All_Hand (ref maxcount, ref setcount);
			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);
		}
		else if(place1 == 1 && place2 == 3)
		{
			selectcards = _lib_Opp.GetAbilityTarget_All_Hand (ref maxcount, ref setcount);
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
		}

		
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)
		{
			_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3 && setcount == 0)
		{
			_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}

		if(Registry._enemyInfo._is_PvE == false)
		{
			UserCard[] ablecards = new UserCard[7];
			for(int j=0; j<7; j++)
			{
				ablecards[j].card_id = 0;
				ablecards[j].card_unique = 0;
			}

			int release_index = _offer_hand_card.GetComponent<Card>().Index;
			int release_uniq = _offer_hand_card.GetComponent<Card>().Unique;
			
			if(ad.fun1 != (int)ABILITYMETHOD.ABILITYMETHOD_SELFDESTROY)
			{
				for(int j=0; j<setcount; j++)
				{
					if(selectcards[j] != null)
					{
						ablecards[j].card_id = selectcards[j].GetComponent<Card>().Index;
						ablecards[j].card_unique = selectcards[j].GetComponent<Card>().Unique;
					}
				}
			}

			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.SendNetwork_Abillity(_cur_Ability_Index, release_index, release_uniq, libtype, setcount, ablecards);
		}

		_buff_After = true; //For Release After Call
	}

	//아바타
	public void ChoicePlaceAvatar()
	{
		// Avatar skills use place2 0 and take no card targets, so setcount stays 0. A type 3 card
		// therefore always dies here, and PvP sends an empty target list.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int place1 = ad.place1;
		int place2 = ad.place2;
		int target = ad.target;
		int targetnum = ad.targetnum;
		
		int setcount=0;
		int maxcount=0;
		int libtype=0;
		
		
		
		GameObject[] selectcards = new GameObject[7];
		if(place1 == 0 && place2 == 0)
		{
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, _lib_Player, _cur_Ability_Index);
		}
		else if(place1 == 1 && place2 == 0)
		{
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, _lib_Opp, _cur_Ability_Index);
		}
		
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)
		{
			_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3 && setcount == 0)
		{
			_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}

		if(Registry._enemyInfo._is_PvE == false)
		{
			UserCard[] ablecards = new UserCard[7];
			for(int j=0; j<7; j++)
			{
				ablecards[j].card_id = 0;
				ablecards[j].card_unique = 0;
			}

			int release_index = _offer_hand_card.GetComponent<Card>().Index;
			int release_uniq = _offer_hand_card.GetComponent<Card>().Unique;
			
			if(ad.fun1 != (int)ABILITYMETHOD.ABILITYMETHOD_SELFDESTROY)
			{
				for(int j=0; j<setcount; j++)
				{
					if(selectcards[j] != null)
					{
						ablecards[j].card_id = selectcards[j].GetComponent<Card>().Index;
						ablecards[j].card_unique = selectcards[j].GetComponent<Card>().Unique;
					}
				}
			}

			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.SendNetwork_Abillity(_cur_Ability_Index, release_index, release_uniq, libtype, setcount, ablecards);
		}

		_buff_After = true; //For Release After Call
	}

	//////////////

	public void ActiveSkill_Pvp(int abilityindex, int releaseuniq, int selectLibtype, int selectCountmax, int[] selectUniq)
	{
		// Replays an ability the remote player used. Its release card is found in _lib_Opp, and
		// side numbers are mirrored: the remote's own side (0) is our _lib_Opp.
		_cur_Ability_Index = abilityindex;
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int choice = ad.choice;

		CardLibrary selectLib = null;
		GameObject release_card = _lib_Opp.GetCardObject(releaseuniq);
		GameObject[] select_card = new GameObject[7];

		int do_Lib_type = 0;

		// For example, selectLibtype 0 means the remote player's own cards, so selectLib is
		// _lib_Opp and the local library type becomes 1.
		if(selectLibtype == 0)
		{
			selectLib = _lib_Opp;
			do_Lib_type = 1;
		}
		else if(selectLibtype == 1)
		{
			selectLib = _lib_Player;
			do_Lib_type = 0;
		}

		// All seven slots of selectUniq are read, and a 0 leaves that slot null.
		for(int i=0; i<7; i++)
		{
			select_card[i] = null;

			Debug.Log (" pvp ability select card uniq : " + selectUniq[i].ToString());
			if(selectUniq[i] != 0)
			{
				select_card[i] = selectLib.GetCardObject (selectUniq[i]);
			}
		}

		//0:random, 1:manual, 2:all, 3:multi
		if(choice == 1 || choice == 0 || choice == 2)		
		{
			// Choices 0, 1 and 2 all go through ChoicePlace_PVP with the remote's chosen cards,
			// because the targets were already picked on the other side.
			ChoicePlace_PVP(release_card, select_card, selectLib, do_Lib_type, selectCountmax, _cur_Ability_Index);
		}
		else if(choice == 4)  //avatar
		{
			ChoicePlaceAvatar_PVP(release_card, selectLib, _cur_Ability_Index);
		}
	}

	public void ChoicePlace_PVP(GameObject releaseCard, GameObject[] selectCards, CardLibrary doLib, int libType, int count, int abilityIndex)
	{
		// Applies the ability to the given cards, then kills the release card in _lib_Opp under
		// the same type 2 and type 3 rules as the local paths, with count standing in for
		// setcount.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(abilityIndex);
		
		int place1 = ad.place1;
		int place2 = ad.place2;
		int target = ad.target;
		int targetnum = ad.targetnum;
		

		ApplyAbility(releaseCard, selectCards, abilityIndex, doLib, libType, place2, count);


		if(Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == 2)
		{
			_lib_Opp.SetCardDie (releaseCard.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == 3 && count == 0)
		{
			_lib_Opp.SetCardDie (releaseCard.GetComponent<Card>().Unique);
		}
	}

	public void ChoicePlaceAvatar_PVP(GameObject releaseCard, CardLibrary doLib, int abilityIndex)
	{
		// An avatar ability from the remote player. Both type 2 and type 3 release cards die
		// afterwards.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(abilityIndex);
		
		ApplyAbility(releaseCard, doLib, abilityIndex);

		if(Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == 2)
		{
			_lib_Opp.SetCardDie (releaseCard.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == 3)
		{
			_lib_Opp.SetCardDie (releaseCard.GetComponent<Card>().Unique);
		}
	}

	//////////////

	public void ActiveSkill_AutoProcess_ByAI()
	{
		// The AI's version of ActiveSkill_AutoProcess. Choice 0 is treated as random here, because
		// the AI has no manual pick.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int choice = ad.choice;

		if(choice == 1 || choice == 0)		//random
		{
			ChoicePlaceRandom_AI();
		}
		else if(choice == 2)	//all
		{
			ChoicePlaceAll_AI();
		}
		else if(choice == 4)  //avatar
		{
			ChoicePlaceAvatar_AI();
		}
	}

	
	public void ChoicePlaceRandom_AI()
	{
		// Side numbers are mirrored for the AI: place1 0 means the AI's own library, _lib_Opp.
		// Release cards die in _lib_Opp, and nothing is sent over the network.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int place1 = ad.place1;
		int place2 = ad.place2;
		int target = ad.target;
		int targetnum = ad.targetnum;
		
		int setcount=0;
		int maxcount=0;
		
		int libtype=0;
		
		
		GameObject[] selectcards = new GameObject[7];
		if(place1 == 0 && place2 == 1)
		{
			int release_card_uniq = _offer_hand_card.GetComponent<Card>().Unique;
			selectcards = _lib_Opp.GetAbilityTarget_Random_Field (targetnum, ref maxcount, ref setcount, release_card_uniq, 1);

			
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
		}
		else if(place1 == 1 && place2 == 1)
		{
			selectcards = _lib_Player.GetAbilityTarget_Random_Field (targetnum, ref maxcount, ref setcount, 1, 1);

			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);
		}
		else if(place1 == 0 && place2 == 2)
		{
			selectcards = _lib_Opp.GetAbilityTarget_Random_Grave (targetnum, ref maxcount, ref setcount);
			
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
			
		}
		else if(place1 == 1 && place2 == 2)
		{
			selectcards = _lib_Player.GetAbilityTarget_Random_Grave (targetnum, ref maxcount, ref setcount);
			
			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);
		}
		else if(place1 == 0 && place2 == 3)
		{
			selectcards = _lib_Opp.GetAbilityTarget_Random_Hand (targetnum, ref maxcount, ref setcount);
			
			
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
			
		}
		else if(place1 == 1 && place2 == 3)
		{
			selectcards = _lib_Player.GetAbilityTarget_Random_Hand (targetnum, ref maxcount, ref setcount);
			
			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);
		}
		
		
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)
		{
			_lib_Opp.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3 && setcount == 0)
		{
			_lib_Opp.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		

		_buff_After = true; //For Release After Call
	}
	
	//전체
	public void ChoicePlaceAll_AI()
	{
		// The AI's version of ChoicePlaceAll, with sides mirrored as in ChoicePlaceRandom_AI.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int place1 = ad.place1;
		int place2 = ad.place2;
		int target = ad.target;
		int targetnum = ad.targetnum;
		
		int setcount=0;
		int maxcount=0;
		
		int libtype=0;
		
		GameObject[] selectcards = new GameObject[7];
		if(place1 == 0 && place2 == 1)
		{
			selectcards = _lib_Opp.GetAbilityTarget_All_Field (ref maxcount, ref setcount);
			
			
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
		}
		else if(place1 == 1 && place2 == 1)
		{
			selectcards = _lib_Player.GetAbilityTarget_All_Field (ref maxcount, ref setcount);
			
			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);
		}
		else if(place1 == 0 && place2 == 3)
		{
			selectcards = _lib_Opp.GetAbilityTarget_All_Hand (ref maxcount, ref setcount);
			
			libtype = 1;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Opp, libtype, place2, maxcount);
		}
		else if(place1 == 1 && place2 == 3)
		{
			selectcards = _lib_Player.GetAbilityTarget_All_Hand (ref maxcount, ref setcount);
			
			
			libtype = 0;
			ApplyAbility(_offer_hand_card.gameObject, selectcards, _cur_Ability_Index, _lib_Player, libtype, place2, maxcount);
		}
		
		
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)
		{
			_lib_Opp.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3 && setcount == 0)
		{
			_lib_Opp.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		
		
		_buff_After = true; //For Release After Call
	}
	
	//아바타
	public void ChoicePlaceAvatar_AI()
	{
		// The AI's avatar ability. Only a type 2 card dies afterwards.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
		
		int place1 = ad.place1;
		int place2 = ad.place2;
		int target = ad.target;
		int targetnum = ad.targetnum;
		
		
		
		if(place1 == 0 && place2 == 0)
		{
			ApplyAbility(_offer_hand_card.gameObject, _lib_Opp, _cur_Ability_Index);
		}
		else if(place1 == 1 && place2 == 0)
		{
			ApplyAbility(_offer_hand_card.gameObject, _lib_Player, _cur_Ability_Index);
		}
		
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)
		{
			_lib_Opp.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		
		
		_buff_After = true; //For Release After Call
	}

//////////

	
	public void TryFirstTurnAbilityOut()
	{
		//Player = me
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)
		{
			// On turns 0 and 1 abilities are not run, so a released type 2 or type 3 card leaves
			// play at once.
			_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)
		{
			_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
	}

	/// <summary>
	/// The opponent's version of the turn 0 and 1 rule, killing in _lib_Opp.
	/// </summary>
	public void TryFirstTurnAbilityOut_AI()
	{
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)
		{
			_lib_Opp.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)
		{
			_lib_Opp.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
		}
	}


	public void CheckActiveAbility_ByAI()
	{
		// The AI always resolves skills automatically, so _buff_Select stays false and
		// ReleaseAfter_Check goes to ActiveSkill_AutoProcess_ByAI.
		if(_offer_hand_card.GetComponent<ActiveSkill>().IsActiveSkill() == true)
		{
			_buff_Mode = true;
			_buff_Player = false;
			_buff_Opp = false;
			_buff_Select = false;

			_cur_Ability_Index = _offer_hand_card.GetComponent<ActiveSkill>().AbilityIndex;
		}
		else{
			InitAbilityVar();
		}
	}
	
	public void CheckActiveAbility()
	{
		// Checks whether the released card has an active skill. If so the release is held in buff
		// mode; if not, InitAbilityVar clears everything and ReleaseAfter_Check calls
		// ReleaseAfter.
		if(_offer_hand_card.GetComponent<ActiveSkill>().IsActiveSkill() == true)
		{
			_buff_Mode = true;

			_cur_Ability_Index = _offer_hand_card.GetComponent<ActiveSkill>().AbilityIndex;

			// Choice 0 skills wait for the player to pick. The side comes from place1, and a
			// prompt asks for the target.
			if(ActiveAbility_Decision(_cur_Ability_Index) == true)
			{
				if(ActiveAbility_Place(_cur_Ability_Index) == 0)
				{
					_buff_Player = true;
					_buff_Opp = false;
				}
				else if(ActiveAbility_Place(_cur_Ability_Index) == 1)
				{
					_buff_Player = false;
					_buff_Opp = true;
				}
				_buff_Select = true;

				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.WarnningText(UITextIndex.GIVE_EFFECT, false);
			}
			else{
				// Any other choice resolves automatically on the same frame.
				_buff_Player = false;
				_buff_Opp = false;
				_buff_Select = false;
			}
		}
		else{
			InitAbilityVar();
		}
	}

	//////

	public void ApplyAbility(GameObject releasecard, CardLibrary doLib, int abilityIndex)
	{
		// Avatar abilities. They pass a value or two from the ability table and the effect side to
		// the component that matches the skill's name, then log the effect.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(abilityIndex);
		int effect_side = 0;

		// effect_side is 0 for a PC effect and 1 for an EN effect. Any other effect value leaves it at
		// 0.
		if(ad.effect == (int)ABILITYEFFECT.ABILTIYEFFECT_PC)
		{
			effect_side = 0;
		}
		else if(ad.effect == (int)ABILITYEFFECT.ABILTIYEFFECT_EN)
		{
			effect_side = 1;
		}
		
		// Each name is compared separately, but the names differ, so at most one branch runs. A
		// name not listed applies nothing but still logs.
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ManaPlus")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_ManaPlus.ExecuteAbility (doLib, ad.value1, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ManaMinus")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_ManaMinus.ExecuteAbility (doLib, ad.value1, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPPlus")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_HPPlus.ExecuteAbility (doLib, ad.value1, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPMinus")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_HPMinus.ExecuteAbility (doLib, ad.value1, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ShieldPlus")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_ShieldPlus.ExecuteAbility (doLib, ad.value1, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ShieldMinus")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_ShieldMinus.ExecuteAbility (doLib, ad.value1, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPPlus_ShieldPlus")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_HPPlus_ShieldPlus.ExecuteAbility (doLib, ad.value1, ad.value2, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPMinus_ShieldMinus") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_HPMinus_ShieldMinus.ExecuteAbility (doLib, ad.value1, ad.value2, effect_side);
		}

		string release_card_name = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
		BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY, string.Empty, release_card_name);
	}

	public void ApplyAbility(GameObject releasecard, GameObject selectcard, int abilityIndex, int libType)
	{
		// Applies a skill to one chosen card, the target picked in UpBuffPostion. This path also
		// handles the type 2 death and the PvP send itself.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(abilityIndex);

		// Exactly one target is assumed, so PvP always sends a target count of 1.
		int setcount = 1; //1 지정!!

		CardLibrary doLib = null;
		// libType 0 is the player's library and 1 the opponent's.
		if(libType == 0)
		{
			doLib = _lib_Player;
		}
		else if(libType == 1)
		{
			doLib = _lib_Opp;
		}
		
		int effect = ad.effect;

		int effect_side = 0;
		
		if(effect == (int)ABILITYEFFECT.ABILTIYEFFECT_PC)
		{
			effect_side = 0;
		}
		else if(effect == (int)ABILITYEFFECT.ABILTIYEFFECT_EN){
			effect_side = 1;
		}

		// This path logs before applying, unlike the avatar path, which logs after.
		string release_card_name = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
		BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY, string.Empty, release_card_name);

		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Doppelganger")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Doppelganger.ExecuteAbility(selectcard, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Supply") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Supply.ExecuteAbility (doLib, ad.targetnum, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Drop") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Drop.ExecuteAbility (selectcard, doLib, ad.place2);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AllMagicDispel") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AllMagicDispel.ExcuteAbility (selectcard, doLib, effect);
		}
		
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Damage.ExecuteAbility (selectcard, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Heal.ExecuteAbility (selectcard, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUp")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AtkUp.ExecuteAbility (selectcard,doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDown")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AtkDown.ExecuteAbility (selectcard, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage_AtkDown") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Damage_AtkDown.ExecuteAbility (selectcard, doLib, ad.value1, ad.value2, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal_AtkUp") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Heal_AtkUp.ExecuteAbility (selectcard, doLib, ad.value1, ad.value2, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Summon") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Summon.ExecuteAbility (selectcard, doLib);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkUp") 
		{	
			releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkUp.ExecuteAbility (selectcard, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkDown") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkDown.ExecuteAbility (selectcard, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Damage") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Damage.ExecuteAbility (selectcard, doLib, ad.value1, effect); 
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Heal") 
		{			
			releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Heal.ExecuteAbility (selectcard, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Jail") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Jail.ExecuteAbility (selectcard, libType, doLib, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPassive") 
		{
			int release_uniq = releasecard.GetComponent<Card>().Unique;
			releasecard.GetComponent<ActiveSkill>()._comp_AddPassive.ExecuteAbility (selectcard, release_uniq, libType, doLib, effect);
		}
		
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AtkUpEquip.ExecuteAbility (selectcard, libType, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDownEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AtkDownEquip.ExecuteAbility (selectcard, libType, doLib, ad.value1, effect);
		}

		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddFlying_AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddFlying_AtkUpEquip.ExecuteAbility (selectcard, libType, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPenetration_AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddPenetration_AtkUpEquip.ExecuteAbility (selectcard, libType, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddMagicImmune_DotHeal") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddMagicImmune_DotHeal.ExecuteAbility (selectcard, libType, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddImmortal_AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddImmortal_AtkUpEquip.ExecuteAbility (selectcard, libType, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddRuin_AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddRuin_AtkUpEquip.ExecuteAbility (selectcard, libType, doLib, ad.value1, effect);
		}

		// Only the type 2 death is handled here. The card dies in _lib_Player because only the
		// local player reaches this path.
		if(Registry._cardinfo.GetType(releasecard.GetComponent<Card>().Index) == 2)
		{
			_lib_Player.SetCardDie (releasecard.GetComponent<Card>().Unique);
		}

		if(Registry._enemyInfo._is_PvE == false)
		{
			UserCard[] ablecards = new UserCard[7];
			for(int i=0; i<7; i++)
			{
				ablecards[i].card_id = 0;
				ablecards[i].card_unique = 0;
			}

			int release_index = releasecard.GetComponent<Card>().Index;
			int release_uniq = releasecard.GetComponent<Card>().Unique;
			
			if(ad.fun1 != (int)ABILITYMETHOD.ABILITYMETHOD_SELFDESTROY)
			{
				for(int i=0; i<setcount; i++)
				{
					if(selectcard != null)
					{
						ablecards[i].card_id = selectcard.GetComponent<Card>().Index;
						ablecards[i].card_unique = selectcard.GetComponent<Card>().Unique;
					}
				}
			}
			
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.SendNetwork_Abillity(_cur_Ability_Index, release_index, release_uniq, libType, setcount, ablecards);
		}
	}
	public void ApplyAbility(GameObject releasecard, GameObject[] selectcard, int abilityIndex, CardLibrary doLib, int libType, int place, int max)
	{
		// Applies a skill to several cards gathered by a ChoicePlace method. The caller handles
		// deaths and network sends.
		AbilityData ad = Registry._abilityinfo.GetAbilityData(abilityIndex);

		int libtype = 0;
		libtype = libType;

		int effect = ad.effect;

		int effect_side = 0;
		
		if(effect == (int)ABILITYEFFECT.ABILTIYEFFECT_PC)
		{
			effect_side = 0;
		}
		else if(effect == (int)ABILITYEFFECT.ABILTIYEFFECT_EN){
			effect_side = 1;
		}
		
		string release_card_name = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
		BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY, string.Empty, release_card_name);

		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Doppelganger")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Doppelganger.ExecuteAbility(selectcard, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Supply") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Supply.ExecuteAbility (doLib, ad.targetnum, effect_side);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Drop") 
		{
			// Zone and count skills get place and max. Jail, AddPassive and the equip skills below
			// act on selectcard[0] only.
			releasecard.GetComponent<ActiveSkill>()._comp_Drop.ExecuteAbility (selectcard, doLib, place, max);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AllMagicDispel") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AllMagicDispel.ExcuteAbility (selectcard, doLib, max, effect);
		}
		
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Damage.ExecuteAbility (selectcard, doLib, place, max, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Heal.ExecuteAbility (selectcard, doLib, place, max, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUp")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AtkUp.ExecuteAbility (selectcard, doLib, place, max, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDown")
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AtkDown.ExecuteAbility (selectcard, doLib, place, max, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage_AtkDown") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Damage_AtkDown.ExecuteAbility (selectcard, doLib, place, max, ad.value1, ad.value2, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal_AtkUp") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Heal_AtkUp.ExecuteAbility (selectcard, doLib, place, max, ad.value1, ad.value2, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Summon") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Summon.ExecuteAbility (selectcard, doLib, max);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkUp") 
		{	
			releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkUp.ExecuteAbility (selectcard, doLib, max, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkDown") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkDown.ExecuteAbility (selectcard, doLib, max, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Damage") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Damage.ExecuteAbility (selectcard, doLib, max, ad.value1, effect); 
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Heal") 
		{			
			releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Heal.ExecuteAbility (selectcard, doLib, max, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Jail") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_Jail.ExecuteAbility (selectcard[0], libtype, doLib, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPassive") 
		{
			int release_uniq = releasecard.GetComponent<Card>().Unique;
			releasecard.GetComponent<ActiveSkill>()._comp_AddPassive.ExecuteAbility (selectcard[0], release_uniq, libtype, doLib, effect);
		}
		
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AtkUpEquip.ExecuteAbility (selectcard[0], libtype, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDownEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AtkDownEquip.ExecuteAbility (selectcard[0], libtype, doLib, ad.value1, effect);
		}
		
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddFlying_AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddFlying_AtkUpEquip.ExecuteAbility (selectcard[0], libtype, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPenetration_AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddPenetration_AtkUpEquip.ExecuteAbility (selectcard[0], libtype, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddMagicImmune_DotHeal") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddMagicImmune_DotHeal.ExecuteAbility (selectcard[0], libtype, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddImmortal_AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddImmortal_AtkUpEquip.ExecuteAbility (selectcard[0], libtype, doLib, ad.value1, effect);
		}
		if(releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddRuin_AtkUpEquip") 
		{
			releasecard.GetComponent<ActiveSkill>()._comp_AddRuin_AtkUpEquip.ExecuteAbility (selectcard[0], libtype, doLib, ad.value1, effect);
		}
	}
	
	////////////////////////////////
	//// For Attack Phase input ////
	////////////////////////////////


	public void Process_Attack()
	{
		// On the player's turn it counts the attack timer down and ends the phase at 0, just as
		// DoNextAttack does. On the PvE opponent's turn it lets the AI attack.
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(_phase_Timer_Attack == true)
			{
				// Truncation makes the count reach 0 with up to a second left, as in
				// CheckDropTimer.
				int sec = TimerCheck_Attack();
				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.LeftSecondView(_phase_Timer_Attack, sec);
				if(sec == 0)
				{
					InitPhaseTimer_Attack();
					sb.LeftSecondView(_phase_Timer_Attack, 0);
					
					_lib_Player.OffGlow();
					
					_lib_Player.OffAllGlow();
					_lib_Opp.OffAllGlow();

					BattleLog(BATTLELOG.BATTLELOG_SETATTACK, string.Empty);

					sb.SetPossibleAttack(false);
					
					if(Registry._enemyInfo._is_PvE == true)
					{
						SetPhase (TURNPHASE.TP_DEFENSE);
					}
					else
					{
						SetPhaseNetwork_Send (TURNPHASE.TP_DEFENSE);
					}
				}
			}
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				// The AI thinks once with "Attack". When it reports TurnOver, its thinking flag is
				// reset and defense starts.
				if(InGame._gm._ai.IsThinking == false)
				{
					InGame._gm._ai.AIThink("Attack");
				}
				else if(InGame._gm._ai.TurnOver == true)
				{
					InGame._gm._ai.IsThinking = false;
					SetPhase(TURNPHASE.TP_DEFENSE);
				}
			}
		}
	}

	public void FieldToAttack()
	{		
		// Adds the dragged card's unique id to _attack_list once, so a repeated drag doesn't
		// declare it twice.
		bool duplicate=false;
		foreach(int uniq in _attack_list)
		{
			if(uniq == _attack_Field_Card.GetComponent<Card>().Unique)
			{
				duplicate = true;
			}
		}
		
		if(duplicate == false){
			_attack_list.Add (_attack_Field_Card.GetComponent<Card>().Unique);
		}

		if(GetOffense() == OFF_DEF.PLAYER)
		{
			_lib_Player.Attack_Select_Glow_Off( _attack_Field_Card.GetComponent<Card>().Unique );
			
			//Attack Arrow Line
			_lib_Player.AttackLineView( _attack_Field_Card.GetComponent<Card>().Unique );

			// In PvP the declaration is sent with cancel 0.
			if(Registry._enemyInfo._is_PvE == false)
			{
				//send network
				int index = _attack_Field_Card.GetComponent<Card>().Index;
				int uniq = _attack_Field_Card.GetComponent<Card>().Unique;
				int cancel = 0;
				
				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.SendNetwok_Attack(index, uniq, cancel);
			}
		}

		InitAttackInput();
	}

	public void AttackListClear()
	{
		_attack_list.Clear();
	}

	public void FieldToAttack_Opp(int uniq)
	{
		// Adds a declaration reported by the remote side or the AI, with no duplicate check.
		_attack_list.Add (uniq);

		//Attack Arrow Line
		if(GetOffense() == OFF_DEF.OPPONENT)
		{
			_lib_Opp.AttackLineView(uniq);
		}
	}


	public void FieldAttack_Cancel()
	{
		//Uniq Remove
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			// Withdraws the dragged card only if it is already declared, then restores its glow
			// and sends cancel 1 in PvP.
			int uniq = _attack_Field_Card.GetComponent<Card>().Unique;

			//Glow On
			bool existing = false;
			foreach(int iter in _attack_list)
			{
				if(uniq == iter)
				{
					existing = true;
				}
			}


			if(existing == true)
			{							
				_attack_list.Remove (uniq);
				_lib_Player.ClearAttackLine(uniq);

				_attack_Field_Card.GetComponent<Card>().CardGlow(true);

				if(Registry._enemyInfo._is_PvE == false)
				{
					//send network
					int index = _attack_Field_Card.GetComponent<Card>().Index;
					int sendUniq = _attack_Field_Card.GetComponent<Card>().Unique;
					int cancel = 1;
					
					StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
					sb.SendNetwok_Attack(index, sendUniq, cancel);
				}
			}
		}

		InitAttackInput();
	}

	public void FieldAttack_Cancel_Opp(int uniq)
	{
		// Applies a withdrawal from the opponent, only while the opponent attacks and only if that
		// unique id is listed.
		if(GetOffense() == OFF_DEF.OPPONENT)
		{
			bool existing = false;
			foreach(int iter in _attack_list)
			{
				if(uniq == iter)
				{
					existing = true;
				}
			}

			if(existing == true)
			{
				_lib_Opp.ClearAttackLine(uniq);
				_attack_list.Remove (uniq);
			}
		}
	}

	public IEnumerator AttackAll()
	{
		// Declares every possible attacker at once. The attack list is rebuilt from the player's
		// field, sent in PvP, and after a short pause the phase ends through DoNextAttack.
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();

		sb.NextButtonView(false);
		sb.SetPossibleAttack (false);
		InitTabView();

		yield return new WaitForSeconds (0.3f);

		// The list is rebuilt from scratch, so single declarations made earlier are replaced.
		_attack_list.Clear(); // make array by uniq

		// Seven slots match the field limit of 7, and unused slots stay 0.
		int[] send_attack_uniq = new int[7];
		int count = 0;

		for(int i=0; i<7; i++)
		{
			send_attack_uniq[i] = 0;
		}

		for(int i=0; i<_lib_Player.GetFieldCount(); i++)
		{
			GameObject cardobj = _lib_Player.GetCardObject( _lib_Player.GetFieldCard()[i]);
			
			
			int index = cardobj.GetComponent<Card>().Index;
			
			// Sleeping cards and cards marked only-defence are skipped, and among the rest only
			// type 1 cards attack.
			if(cardobj.GetComponent<Card>().IsSleep == false && cardobj.GetComponent<Passive>().IsOnlyDefence() == false)
			{
				if(Registry._cardinfo.GetType(index) == 1)
				{
					_attack_list.Add (cardobj.GetComponent<Card>().Unique);

					send_attack_uniq[count] = cardobj.GetComponent<Card>().Unique;
					count++;
					
					if(GetOffense() == OFF_DEF.PLAYER)
					{
						_lib_Player.Attack_Select_Glow_Off(cardobj.GetComponent<Card>().Unique);
						_lib_Player.AttackLineView(cardobj.GetComponent<Card>().Unique);
					}
				}
				else
				{
					continue;
				}
			}
		}

		//uniq server send
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(Registry._enemyInfo._is_PvE == false)
			{
				StageBattle sb1 = (StageBattle)InGame._stage.GetCurComponent();
				sb1.SendNetwork_AllAttack (Registry._uid, send_attack_uniq);
			}
		}

		// The 0.6-second pause lets the attack lines show before defense starts.
		yield return new WaitForSeconds (0.6f);

		InitAttackInput();

		yield return null;

		DoNextAttack();
	}


	public void AutoNextAttackPhase()
	{
		// Used when no field card can attack. The phase ends after 1 second; Invoke calls
		// DoNextAttack by its name.
		Invoke("DoNextAttack", 1.0f);

		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.WarnningText(UITextIndex.CANNOT_ATTACK, false);
	}

	IEnumerator DelayNextAttack()
	{
		// Waits 0.5 seconds and then ends the attack phase.
		yield return new WaitForSeconds(0.5f);

		//turn pass to Defense PVP
		
		DoNextAttack();
	}
	
	public void InputAttack()
	{
		// Only the attacking player declares attacks, by dragging field cards up or down.
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(_cardview_Input == false)
				{
					BeginInputAttack();
				}
			}
			else if(Input.GetMouseButtonUp(0))
			{
				if(_cardview_Input == false)
				{
					EndInputAttack();
				}
			}
		}
	}
	public void BeginInputAttack()
	{
		// The press position is recorded and the touched card found, as in the drop phase.
		_begin_Att_Pos = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			_begin_Att_Pos = Input.mousePosition;
		}else{
			_begin_Att_Pos = Input.GetTouch(0).position;
		}
		
		AttackSelectCard();
	}
	
	public void EndInputAttack()
	{
		
		_end_Att_Pos = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			_end_Att_Pos = Input.mousePosition;
		}else{
			_end_Att_Pos = Input.GetTouch(0).position;
		}

		// vy is the start y minus the end y, so it is positive when dragging down the screen. A
		// drag must be 100 pixels or more and more vertical than horizontal.
		float vlen = Vector3.Distance(_begin_Att_Pos, _end_Att_Pos);
		float vx = _begin_Att_Pos.x - _end_Att_Pos.x;
		float vy = _begin_Att_Pos.y - _end_Att_Pos.y;
		
		if(_attack_click == true && vlen >= 100.0f && Mathf.Abs(vx) < Mathf.Abs(vy))
		{			
			// A downward drag of more than 105 pixels withdraws, and anything less declares. From
			// y 300 to 150 gives vy 150, a withdrawal; from 150 to 300 gives -150, a declaration;
			// a vy of exactly 105 does neither.
			if(vy > 105.0f)
			{
				FieldAttack_Cancel();
			}else if(vy < 105.0f){
				FieldToAttack();
			}
		}
		
	}

	public void AttackSelectCard()
	{
		// Only the player's field cards that glow, meaning they can attack, or are already
		// declared can be dragged.
		RaycastHit cardhit;
		Ray camray = Camera.main.ScreenPointToRay(_begin_Att_Pos);
		if(Physics.Raycast(camray, out cardhit, float.PositiveInfinity, card_layer_mask_))
		{
			if(_lib_Player.SearchField (cardhit.transform.GetComponent<Card>().Unique) == true)
			{		
				if(cardhit.transform.GetComponent<Card>().IsGlow == true || cardhit.transform.GetComponent<Card>().IsAttack == true)
				{
					_attack_click = true;
					_attack_Field_Card = cardhit.transform;
				}
			}
		}
	}

	public void InitPhase_Attack_First()
	{
		// Attack-phase entry. It lights the player's possible attackers and starts the timer, or
		// skips the phase when there are none.
		_lib_Player.OffGlow(); //현재 존재하는 필드카드 모두 glow off
		_Time_Attack = 0;
		_phase_Timer_Attack = false;

		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		BattleLog(BATTLELOG.BATTLELOG_ATTACKSTART, string.Empty);

		if(GetOffense() == OFF_DEF.PLAYER)
		{	
			_lib_Player.OffGlow();
			
			_lib_Player.OffAllGlow();

			//////// 상대와 나의 카드타입 검토후 glow 처리
			_lib_Player.HandAllGlowOff();
			
			// FieldAttack_Possible_GlowOn reports whether any field card lit up. If none did, the
			// phase ends by itself after 1 second.
			bool have = _lib_Player.FieldAttack_Possible_GlowOn();
			if(have == false)
			{
				AutoNextAttackPhase();
			}
			else
			{
				sb.NextButtonView(true);

				sb.SetPossibleAttack (true);
				SetAttackTimer();
				sb.WarnningText(UITextIndex.ATTACK, false);
			}
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			sb.NextButtonView(false);
		}
	}

	public void InitAttackInput()
	{
		// Clears the pending press and the dragged card.
		_attack_click = false;
		_attack_Field_Card = null;
		_begin_Att_Pos = Vector3.zero;
		_end_Att_Pos = Vector3.zero;
	}

	public void SetAttackTimer()
	{
		// Starts the attack countdown from Registry._battle_Attack_Time seconds.
		_Time_Attack = Registry._battle_Attack_Time;
		_phase_Timer_Attack = true;
	}

	public int TimerCheck_Attack()
	{
		// Returns whole seconds left, truncated. With 1.8 left it returns 1, and with 0.6 left it
		// returns 0.
		int intsec = 0;
		if(_phase_Timer_Attack == true)
		{
			_Time_Attack = _Time_Attack - Time.deltaTime;
			intsec = (int)_Time_Attack;
			if(_Time_Attack <= 0)
			{
				_phase_Timer_Attack = false;
				_Time_Attack = 0;
				intsec = 0;
			}
		}
		return intsec;
	}

	public void InitPhaseTimer_Attack()
	{
		// Stops the attack countdown and zeroes it.
		_Time_Attack = 0;
		_phase_Timer_Attack = false;
	}

	///////////////////////////
	////	For Battle	 //////
	///////////////////////////


	public void Process_Battle()
	{
		// The battle state machine. Each pass runs one step for the current attacker and stops
		// when a step starts an animation, until a callback sets _battle_process again.
		CardLibrary att_ref = null;
		CardLibrary def_ref = null;

		if(GetOffense() == OFF_DEF.PLAYER)
		{
			att_ref = _lib_Player;
			def_ref = _lib_Opp;
		} 
		else {
			att_ref = _lib_Opp;
			def_ref = _lib_Player;
		} 

		if(_battle_process == true)
		{
			switch(_bp_state)
			{
			case BATTLEPHASE.BP_ATT_POP :
				// Battle ends when no attackers remain or the pop budget from InitBattleTurn is
				// used up.
				if(_attack_list.Count <= 0)
				{
					SetBPState (BATTLEPHASE.BP_END);
					return;
				}
				if(_attack_pops_left <= 0)
				{
					SetBPState (BATTLEPHASE.BP_END);

					return;
				}

				//attack uniq and object get
				foreach(int uniq in _attack_list)
				{
					// A foreach that breaks at once takes the first declared attacker.
					_cur_attack_uniq = uniq;
					break;
				}

				// The popped attacker leaves _attack_list and joins _sleep_attack_list, so it is
				// put to sleep at the next turn change.
				_attack_pops_left--;
				DelAttackListUniq(_cur_attack_uniq);
				
				
				//공격 카드 get
				_attack_card_obj = att_ref.GetCardObject(_cur_attack_uniq);
				// If the attacker's object is gone, Exception_Phase empties the attack list, so
				// the next pop ends the battle.
				if(_attack_card_obj == null)
				{
					Exception_Phase();
					return;
				}

				SetBPState(BATTLEPHASE.BP_CALCUL);

				break;
			case BATTLEPHASE.BP_CALCUL :

				//null check

				if(_attack_card_obj == null)
				{
					InitBattle_Phase();
				}
				else{
					
					// A blocked attacker fights its first remaining blocker. That blocker's lines
					// are cleared and it is removed from the blocking list before the fight.
					if(_attack_card_obj.GetComponent<Card>().IsBlock == true)
					{
						//blocking uniq and object get
						foreach(int uniq in _attack_card_obj.GetComponent<Card>().blockingList)
						{
							// Only the first blocker is taken. With an empty list the loop doesn't
							// run, and the defender stays null and 0, as InitCalcul or
							// InitBattle_Phase left it.
							_defense_card_obj = def_ref.GetCardObject(uniq);
							_cur_defense_uniq = uniq;
							
							def_ref.DefenseLine_Clear(_cur_defense_uniq);
							att_ref.DefenseAttackLineRemove (_cur_attack_uniq);

							break; //가장 상위 수비유닛
						}
	
						DelBlockListUniq(_cur_defense_uniq);

						// A valid blocker means a card fight. Once the blocking list is used up,
						// the attacker goes on to hit the avatar.
						if(_defense_card_obj != null && _cur_defense_uniq != 0)
						{
							SetBPState(BATTLEPHASE.BP_ATT_1);
						}
						else{
							att_ref.DefenseAttackLineRemove (_cur_attack_uniq);

							SetBPState(BATTLEPHASE.BP_AVATAR_ATT);
						}						
					}
					else{
						att_ref.DefenseAttackLineRemove (_cur_attack_uniq);

						//조건은 다른 곳에서 처리!!!!!
						SetBPState(BATTLEPHASE.BP_AVATAR_ATT);
					}
				}

				break;
			case BATTLEPHASE.BP_AVATAR_ATT:

				if(_attack_card_obj == null)
				{
					InitBattle_Phase();
				}
				else
				{

					// Processing pauses until AvatarAttackEndNext resumes it.
					_battle_process = false;
					
					
					int attack = _attack_card_obj.GetComponent<Card>().GetAttack();
					
					// Penetration skips the shield and takes HP directly.
					if(_attack_card_obj.GetComponent<Passive>().IsPenetration() || _attack_card_obj.GetComponent<Passive>().IsPenetration_EX())
					{
						def_ref.SetMinusHp(attack);
					}
					else
					{
						// The shield absorbs first. Shield 5 against attack 3 leaves 2 with no HP
						// loss. Shield 3 against attack 5 makes cutting -2, so the shield takes 5
						// and HP takes 2. Shield 3 against attack 3 is not greater than 0, so
						// cutting is 0 and HP loses nothing.
						int cutting = 0;
						if(def_ref.GetShield() > 0)
						{
							if(def_ref.GetShield() - attack > 0)
							{
								def_ref.SetMinusShield(attack);
							}
							else{
								cutting = def_ref.GetShield() - attack;
								def_ref.SetMinusShield(attack);
								def_ref.SetMinusHp(Mathf.Abs(cutting));
							}
						}
						else
						{
							def_ref.SetMinusHp(attack);
						}
						
					}
					
					// Life link heals the attacker's side by the full attack value, however much
					// the shield took.
					if(_attack_card_obj.GetComponent<Passive>().IsLifeLink() || _attack_card_obj.GetComponent<Passive>().IsLifeLink_EX())
					{
						att_ref.SetPlusHP(attack);
					}
					// In PvP the changed HP and shield are sent straight away.
					CheckChangeInfo();
				
					StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
					if(GetOffense() == OFF_DEF.PLAYER)
					{
						sb.AvatarUI_effect(true);
					}else {sb.AvatarUI_effect(false);}
				}
				break;
			// The attacker strikes its blocker. DamageEndNext moves on to BP_DEF_2, and
			// BattleCardDamage does the numbers for both strikes.
			case BATTLEPHASE.BP_ATT_1 :

				_battle_process = false;

				att_ref.AttackEffect (_cur_attack_uniq, 0);
					
				break;
			case BATTLEPHASE.BP_DEF_2:

				_battle_process = false;

				def_ref.AttackEffect (_cur_defense_uniq, 0);
			
				break;
			// The die states start a death effect, and DieEffectEnd resumes.
			case BATTLEPHASE.BP_DEF_DIE:

				_battle_process = false;
				def_ref.SetCardDieBattle(_cur_defense_uniq);

				break;
			case BATTLEPHASE.BP_ATT_DIE:

				_battle_process = false;
				att_ref.SetCardDieBattle(_cur_attack_uniq);
			
				break;
			// Battle is over. battle_processing_ stops DoDualProcess from calling here again until
			// InitBattleTurn, and the end phase follows after a delay.
			case BATTLEPHASE.BP_END:
				_battle_process = false;
				battle_processing_ = true;

				_cur_attack_uniq = 0;
				_cur_defense_uniq = 0;

				if(_attack_card_obj != null)
				{
					_attack_card_obj.GetComponent<Card>().IsDamage = false;
				}
				if(_defense_card_obj != null)
				{
					_defense_card_obj.GetComponent<Card>().IsDamage = false;
				}
				_attack_card_obj = null;
				_defense_card_obj = null;
				
				StartCoroutine(NextBattlePhase());
				break;
			
			}
		}
	}

	/// <summary>
	/// After 0.5 seconds, the side with Registry._battle_First moves the game to the end phase.
	/// </summary>
	IEnumerator NextBattlePhase()
	{	
		yield return new WaitForSeconds (0.5f);
	
		if(Registry._battle_First == true)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase(TURNPHASE.TP_END);
			}
			else{
				SetPhaseNetwork_Send (TURNPHASE.TP_END);
			}
		}
	}

	public void AvatarAttackEndNext()
	{

		// Called when the avatar hit finishes. It checks for a win before going on to the next
		// attacker.
		Check_BlockList_After();
		
		_battle_process = true;
	}

	public void Check_BlockList_After()
	{
		// Blocking is finished for this attacker, so its list is emptied.
		_attack_card_obj.GetComponent<Card>().blockingList.Clear();

		bool die = false;
		int winner=0; //(0, 1) 

		// Only the defending side can have lost HP from the hit. winner 1 means the opponent fell,
		// which is a victory for the player.
		if(GetDefense() == OFF_DEF.PLAYER)
		{
			if(_lib_Player.GetHp() <= 0)
			{
				die = true;
				winner = 0;
			}
		}
		else
		{
			if(_lib_Opp.GetHp() <= 0)
			{
				die = true;
				winner = 1;
			}
		}

		if(die == true)
		{
			SetPhase (TURNPHASE.TP_NONE);
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			if(winner == 1)
			{
				BattleLog(BATTLELOG.BATTLELOG_VICTORY, string.Empty);
				sb.SendNetwork_BattleEnd(Registry._uid, _lib_Player.GetDieCount());
			}
			else
			{
				BattleLog(BATTLELOG.BATTLELOG_DEFEATE, string.Empty);
				if(Registry._enemyInfo._is_PvE == true)
				{
					sb.SendNetwork_BattleEnd(-Registry._uid, _lib_Player.GetDieCount());
				}
				else
				{
					sb.SendNetwork_BattleEnd(Registry._enemyInfo.uid, _lib_Player.GetDieCount());
				}
			}
			return;
		}

		// Nobody died, so the next attacker is popped.
		InitBattle_Phase();
	}

	public void DamageEndNext()
	{
		// Called when a strike animation ends. After the attacker's strike comes the blocker's
		// strike back; after that, deaths are checked, defender first.
		if(GetBPState() == BATTLEPHASE.BP_ATT_1)
		{
			SetBPState(BATTLEPHASE.BP_DEF_2);
		}
		else if(GetBPState() == BATTLEPHASE.BP_DEF_2)
		{
			bool def_die = Check_Defense_Die();

			if(def_die == true)
			{
				SetBPState(BATTLEPHASE.BP_DEF_DIE);
			}
			else
			{
				bool att_die = Check_Attack_Die();

				if(att_die == true)
				{
					SetBPState(BATTLEPHASE.BP_ATT_DIE);
				}
				else
				{
					// Both cards survived, so the blocker is cleared and BP_CALCUL takes the
					// attacker's next blocker, if any.
					InitCalcul();
					SetBPState(BATTLEPHASE.BP_CALCUL);
				}
			}
		}

		_battle_process = true;
	}

	public void DieEffectEnd()
	{
		// After the blocker dies, the attacker's own death is checked.
		if(GetBPState() == BATTLEPHASE.BP_DEF_DIE)
		{
			bool att_die = Check_Attack_Die();

			if(att_die == true)
			{
				SetBPState(BATTLEPHASE.BP_ATT_DIE);
			}
			else
			{
				InitCalcul();
				SetBPState(BATTLEPHASE.BP_CALCUL);
			}
		}
		else if(GetBPState() == BATTLEPHASE.BP_ATT_DIE)
		{
			//그라브야드 에 들어왔을 때 방패 해제, 라이브러리에 남아 있을수 있으므로 => 버그 도출.
			//해결하기 위해 제거시킨다.
			CardLibrary def_ref = null;

			if(GetOffense() == OFF_DEF.PLAYER)
			{
				def_ref = _lib_Opp;
			}
			else
			{
				def_ref = _lib_Player;
			}
			
			// Before the next attacker, the lines of any blockers still listed on the dead
			// attacker are cleared.
			foreach (int def_uniq in _attack_card_obj.GetComponent<Card>().blockingList)
			{
				def_ref.DefenseLine_Clear (def_uniq);
			}

			InitBattle_Phase();
		}

		_battle_process = true;
	}

	public void BattleCardDamage()
	{
		// First strike. The blocker takes the attacker's attack, or its own defense value if the
		// attacker has Ruin, and the attacker's battle attack becomes what is left over.
		if(GetBPState() == BATTLEPHASE.BP_ATT_1)
		{
			int att_Val = GetAttackValue(_attack_card_obj);
			int def_Val = GetDefenseValue(_defense_card_obj);

			int att_fxindex = 6;
			int att_cardIndex = _attack_card_obj.GetComponent<Card>().Index;
			att_fxindex = Registry._cardinfo.GetCardData (att_cardIndex)._attack_fx;
			
			if(_defense_card_obj != null)
			{
				if(_attack_card_obj.GetComponent<Passive>().IsRuin() || _attack_card_obj.GetComponent<Passive>().IsRuin_EX())
				{
					_defense_card_obj.GetComponent<Card>().Damage (def_Val, att_fxindex);
				}
				else
				{
					_defense_card_obj.GetComponent<Card>().Damage (att_Val, att_fxindex);
				}
			}

			// The leftover is attack minus defense, but never below 0. Attack 5 against defense 3
			// gives 2, and attack 2 against defense 4 gives 0.
			int att_change = att_Val - def_Val;
			if(att_change <= 0 ){ att_change = 0; }
			
			_attack_card_obj.GetComponent<Card>().BattleAttack_Change ( att_change );

		}
		else if(GetBPState() == BATTLEPHASE.BP_DEF_2)
		{
			// Strike back, the same rule with the roles swapped: the blocker's attack against the
			// attacker's defense.
			int def_Val = GetAttackValue(_defense_card_obj);
			int att_Val = GetDefenseValue(_attack_card_obj);

			int def_fxindex = 0;
			int def_cardIndex = _defense_card_obj.GetComponent<Card>().Index;
			def_fxindex = Registry._cardinfo.GetCardData (def_cardIndex)._attack_fx;


			if(_attack_card_obj != null)
			{
				if(_defense_card_obj.GetComponent<Passive>().IsRuin() || _defense_card_obj.GetComponent<Passive>().IsRuin_EX())
				{
					_attack_card_obj.GetComponent<Card>().Damage (att_Val, def_fxindex);
				}
				else
				{
					_attack_card_obj.GetComponent<Card>().Damage (def_Val, def_fxindex);
				}
			}


			int def_change = def_Val - att_Val;
			if(def_change <= 0 ){ def_change = 0; }

			_defense_card_obj.GetComponent<Card>().BattleAttack_Change ( def_change );

		}
	}
	
	public void InitCalcul()
	{
		// Drops the current blocker and clears its damage flag, so BP_CALCUL can take the next
		// one.
		_cur_defense_uniq = 0;
		if(_defense_card_obj != null)
		{
			_defense_card_obj.GetComponent<Card>().IsDamage = false;
		}
		_defense_card_obj = null;
	}

	public void DelBlockList_All()
	{
		// Empties the current attacker's blocking list.
		if(_attack_card_obj != null)
		{
			_attack_card_obj.GetComponent<Card>().blockingList.Clear ();
		}
	}

	public bool Check_Defense_Die()
	{
		// A blocker dies when origin defense plus temporary defense is 0 or less and it took
		// damage this fight.
		bool die = false;
		int def_val = GetDefenseValue(_defense_card_obj);

		if(def_val <= 0)
		{
			if(_defense_card_obj.GetComponent<Card>().IsDamage == true)
			{
				// An Immortal card survives the first lethal check by setting _die_Switch, and
				// dies on the next one.
				if(_defense_card_obj.GetComponent<Passive>().IsImmotal() || _defense_card_obj.GetComponent<Passive>().IsImmotal_EX())
				{
					if(_defense_card_obj.GetComponent<Immortal>()._die_Switch == false)
					{
						_defense_card_obj.GetComponent<Immortal>()._die_Switch = true;
						die = false;
					}
					else
					{
						die = true;
					}
				}
				else
				{
					die = true;
				}
			}
			else
			{
				die = false;
			}
		}

		Debug.Log (" def :::: " + def_val.ToString () + "  ,  die : " + die.ToString ());


		return die;
	}

	public bool Check_Attack_Die()
	{
		// The same rule for the attacker, using the attacker's defense value.
		bool die = false;
		int att_val = GetDefenseValue(_attack_card_obj);


		if(att_val <= 0)
		{
			if(_attack_card_obj.GetComponent<Card>().IsDamage == true)
			{
				if(_attack_card_obj.GetComponent<Passive>().IsImmotal() || _attack_card_obj.GetComponent<Passive>().IsImmotal_EX())
				{
					if(_attack_card_obj.GetComponent<Immortal>()._die_Switch == false)
					{
						_attack_card_obj.GetComponent<Immortal>()._die_Switch = true;
						die = false;
					}
					else
					{
						die = true;
					}
				}
				else
				{
					die = true;
				}
			}
			else
			{
				die = false;
			}
		}

		Debug.Log (" attack def :::: " + att_val.ToString () + "  ,  die : " + die.ToString ());

		return die;
	}

	public void SetBPState(BATTLEPHASE state)
	{
		_bp_state = state;
	}

	public BATTLEPHASE GetBPState()
	{
		return _bp_state;
	}

	public void DelAttackListUniq(int uniq)
	{
		// Unique id 0 is ignored. Otherwise the id leaves the attack list and is recorded as
		// having attacked.
		if(uniq != 0){
			_attack_list.Remove(uniq); // 어짜피 이니셜라이즈에서 복구 됨.	
			
			_sleep_attack_list.Add(uniq);
		}
	}

	public void DelBlockListUniq(int uniq)
	{	
		// Removes a blocker from the current attacker's list, if there is an attacker.
		if(uniq != 0 && _attack_card_obj != null)
		{
			_attack_card_obj.GetComponent<Card>().blockingList.Remove (uniq);
		}
	}

	public int GetDefenseValue(GameObject cobj)
	{
		if(cobj == null)
		{
			return 0;
		}
		// A missing card counts as 0. For example, origin 3 with temp -1 gives 2.
		int def = cobj.GetComponent<Card>().Origin_Defense + cobj.GetComponent<Card>().Temp_Defense;

		return def;
	}

	public int GetAttackValue(GameObject cobj)
	{
		if(cobj == null)
		{
			return 0;
		}
		// A missing card counts as 0; otherwise the card's own GetAttack value.
		int att = cobj.GetComponent<Card>().GetAttack();
		
		return att;
	}

	//////////////////////

	public void InitBattleTurn()
	{
		// Battle entry. It reopens Process_Battle, limits the pops to the number declared, and
		// starts from BP_ATT_POP.
		battle_processing_ = false;
		
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.WarnningText(UITextIndex.STEP_BATTLESTART, false);


		// Taken once, so each declared attacker is popped at most once even if the list changes
		// during battle.
		_attack_pops_left = _attack_list.Count;

		InitBattle_Phase();
	}

	public void InitBattle_Phase()
	{	
		// Resets to pop the next attacker and resumes processing.
		_cur_attack_uniq = 0;
		_cur_defense_uniq = 0;
		if(_attack_card_obj != null)
		{
			_attack_card_obj.GetComponent<Card>().IsDamage = false;
		}
		if(_defense_card_obj != null)
		{
			_defense_card_obj.GetComponent<Card>().IsDamage = false;
		}
		_attack_card_obj = null;
		_defense_card_obj = null;

		SetBPState(BATTLEPHASE.BP_ATT_POP);
		_battle_process = true;
	}

	public void Exception_Phase(){

		// Like InitBattle_Phase, but it also empties the attack list, so the next pop ends the
		// battle.
		_cur_attack_uniq = 0;
		_cur_defense_uniq = 0;
		if(_attack_card_obj != null)
		{
			_attack_card_obj.GetComponent<Card>().IsDamage = false;
		}
		if(_defense_card_obj != null)
		{
			_defense_card_obj.GetComponent<Card>().IsDamage = false;
		}
		_attack_card_obj = null;
		_defense_card_obj = null;
		
		_attack_list.Clear ();

		SetBPState(BATTLEPHASE.BP_ATT_POP);
		_battle_process = true;
	}

	/* For battle next */

	public void BattleNextPhase()
	{
		// Resets battle state and moves to end. In PvP only the attacking player sends the pass.
		InitBattleTurn();

		if(Registry._enemyInfo._is_PvE == true)
		{
			SetPhase (TURNPHASE.TP_END);
		}
		else if(GetOffense() == OFF_DEF.PLAYER)
		{
			SetPhaseNetwork_Send(TURNPHASE.TP_END);
		}
	}

	/////////////////////
	//// For Defense ////
	/////////////////////

	public void Process_Defense()
	{
		// On the player's defense it counts the defense timer down and starts battle at 0, as
		// DoNextDefense does. On the PvE opponent's defense the AI blocks with "Block".
		if(GetDefense() == OFF_DEF.PLAYER)
		{
			if(_phase_Timer_Defense == true)
			{
				int sec = TimerCheck_Defense();
				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.LeftSecondView(_phase_Timer_Defense, sec);
				if(sec == 0)
				{
					InitPhaseTimer_Defense();
					sb.LeftSecondView(_phase_Timer_Defense, 0);

					BattleLog(BATTLELOG.BATTLELOG_SETDEFENDE, string.Empty);

					_lib_Player.OffGlow();
					
					_lib_Player.OffAllGlow();
					_lib_Opp.OffAllGlow();

					InGame._gm._bs.UnViewDefenseUx();
					
					if(Registry._enemyInfo._is_PvE == true)
					{
						SetPhase (TURNPHASE.TP_BATTLE);
					}
					else
					{
						SetPhaseNetwork_Send (TURNPHASE.TP_BATTLE);
					}
				}
			}
		}
		else if(GetDefense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				if(InGame._gm._ai.IsThinking == false)
				{
					InGame._gm._ai.AIThink("Block");
				}
				else if(InGame._gm._ai.TurnOver == true)
				{
					InGame._gm._ai.IsThinking = false;
					SetPhase(TURNPHASE.TP_BATTLE);
				}
			}
		}
	}
	

	public void SlideDefense()
	{
		//Check in Attack list
		if(GetDefense() == OFF_DEF.PLAYER)
		{
			// sourceuniq is the opponent's attacker that was dropped on, and targetuniq is the
			// player's blocker.
			int sourceuniq = _defense_slide_other.GetComponent<Card>().Unique;
			int targetuniq = _defense_Field_Card.GetComponent<Card>().Unique;

			bool find = false;
			// A block counts only against a card that is still declared as an attacker.
			foreach(int attackuniq in _attack_list)
			{
				if(attackuniq == sourceuniq)
				{
					find = true;
					break;
				}
			}

			if(find == true)
			{
				_defense_list.Add (targetuniq);
				Debug.Log (" defense : " + targetuniq.ToString());
				
				//remove attack glow ㅋㅋ
				_lib_Opp.DefenseAttackLineRemove (sourceuniq);
				
				// The defense line ends a fixed distance from the attacker: 2.3 along x and -3.0
				// along z.
				Vector3 to_pos = _defense_slide_other.position;
				to_pos.x += 2.3f;
				to_pos.z += -3.0f;
				
				_lib_Player.Defense_Select_GlowOff(targetuniq);
				_lib_Player.DefenseLine_View(targetuniq, to_pos, sourceuniq);					
				// The blocker goes on the attacker's blocking list, which BP_CALCUL works through
				// from its first entry.
				_lib_Opp.AddBlockOthers(sourceuniq, targetuniq);


				// In PvP both cards are sent by index and unique id.
				if(Registry._enemyInfo._is_PvE == false)
				{
					//send network
					int s_index = _defense_Field_Card.GetComponent<Card>().Index;
					int s_uniq = _defense_Field_Card.GetComponent<Card>().Unique;
					int o_index = _defense_slide_other.GetComponent<Card>().Index;
					int o_uniq = _defense_slide_other.GetComponent<Card>().Unique;
					
					StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
					sb.SendNetwok_Defense(s_index, s_uniq, o_index, o_uniq);
				}
			}
		}

		InitDefenseInput();
	}

	public void DefenseSelect_Opp(int sourceuniq, int targetuniq)
	{
		// Applies a block from the opponent. Here sourceuniq is the opponent's blocker and
		// targetuniq the player's attacker, which must still be declared.
		if(GetDefense() == OFF_DEF.OPPONENT)
		{
			bool find = false;
			foreach(int attackuniq in _attack_list)
			{
				if(attackuniq == targetuniq)
				{
					find = true;
					break;
				}
			}
			
			if(find == true)
			{
				_defense_list.Add (sourceuniq);
				
				//remove attack glow ㅋㅋ
				_lib_Player.DefenseAttackLineRemove (targetuniq);
				
				
				Vector3 to_pos = _lib_Player.GetCardObject(targetuniq).transform.position;
				to_pos.x += 2.3f;
				to_pos.z += -3.0f;
				
				_lib_Opp.DefenseLine_View(sourceuniq, to_pos, targetuniq);
				_lib_Player.AddBlockOthers(targetuniq, sourceuniq);
			}
		}

		InitDefenseInput();
	}

	public void AutoNextDefensePhase()
	{
		// Used when the player has nothing to block with. The phase ends after 1 second through
		// DoNextDefense.
		Invoke("DoNextDefense", 1.0f);

		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.WarnningText(UITextIndex.CANNOT_DEFEND, false);
	}

	IEnumerator DelayNextDefense()
	{
		// Waits 0.5 seconds and then ends the defense phase.
		yield return new WaitForSeconds(0.5f);

		//turn pass to Battle PVP

		DoNextDefense();
	}

	public void InputDefense()
	{
		// Defense is a drag from a glowing field card's handle onto an attacking card. While the
		// drag lasts, MoveDefenseUX runs every frame.
		if(GetDefense() == OFF_DEF.PLAYER)
		{
			if(Input.GetMouseButtonDown(0))
			{
				if(_cardview_Input == false)
				{
					BeginInputDefense();
				}
			}
			else if(Input.GetMouseButtonUp(0))
			{
				if(_cardview_Input == false)
				{
					UpDefenseInput();
				}
			}
			if(_defense_UX == true && _select_DefenseIndex != -1)
			{
				MoveDefenseUX();
			}
		}
	}

	public void BeginInputDefense()
	{		
		// Two raycasts run from the same press: one checks for the drag handle on the UX layer,
		// and one finds the player's glowing field card under the press.
		_begin_Def_Pos = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			_begin_Def_Pos = Input.mousePosition;
		}else{
			_begin_Def_Pos = Input.GetTouch(0).position;
		}

		RaycastHit uxhit;
		Ray camray2 = Camera.main.ScreenPointToRay(_begin_Def_Pos);

		if(Physics.Raycast(camray2, out uxhit, float.PositiveInfinity, ux_layer_mask_))
		{
			_defense_UX = true;
		}else{
			_defense_UX = false;
		}


		RaycastHit cardhit;
		Ray camray = Camera.main.ScreenPointToRay(_begin_Def_Pos);

		if(Physics.Raycast(camray, out cardhit, float.PositiveInfinity, card_layer_mask_))
		{
			int attackunique = cardhit.transform.GetComponent<Card>().Unique;
			
			if(_lib_Player.SearchField (attackunique) == true)
			{		
				//PossArray check
				if(cardhit.transform.GetComponent<Card>().IsGlow == true)
				{
					// The card's field slot and start position are kept, so the handle can snap
					// back.
					_select_DefenseIndex = _lib_Player.SearchFieldIndex(attackunique);
					_defense_click = true;
					_defense_Field_Card = cardhit.transform;
					_ux_OriginPos = cardhit.transform.position;
				}
			}
		}
	}

	public void UpDefenseInput() 
	{
		// A drag that started on the handle with a card chosen ends here. With a valid attacker
		// under it, the block is made; otherwise the handle goes back to its start.
		if(_defense_UX == true && _select_DefenseIndex != -1)
		{
			if(_defense_click == true && _defense_other_click == true)
			{
				SlideDefense();
				InGame._gm._bs.UnviewSelect(_select_DefenseIndex);
			}
			else{
				
				if(_select_DefenseIndex != -1)
				{
					InGame._gm._bs.SetViewDefensePos(_select_DefenseIndex, _ux_OriginPos);
				}

				_defense_click = false;
				_defense_other_click = false;
				_defense_Field_Card = null;
				_defense_slide_other = null;
			}

			_defense_UX = false;
			_select_DefenseIndex = -1;
		}
		else{

			
			// A press that didn't start on the handle only puts the handle back. Every path leaves
			// no card chosen.
			if(_select_DefenseIndex != -1)
			{
				InGame._gm._bs.SetViewDefensePos(_select_DefenseIndex, _ux_OriginPos);
			}

			_defense_UX = false;
			_select_DefenseIndex = -1;
		}
	}
	
	public void MoveDefenseUX()
	{
		// While dragging, the handle follows the attacking card under the pointer, 0.5 closer on
		// z. A blocker must fly or be anti-aircraft to block a flying attacker.
		Vector3 ssp = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			ssp = Input.mousePosition;
		}else{
			ssp = Input.GetTouch(0).position;
		}

		RaycastHit cardhit;
		Ray camRay = Camera.main.ScreenPointToRay(ssp);
		
		if(Physics.Raycast(camRay, out cardhit, float.PositiveInfinity, card_layer_mask_))
		{
			if(_defense_UX == true && _select_DefenseIndex != -1)
			{
				if(cardhit.transform.GetComponent<Card>().IsAttack == true)
				{
					if(cardhit.transform.GetComponent<Passive>().IsFlying () || cardhit.transform.GetComponent<Passive>().IsFlying_EX())
					{
						if(_defense_Field_Card.GetComponent<Passive>().IsFlying() || _defense_Field_Card.GetComponent<Passive>().IsAntiAircraft()  ||
							_defense_Field_Card.GetComponent<Passive>().IsFlying_EX() || _defense_Field_Card.GetComponent<Passive>().IsAntiAircraft_EX())
						{
							_defense_other_click = true;
							_defense_slide_other = cardhit.transform;
							
							Vector3 to_pos = cardhit.transform.position;
							to_pos.z -= 0.5f;
							
							InGame._gm._bs.SetViewDefensePos(_select_DefenseIndex, to_pos);	
						}
						else{
							// The blocker can't reach a flier, so the target is dropped and the
							// handle returns.
							_defense_other_click = false;
							_defense_slide_other = null;
							
							InGame._gm._bs.SetViewDefensePos(_select_DefenseIndex, _ux_OriginPos);	

						}
					}
					else
					{
						_defense_other_click = true;
						_defense_slide_other = cardhit.transform;
						
						Vector3 to_pos = cardhit.transform.position;
						to_pos.z -= 0.5f;
						
						InGame._gm._bs.SetViewDefensePos(_select_DefenseIndex, to_pos);	
					}
				}
			}
		}
	}


	//////////////////

	public void InitPhase_Defense_First()
	{	
		// Defense-phase entry. It lights the player's possible blockers and starts the timer, or
		// skips when there are no attackers or no blockers.
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();

		BattleLog(BATTLELOG.BATTLELOG_DEFENSESTART, string.Empty);
		
		_lib_Player.OffGlow();
		
		_lib_Player.OffAllGlow();
		_lib_Opp.OffAllGlow();
			
		//상대 셀렉트 badge 초기화
		_lib_Player.HandAllGlowOff(); // = > 방어 페이지 에서는 핸드 카드 지우기

		if(GetDefense() == OFF_DEF.PLAYER)
		{
			InitDefenseInput();
			
			if(_attack_list.Count > 0)
			{
				bool have = _lib_Player.Defense_Glow_On();
				if(have == false)
				{
					AutoNextDefensePhase();
				}
				else{
					sb.NextButtonView(true);

					SetDefenseTimer();
					sb.WarnningText(UITextIndex.DEFENCE, false);
				}
			}
			else {
				AutoNextDefensePhase();
			}

		} 
		else if(GetDefense() == OFF_DEF.OPPONENT)
		{
			sb.NextButtonView(false);

		}
	}


	public void InitDefenseInput()
	{
		// Clears the pending block: both cards and their click flags.
		_begin_Def_Pos = Vector3.zero;
		
		_defense_click = false;
		_defense_Field_Card = null;
		_defense_other_click = false;
		_defense_slide_other = null;
	}
	
	public void SetDefenseTimer()
	{
		// Starts the defense countdown from Registry._battle_Defense_Time seconds.
		_Time_Defense = Registry._battle_Defense_Time;
		_phase_Timer_Defense = true;
	}
	
	public int TimerCheck_Defense()
	{
		int intsec = 0;
		if(_phase_Timer_Defense == true)
		{
			_Time_Defense = _Time_Defense - Time.deltaTime;
			// Returns whole seconds left, truncated, and stops the timer once it runs out.
			intsec = (int)_Time_Defense;
			if(_Time_Defense <= 0)
			{
				InitPhaseTimer_Defense();
				intsec = 0;
			}
		}
		return intsec;
	}
	
	public void InitPhaseTimer_Defense()
	{
		_Time_Defense = 0;
		_phase_Timer_Defense = false;
	}

	///////////////////////
	//// For Release Pahse & input ////
	///////////////////////
	
	public void Process_Release()
	{
		// On the player's turn it counts the release timer down; on the PvE opponent's turn the AI
		// releases with "Main". Either way, ReleaseAfter_Check runs every frame.
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(_phase_Timer == true)
			{
				int sec = TimerCheck();
				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.LeftSecondView(_phase_Timer, sec);
				// (int)1.5 is 1, so all glows go off when one whole second or less remains.
				if(sec <= (int)1.5)
				{
					_lib_Player.OffGlow();
					
					_lib_Player.OffAllGlow();
					_lib_Opp.OffAllGlow();
				}
				
				// InitPhaseTimer stops the timer, so this block runs only once per phase.
				if(sec <= 0)
				{
					InitPhaseTimer();
					sb.LeftSecondView(_phase_Timer, 0);
					sb.NextButtonView (false);

					//장전 상태 back 했을 때 모자나는 것 처리
					if(_buff_Mode == true)
					{	
						// A card still waiting for its target when time ran out is dropped: PvP
						// gets an empty ability message, the card dies, and the release is closed.
						int libtype=0;
						int setcount=0;
						
						GameObject[] selectcards = new GameObject[7];
						for(int i=0; i<7; i++){ selectcards[i] = null; }
						
						if(Registry._enemyInfo._is_PvE == false)
						{
							UserCard[] ablecards = new UserCard[7];
							for(int i=0; i<7; i++)
							{
								ablecards[i].card_id = 0;
								ablecards[i].card_unique = 0;
							}
							
							int release_index = _offer_hand_card.GetComponent<Card>().Index;
							int release_uniq = _offer_hand_card.GetComponent<Card>().Unique;
							
							sb.SendNetwork_Abillity(_cur_Ability_Index, release_index, release_uniq, libtype, setcount,ablecards);
						}
						
						_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
						
						ReleaseAfter();
						
						InGame._gm._bs.ViewPlate(2);
						InGame._gm._bs.ViewUX(2);
					}
					
					// Ends the phase 1.3 seconds later, through ReleaseNext.
					Invoke ("ReleaseNext", 1.3f);
				}
			}
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				if(InGame._gm._ai.IsThinking == false)
				{
					InGame._gm._ai.AIThink("Main");
				}
				else if(InGame._gm._ai.TurnOver == true)
				{
					InGame._gm._ai.IsThinking = false;

					// The AI's turns 0 and 1 also end after release.
					if(_turn_Count == 0 || _turn_Count == 1)
					{
						SetPhase (TURNPHASE.TP_CHANGE);
					}
					else {
						SetPhase (TURNPHASE.TP_ATTCK);
					}
				}
			}
		}
		
		
		ReleaseAfter_Check();
	}

	public void ReleaseAfter_Check()
	{
		// Runs every frame, but acts only once per released card: when its move to the field ends,
		// MoveEnd is cleared and the card is resolved.
		bool _mana_increase = false;

		bool _change_info = true;

		// On turns 0 and 1, abilities are not run.
		if(_turn_Count == 0 || _turn_Count == 1)
		{
			_change_info = false;
		}

		if(_offer_hand_card != null)
		{
			// A PROON_JNG card gives the side one offered mana and plays its effect instead of an
			// ability.
			if(_offer_hand_card.GetComponent<Card>().MoveEnd == true && _offer_hand_card.GetComponent<Card>().Index == (int)PROONJNG.PROON_JNG)
			{
				if(GetOffense() == OFF_DEF.PLAYER)
				{
					_lib_Player.SetOfferMana(1);
					_lib_Player.ManaCardEffect (_offer_hand_card.GetComponent<Card>().Unique);
				}
				else if(GetOffense() == OFF_DEF.OPPONENT)
				{
					if(Registry._enemyInfo._is_PvE == true)
					{
						_lib_Opp.SetOfferMana(1);
					}
					_lib_Opp.ManaCardEffect (_offer_hand_card.GetComponent<Card>().Unique);
				}
				_mana_increase = true;
			}
			
			// Clearing MoveEnd makes this resolve once. Clearing the input lock lets the player
			// act again.
			if(_offer_hand_card.GetComponent<Card>().MoveEnd == true)
			{
				_offer_hand_card.GetComponent<Card>().MoveEnd = false;
				_cardview_Input = false;

				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.ViewCardMagicDesc(_offer_hand_card.GetComponent<Card>().Index);


				if(_mana_increase == false)
				{
					if(GetOffense() == OFF_DEF.PLAYER)
					{					
						if(_change_info == true)
						{
							CheckActiveAbility();
						}
						else if(_change_info == false)
						{
							//first turn
							TryFirstTurnAbilityOut();
						}
					}
					else if(GetOffense() == OFF_DEF.OPPONENT)
					{
						if(Registry._enemyInfo._is_PvE == true)
						{					
							if(_change_info == true)
							{
								CheckActiveAbility_ByAI();
							}
							else if(_change_info == false)
							{
								TryFirstTurnAbilityOut_AI();
							}
						}
						else
						{
							// A PvP opponent's ability arrives through ActiveSkill_Pvp, so here
							// only the turn 0 and 1 disposal applies.
							if(_change_info == false)
							{
								TryFirstTurnAbilityOut_AI();
							}
						}
					}
				}

				// A card with a pending skill waits for the player's pick or resolves
				// automatically now. A card without one goes straight to ReleaseAfter.
				if(_buff_Mode == true)
				{
					if(_buff_Select == true)
					{
						ActiveSkill_SelectProcess();
					}
					else if(_buff_Select == false)
					{

						if(GetOffense() == OFF_DEF.OPPONENT)
						{
							if(Registry._enemyInfo._is_PvE == true)
							{
								ActiveSkill_AutoProcess_ByAI();
							}
						}
						else if(GetOffense() == OFF_DEF.PLAYER)
						{
							ActiveSkill_AutoProcess();
						}
					}
				}
				else{
					ReleaseAfter();
				}
			}
		}

		// Runs every frame and finishes any release whose skill set _buff_After.
		BuffDoIt_After();
	}
	
	public bool CheckFieldFull()
	{
		// True when the attacking side has 7 or more field cards. On the PvE opponent's turn a
		// full field also resets the AI and moves the phase to attack.
		bool result = false;
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			if(_lib_Player.GetFieldCount() >= 7)
			{
				result = true;
			}
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				if(_lib_Opp.GetFieldCount() >= 7)
				{
					InGame._gm._ai.IsThinking = false;
					InGame._gm._ai.TurnOver = false;

					SetPhase (TURNPHASE.TP_ATTCK);
					
					result = true;
				}
			}
		}

		return result;
	}

	public void HandToField()
	{
		// Moves the player's chosen card to the field, pays its cost and logs it.
		// ReleaseAfter_Check resolves it when the move ends.
		Vector3 to_pos = Vector3.zero;
		to_pos.x = -2.3f;
		to_pos.y = 27.5f;
		to_pos.z = -11.5f;
		
		_click_card = false;
		
		_lib_Player.OffGlow();
		_lib_Player.HandAllGlowOff();

		string pname =  Registry._playerInfo._player_Name;
		string cname = string.Empty;

		// A hidden card is logged under the hide keyword instead of its name.
		if(_offer_hand_card.GetComponent<Passive>().IsHide())
		{
			cname = Registry._uitext._battlelog_info[16]._text; //keyword 16 == hide
		}
		else
		{
			cname = Registry._cardinfo.GetName( _offer_hand_card.GetComponent<Card>().Index );
		}
		BattleLog(BATTLELOG.BATTLELOG_RELEASE, pname, cname);
		
		// The game manager's spent-mana and release counters track each release.
		_lib_Player.SetMinusMana (Registry._cardinfo.GetCost(_offer_hand_card.GetComponent<Card>().Index));
		InGame._gm._spent_Mana += Registry._cardinfo.GetCost(_offer_hand_card.GetComponent<Card>().Index);
		InGame._gm._game_ReleaseCount++;

		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.NextButtonView (false);

		// SetNextPos starts the move. The card's MoveEnd flag, set when it arrives, is what
		// ReleaseAfter_Check waits for.
		_offer_hand_card.GetComponent<Card>().SetNextPos (to_pos, null);

		if(Registry._enemyInfo._is_PvE == false)
		{
			int index = _offer_hand_card.GetComponent<Card>().Index;
			int uniq = _offer_hand_card.GetComponent<Card>().Unique;
			
			sb.SendNetwork_Release(index, uniq);
		}
	}

	public void HandToFieldOpp(Transform card)
	{
		// Plays an opponent release, remote or AI, along the same path. The card becomes
		// _offer_hand_card so ReleaseAfter_Check can resolve it.
		if(card == null){ return; }
		
		_offer_hand_card = card; 

		string ename = Registry._enemyInfo.nick_name;
		string cname = string.Empty;
		
		if(_offer_hand_card.GetComponent<Passive>().IsHide())
		{
			cname = Registry._uitext._battlelog_info[16]._text; //keyword 16 == hide
		}
		else
		{
			cname = Registry._cardinfo.GetName( _offer_hand_card.GetComponent<Card>().Index );
		}
		BattleLog(BATTLELOG.BATTLELOG_RELEASE, ename, cname);

		
		Vector3 to_pos = Vector3.zero;
		to_pos.x = -2.3f;
		to_pos.y = 27.5f;
		to_pos.z = -11.5f;
		
		_offer_hand_card.GetComponent<Card>().SetNextPosOpp (to_pos);

		// The opponent's mana is paid here only in PvE.
		if(Registry._enemyInfo._is_PvE == true)
		{
			_lib_Opp.SetMinusMana(Registry._cardinfo.GetCost(_offer_hand_card.GetComponent<Card>().Index));
		}
	}

	public void ReleaseNext()
	{
		// Ends the release phase after the timeout. Turns 0 and 1 go on to turn change, later
		// turns to attack.
		_lib_Player.HandAllGlowOff(); //=> 공격 페이지 => 핸드 대상 잡기,
		
		_lib_Player.OffAllGlow(); 

		if(_turn_Count == 0 || _turn_Count == 1)
		{
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase (TURNPHASE.TP_CHANGE);
			}
			else 
			{
				SetPhaseNetwork_Send (TURNPHASE.TP_CHANGE);
			}
		}
		else{
			if(Registry._enemyInfo._is_PvE == true)
			{
				SetPhase (TURNPHASE.TP_ATTCK);
			}
			else
			{
				SetPhaseNetwork_Send (TURNPHASE.TP_ATTCK);
			}
		}
	}

	public void ReleaseAfter()
	{
		// The released card goes to sleep on its owner's side.
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			_lib_Player.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			_lib_Opp.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
		}

		InitInputRelease();
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			
			// While the field has room, playable cards light up again after 0.3 seconds. A full
			// field turns glows off.
			if(CheckFieldFull() == false)
			{
				StartCoroutine(NextReleaseTime());
			}
			else{
				
				_lib_Player.OffGlow();
				_lib_Opp.OffGlow();
			}
			
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.NextButtonView(true);
		}
		else{ // opp
			// For the opponent this may end the AI's release if its field is full.
			CheckFieldFull();
		}
		
		InitAbilityVar();
		
		InGame._gm._bs.ViewPlate(2);
		InGame._gm._bs.ViewUX(2);

		// A released card may have finished off the defender, so HP is checked before more
		// releases.
		CheckHP();
		
		// Lets RayToCard accept the next card.
		_possible_release = true;
	}

	public void BuffDoIt_After()
	{
		// Finishes a release whose skill resolved or was dropped, the same way ReleaseAfter does,
		// and runs once because InitAbilityVar clears _buff_After.
		if(_buff_After == true)
		{
			if(GetOffense() == OFF_DEF.PLAYER)
			{
				// If a pick-your-target skill found nothing, a type 2 or type 3 card is reported
				// with no targets and dies.
				if(_no_buff_target == true)
				{
					if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2 || Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)
					{
						NoSelectCard();
						
						_lib_Player.SetCardDie (_offer_hand_card.GetComponent<Card>().Unique);
					}
				}
				else{
					_lib_Player.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
				}
			}
			else if(GetOffense() == OFF_DEF.OPPONENT)
			{
				_lib_Opp.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
			}
			
			InitInputRelease();
			if(GetOffense() == OFF_DEF.PLAYER)
			{
				if(CheckFieldFull() == false)
				{
					StartCoroutine(NextReleaseTime());
				}
				else{
					
					_lib_Player.OffGlow();
					_lib_Opp.OffGlow();
				}
				
				StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
				sb.NextButtonView(true);
			}
			else{ // opp
				CheckFieldFull();
			}
			
			InitAbilityVar();
			
			InGame._gm._bs.ViewPlate(2);
			InGame._gm._bs.ViewUX(2);

			CheckHP();
			
			_possible_release = true;
		}
	}

	public void CheckHP()
	{
		// Only the defending side's HP is checked. winner 1 means the opponent fell, a victory for
		// the player, with the same end messages as Check_BlockList_After.
		bool die = false;
		int winner=0; //(0, 1) //deffense
		
		if(GetDefense() == OFF_DEF.PLAYER)
		{
			if(_lib_Player.GetHp() <= 0)
			{
				die = true;
				winner = 0;
			}
		}
		else
		{
			if(_lib_Opp.GetHp() <= 0)
			{
				die = true;
				winner = 1;
			}
		}
		
		if(die == true)
		{
			SetPhase (TURNPHASE.TP_NONE);
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			if(winner == 1)
			{
				BattleLog(BATTLELOG.BATTLELOG_VICTORY, string.Empty);
				sb.SendNetwork_BattleEnd(Registry._uid, _lib_Player.GetDieCount());
			}
			else
			{
				BattleLog(BATTLELOG.BATTLELOG_DEFEATE, string.Empty);
				if(Registry._enemyInfo._is_PvE == true)
				{
					sb.SendNetwork_BattleEnd(-Registry._uid, _lib_Player.GetDieCount());
				}
				else
				{
					sb.SendNetwork_BattleEnd(Registry._enemyInfo.uid, _lib_Player.GetDieCount());
				}
			}
		}
	}

	public void AutoNextPhase()
	{
		// Used when nothing more can be released. The phase ends after 1 second through
		// DoNextRelease.
		Invoke ("DoNextRelease", 1.0f);

		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.WarnningText(UITextIndex.CANNOT_RELEASE_MORE, false);
	}

	IEnumerator DelayNextRelease()
	{
		// Waits 0.5 seconds and then ends the release phase.
		yield return new WaitForSeconds(0.5f);


		DoNextRelease();
	}

	public void NoSelectCard()
	{
		// Resets the targeting UI, unlocks input and sends an ability message with no targets, so
		// a PvP opponent still sees the card resolved.
		InGame._gm._bs.ViewPlate(2);
		InGame._gm._bs.ViewUX(2);

		_possible_release = true;
		_cardview_Input = false;

		int setcount=0;
		int libtype=0;
		
		GameObject[] selectcards = new GameObject[7];
		for(int i=0; i<7; i++){ selectcards[i] = null; }
		
		if(Registry._enemyInfo._is_PvE == false)
		{
			UserCard[] ablecards = new UserCard[7];
			for(int i=0; i<7; i++)
			{
				ablecards[i].card_id = 0;
				ablecards[i].card_unique = 0;
			}
			
			int release_index = _offer_hand_card.GetComponent<Card>().Index;
			int release_uniq = _offer_hand_card.GetComponent<Card>().Unique;
			
			StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
			sb.SendNetwork_Abillity(_cur_Ability_Index, release_index, release_uniq, libtype, setcount,ablecards);
		}
	}

	public void InputRelease()
	{
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			// A normal release is a drag from hand. In buff mode the same presses instead drag the
			// targeting UX, which MoveUX moves every frame.
			if(_buff_Mode == false)
			{
				if(Input.GetMouseButtonDown(0))
				{
					if(_cardview_Input == false)
					{
						BeganPosition();
					}
				}
				else if(Input.GetMouseButtonUp(0))
				{
					if(_cardview_Input == false)
					{
						EndPosition();
					}
				}
			}
			else if(_buff_Mode == true)
			{
				if(Input.GetMouseButtonDown(0))
				{
					if(_cardview_Input == false)
					{
						DownBuffPosition();
					}
				}else if(Input.GetMouseButtonUp(0))
				{
					if(_cardview_Input == false)
					{
						UpBuffPostion();
					}
				}

				if(_buff_UX_ == true)
				{
					MoveUX();
				}
			}
		}
	}
	
	public void BeganPosition()
	{		
		// The press position is recorded and the card under it checked.
		_begin_Pos = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			_begin_Pos = Input.mousePosition;
		}else{
			_begin_Pos = Input.GetTouch(0).position;
		}
		RayToCard();

	}
	
	public void EndPosition()
	{
		_end_Pos = Vector3.zero;
		
		if(Input.touchCount == 0)
		{ 
			_end_Pos = Input.mousePosition;
		}else{
			_end_Pos = Input.GetTouch(0).position;
		}
		
		// A drag of 100 pixels or more releases a clicked card. For example, dragging from y 120
		// to 260 gives 140 and releases it, while a 40-pixel drag cancels.
		float vlen = Vector3.Distance(_begin_Pos, _end_Pos);
		
		if(_click_card == true)
		{
			if(vlen >= 100)
			{			
				// Input stays locked until the card reaches the field, and no other card can be
				// picked meanwhile.
				_cardview_Input = true;
				_possible_release = false;

				HandToField();
			}
			else{
				// A short drag cancels the pick and the pending tap.
				InitInputRelease();
				_offer_hand_card = null;
				_click_card = false;
				_possible_release = true;
				_cardview_Input = false;
				InitTabView();
			}
		}
	}
	
	public void RayToCard()
	{
		// A glowing card in the player's hand becomes the card to release. A card outside the
		// hand, or a press made while a release is in progress, clears the pick.
		RaycastHit cardhit;
		Ray camray = Camera.main.ScreenPointToRay(_begin_Pos);
		if(Physics.Raycast(camray, out cardhit, float.PositiveInfinity, card_layer_mask_))
		{
			_offer_hand_card = cardhit.transform;
			
			if(_possible_release==true){
				if(_lib_Player.SearchHand(cardhit.transform.GetComponent<Card>().Unique) == true)
				{
					if(cardhit.transform.GetComponent<Card>().IsGlow == true)
					{
						_click_card = true;
					}
					else
					{
						_click_card = false;
					}
				}
				else
				{
					_offer_hand_card = null;
					_click_card = false;
				}
			}
			else{
				_offer_hand_card = null;
				_click_card = false;
				InitTabView();
			}
		}
	}

	public void DownBuffPosition()
	{
		// A press on the UX layer starts a target drag. Any other press snaps the UX back onto the
		// released card.
		_begin_buff_Pos = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			_begin_buff_Pos = Input.mousePosition;
		}else{
			_begin_buff_Pos = Input.GetTouch(0).position;
		}
		
		RaycastHit buffhit;
		Ray camray2 = Camera.main.ScreenPointToRay(_begin_buff_Pos);
		if(Physics.Raycast(camray2, out buffhit, float.PositiveInfinity, ux_layer_mask_))
		{
			_buff_UX_ = true;
		}else{
			
			_buff_UX_ = false;

			if(_offer_hand_card != null)
			{
				InGame._gm._bs.SetUXPos(_offer_hand_card.transform.position);
			}
		}
	}

	public void UpBuffPostion()
	{
		_end_buff_Pos = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			_end_buff_Pos = Input.mousePosition;
		}else{
			_end_buff_Pos = Input.GetTouch(0).position;
		}


		// The drag needs a target, a released card, and a target that is not the released card
		// itself.
		if(_buff_SelectObject == null || _offer_hand_card == null){ return; }

		int releaseuniq = _offer_hand_card.GetComponent<Card>().Unique;
		int selectuniq = _buff_SelectObject.GetComponent<Card>().Unique;

		if(releaseuniq == selectuniq){ return; }
	
		// The ability goes to the chosen card, with library type 1 on the opponent's side and 0 on
		// the player's. _buff_After then has BuffDoIt_After finish the release.
		if(_buff_SelectObject != null && _buff_UX_ == true)
		{
			if(_buff_Opp == true)
			{
				ApplyAbility(_offer_hand_card.gameObject, _buff_SelectObject, _cur_Ability_Index, 1);
				
				_lib_Opp.OffAllGlow();
				
				_buff_Mode = false;
				_buff_Player = false;
				_buff_Opp = false;
				_buff_Select = false;
				_buff_After = true;
				
				_buff_UX_ = false;
				
				_buff_SelectObject = null;
			}
			else if(_buff_Player == true)
			{
				ApplyAbility(_offer_hand_card.gameObject, _buff_SelectObject, _cur_Ability_Index, 0);
				
				_lib_Player.OffAllGlow();
				
				_buff_Mode = false;
				_buff_Player = false;
				_buff_Opp = false;
				_buff_Select = false;
				_buff_After = true;
				
				_buff_UX_ = false;
				
				_buff_SelectObject = null;
			}
		}
	}

	public void MoveUX()
	{
		// During a target drag, a glowing field card on the chosen side under the pointer becomes
		// the target, and the UX sits on it (+0.3 y, -0.5 z).
		Vector3 ssp = Vector3.zero;
		if(Input.touchCount == 0)
		{ 
			ssp = Input.mousePosition;
		}else{
			ssp = Input.GetTouch(0).position;
		}
		
		RaycastHit cardhit;
		Ray camRay = Camera.main.ScreenPointToRay(ssp);
		
		if(Physics.Raycast(camRay, out cardhit, float.PositiveInfinity, card_layer_mask_))
		{
			if(_buff_UX_ == true)
			{
				if(_buff_Opp == true)
				{
					if(_lib_Opp.SearchField (cardhit.transform.GetComponent<Card>().Unique) == true)
					{
						if(cardhit.transform.GetComponent<Card>().IsGlow == true)
						{
							Vector3 to_pos = cardhit.transform.position;
							to_pos.y += 0.3f;
							to_pos.z -= 0.5f;
							
							InGame._gm._bs.SetUXPos(to_pos);
							
							_buff_SelectObject = cardhit.transform.gameObject;
						}
					}
				}
				else if(_buff_Player == true)
				{			
					if(_lib_Player.SearchField (cardhit.transform.GetComponent<Card>().Unique) == true)
					{
						if(cardhit.transform.GetComponent<Card>().IsGlow == true)
						{
							Vector3 to_pos = cardhit.transform.position;
							to_pos.y += 0.3f;
							to_pos.z -= 0.5f;
							
							InGame._gm._bs.SetUXPos(to_pos);
							
							_buff_SelectObject = cardhit.transform.gameObject;
						}
					}
				}
			}
		}
	}


	public void InitPhase_Release_First()
	{	
		// Release-phase entry. It logs the start, lights the player's playable cards after 0.5
		// seconds or skips when the field is full, and starts the release timer.
		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();

		BattleLog(BATTLELOG.BATTLELOG_RELEASESTART, string.Empty);
		
		if(GetOffense() == OFF_DEF.PLAYER)
		{
			//badge 점등 위한 딜레이.
			
			sb.NextButtonView (true);

			if(CheckFieldFull() == false)
			{
				Invoke ("ReleaseTermGlow", 0.5f);

				sb.WarnningText(UITextIndex.RELEASE_CARDS, false);
			}
			else
			{
				sb.NextButtonView (false);
				_lib_Player.OffGlow();
				AutoNextPhase();
			}

		}
		else if(GetOffense() == OFF_DEF.OPPONENT)
		{
			_lib_Player.OffGlow();
			sb.NextButtonView (false);
		}


		// The timer starts on both sides' turns, but Process_Release reads it only on the
		// player's.
		InitInputRelease();
		InitPhaseTimer();
		SetTimer(Registry._battle_Release_Time, 0);
		_possible_release = true;
	}

	public void ReleaseTermGlow()
	{
		// If no card lit up, the phase ends by itself.
		bool have = _lib_Player.PossibleOnGlow();
		
		if(have == false)
		{
			AutoNextPhase();
		}
	}

	private IEnumerator NextReleaseTime()
	{	
		// Lights playable cards again 0.3 seconds after a release and repeats the prompt.
		yield return new WaitForSeconds(0.3f);
		
		
		_lib_Player.PossibleOnGlow (); //=> 다음 타임	

		StageBattle sb = (StageBattle)InGame._stage.GetCurComponent();
		sb.WarnningText(UITextIndex.RELEASE_CARDS, false);
	}

	public void InitInputRelease() 
	{
		// Clears the glows on the picked card, the drag positions and the pick itself.
		if(_offer_hand_card != null)
		{
			_offer_hand_card.GetComponent<Card>().BuffGlow(false);
			_offer_hand_card.GetComponent<Card>().CardGlow(false);
			_offer_hand_card.GetComponent<Card>().DeBuffGlow(false);
		}

		_begin_Pos = Vector3.zero;
		_end_Pos = Vector3.zero;
		
		_offer_hand_card = null;
		_click_card = false;
	}

	public void InitInputTab_Release()
	{
		// Like InitInputRelease, but it keeps _offer_hand_card, so a card that is mid-release is
		// not lost when a card view closes.
		_begin_Pos = Vector3.zero;
		_end_Pos = Vector3.zero;
		
		_click_card = false;
	}

	public void SetTimer(float time, int type)
	{
		// Starts the release countdown from the given number of seconds.
		_phase_Time = time;
		_phase_Timer = true;
	}
	
	public int TimerCheck() 
	{
		// Returns whole seconds left, truncated. For example, 1.9 gives 1, so the glow-off step in
		// Process_Release fires.
		int intsec = 0;
		if(_phase_Timer == true)
		{
			_phase_Time = _phase_Time - Time.deltaTime;
			intsec = (int)_phase_Time;
			if(_phase_Time <= 0)
			{
				_phase_Timer = false;
				_phase_Time = 0;
				intsec = 0;
			}
		}
		return intsec;
	}
	
	public void InitPhaseTimer() 
	{
		_phase_Time = 0;
		_phase_Timer = false;
	}



	/////////////////////
	//// For Utility ////
	/////////////////////

	public Vector3 ScreenToWorld (Vector3 scPos)
	{
		// ScreenToWorldPoint takes scPos.z as the distance from the camera, so the caller must set
		// z.
		Vector3 worldPos = Camera.main.ScreenToWorldPoint (scPos);
		return worldPos;
	}


}
