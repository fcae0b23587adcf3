/*
 * Runs a turn-based card battle between the player's TutorialLib and an AI-driven opponent's as a
 * phase machine stepped from Update. Each frame, DoInitDualProcess runs one-time setup when the
 * phase differs from the last one entered. DoDualProcess then does the current phase's work, and
 * InputProcess turns drags and taps into drops, releases, attacks and blocks. Phases advance
 * through SetPhase, called from short coroutines, Invoke delays, the pass button, the AI's
 * IsThinking and TurnOver flags, and card or animation callbacks. The attack, defense and sleep
 * lists and the ability flags are shared across phases, and battle resolution keeps its own
 * sub-state in _bp_state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.Linq;

/// <summary>
/// Both sides are looked up in InitDualManager by absolute hierarchy path, so the Tutorial_Player
/// and Tutorial_Opp objects must stay at those paths for setup to succeed.
/// </summary>
public class TutorialDual : MonoBehaviour {

	
	/// <summary>
	/// Scene objects for the two sides. They are public, but InitDualManager overwrites them on
	/// Awake with the result of GameObject.Find, so any inspector values are replaced.
	/// </summary>
	public GameObject _Library_Player		   		  = null;
	public GameObject _Library_Opp		    		  = null;
	/// <summary>
	/// Components taken from those objects. Every phase method reaches cards, hands, fields, mana
	/// and HP through these two, so they must be non-null before Update runs.
	/// </summary>
	public TutorialLib _lib_Player			   		  = null;
	public TutorialLib _lib_Opp					 	  = null;
	

	/// <summary>
	/// Which side acts and which side defends this turn. They are set together in FirstHandSetting
	/// and swapped together in InitPhase_Change_First, and nearly every branch in this class picks
	/// the player or opponent library from them.
	/// </summary>
	private OFF_DEF _offense;		    public void SetOffense (OFF_DEF od)       {   _offense	= od;		      				}	public OFF_DEF GetOffense ()     {   return _offense  ;		}
	private OFF_DEF _defense;	        public void SetDefense (OFF_DEF od)       {   _defense   	= od;		      				}	public OFF_DEF GetDefense ()     {   return _defense  ;		}	
	/// <summary>
	/// Phase at which the tutorial pause in Update may trigger; it is compared with the old phase,
	/// the one whose setup last ran. TP_MAX as the start value matches no phase that this class
	/// sets itself.
	/// </summary>
	public  TURNPHASE _phase_wait      = TURNPHASE.TP_MAX;			
	/// <summary>
	/// IsSend_Wait exposes _phase_send_wait; SetPhaseNetwork_Recv clears it whenever a phase
	/// arrives through that path.
	/// </summary>
	public bool IsSend_Wait				{   get {   return _phase_send_wait;    }   set { _phase_send_wait = value;  }   }
	/// <summary>
	/// Turn_Count exposes the counter raised at each turn change. The tests for 0 or 1 in the
	/// release code decide from it whether attack and abilities are allowed yet.
	/// </summary>
	public int Turn_Count    	        {   get {   return _turn_Count;         }   set   {   _turn_Count     = value;    }	}
	public bool IsDrop_Select           {   get{    return _drop_Select;        }   set{    _drop_Select    = value;    }   }
	public bool IsCard_View             {   get{    return _cardview_Input;     }   set{    _cardview_Input    = value;    }   }

    /// <summary>
    /// SetPhase only stores the new value. Its setup runs on the next DoInitDualProcess call, which
    /// fires because _old_game_phase still holds the previous phase. Setting the phase that was
    /// already entered therefore does not rerun its setup.
    /// </summary>
    private TURNPHASE _game_phase     = TURNPHASE.TP_NONE; public void SetPhase (TURNPHASE tp)      {   _game_phase  = tp;                        		}	public TURNPHASE GetPhase ()     {   return _game_phase ; 		}
                                                          /// <summary>
                                                          /// Works like SetPhase but also clears the send-wait
                                                          /// flag. _old_game_phase holds the last phase whose
                                                          /// setup ran and is the change detector read by
                                                          /// DoInitDualProcess.
                                                          /// </summary>
                                                          public void SetPhaseNetwork_Recv(TURNPHASE tp)   { _phase_send_wait = false;    _game_phase  = tp;                        		}	private TURNPHASE _old_game_phase = TURNPHASE.TP_NONE; public void SetOldPhase (TURNPHASE tp)      {   _old_game_phase  = tp;                        		}	public TURNPHASE GetOldPhase ()     {   return _old_game_phase ; 		}
    /// <summary>
    /// Unique ids of the cards declared as attackers this turn. FieldToAttack, FieldToAttack_Opp or
    /// AttackAll fill it, and BP_ATT_POP drains it one id at a time. ArrayList.Remove drops only
    /// the first matching boxed int.
    /// </summary>
    public ArrayList _attack_list                       = null;
    /// <summary>
    /// Unique ids of the blockers chosen in the defense phase. InitTurnPhaseBefore clears their
    /// defense lines on the defending library before emptying the list.
    /// </summary>
    public ArrayList _defense_list                      = null;
    /// <summary>
    /// Attackers that have already fought. DelAttackListUniq moves each popped attacker here, and
    /// at the next turn change InitTurnPhaseBefore calls AfterAttackSleep for each one.
    /// </summary>
    public ArrayList _sleep_attack_list                 = null;
    /// <summary>
    /// Tutorial hook run from Update once the pause condition holds. It is cleared after the call,
    /// so each assignment fires a single time.
    /// </summary>
    public CallBackFun _callBackFun = null;
    /// <summary>
    /// Gate for InputProcess. EndPosition clears it when a release drag commits, and it is set back
    /// either by ReleaseAfter_Check or by HandToField when it refuses a card.
    /// </summary>
    public bool _input_possible  = true;

	private bool _phase_send_wait		    	  = false;			
	private int _turn_Count   			          = 0;
	public  bool _is_Info_Change_Send             = true;
	
	
	
	/// <summary>
	/// Bit masks for the raycasts. Cards are hit on layers 9, 11 and 13 (bits 512, 2048 and 8192,
	/// total 10752). The selection UX that BeginInputDefense and DownBuffPosition test sits on
	/// layer 10 (1024).
	/// </summary>
	public static LayerMask card_layer_mask_   = (1 << 9) | (1 << 11) | (1 << 13);			            	
	public static LayerMask ux_layer_mask_     = (1 << 10); 						
	
	//드롭관련
	public int _view_card_index		= 0;
	/// <summary>
	/// Drop-phase state. _drop_touch is set when a press lands on a glowing hand card, and
	/// _drop_hand_card holds that card. Process_Drop treats _drop_touch together with _drop_Select
	/// as a finished discard, and InitDrop clears all of them.
	/// </summary>
	private bool _drop_Select 		= false;
	private bool _drop_touch 		= false;
	private Transform _drop_hand_card;
	private Vector3 _begin_Drop_Pos = Vector3.zero;
	private Vector3 _end_Drop_Pos   = Vector3.zero;
	
	//카드보기 관련
	private bool _once_drop            = false;
	/// <summary>
	/// Card index that the tutorial requires for the next release; HandToField enforces it.
	/// </summary>
	public  int _release_card_index    = 0;
	
	
	
	//TAP을 위한 변수
	private bool _cardview_Input	   = false	    ;
	/// <summary>
	/// Face-up card under the last tap press. RayViewFirst sets it and InitTabView clears it;
	/// EndTab opens a view only while it is set.
	/// </summary>
	public Transform   _view_card			       ;
	
	
	/// <summary>
	/// Press and release points of a tap, in screen pixels, compared in EndTab.
	/// </summary>
	public Vector3 _begin_view_Pos     = Vector3.zero;
	public Vector3 _end_view_Pos       = Vector3.zero;

	/// <summary>
	/// When true, Update returns at once, freezing all phase, battle and input processing.
	/// </summary>
	public bool _battle_End_Loof = false;
	
	
	/// <summary>
	/// Awake runs before any Update, so the libraries and lists exist before the first phase step.
	/// </summary>
	void Awake()      {	InitDualManager();	}
	/// <summary>
	/// The order of the three calls matters. Setup for a newly set phase runs before that phase's
	/// per-frame work, so, for example, InitBattleTurn has reset the battle state before
	/// Process_Battle reads it in the same frame. Input is read last.
	/// </summary>
	void Update() 
	{ 
	    
	    
        if (_battle_End_Loof)
        {
            return;
        }
	    // Tutorial pause. It holds when the stage asks to stop, the stage's offense matches this
	    // one, and the phase whose setup last ran equals _phase_wait. The callback then runs once,
	    // and later frames simply return until one of those conditions changes.
	    if(TutorialStage.getInstance().NextStop && GetOffense() == TutorialStage.getInstance().GetOffense() && _phase_wait == GetOldPhase())
	    {
	        if (_callBackFun != null)
	        {
	            _callBackFun();
                _callBackFun = null;
	        }

            return;
	    }
	    DoInitDualProcess();
        DoDualProcess();
        InputProcess();	
	}
	
	
	
	//턴 페이즈
	public void DoInitDualProcess()
	{
	    
	    // Change detection: setup runs only on the first frame after the phase changes.
	    if(GetOldPhase() == GetPhase()) return;
	    
	    // Every phase entry first calls WarnningText with HAND_DECK_FULL and true.
	    // InitPhase_Drop_First calls it again with false when the player's hand is full.
	    TutorialStage.getInstance().WarnningText(UITextIndex.HAND_DECK_FULL , true);

	    // labelindex picks the phase label for TurnPhaseView: change and start give 0, drop 1,
	    // draw 2, release 3, attack 4, defense 5, battle 6 and end 7. Phases without a case, such
	    // as TP_NONE, keep 0.
	    int labelindex = 0;

	    switch(GetPhase())
	    {
            case TURNPHASE.TP_CHANGE :              InitPhase_Change_First(); labelindex = 0;  break; 
            case TURNPHASE.TP_START 	 :          InitPhase_Start_First(); labelindex = 0; 		break; 
	        
	        case TURNPHASE.TP_DROP 	     :          InitPhase_Drop_First(); labelindex = 1;		break; 
	        case TURNPHASE.TP_DRAW 		 :          InitPhase_Draw_First(); 		labelindex = 2;		break; 

	        case TURNPHASE.TP_RELEASE 	 :          InitPhase_Release_First(); 		labelindex = 3;		break; 

	        case TURNPHASE.TP_ATTCK 	 :          InitPhase_Attack_First();    labelindex = 4;	break; 
	        case TURNPHASE.TP_DEFENSE	 :          InitPhase_Defense_First();  labelindex = 5;		break; 

	        // Battle entry has no separate init method. It logs the start, and InitBattleTurn
	        // takes the pop count and resets the battle sub-state.
	        case TURNPHASE.TP_BATTLE 	 :          BattleLog(BATTLELOG.BATTLELOG_BATTLESTART, string.Empty);  InitBattleTurn();      labelindex = 6;    break; 
	        
	        case TURNPHASE.TP_END 	 :              InitPhase_End_First(); 	labelindex = 7;		break; 
	    }

        int ownerIndex = 0;

        if(GetOffense() == OFF_DEF.PLAYER) {    ownerIndex = 0;  }
        else {   ownerIndex = 1;  }

        // The turn shown is _turn_Count + 1. For TP_CHANGE, InitPhase_Change_First has already
        // raised the count, so a change from count 2 raises it to 3 and displays 4.
        TutorialStage.getInstance().TurnPhaseView(ownerIndex , labelindex ,  _turn_Count + 1 );

        // This is recorded after the switch. If one of the setup methods called SetPhase itself,
        // that newer phase is recorded as already entered, and its own setup does not run.
        SetOldPhase(GetPhase());
        
	}
	
    //페이즈 당 함수
    public void DoDualProcess()
    {
        // Per-frame work. Change, start, draw and end do nothing here because their setup starts a
        // coroutine that sets the next phase after a delay.
        switch(GetPhase()) {

            case TURNPHASE.TP_CHANGE 	 :   break;
            case TURNPHASE.TP_START 	 :   break;

            case TURNPHASE.TP_DROP 	     :  Process_Drop();     break;
            case TURNPHASE.TP_DRAW 		 :   break;

            case TURNPHASE.TP_RELEASE 	 :  Invoke("CheckChangeInfo",0.3f);  Process_Release();           break;

            case TURNPHASE.TP_ATTCK 	 :  Process_Attack();           break;
            case TURNPHASE.TP_DEFENSE 	 :  Process_Defense();          break;

            // BP_END sets battle_processing_, so the machine stops stepping once the battle has
            // finished; InitBattleTurn clears it for the next battle.
            case TURNPHASE.TP_BATTLE 	 :  if(!battle_processing_)     Process_Battle();           break;

            case TURNPHASE.TP_END 	 :      break;
        }
        
    }
  
    //입력
	public void InputProcess()
	{

	    // No input is read while the tutorial conversation is taking a click or while a release is
	    // in flight.
	    if(TutorialStage.getInstance().CheckClickConversation())  {  return;   }
        if(!_input_possible) {  return;  }
        // Tap detection runs first in every phase. A short tap opens the card view and sets
        // _cardview_Input. The phase handlers below then skip that same release, because they
        // require _cardview_Input to be false.
        TabViewRay();
        
        switch(GetPhase())
        {
	        case TURNPHASE.TP_DROP 	     :    InputDrop(); break;
	        case TURNPHASE.TP_RELEASE 	 :    InputRelease();break;
	        case TURNPHASE.TP_ATTCK 	 :    InputAttack();break;
	        case TURNPHASE.TP_DEFENSE	 :    InputDefense();break;
        }
	}
    
    //버튼패스 눌렀을 때 .. 
	public void NextState()
	{
	    InitTabView();
	    switch(GetPhase())
	    {
	        case TURNPHASE.TP_RELEASE 	:    DoNextRelease();   break;
	        case TURNPHASE.TP_ATTCK 	:    DoNextAttack();    break;
	        case TURNPHASE.TP_DEFENSE	:    DoNextDefense();  break;
	    }
	}
	

	

	
	/// <summary>
	/// Ends the player's release phase and acts only when the player is on offense. While
	/// _turn_Count is 0 or 1, attack, defense and battle are skipped and the turn changes at once;
	/// from count 2 on, attack follows.
	/// </summary>
	public void DoNextRelease()
	{
        if(GetOffense() == (int)OFF_DEF.PLAYER){

        _lib_Player.OffGlow();
        _lib_Player.OffAllGlow();
        _lib_Opp.OffAllGlow();
        
            TutorialScene._t_manager.ViewPlate(2);
            TutorialScene._t_manager.ViewUX(2);

            if(_turn_Count == 0 || _turn_Count == 1)
            {
                SetPhase(TURNPHASE.TP_CHANGE);
            }
            else
            {
                SetPhase(TURNPHASE.TP_ATTCK); 
            }
	    }
	}
	
	/// <summary>
	/// Ends the player's attack declaration: it logs it, clears glows, disables further attacks and
	/// moves to defense. AttackAll, AutoNextAttackPhase and DelayNextAttack also end here. Nothing
	/// happens while the opponent is attacking.
	/// </summary>
	public void DoNextAttack()
	{
	    
	    
	    if(GetOffense() == (int)OFF_DEF.PLAYER)
	    {  
       BattleLog(BATTLELOG.BATTLELOG_SETATTACK, string.Empty);
        _lib_Player.OffGlow();
        _lib_Player.OffAllGlow();
        _lib_Opp.OffAllGlow();
	    TutorialStage.getInstance().SetPossibleAttack(false);
	    SetPhase(TURNPHASE.TP_DEFENSE);
	    }
	   
	    
	}
	
	/// <summary>
	/// Ends the player's block selection and starts the battle. It has no effect on turns where the
	/// opponent defends, including when it is reached through the Invoke in AutoNextDefensePhase.
	/// </summary>
	public void DoNextDefense()
	{
        if(GetDefense() == OFF_DEF.PLAYER)
	    {

        BattleLog(BATTLELOG.BATTLELOG_SETDEFENDE, string.Empty);
        _lib_Player.OffGlow();
        _lib_Player.OffAllGlow();
        _lib_Opp.OffAllGlow();
	    TutorialScene._t_manager.UnViewDefenseUx();
        SetPhase(TURNPHASE.TP_BATTLE); }
        
        
	}
	
	
	
	
	
	//기존 페이즈 첫 시작 변화 -------
	
    public void InitPhase_Change_First()
    {
        TutorialStage stg = TutorialStage.getInstance();


        stg.NextButtonView(false);
        
        // The cleanup uses the outgoing offense, so it must run before the sides are swapped
        // below.
        InitTurnPhaseBefore();
        
        _turn_Count += 1;

        // Reaching Registry._TURN_MAXCOUNT ends the game as a draw. Both branches stop the machine
        // with TP_NONE and report result 0 with the player's die count, and the return skips the
        // side swap. Example: with a maximum of 20, the change that raises the count to 20 ends
        // the game.
        if (_turn_Count >= Registry._TURN_MAXCOUNT)
        {
            BattleLog(BATTLELOG.BATTLELOG_DRAWN, string.Empty);  //드로우 출력
            if (GetOffense() == (int)OFF_DEF.PLAYER)
            {   SetPhase(TURNPHASE.TP_NONE); TutorialStage.getInstance().SendNetwork_BattleEnd(0, _lib_Player.GetDieCount());      }
            else            {   if (GetOffense() == OFF_DEF.OPPONENT)   {   SetPhase(TURNPHASE.TP_NONE); TutorialStage.getInstance().SendNetwork_BattleEnd(0, _lib_Player.GetDieCount());    }  }
            return;
        }

        // The sides swap at every turn change, so the offense alternates player, opponent, player.
        if (GetOffense() == (int)OFF_DEF.PLAYER)        {   SetOffense(OFF_DEF.OPPONENT);   SetDefense(OFF_DEF.PLAYER);   }
        else           { if (GetOffense() == OFF_DEF.OPPONENT){   SetOffense(OFF_DEF.PLAYER);   SetDefense(OFF_DEF.OPPONENT);  }   }


        // This runs after the swap, so sleep is checked on the side about to act.
        InitTurnAfter();
        // After 0.5 s the turn moves on to TP_START.
        StartCoroutine(InvokeTurnChangeNext());
        

    }

    public void InitPhase_Start_First()
    {
            TutorialStage.getInstance().NextButtonView(false);


        //최대마나 변화

        if (GetOffense() == (int)OFF_DEF.PLAYER)
        {
            // The origin mana is reset to Registry._battle_Mana before the per-turn value is
            // passed to SetOfferMana.
            _lib_Player.SetOriginMana(Registry._battle_Mana);
            // The per-turn value is half the turn count rounded up, capped at 8. Count 1 gives 1,
            // count 2 gives 1, count 3 gives 2 and count 15 gives 8; count 17 gives 9, which the
            // cap turns into 8. Both sides therefore gain one point per pair of turns.
            int max = _turn_Count / 2 + (_turn_Count % 2);
            if (max >= 8) max = 8;
            _lib_Player.SetOfferMana(max);

            TutorialStage.getInstance().TurnTitleView(0);
        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            _lib_Opp.SetOriginMana(Registry._battle_Mana);
            int max = _turn_Count / 2 + (_turn_Count % 2);
            if (max >= 8) max = 8;
            _lib_Opp.SetOfferMana(max);

            TutorialStage.getInstance().TurnTitleView(1);
        }

        
        BattleLog(BATTLELOG.BATTLELOG_TURNSTART, string.Empty);
        
        // After 0.5 s the drop phase begins, but only when Registry._battle_First is true;
        // otherwise the phase stays at start.
        StartCoroutine(InvokeTurnStartNext());
        

    }

    public void InitPhase_End_First()
    {
            TutorialStage.getInstance().NextButtonView(false);

        BattleLog(BATTLELOG.BATTLELOG_TURNOFF, string.Empty);

        // Both sides regenerate and reset their battle-turn state before the cleanup below.
        _lib_Player.ReFieldRegeneration();
        _lib_Opp.ReFieldRegeneration();
        _lib_Player.InitBattleTurn();       //기존 TurnPhase_End
        _lib_Opp.InitBattleTurn();          //기존 TurnPhase_End
        
        // Cards of type 2 do not survive the end of a turn: each one found on either field is sent
        // to SetCardDie.
        for (int i = 0; i < _lib_Player.GetFieldCount(); i++)
        {
            int type = Registry._cardinfo.GetType(_lib_Player.GetCard(_lib_Player.GetFieldCard()[i]).Index);

            if(type == 2)
            {
                _lib_Player.SetCardDie(_lib_Player.GetFieldCard()[i]);
            }
            
        }
        
        for (int i = 0; i < _lib_Opp.GetFieldCount(); i++)
        {
            int type = Registry._cardinfo.GetType(_lib_Opp.GetCard(_lib_Opp.GetFieldCard()[i]).Index);

            if (type == 2)
            {
                _lib_Opp.SetCardDie(_lib_Opp.GetFieldCard()[i]);
            }
            
        }

        // After 0.5 s the next turn change begins, again only when Registry._battle_First is true.
        StartCoroutine(InvokeTurnEndNext());
        
    }

    public void InitPhase_Draw_First()
    {
            TutorialStage.getInstance().NextButtonView(false);

        //라이브러리, 핸드, 필드
        int lib_count = 0;
        int hand_count = 0;
        int field_count = 0;

        // A side that begins its draw with an empty deck, hand and field loses. The result carries
        // the winner's sign: -Registry._uid when the player runs out and +Registry._uid when the
        // opponent does, matching the defeat and victory reports in Check_BlockList_After.
        if (GetOffense() == (int)OFF_DEF.PLAYER)
        {
            lib_count = _lib_Player.GetShuffleCount();    hand_count = _lib_Player.GetHandCount();     field_count = _lib_Player.GetFieldCount();        
            if (lib_count <= 0 && hand_count <= 0 && field_count <= 0)  {   SetPhase(TURNPHASE.TP_NONE);  TutorialStage.getInstance().SendNetwork_BattleEnd(- Registry._uid, _lib_Player.GetDieCount());  return; }

        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            lib_count   = _lib_Opp.GetShuffleCount();     hand_count = _lib_Opp.GetHandCount();         field_count = _lib_Opp.GetFieldCount();
            if (lib_count <= 0 && hand_count <= 0 && field_count <= 0)  {   SetPhase(TURNPHASE.TP_NONE); TutorialStage.getInstance().SendNetwork_BattleEnd(Registry._uid, _lib_Player.GetDieCount());  return; }
        }

        // Resets the drop guard for the next drop phase, then draws one card for the acting side.
        _once_drop = false;
        DoDrawPhase();
        
        BattleLog(BATTLELOG.BATTLELOG_DRAWSTART, string.Empty);
        
        // After 0.5 s the release phase begins, for either side.
        StartCoroutine(InvokeTurnDrawNext());

    }


    public void InitPhase_Drop_First()
    {
        
        TutorialStage.getInstance().NextButtonView(false);

        // Each drop phase starts with no touch or selection left over from earlier.
        InitDrop();

        if (GetOffense() == (int)OFF_DEF.PLAYER)
        {
            // A hand of 6 or more cards must be reduced. Every hand card glows and becomes
            // droppable, and Process_Drop waits for the discard. With fewer cards, Process_Drop
            // moves straight to draw on its first frame.
            if(_lib_Player.GetHandCount() >= 6)
            {
                _lib_Player.DropHandAllGlowOn();
                _lib_Player.DropOnHand();
                TutorialStage.getInstance().WarnningText(UITextIndex.HAND_DECK_FULL , false);
            }
      }
    }

    /////////////////////////////////////////////////////////////////////////
    
    
     public void DoDropSelect()
    {
        // A release with no card picked just resets the drop state.
        if (_drop_hand_card == null) { InitDrop(); return; }

        _lib_Player.SetOfferMana(1);

        _lib_Player.HandAllGlowOff();
        _lib_Player.DropOffHand();
        _lib_Player.SetHandDrop(_drop_hand_card.GetComponent<Card>().Unique);

        int unique = _drop_hand_card.GetComponent<Card>().Unique;
        int index = _drop_hand_card.GetComponent<Card>().Index;

        // The stage is told which card was dropped, by its index and its unique id.
        TutorialStage.getInstance().SendNetwork_Drop(index , unique);

    }

    /// <summary>
    /// Opponent counterpart of DoDropSelect, driven by the AI with the card's unique id.
    /// </summary>
    public void DropSelectOpp(int uniq)
    {
        _lib_Opp.SetOfferMana(1);
        _lib_Opp.SetHandDrop(uniq);
    }
    
    /// <summary>
    /// Per-frame drop logic. For the player, a hand under 6 with no touch in progress goes straight
    /// to draw. A finished discard resets the drop state and also goes to draw.
    /// </summary>
    public void Process_Drop()
    {
        if(_once_drop)
        {
            return;
        }
        if(GetOffense() == (int)OFF_DEF.PLAYER)
        {
            
            if(_lib_Player.GetHandCount() < 6 && _drop_touch == false)
            {
                
                SetPhase(TURNPHASE.TP_DRAW);
            }
            if(_drop_touch == true && _drop_Select == true)
            {
                //버림패를 처리해준다. 
                
                InitDrop();
                SetPhase(TURNPHASE.TP_DRAW);
            }
            
        }
        else if(GetOffense() == OFF_DEF.OPPONENT){
            
            
            // The opponent uses the AI handshake that attack, defense and release also use. While
            // IsThinking is false, the AI is asked to think about the phase; once it is thinking
            // and reports TurnOver, the flags are cleared and the phase advances. A hand above 6
            // matches neither branch.
            if(_lib_Opp.GetHandCount() < 6)
            {
                SetPhase(TURNPHASE.TP_DRAW);
            }
            else if(_lib_Opp.GetHandCount() == 6)
            {
                
                if(TutorialScene._t_manager._ai.IsThinking == false)
                {
                    TutorialScene._t_manager._ai.AIThink("Drop");
                }
                else if(TutorialScene._t_manager._ai.TurnOver == true)
                {
                    TutorialScene._t_manager._ai.IsThinking = false;
                    TutorialScene._t_manager._ai.TurnOver   = false;
                    SetPhase(TURNPHASE.TP_DRAW);
                }
                
            }
        }
    }
    
    
    /// <summary>
    /// Draws one card for the acting side if its deck is not empty; an empty deck just skips the
    /// draw. The opponent's AI flags are reset here, so its next phase starts a fresh think.
    /// </summary>
    public void DoDrawPhase()
    {
        if(GetOffense() == (int)OFF_DEF.PLAYER)
        {
            if(_lib_Player.GetShuffleCount() > 0)
            {
                _lib_Player.Draw();
            }
        }
        else if(GetOffense() == OFF_DEF.OPPONENT)
        {
            TutorialScene._t_manager._ai.IsThinking = false;
            TutorialScene._t_manager._ai.TurnOver   = false;
            if(_lib_Opp.GetShuffleCount() > 0)
            {
                _lib_Opp.Draw();
            }
            
        }
    }
    
    
    /// <summary>
    /// Press and release are detected through the mouse API. The handlers read the first touch's
    /// position whenever any touch is present, and they ignore input while a card view is open.
    /// </summary>
    public void InputDrop()
    {
        if(GetOffense() == (int)OFF_DEF.PLAYER)
        {
            if(Input.GetMouseButtonDown(0) && _cardview_Input == false)     {  BeginDropPosition();  }
            else if(Input.GetMouseButtonUp(0) && _cardview_Input == false)  {  EndDropPosition();    }
        }
        
    }
    
    /////////////////손놀림 
    
    public void BeginDropPosition()
    {
        _begin_Drop_Pos = Vector3.zero;
        if (Input.touchCount == 0) {   _begin_Drop_Pos = Input.mousePosition;       }
        else                        {   _begin_Drop_Pos = Input.GetTouch(0).position;}
        RayDropFirst();
    }

    
    public void EndDropPosition()
    {
        _end_Drop_Pos = Vector3.zero;
        if (Input.touchCount == 0) {   _end_Drop_Pos = Input.mousePosition;       }
        else                        {   _end_Drop_Pos = Input.GetTouch(0).position;}
        
        // A drag of at least 100 pixels from the pressed card discards it; anything shorter
        // cancels. Example: a press at (400, 300) and a release at (400, 420) are 120 pixels
        // apart, so DoDropSelect runs.
        float dist = Vector3.Distance(_begin_Drop_Pos , _end_Drop_Pos);
        
        
        if(_drop_touch == true)
        {
            if(dist >= 100){  DoDropSelect();   }
            else           {  InitDrop();       }
        }
        
        
        
    }

    
    public void RayDropFirst()
    {
        RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(_begin_Drop_Pos);
            
            if(Physics.Raycast(ray , out hit , Mathf.Infinity , card_layer_mask_) == true)
            {
                // Only a glowing card in the player's hand can be picked. DropHandAllGlowOn makes
                // every hand card glow when the hand is full.
                if(_lib_Player.SearchHand(hit.transform.GetComponent<Card>().Unique))
                {
                    if(hit.transform.GetComponent<Card>().IsGlow == true)
                    {
                        _drop_hand_card = hit.transform;  _drop_touch = true; 
                    }
                    
                    
                }
                
            }
    }
    
    /////끝 손놀림 관련
    
    
    ///////////룰 초기화
    
        public void InitDrop()
    {
        // Clears every drop field. It is called at drop entry, after a discard, on cancel and when
        // a card view closes.
        _drop_touch         = false;        _drop_Select        = false;
        _drop_hand_card     = null;
        _begin_Drop_Pos     = Vector3.zero;             _end_Drop_Pos = Vector3.zero;
    }
    
    
    //싹 지우고 .. 
    public void InitTurnPhaseBefore()
    {
        // Uses the outgoing side. Its attackers that fought are put to sleep, and the defense
        // lines of the blockers on the other library are cleared.
        if(GetOffense() == (int)OFF_DEF.PLAYER)
        {
            foreach(int uniq in _sleep_attack_list)
            {   _lib_Player.AfterAttackSleep(uniq , true);    }
            
            foreach(int uniq in _defense_list)
            {   _lib_Opp.DefenseLine_Clear(uniq);     }
             
        }
        else if(GetOffense() == OFF_DEF.OPPONENT)
        {
          foreach(int uniq in _sleep_attack_list)
          {   _lib_Opp.AfterAttackSleep(uniq , true);    }
            
          foreach(int uniq in _defense_list)
          {   _lib_Player.DefenseLine_Clear(uniq);     }
            
        }

        // Then every line on both sides and all three lists are cleared, so each turn starts with
        // no attack or block state.
        _lib_Player.ClearAllLine();
        _lib_Opp.ClearAllLine();
        
        _defense_list.Clear();
        _attack_list.Clear();
        _sleep_attack_list.Clear();
        
        _lib_Player.InitTurnPhase_Library();
        _lib_Opp.InitTurnPhase_Library();
        

    }
    
    
    public void InitTurnAfter()
    {

        if(GetOffense() == (int)OFF_DEF.PLAYER)
        {    
            // Sleep is checked only on the side now on offense.
            _lib_Player.CheckSleepOff();
        }

        else if(GetOffense() == OFF_DEF.OPPONENT)
        {    
            _lib_Opp.CheckSleepOff();
        }

    }
    
    
    
    //코루틴---------
    
    IEnumerator InvokeTurnChangeNext()
    {
        yield return new WaitForSeconds(0.5f);
    
        SetPhase(TURNPHASE.TP_START);
    }
    
    IEnumerator InvokeTurnStartNext()
    {
        yield return new WaitForSeconds(0.5f);
        
        if(Registry._battle_First)
        {
            SetPhase(TURNPHASE.TP_DROP);
        }
    }
    
    IEnumerator InvokeTurnEndNext()
    {
        yield return new WaitForSeconds(0.5f);

        if(Registry._battle_First)
        {
            SetPhase(TURNPHASE.TP_CHANGE);
        }
    }
    
    
    IEnumerator InvokeTurnDrawNext()
    {
        yield return new WaitForSeconds(0.5f);
        
        if(GetOffense() == (int)OFF_DEF.PLAYER)
        {
            SetPhase(TURNPHASE.TP_RELEASE);
        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            SetPhase(TURNPHASE.TP_RELEASE);
        }
        
    }

    public void CheckChangeInfo() {
    }



    public void BattleLog(BATTLELOG log, string playerenemy, string cardname = "", int damage = 0)
    {
        // The template comes from the UI text table by log kind, and its placeholders must match
        // the arguments given below. Releases and destruction use {0} for the side and {1} for the
        // card name, effects use {0} for the card name, and hero damage uses {0} for the damage
        // and {1} for the side. string.Format throws when a template names an index past the
        // arguments.
        string value = Registry._uitext._battlelog_info[(int)log]._text;

        // Also stores the turn count on the scene manager.
        TutorialScene._t_manager._turn_PlayCount = _turn_Count;

        // Example: on count 3, a release by "Player" gives "[Turn 3] " followed by the formatted
        // template.
        string message = "[Turn " + _turn_Count + "] ";

        if (log == BATTLELOG.BATTLELOG_RELEASE || log == BATTLELOG.BATTLELOG_BEENDESTROY)
        {
            message += string.Format(value, playerenemy, cardname);
        }
        else if (log == BATTLELOG.BATTLELOG_EFFECTAPPLY)
        {
            message += string.Format(value, cardname);

        }
        else if (log == BATTLELOG.BATTLELOG_DAMAGEHERO)
        {
            message += string.Format(value, damage, playerenemy);

        }
        else
        {
            message += value;
        }

        TutorialStage.getInstance().AddTextLog((int)log, message);

    }




    
    
	//1. 라이브러리 셔플 ----  셔플 
	public void ShuppleLibrary() { _lib_Player.Shuffle(); _lib_Opp.Shuffle();}
	/// <summary>
	/// Only the player's library is exposed and reshuffled by these helpers.
	/// </summary>
	public List<int> GetShuffleLibrary()  { return _lib_Player.GetShuffle();}
	public void ReShuffle() { _lib_Player.Shuffle();}
	public int LeftShuffleCount() { return _lib_Player.GetShuffleCount();}

	//2. 첫 손패.
	public void FirstHandSetting(int minuscount, OFF_DEF offense, OFF_DEF defense) 
	{   SetOffense(offense);
	    SetDefense(defense);

        //AI  뇌를  깨우자     
        TutorialScene._t_manager._ai.InitAI();

	    // The *_by_Old calls run before OldHP, OldMana and OldShield are read, and the UI below is
	    // set from those values. True marks the player side.
	    _lib_Player.CheckHp_by_Old(); _lib_Player.CheckMana_by_Old(); _lib_Player.CheckCount_by_Old(); _lib_Player.CheckShield_by_Old();
	    _lib_Opp.CheckHp_by_Old();    _lib_Opp.CheckMana_by_Old();   _lib_Opp.CheckCount_by_Old();    _lib_Opp.CheckShield_by_Old();

        int player     = _lib_Player.OldHP; int player_m   = _lib_Player.OldMana;   int player_s = _lib_Player.OldShield;
        int opp        = _lib_Opp.OldHP;    int opp_m      = _lib_Opp.OldMana;      int opp_s    = _lib_Opp.OldShield;

	    TutorialStage stage = TutorialStage.getInstance();
        stage.UISetHP(player , true);       stage.UISetHP(opp , false);
        stage.UISetMana(player_m , true );  stage.UISetMana(opp_m , false );
        stage.UISetShield(player_s , true); stage.UISetShield(opp_s , false );
        
        // The player draws 5 - minuscount cards: a minuscount of 1 gives 4 draws, and a minuscount
        // of 5 or more gives none.
        for(int i = 0 ; i < 5 - minuscount; i++) {    _lib_Player.Draw();    }  }

    /// <summary>
    /// The opponent always draws five cards.
    /// </summary>
    public void EnemyHandSetting(int uniq = 0)     {   for(int i = 0 ; i < 5 ; i++) {    _lib_Opp.Draw();    }  }        
    
                
	//Awake
	public void InitDualManager(){
		
		// Both sides are found by absolute path. If either one is missing, an error is logged and
		// the method returns before the phases, lists and flags below are set.
		_Library_Player = GameObject.Find("/TutorialSystem/TutorialDual/Tutorial_Player");
        if(_Library_Player == null)	{	   Debug.LogError(" DualManager Player Initialize fail");	return;			}
		_lib_Player = _Library_Player.GetComponent<TutorialLib>();
        // LIB_TYPE tells each library which side it is.
        _lib_Player.LIB_TYPE = LIBTYPE.LIBTYPE_PLAYER;


        _Library_Opp = GameObject.Find("/TutorialSystem/TutorialDual/Tutorial_Opp");	
        if(_Library_Opp == null)	{	   Debug.LogError(" DualManager Opp Initialize fail");	return;			}
		_lib_Opp = _Library_Opp.GetComponent<TutorialLib>();
        _lib_Opp.LIB_TYPE      = LIBTYPE.LIBTYPE_OPP;
		
	    _game_phase            = TURNPHASE.TP_NONE; //턴 변수
        
        _old_game_phase      = TURNPHASE.TP_NONE;
        
	    // The lists are created here, so every phase method that touches them needs Awake to have
	    // completed.
	    _attack_list           = new ArrayList(); //배틀 이전 공격진
        _defense_list          = new ArrayList();
        _sleep_attack_list     = new ArrayList(); //공격 종료시 수면상태의 카드들       
		
		_turn_Count    = 0;

        
	    _cardview_Input = false;	 //입력처리 여부
	
		_phase_send_wait = false;
		
		_view_card = null;
	
		_begin_view_Pos     = Vector3.zero;
		_end_view_Pos       = Vector3.zero;
		
	}
	
	//카드 클러스터 보기 모드 입력
    public void TabViewRay() {   if (_cardview_Input == true) return;  if (Input.GetMouseButtonDown(0) && _cardview_Input == false) { BeginTab(); }   else if (Input.GetMouseButtonUp(0) && _cardview_Input == false) {  EndTab(); } }
    /// <summary>
    /// A tap is recorded only while no card view is open.
    /// </summary>
    public void BeginTab() { _begin_view_Pos = Vector3.zero; if(Input.touchCount == 0) {   _begin_view_Pos = Input.mousePosition; }   else {   _begin_view_Pos = Input.GetTouch(0).position; }   RayViewFirst(); }
    public void EndTab() {  _end_view_Pos = Vector3.zero;   if(Input.touchCount == 0) {   _end_view_Pos = Input.mousePosition; }   else {   _end_view_Pos = Input.GetTouch(0).position;   }
                        // A tap means the pointer moved at most 5 pixels. For example, (200, 100)
                        // to (203, 104) is 5 pixels and opens the view; (200, 100) to (206, 100)
                        // is 6 pixels and does not.
                        float distance = Vector3.Distance( _begin_view_Pos , _end_view_Pos );   if(_view_card != null && distance <= 5) HandToView(); }
	//카드 뷰 모드에서 레이어 쏨
    public void RayViewFirst() {RaycastHit hit;Ray ray = Camera.main.ScreenPointToRay(_begin_view_Pos);
                                // Only face-up cards can be viewed; a card whose back object is
                                // active is ignored. A miss leaves any earlier _view_card in place
                                // until InitTabView clears it.
                                if(Physics.Raycast(ray, out hit, Mathf.Infinity, card_layer_mask_) == true)    {     if(hit.transform.GetComponent<Card>()._back_CardObject.activeSelf == false)
                                                                                                                    {     _view_card = hit.transform;    }    }   }
    
    /// <summary>
    /// Scans the player's cards and returns as soon as one is still usable in the current phase. In
    /// release that is a card with its release marker active, and in attack a card with its common
    /// glow active. PKey_None means none remain, or the phase is neither.
    /// </summary>
    public POPUP_KEY AbleNext()    		   {   foreach (KeyValuePair<int,GameObject> card in _lib_Player._card_lib){ GameObject obj = card.Value;Card card_c = obj.GetComponent<Card>();
                                                                                                            if(GetPhase() == TURNPHASE.TP_RELEASE)         {   if(card_c._realeaseWay.activeSelf == true)     return POPUP_KEY.AVAILABLE_RELEASE_CARD;   }
                                                                                                            if(GetPhase() == TURNPHASE.TP_ATTCK)         {   if(card_c._glow_Common.activeSelf == true)		return POPUP_KEY.AVAILABLE_ATTACK_CARD;    }        }
																						  return POPUP_KEY. PKey_None; } //글로우 or 후방지원
	
	
	
	
	//카드 뷰 작동시
    public void HandToView() {

        // While the tutorial targets a card index, taps on other cards are ignored.
        int uniq =  _view_card.GetComponent<Card>().Unique;
        int index = _view_card.GetComponent<Card>().Index;

        if(_view_card_index != 0 && _view_card_index != index)
        {   return; }

        // The view is marked open before the checks, so all drag input stops until CloseCardView.
        _cardview_Input = true;
	    
	    bool able = false;
	     // The view offers release only in the player's release phase, for a card in hand, with
	     // enough mana and fewer than 7 field cards. Example: cost 3, mana 3 and 6 field cards
	     // give true; 7 field cards give false.
	     if(GetOffense() == (int)OFF_DEF.PLAYER) {  if(GetPhase() == TURNPHASE.TP_RELEASE) {    
	         
	         GameObject card = _lib_Player.GetCardObject(uniq); if(card != null) {   if(card.GetComponent<Card>().Index == index) { if(_lib_Player.SearchHand(uniq)) {
                  int manacount = Registry._cardinfo.GetCost(index);
                  if(_lib_Player.GetMana() >= manacount && _lib_Player.GetFieldCount() < 7){  able = true;}}}}}}
        
        TutorialStage.getInstance().CardViewOn(index, uniq, able);

	    // Viewing the targeted card advances the tutorial and lifts the restriction.
	    if(_view_card_index != 0)
	    {
	        TutorialStage.getInstance().NextTutorialStep();  _view_card_index = 0;
	    }
	}
	
	//카드 보기 끝
	public void CloseCardView() {
		// Closing the view resets the tap, release, attack, defense and drop input state, except
		// once the game has ended at TP_NONE.
		_cardview_Input = false; 
		InitTabView();
		if(GetPhase() != TURNPHASE.TP_NONE) {
			InitInputTab_Release();
			InitAttackInput();
			InitDefenseInput();
			InitDrop();
		}
	}

    /// <summary>
    /// A release started from the card view. The card is marked as clicked and sent straight to
    /// HandToField, which still applies the tutorial index check.
    /// </summary>
    public void ReleaseCardView(int index, int uniq)
    {
        _offer_hand_card = _lib_Player.GetCardObject(uniq).transform;
        _click_card = true;
        HandToField();
    }

    public void InitTabView()
	{
	  _begin_view_Pos = Vector3.zero;   _end_view_Pos   = Vector3.zero;
	  _view_card = null;
	}


    /// /보기 관련 튜토리얼 찾기

    public Vector3 GetReleaseCardFingerPos(int cardIndex)
    {
        // Finds the first of the player's cards with the given index and returns its finger
        // position, computed from the UI and main cameras. Vector3.zero means no such card, so
        // callers must treat zero as not found.
        foreach(KeyValuePair<int , GameObject> card in _lib_Player._card_lib)
        {
            Card card_s = card.Value.GetComponent<Card>();
            if (card_s.Index == cardIndex)
            {   
                return card_s.GetFingerPos(TutorialScene._ui_Camera  , TutorialScene._main_Camera);
            }
        }
        UnityEngine.MonoBehaviour.print("not");
        return Vector3.zero;
        
    }

    public void HightLightPlayerCard(int cardIndex)
    {
        // Highlights only the first matching card; later copies with the same index are left
        // alone.
        foreach (KeyValuePair<int, GameObject> card in _lib_Player._card_lib)
        {
            Card card_s = card.Value.GetComponent<Card>();
            if (card_s.Index == cardIndex)
            {
                card_s.HighLight();
                return;
            }
        }
        UnityEngine.MonoBehaviour.print("not");
    }

    public void HightLightOppCard(int cardIndex)
    {
        foreach (KeyValuePair<int, GameObject> card in _lib_Opp._card_lib)
        {
            Card card_s = card.Value.GetComponent<Card>();
            if (card_s.Index == cardIndex)
            {
                card_s.HighLight();
                return;
            }
        }
        UnityEngine.MonoBehaviour.print("not");
    }

    public Vector3 GetFieldDeActivePos(bool bArrow)
    {
        // Returns the pointer position for the first sleeping field card: an arrow point when
        // bArrow is true and a finger point otherwise. It returns Vector3.zero when no field card
        // sleeps.
        for(int i  = 0 ; i < _lib_Player.GetFieldCount() ; i++)
        {
            Card card = _lib_Player.GetCard(_lib_Player.GetFieldCard()[i]);

            if(card._sleep_CardObject.activeSelf == true)
            {
                return bArrow == true ? card.GetArrowPos(TutorialScene._ui_Camera , TutorialScene._main_Camera) : card.GetFingerPos(TutorialScene._ui_Camera , TutorialScene._main_Camera);
            }
        }

        return Vector3.zero;
    }

    public Vector3 GetFieldActivePos(bool bArrow)
    {
        // Same search, for the first awake field card.
        for (int i = 0; i < _lib_Player.GetFieldCount(); i++)
        {
            Card card = _lib_Player.GetCard(_lib_Player.GetFieldCard()[i]);

            if (card._sleep_CardObject.activeSelf == false)
            {
                return bArrow == true ? card.GetArrowPos(TutorialScene._ui_Camera, TutorialScene._main_Camera) : card.GetFingerPos(TutorialScene._ui_Camera, TutorialScene._main_Camera);
            }
        }

        return Vector3.zero;
    }
	
	///////////
	//버프, 디버프 카드 셋
	
	
	public void InitAbilityVar()
	{
	    // Called whenever a release finishes or a released card has no active skill, so each
	    // release starts with no ability pending.
	    _buff_Mode = false;     _buff_Select = false;    _buff_Player = false;    _buff_Opp = false;    _buff_After = false;
	    _cur_Ability_Index = 0;
	    _no_buff_target = false;
	}
	
	private bool _buff_Mode = false;										    //버프, 디버프 상향 하향 카드인지 아닌지.. 	
	private bool _buff_Select = false;										//선택이 필요한지?
	private bool _buff_Player = false;										//플레이어지? 상대지?
    private bool _buff_Opp = false;										            //플레이어지? 상대지?
	private bool _buff_After = false;										//다른 카드에 가하는 버프 후방지원이 완료됐는지?

	
	
	/// <summary>
	/// Ability row of the card being released. Every ChoicePlace method and ApplyAbility call reads
	/// this id.
	/// </summary>
	private int  _cur_Ability_Index = 0;
	/// <summary>
	/// Set when a manual target was required but the chosen side had no valid card. BuffDoIt_After
	/// then removes type 2 and type 3 cards instead of putting them to sleep.
	/// </summary>
	private bool _no_buff_target = false;
	
	/// <summary>
	/// Returns the attacker and defender libraries from the current offense; any offense other than
	/// OPPONENT counts as the player.
	/// </summary>
	private void SetCardLibraries(ref TutorialLib attacker_lib , ref TutorialLib defenser_lib)
    {
        if (GetOffense() == OFF_DEF.OPPONENT) { attacker_lib = _lib_Opp;    defenser_lib = _lib_Player; }
        else { attacker_lib = _lib_Player;    defenser_lib = _lib_Opp;   }

     }

    /// <summary>
    /// Run once after the single-card ApplyAbility finishes, then cleared, so each assignment fires
    /// once.
    /// </summary>
    public CallBackFun _ApplyAbilityCallBack = null; 

	
	
	/// <summary>
	/// Choice 0 means the player must pick a target. Values 1, 2 and 4 are dispatched by the auto
	/// paths to the random, all and avatar choosers.
	/// </summary>
	public bool ActiveAbility_Decision(int index) 
	{  bool ret = false;if(Registry._abilityinfo.GetAbilityData(index).choice == 0) {  ret = true;   }     else {   ret = false;	}    return ret;  }
	/// <summary>
	/// Thin readers of the ability table. place1 selects whose side is affected (0 the caster's, 1
	/// the other). place2 selects the zone, with 0 the avatar, 1 the field, 2 the grave and 3 the
	/// hand, as the ChoicePlace methods use them.
	/// </summary>
	public int  ActiveAbility_Target  (int index)
	{   int ret = 0;    ret = Registry._abilityinfo.GetAbilityData(index).target;          return ret;      }
	public int  ActiveAbility_Place   (int index)
	{   int ret = 0;    ret = Registry._abilityinfo.GetAbilityData(index).place1;          return ret;      }
    public int  ActiveAbility_Place2   (int index)
	{   int ret = 0;    ret = Registry._abilityinfo.GetAbilityData(index).place2;          return ret;      }
	public int ActiveAbility_TargetNum(int index){   int ret = 0;    ret = Registry._abilityinfo.GetAbilityData(index).targetnum;          return ret;      }

	
	//선택 자리

    public void ActiveSkill_SelectProcess()
	{
		// Runs once, when the released card finishes moving. Only a manual-target ability reaches
		// the body. It makes the candidates on the chosen side glow, marks the released card and
		// moves the selection UX onto it; InputRelease's buff branch then takes over.
		if(_buff_Mode){//if start
		if(_buff_Player || _buff_Opp) {
		if(_buff_Select == true)//skill select start
		{
		    if(_buff_Player == true)												//플레이어 버프
			{
			    // The player must pick a target only if the library reports a buffable field card.
			    // With none, the selection is dropped and _buff_After is set, and
			    // _no_buff_target marks that nothing was chosen. BuffDoIt_After then removes or
			    // sleeps the released card.
			    if(_lib_Player.BuffFieldCount(true)){
				_lib_Player.SelectBuffGlow(_offer_hand_card.GetComponent<Card>().Unique , true );

                _offer_hand_card.GetComponent<Card>().BuffGlow(true);

                TutorialScene._t_manager.ViewPlate(0);
                TutorialScene._t_manager.ViewUX(0);
                TutorialScene._t_manager.SetUXPos(_offer_hand_card.position);
			
				
			    }else { _buff_Mode = false;  _buff_Player = false;  _buff_Opp = false;   _buff_Select = false; _buff_After  = true;  _no_buff_target = true; }
			}//player buff end
			else if(_buff_Opp == true)											   //상대 디버프
			{
			    // The opponent branch mirrors the player branch, using the debuff glow and UX
			    // index 1.
			    if(_lib_Opp.BuffFieldCount(false)){
				_lib_Opp.SelectBuffGlow(_offer_hand_card.GetComponent<Card>().Unique ,false );

                _offer_hand_card.GetComponent<Card>().DeBuffGlow(true);
                
                TutorialScene._t_manager.ViewPlate(1);
                TutorialScene._t_manager.ViewUX(1);
                TutorialScene._t_manager.SetUXPos(_offer_hand_card.position);

			
			    }
			  
			else { _buff_Mode = false;  _buff_Player = false;  _buff_Opp = false;   _buff_Select = false; _buff_After  = true;  _no_buff_target = true; }
			}
			
		} //skill select end
		
		
		}
		} //if start
	}
	
	//즉시 지하..
	public void ActiveSkill_AutoProcess()
	{
	    // Player-side automatic abilities. Choice 0 is handled by ActiveSkill_SelectProcess, and
	    // any other value outside 1, 2 and 4 does nothing.
	    AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
	    int choice = abilitydata.choice;
	    
	    if(choice == 1) { ChoicePlaceRandom();   }
	    else if(choice == 2) { ChoicePlaceAll();   }
	    else if(choice == 4) { ChoicePlaceAvatar();   }
	}
	

	
	public void ChoicePlaceRandom() {

		AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);		
		int place1 		= abilitydata.place1;			int place2 		= abilitydata.place2;			int target 		= abilitydata.target;			int targetnum 	= abilitydata.targetnum;
		
		int maxcount = 0; //카드 갯수
		int selectcount = 0; //카드 블록 갯수
		int owner = 0;//대상 오너
	    
        
	    GameObject[] field_apply_cards = new GameObject[7];
        
	    // Each (place1, place2) pair picks the library and zone: (0,1) own field, (1,1) other
	    // field, (0,2) and (1,2) the graves, (0,3) and (1,3) the hands. The library fills maxcount
	    // and selectcount, and maxcount goes to ApplyAbility. Any other pair applies nothing but
	    // still runs the removal below.
	    if(place1 == 0 && place2 == 1)
	    {
	        // The own-field call passes the released card's unique id in the position where the
	        // opponent call passes 1.
	        field_apply_cards = _lib_Player.GetAbilityTarget_Random_Field(targetnum, ref maxcount, ref selectcount ,  _offer_hand_card.GetComponent<Card>().Unique, 1); owner = 0;
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index , _lib_Player , owner , place2 , maxcount);
	    }
	    else if(place1 == 1 && place2 == 1)
	    {
	        field_apply_cards = _lib_Opp.GetAbilityTarget_Random_Field(targetnum , ref maxcount , ref selectcount, 1, 1);     owner = 1;  
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index , _lib_Opp , owner , place2 , maxcount);
	    }
	    
	    else if(place1 == 0 && place2 == 2)
	    {
	        field_apply_cards = _lib_Player.GetAbilityTarget_Random_Grave(targetnum , ref maxcount , ref selectcount);    owner = 0;
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index , _lib_Player , owner , place2 , maxcount);
	    }
	    
	    else if(place1 == 1 && place2 == 2)
	    {
	         field_apply_cards = _lib_Opp.GetAbilityTarget_Random_Grave(targetnum, ref maxcount , ref selectcount) ; owner = 1;
	         ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index , _lib_Opp , owner , place2 , maxcount);
	    }
	    
	    else if(place1 == 0 && place2 == 3)
	    {
	        field_apply_cards = _lib_Player.GetAbilityTarget_Random_Hand(targetnum , ref maxcount , ref selectcount ); owner = 0;
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index , _lib_Player , owner , place2 , maxcount);
	    }
	    
	    else if(place1 == 1 && place2 == 3)
	    {
	        field_apply_cards = _lib_Opp.GetAbilityTarget_Random_Hand(targetnum , ref maxcount , ref selectcount); owner = 1;
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index , _lib_Opp , owner , place2 , maxcount);
	    }
	    

		// After the ability is applied, a type 2 card is always removed. A type 3 card is removed
		// only when selectcount came back 0.
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)	{	_lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)   { if(selectcount == 0) _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);}

        
		// Tells BuffDoIt_After, which ReleaseAfter_Check calls right after this, to finish the
		// release.
		_buff_After = true;
	}

	public void ChoicePlaceAll()	{
	    AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);		
	    int place1 		= abilitydata.place1;			int place2 		= abilitydata.place2;			int target 		= abilitydata.target;			int targetnum 	= abilitydata.targetnum;
	    
	    int maxcount = 0; //카드 갯수
	    int selectcount = 0; //카드 블록 갯수
	    int owner = 0;//대상 오너
	    
        GameObject[] field_apply_cards = new GameObject[7];
	    
	    //field my
	    if(place1 == 0 && place2 == 1) //내어비리뷰 -> 내 필드
	    {
	        // Same as ChoicePlaceRandom, but every card in the zone is targeted and only the field
	        // and hand are covered; a grave pair applies nothing.
	        field_apply_cards = _lib_Player.GetAbilityTarget_All_Field(ref maxcount , ref selectcount);    owner = 0;
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index, _lib_Player , owner , place2 , maxcount);
	    }
	    //field other
	    else if(place1 == 1 && place2 == 1)
 	    {
	        field_apply_cards = _lib_Opp.GetAbilityTarget_All_Field(ref maxcount, ref selectcount);    owner = 1;
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index ,_lib_Opp , owner , place2 , maxcount);
	    }
 	    
	    //hand my
	    else if(place1 == 0 && place2 == 3) 
	    {
	        field_apply_cards = _lib_Player.GetAbilityTarget_All_Hand(ref maxcount,ref selectcount);    owner = 0;
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index , _lib_Player , owner , place2 , maxcount);
	    }
	    // hand other
	    else if(place1 == 1 && place2 == 3)
	    {
	        field_apply_cards = _lib_Opp.GetAbilityTarget_All_Hand(ref maxcount , ref selectcount);    owner = 1;
	        ApplyAbility(_offer_hand_card.gameObject , field_apply_cards , _cur_Ability_Index , _lib_Opp , owner , place2 , maxcount);
	    }
	    //grave 가능 x
	    
		if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2)	{	_lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);}
		else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)   { if(selectcount == 0) _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);}

		_buff_After = true;
	}

    public void ChoicePlaceAvatar()
    {
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
        int place1 = abilitydata.place1; int place2 = abilitydata.place2; int target = abilitydata.target; int targetnum = abilitydata.targetnum;

        int maxcount = 0; int blockcount = 0; int owner = 0; //카드 갯수   //카드 블록 갯수  //대상 오너
        GameObject[] field_apply_cards = new GameObject[7];


       //field my
        if (place1 == 0 && place2 == 0) //내어비리뷰 -> 딱 나
        {
            
            owner = 0;
            // Avatar abilities act on a whole library: place1 0 is the player's and 1 the
            // opponent's.
            ApplyAbility(_offer_hand_card.gameObject, _lib_Player, _cur_Ability_Index);
        }
        //field other
        else if (place1 == 1  && place2 == 0)
        {
            
            owner = 1;
            ApplyAbility(_offer_hand_card.gameObject, _lib_Opp, _cur_Ability_Index);
        }

        // maxcount stays 0 in this method, so a type 3 card is removed here as well as a type 2.
        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2) { _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)
        {   if (maxcount == 0) _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }


        _buff_After = true;
    }

    
    /// <summary>
    /// Replays an ability released on the opponent's side, from ids. selectLibtype 0 targets the
    /// opponent's own library (libType 1), and 1 targets the player's (libType 0). selectUniq must
    /// hold at least 7 entries, with zero meaning an empty slot, and selectLibtype must be 0 or 1
    /// for any nonzero slot to be resolved.
    /// </summary>
    public void ActiveSkill_Pvp(int abilityindex , int releaseuniq , int selectLibtype , int selectCountmax , int[] selectUniq)
    {
        _cur_Ability_Index = abilityindex;
        

        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
        int choice = abilitydata.choice;

        TutorialLib doLib = null;
        // The released card is looked up in the opponent library.
        GameObject releaseCard = _lib_Opp.GetCardObject(releaseuniq);


        GameObject[] selectCards = new GameObject[7];
        int libType = 0;

        if(selectLibtype == 0){ doLib = _lib_Opp;   libType = 1; }
        else if(selectLibtype == 1) { doLib = _lib_Player; libType = 0; }

        for (int i = 0; i < 7; i++)
        {
            selectCards[i] = null;
            
            UnityEngine.MonoBehaviour.print(" pvp ability select card uniq : " + selectUniq[i]);

            if (selectUniq[i] != 0)
            {
                selectCards[i] = doLib.GetCardObject(selectUniq[i]);
            }

        }
        
        // Choice 0, 1 and 2 all go through the list path, and 4 acts on a library; other values
        // apply nothing.
        if(choice == 1 || choice == 0 || choice == 2)
        {   ChoicePlace_PVP(releaseCard , selectCards , doLib , libType , selectCountmax , _cur_Ability_Index);   }
        else if(choice == 4)
        {  ChoicePlaceAvatar_PVP(releaseCard , doLib , _cur_Ability_Index);  }
        


    }

    public void ChoicePlace_PVP(GameObject releaseCard , GameObject[] selectCards , TutorialLib doLib , int libType , int count , int abilityIndex)
    {
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(abilityIndex);
        int place1 = abilitydata.place1; int place2 = abilitydata.place2; int target = abilitydata.target; int targetnum = abilitydata.targetnum;
         
        ApplyAbility(releaseCard , selectCards , abilityIndex , doLib , libType , place2 , count);

        // As on the player paths, a type 2 card is always removed and a type 3 card only when
        // count is 0.
        if (Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == 2) { _lib_Opp.SetCardDie(releaseCard.GetComponent<Card>().Unique); }
        else if (Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == 3)
        { if (count == 0) _lib_Opp.SetCardDie(releaseCard.GetComponent<Card>().Unique); }

    }

    public void ChoicePlaceAvatar_PVP(GameObject releaseCard , TutorialLib doLib , int abilityIndex)
    {
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(abilityIndex);


        ApplyAbility(releaseCard , doLib , abilityIndex);

        // The avatar path removes type 3 cards unconditionally.
        if (Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == 2) { _lib_Opp.SetCardDie(releaseCard.GetComponent<Card>().Unique); }
        else if (Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == 3) { _lib_Opp.SetCardDie(releaseCard.GetComponent<Card>().Unique); }
    }



    /// <summary>
    /// Opponent automatic abilities. The AI has no manual selection, so choice 0 takes the random
    /// path together with choice 1.
    /// </summary>
    public void ActiveSkill_AutoProcess_ByAI()
    {
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
	    int choice = abilitydata.choice;
	    
        if(choice == 1 || choice == 0) { ChoicePlaceRandom_AI();   }
	    else if(choice == 2) { ChoicePlaceAll_AI();   }

        else if (choice == 4) { ChoicePlaceAvatar_AI(); }
        

    }


    public void ChoicePlaceRandom_AI()
    {
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
        int place1 = abilitydata.place1; int place2 = abilitydata.place2; int target = abilitydata.target; int targetnum = abilitydata.targetnum;

        int maxcount = 0; //카드 갯수
        int selectcount = 0; //카드 블록 갯수
        int owner = 0;//대상 오너

        

        // Mirror of ChoicePlaceRandom: place1 0 now means the opponent's own library, and owner is
        // 1 for it.
        if (place1 == 0 && place2 == 1)
        {
            int releaseUniq = _offer_hand_card.GetComponent<Card>().Unique;
            GameObject[] doGameObjs = _lib_Opp.GetAbilityTarget_Random_Field(targetnum, ref maxcount, ref selectcount, releaseUniq, 1);  owner = 1;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Opp , owner , place2 , maxcount);
        }
        else if (place1 == 1 && place2 == 1)
        {
            GameObject[] doGameObjs = _lib_Player.GetAbilityTarget_Random_Field(targetnum, ref maxcount, ref selectcount, 1, 1); owner = 0;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Player, owner, place2 , maxcount);
        }

        else if (place1 == 0 && place2 == 2)
        {
            GameObject[] doGameObjs = _lib_Opp.GetAbilityTarget_Random_Grave(targetnum, ref maxcount, ref selectcount); owner = 1;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Opp, owner, place2 , maxcount);
        }

        else if (place1 == 1 && place2 == 2)
        {
            GameObject[] doGameObjs = _lib_Player.GetAbilityTarget_Random_Grave(targetnum, ref maxcount, ref selectcount); owner = 0;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Player, owner, place2 , maxcount);
        }

        else if (place1 == 0 && place2 == 3)
        {
            GameObject[] doGameObjs = _lib_Opp.GetAbilityTarget_Random_Hand(targetnum, ref maxcount, ref selectcount); owner = 1;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Opp, owner, place2 , maxcount);
        }

        else if (place1 == 1 && place2 == 3)
        {
            GameObject[] doGameObjs = _lib_Player.GetAbilityTarget_Random_Hand(targetnum, ref maxcount, ref selectcount); owner = 0;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Player, owner, place2 , maxcount);
        }


        // Removal happens on the opponent library.
        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2) { _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3) { if (selectcount == 0) _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }

        _buff_After = true;

        
    }

    public void ChoicePlaceAll_AI()
    {
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
        int place1 = abilitydata.place1; int place2 = abilitydata.place2; int target = abilitydata.target; int targetnum = abilitydata.targetnum;

        int maxcount = 0; //카드 갯수
        int selectcount = 0; //카드 블록 갯수
        int owner = 0;//대상 오너

        //field my
        if (place1 == 0 && place2 == 1)
        {
            GameObject[] doGameObjs = _lib_Opp.GetAbilityTarget_All_Field(ref maxcount, ref selectcount);      owner = 1;//내어비리뷰 -> 내 필드
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Opp, owner, place2, maxcount);
        }
        //field other
        else if (place1 == 1 && place2 == 1)
        {
            GameObject[] doGameObjs = _lib_Player.GetAbilityTarget_All_Field(ref maxcount, ref selectcount);     owner = 0;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Player, owner, place2, maxcount);
        }

        //hand my
        else if (place1 == 0 && place2 == 3)
        {
            GameObject[] doGameObjs = _lib_Opp.GetAbilityTarget_All_Hand(ref maxcount, ref selectcount);     owner = 1;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Opp, owner, place2, maxcount);
        }
        // hand other
        else if (place1 == 1 && place2 == 3)
        {
            GameObject[] doGameObjs = _lib_Player.GetAbilityTarget_All_Hand(ref maxcount, ref selectcount);     owner = 0;
            ApplyAbility(_offer_hand_card.gameObject, doGameObjs, _cur_Ability_Index, _lib_Player, owner, place2, maxcount);
        }
        //grave 가능 x

        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2) { _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)
        { if (selectcount == 0) _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }

        _buff_After = true;
    }


    public void ChoicePlaceAvatar_AI()
    {
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
        int place1 = abilitydata.place1; int place2 = abilitydata.place2; int target = abilitydata.target; int targetnum = abilitydata.targetnum;


        //field my
        if (place1 == 0 && place2 == 0) //내어비리뷰 -> 딱 나
        {
            ApplyAbility(_offer_hand_card.gameObject, _lib_Opp, _cur_Ability_Index);
        }
        //field other
        else if (place1 == 1 && place2 == 0)
        {
            ApplyAbility(_offer_hand_card.gameObject, _lib_Player, _cur_Ability_Index);
        }

        // Unlike the player's avatar path, only type 2 cards are removed here.
        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2) { _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }

        _buff_After = true;
    }
	
	/// <summary>
	/// On turns 0 and 1 abilities do not fire. ReleaseAfter_Check calls this instead, removing type
	/// 2 and type 3 cards outright.
	/// </summary>
	public void TryFirstTurnAbilityOut() {	
	   if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2) { _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }
	   else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)   { _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);  }
	}
	
	public void TryFirstTurnAbilityOut_AI() {
        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2) { _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3) { _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique); }
    }

    public void CheckActiveAbility_ByAI()
    {
        // An AI release with an active skill always takes the automatic path: buff mode is on,
        // with no side and no manual selection.
        if (_offer_hand_card.GetComponent<ActiveSkill>().IsActiveSkill())
        {
            _buff_Mode      = true;
            _buff_Player    = false;
            _buff_Opp       = false;
            _buff_Select    = false;

            _cur_Ability_Index = _offer_hand_card.GetComponent<ActiveSkill>().AbilityIndex;

        }
        else
        {
            InitAbilityVar();
        }
    }
    
    public void CheckActiveAbility()
    {
        // A player release with an active skill enters buff mode. A choice-0 ability needs a
        // target on the side given by place1 (0 own, 1 other) and shows the effect warning. Other
        // abilities resolve automatically in ReleaseAfter_Check.
        if (_offer_hand_card.GetComponent<ActiveSkill>().IsActiveSkill())
        {
            _buff_Mode = true;
            _cur_Ability_Index = _offer_hand_card.GetComponent<ActiveSkill>().AbilityIndex;

            if (ActiveAbility_Decision(_cur_Ability_Index))
            {
                if (ActiveAbility_Place(_cur_Ability_Index) == 0)
                {
                    _buff_Player = true; _buff_Opp = false;
                }
                else if (ActiveAbility_Place(_cur_Ability_Index) == 1)
                {
                    _buff_Player = false; _buff_Opp = true;
                }
                _buff_Select = true;

                TutorialStage.getInstance().WarnningText(UITextIndex.GIVE_EFFECT , false);
            }
            else
            {
                _buff_Player = false;
                _buff_Opp = false;
                _buff_Select = false;
            }
        }
        else
        {
            InitAbilityVar();
        }

    }

    public void ApplyAbility(GameObject releasecard, TutorialLib doLib, int abilityIndex)
	{
        
	    // Library-level effects. Effect 11 gives target 0 and effect 12 gives target 1; any other
	    // effect leaves 0. The component is chosen by the skill's active name, and an unlisted
	    // name applies nothing, though the effect is still logged.
	    AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(abilityIndex);
	    int target = 0;
	    if (abilitydata.effect == 11)	target = 0;
	    else if (abilitydata.effect == 12)	target = 1;

        
                if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ManaPlus") {
                    releasecard.GetComponent<ActiveSkill>()._comp_ManaPlus.ExecuteAbility(doLib, abilitydata.value1, target);
                }
                else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ManaMinus") {
                    releasecard.GetComponent<ActiveSkill>()._comp_ManaMinus.ExecuteAbility(doLib, abilitydata.value1, target);
                }

                else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPPlus") {
                    releasecard.GetComponent<ActiveSkill>()._comp_HPPlus.ExecuteAbility(doLib, abilitydata.value1, target);

                }
                else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPMinus") {
                    releasecard.GetComponent<ActiveSkill>()._comp_HPMinus.ExecuteAbility(doLib, abilitydata.value1, target);

                }
                else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ShieldPlus")
                {
                    releasecard.GetComponent<ActiveSkill>()._comp_ShieldPlus.ExecuteAbility(doLib, abilitydata.value1, target);

                }
                else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ShieldMinus")
                {
                    releasecard.GetComponent<ActiveSkill>()._comp_ShieldMinus.ExecuteAbility(doLib, abilitydata.value1, target);

                }
                else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPPlus_ShieldPlus")
                {
                    releasecard.GetComponent<ActiveSkill>()._comp_HPPlus_ShieldPlus.ExecuteAbility(doLib, abilitydata.value1, abilitydata.value2, target);

                }
                else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPMinus_ShieldMinus")
                {
                    releasecard.GetComponent<ActiveSkill>()._comp_HPMinus_ShieldMinus.ExecuteAbility(doLib, abilitydata.value1, abilitydata.value2, target);

                }

        string cardname = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
        BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY , string.Empty , cardname);

	}
    public void ApplyAbility(GameObject releasecard, GameObject selectcard, int abilityIndex , int libType)
    {
        // Applies an ability to a single chosen card, from the buff drag. libType 0 means the
        // player's library and 1 the opponent's; other values pass a null library to the
        // component.
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(abilityIndex);
        int effect = abilitydata.effect;

        int target = 0;
        if (effect == 11) target = 0;
        else if (effect == 12) target = 1;



        TutorialLib libmanager = null;
        if(libType == 0)
        {
            libmanager = _lib_Player;
        }
        else if(libType == 1)
        {
            libmanager = _lib_Opp;
        }
        


        // Logged before the effect, whereas the library overload logs after it.
        string cardname = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
        BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY , string.Empty  , cardname);


        if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Doppelganger") {
            releasecard.GetComponent<ActiveSkill>()._comp_Doppelganger.ExecuteAbility(selectcard, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Supply") {
            releasecard.GetComponent<ActiveSkill>()._comp_Supply.ExecuteAbility(libmanager, abilitydata.targetnum, target);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Drop") {
            releasecard.GetComponent<ActiveSkill>()._comp_Drop.ExecuteAbility(selectcard, libmanager, abilitydata.place2);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AllMagicDispel")  {
            releasecard.GetComponent<ActiveSkill>()._comp_AllMagicDispel.ExcuteAbility(selectcard, libmanager, effect);
        }

        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage") {
            releasecard.GetComponent<ActiveSkill>()._comp_Damage.ExecuteAbility(selectcard, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal") {
            releasecard.GetComponent<ActiveSkill>()._comp_Heal.ExecuteAbility(selectcard, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUp") {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkUp.ExecuteAbility(selectcard, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDown") {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkDown.ExecuteAbility(selectcard, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage_AtkDown") {
            releasecard.GetComponent<ActiveSkill>()._comp_Damage_AtkDown.ExecuteAbility(selectcard, libmanager, abilitydata.value1, abilitydata.value2, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal_AtkUp") {
            releasecard.GetComponent<ActiveSkill>()._comp_Heal_AtkUp.ExecuteAbility(selectcard, libmanager, abilitydata.value1, abilitydata.value2, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Summon") {
            releasecard.GetComponent<ActiveSkill>()._comp_Summon.ExecuteAbility(selectcard, libmanager);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkUp") {
            releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkUp.ExecuteAbility(selectcard, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkDown") {
            releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkDown.ExecuteAbility(selectcard, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Damage") {
            releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Damage.ExecuteAbility(selectcard, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Heal") {
            releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Heal.ExecuteAbility(selectcard, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Jail") {
            releasecard.GetComponent<ActiveSkill>()._comp_Jail.ExecuteAbility(selectcard, libType, libmanager, effect);

        }
        
        //--------------------- EX 추가 시점

        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPassive")
        {

            int releaseUniq = releasecard.GetComponent<Card>().Unique;
            releasecard.GetComponent<ActiveSkill>()._comp_AddPassive.ExecuteAbility(selectcard, releaseUniq, libType, libmanager, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkUpEquip.ExecuteAbility(selectcard, libType, libmanager, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDownEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkDownEquip.ExecuteAbility(selectcard, libType, libmanager, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "DotHeal")
        {
            
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "DotDamage")
        {
            
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "PoisonJail")
        {
            
        }
        //--------------------- EX2 추가 시점
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddFlying_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddFlying_AtkUpEquip.ExecuteAbility(selectcard, libType, libmanager, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPenetration_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddPenetration_AtkUpEquip.ExecuteAbility(selectcard, libType, libmanager, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddMagicImmune_DotHeal")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddMagicImmune_DotHeal.ExecuteAbility(selectcard, libType, libmanager, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddImmortal_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddImmortal_AtkUpEquip.ExecuteAbility(selectcard, libType, libmanager, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddRuin_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddRuin_AtkUpEquip.ExecuteAbility(selectcard, libType, libmanager, abilitydata.value1 , effect);

        }


        // A type 2 card is removed from the player library right after its effect. This overload
        // is reached from UpBuffPostion, a player-side path.
        if (Registry._cardinfo.GetType(releasecard.GetComponent<Card>().Index) == 2) { _lib_Player.SetCardDie(releasecard.GetComponent<Card>().Unique); }

        if(_ApplyAbilityCallBack != null)
        {
            _ApplyAbilityCallBack();
            _ApplyAbilityCallBack = null;
        }

    }
    
    /// <summary>
    /// List version used by the ChoicePlace methods. place is place2, and max is the count reported
    /// by the library. Jail, AddPassive and the equip effects use only the first entry. Unlike the
    /// single-card overload, it neither removes the released card nor runs _ApplyAbilityCallBack;
    /// callers do the removal.
    /// </summary>
    public void ApplyAbility(GameObject releasecard, GameObject[] selectcard, int abilityIndex, TutorialLib doLib, int libType, int place, int max) {
        AbilityData abilitydata = Registry._abilityinfo.GetAbilityData(abilityIndex);

       
        int selectlibtype = 0; selectlibtype = libType;
        int effect = abilitydata.effect; int target = 0;
        if (effect == 11) 	    target = 0;
        else if (effect == 12)  target = 1;

        string cardname = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
        BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY , string.Empty , cardname);

        if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Doppelganger")  {//후방지원
            releasecard.GetComponent<ActiveSkill>()._comp_Doppelganger.ExecuteAbility(selectcard, effect);

        }																		//계략, 지하, 소생
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Supply") {
            releasecard.GetComponent<ActiveSkill>()._comp_Supply.ExecuteAbility(doLib, abilitydata.targetnum, target);

        }																			//계략 , 버림
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Drop") {//locate what 0 == hand, 1 == deck, 2 == grave
            releasecard.GetComponent<ActiveSkill>()._comp_Drop.ExecuteAbility(selectcard, doLib, place, max);

        }//계략, 주문개방
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AllMagicDispel") {
            releasecard.GetComponent<ActiveSkill>()._comp_AllMagicDispel.ExcuteAbility(selectcard, doLib, max, effect);
        }

        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage") {
            releasecard.GetComponent<ActiveSkill>()._comp_Damage.ExecuteAbility(selectcard, doLib, place, max, abilitydata.value1, effect);

        }//버프디버프
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal") {
            releasecard.GetComponent<ActiveSkill>()._comp_Heal.ExecuteAbility(selectcard, doLib, place, max, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUp") {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkUp.ExecuteAbility(selectcard, doLib, place, max, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDown") {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkDown.ExecuteAbility(selectcard, doLib, place, max, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage_AtkDown") {
            releasecard.GetComponent<ActiveSkill>()._comp_Damage_AtkDown.ExecuteAbility(selectcard, doLib, place, max, abilitydata.value1, abilitydata.value2, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal_AtkUp") {
            releasecard.GetComponent<ActiveSkill>()._comp_Heal_AtkUp.ExecuteAbility(selectcard, doLib, place, max, abilitydata.value1, abilitydata.value2, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Summon")  {
            releasecard.GetComponent<ActiveSkill>()._comp_Summon.ExecuteAbility(selectcard, doLib, max);

        }//턴 버프
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkUp") {
            releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkUp.ExecuteAbility(selectcard, doLib, max, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkDown") {
            releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkDown.ExecuteAbility(selectcard, doLib, max, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Damage")  {
            releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Damage.ExecuteAbility(selectcard, doLib, max, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Heal") {
            releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Heal.ExecuteAbility(selectcard, doLib, max, abilitydata.value1, effect);

        }

        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Jail") {
            releasecard.GetComponent<ActiveSkill>()._comp_Jail.ExecuteAbility(selectcard[0], selectlibtype, doLib, effect);

        }


        //--------------------- EX 추가 시점

        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPassive")
        {

            int releaseUniq = releasecard.GetComponent<Card>().Unique;
            releasecard.GetComponent<ActiveSkill>()._comp_AddPassive.ExecuteAbility(selectcard[0], releaseUniq, selectlibtype, doLib, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkUpEquip.ExecuteAbility(selectcard[0], selectlibtype , doLib, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDownEquip")
        {
            
            releasecard.GetComponent<ActiveSkill>()._comp_AtkDownEquip.ExecuteAbility(selectcard[0], selectlibtype , doLib, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "DotHeal")
        {
            
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "DotDamage")
        {
            
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "PoisonJail")
        {
            
        }
        //--------------------- EX2 추가 시점
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddFlying_AtkUpEquip")
        {
            
            releasecard.GetComponent<ActiveSkill>()._comp_AddFlying_AtkUpEquip.ExecuteAbility(selectcard[0], selectlibtype, doLib, abilitydata.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPenetration_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddPenetration_AtkUpEquip.ExecuteAbility(selectcard[0], selectlibtype, doLib, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddMagicImmune_DotHeal")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddMagicImmune_DotHeal.ExecuteAbility(selectcard[0], selectlibtype, doLib, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddImmortal_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddImmortal_AtkUpEquip.ExecuteAbility(selectcard[0], selectlibtype, doLib, abilitydata.value1 , effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddRuin_AtkUpEquip")
        {
            
            releasecard.GetComponent<ActiveSkill>()._comp_AddRuin_AtkUpEquip.ExecuteAbility(selectcard[0], selectlibtype, doLib, abilitydata.value1 , effect);
        }

    }
    
	
	
	
////////////////////////공격관련
	public void Process_Attack()
	{
	    // The player declares attackers through input, so nothing runs per frame for that side.
	    // The opponent uses the AI handshake and goes to defense when the AI reports TurnOver.
	    if(GetOffense() == (int)OFF_DEF.PLAYER)
	    {
	    }
	    
	    else if(GetOffense() == OFF_DEF.OPPONENT)
	    {
	        
	        
	        if(TutorialScene._t_manager._ai.IsThinking == false)
            {  
                
                TutorialScene._t_manager._ai.AIThink("Attack");
            }
            else if (TutorialScene._t_manager._ai.TurnOver == true)
            {
                TutorialScene._t_manager._ai.IsThinking = false;
                
                SetPhase(TURNPHASE.TP_DEFENSE); 
            }
        
	    }
	}
	
	//자신필드 카드 클릭시 (반드시 선 호출)	
	public void FieldToAttack() {
	    // While attackAble is false, the press is discarded.
	    if(!attackAble)
		{
		    InitAttackInput(); return;
		}
		
		bool exist = false;
		// A card is added once; repeated drags on the same card leave the list unchanged.
		foreach(int listed_uniq in _attack_list) {
		    if(listed_uniq == _attack_Field_Card.GetComponent<Card>().Unique) {exist = true; break; }    }
		    
		    if(exist == false) { _attack_list.Add(_attack_Field_Card.GetComponent<Card>().Unique);}
		
		if(GetOffense() == (int)OFF_DEF.PLAYER)  {
		    _lib_Player.Attack_Select_Glow_Off(_attack_Field_Card.GetComponent<Card>().Unique);
		    _lib_Player.AttackLineView(_attack_Field_Card.GetComponent<Card>().Unique);
		}

        InitAttackInput();

        // Tutorial wait: the callback fires when the list reaches exactly _attackCount entries,
        // then both are reset. Example: with _attackCount 2, it fires on the second distinct
        // attacker.
        if (_attackCallBackFun != null && _attack_list.Count == _attackCount)
        {
            _attackCallBackFun();
            _attackCallBackFun = null;
            _attackCount = 0;
        }
	}
	
	public void AttackListClear()
	{        _attack_list.Clear();	}
	
	public void FieldToAttack_Opp(int uniq) {
        // Added without a duplicate check.
        _attack_list.Add(uniq);

        
        
        if(GetOffense() == OFF_DEF.OPPONENT) {
            _lib_Opp.AttackLineView(uniq); 
        }
	}
	
	
	/// <summary>
	/// Run once after a successful withdrawal, then cleared.
	/// </summary>
	public CallBackFun _fieldAttackCancelCallBack =null;

    public int _attackCancelCardIndex = 0;
    public void FieldAttack_Cancel() {

        // Withdrawal is allowed only when the stage permits it; otherwise the press is dropped
        // without clearing the attack input.
        if (!TutorialStage.getInstance().GetAttackCancel())  return;

		if(GetOffense() == (int)OFF_DEF.PLAYER){
            int uniq =  _attack_Field_Card.GetComponent<Card>().Unique;
            int index =  _attack_Field_Card.GetComponent<Card>().Index;

            // Only a card whose index is 0 or equals _attackCancelCardIndex can be withdrawn. With
            // _attackCancelCardIndex 0, any nonzero index is refused.
            if (index != 0 && _attackCancelCardIndex != index)
            {
                return;
            }       

            bool exist = false;
			foreach(int listed_uniq in _attack_list) { 
			    if(uniq == listed_uniq) { exist = true; } } 		
            if(exist) {
			      // The card glows again so that it can be declared once more.
			      _attack_list.Remove(uniq);    _lib_Player.ClearAttackLine(uniq);  _attack_Field_Card.GetComponent<Card>().CardGlow(true) ;

                  if(_fieldAttackCancelCallBack != null)
                  {
                      _fieldAttackCancelCallBack();
                      _fieldAttackCancelCallBack = null;
                  }
			}  
		}
		 
	InitAttackInput();}
	
	public void FieldAttack_Cancel_Opp(int uniq) {
		if(GetOffense() == OFF_DEF.OPPONENT) {
		bool exist = false;
		foreach(int listed_uniq in _attack_list) { 
		      if(listed_uniq == uniq) {  exist = true; } }
		if(exist) {  _lib_Opp.ClearAttackLine(uniq); _attack_list.Remove(uniq); }		}
	}
	
	
	public CallBackFun _attackCallBackFun = null;
	public int _attackCount = 0;                  //이 숫자만큼 어택리스트에 들어가면 콜백을 부른다...
	
	
	/// <summary>
	/// Declares every eligible attacker at once. After 0.3 s the list is rebuilt from each awake
	/// field card that is not defence-only and has card type 1, and attack lines are drawn for the
	/// player. After a further 0.6 s the phase ends through DoNextAttack.
	/// </summary>
	public IEnumerator AttackAll()	{
        TutorialStage stg = TutorialStage.getInstance();
	    stg.NextButtonView(false);
		stg.SetPossibleAttack(false);
		
		InitTabView();
		
        yield return new WaitForSeconds(0.3f);

        
		// Earlier manual declarations are discarded first.
		_attack_list.Clear();

        int[] send_attack_uniq = new int[7];
        int count = 0;
        {
            for (int i = 0; i < 7; i++) { send_attack_uniq[i] = 0; }
            for (int i = 0; i < _lib_Player.GetFieldCount(); i++) {
                GameObject cardobj = _lib_Player.GetCardObject(_lib_Player.GetFieldCard()[i]);
                int cardindex = cardobj.GetComponent<Card>().Index;
                if (cardobj.GetComponent<Card>().IsSleep == false && cardobj.GetComponent<Passive>().IsOnlyDefence() == false && Registry._cardinfo.GetType(cardindex) == 1) {
                    _attack_list.Add(cardobj.GetComponent<Card>().Unique);
                    send_attack_uniq[count] = cardobj.GetComponent<Card>().Unique;  count++;

                    if (GetOffense() == (int)OFF_DEF.PLAYER) {
                        _lib_Player.Attack_Select_Glow_Off(cardobj.GetComponent<Card>().Unique);
                        _lib_Player.AttackLineView(cardobj.GetComponent<Card>().Unique);
                    }
                }
            }
        }
        
        
		
		yield return new WaitForSeconds(0.6f);
		
		InitAttackInput();
		
		yield return null;

		 DoNextAttack();
		
	}
    
    /// <summary>
    /// Used when no card can attack: ends the phase after 1 s and shows a warning.
    /// </summary>
    public void AutoNextAttackPhase()
    {
		Invoke("DoNextAttack" , 1.0f);
        TutorialStage stg = TutorialStage.getInstance();
        stg.WarnningText(UITextIndex.CANNOT_ATTACK , false);
    }

	
	IEnumerator DelayNextAttack() {     yield return new WaitForSeconds(0.5f);    DoNextAttack();	}
	
	

	
	
//드래그
	public void InputAttack() {	if(GetOffense() == (int)OFF_DEF.PLAYER) { if(Input.GetMouseButtonDown(0) && _cardview_Input == false) {  BeginInputAttack();	}
	                                                                else if(Input.GetMouseButtonUp(0) && _cardview_Input == false) {  EndInputAttack();		}    }									     }
	
	private bool _attack_click = false;
	
	public void BeginInputAttack(){	
	    _begin_Att_Pos = Vector3.zero;
	    if(Input.touchCount == 0) { _begin_Att_Pos = Input.mousePosition; }
	    else { _begin_Att_Pos = Input.GetTouch(0).position; }
	    
	    AttackSelectCard();
	}
	//view check
    public void EndInputAttack() {   _end_Att_Pos = Vector3.zero;
                                     if(Input.touchCount == 0) { _end_Att_Pos = Input.mousePosition; }
	                                 else { _end_Att_Pos = Input.GetTouch(0).position; }
	    
	                                        // Drag classification needs at least 100 pixels and a
	                                        // mostly vertical move. dis_y is the press height
	                                        // minus the release height, so a downward drag is
	                                        // positive: above 105 it withdraws the attacker, below
	                                        // 105 it declares one. Example: a press at (500, 200)
	                                        // and release at (510, 350) span about 150 pixels with
	                                        // dis_y -150, so FieldToAttack runs. A press at (500,
	                                        // 400) and release at (500, 280) give dis_y 120, so
	                                        // FieldAttack_Cancel runs.
	                                        float distance = Vector3.Distance(_begin_Att_Pos  , _end_Att_Pos);
	                                        float dis_x = _begin_Att_Pos.x   - _end_Att_Pos.x;
	                                        float dis_y = _begin_Att_Pos.y   - _end_Att_Pos.y;
	    
	
	                                        if(_attack_click == true) {
		                                        if(distance >= 100) { if(Mathf.Abs(dis_x) < Mathf.Abs(dis_y))		{	if(dis_y > 105) { FieldAttack_Cancel();	}
		                                                                                                          else if(dis_y < 105) { FieldToAttack();	}	 }  } } }

	public void AttackSelectCard()	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(_begin_Att_Pos);
		
		if(Physics.Raycast(ray , out hit , Mathf.Infinity , card_layer_mask_) == true)	{  if(_lib_Player.SearchField(hit.transform.GetComponent<Card>().Unique) == true) {
		        
				// A glowing card can be declared and an attacking card withdrawn; other field
				// cards are ignored.
				if(hit.transform.GetComponent<Card>().IsGlow == true || hit.transform.GetComponent<Card>().IsAttack == true){ _attack_click = true;  _attack_Field_Card = hit.transform; }
		    }
		}
	}
	
	private Transform   _attack_Field_Card;
	
	
	
	private Vector3     _begin_Att_Pos     = Vector3.zero;
	private Vector3     _end_Att_Pos       = Vector3.zero;
	
	
	
	public void InitPhase_Attack_First()
	{
	    _lib_Player.OffGlow();
	    
	    TutorialStage stg = TutorialStage.getInstance();
	    
	    BattleLog(BATTLELOG.BATTLELOG_ATTACKSTART, string.Empty);

        // FieldAttack_Possible_GlowOn lights the possible attackers and reports whether any exist;
        // with none, the phase moves on by itself.
        if (GetOffense() == (int)OFF_DEF.PLAYER)
        {
            
            _lib_Player.OffGlow();   
            _lib_Player.OffAllGlow();
            _lib_Player.HandAllGlowOff();

            bool check = _lib_Player.FieldAttack_Possible_GlowOn();

            if (check == false)
            {
                AutoNextAttackPhase();
            }
            else
            {
                stg.NextButtonView(true);
                stg.SetPossibleAttack(true);
                stg.WarnningText(UITextIndex.ATTACK , false);
            }
            
        }
        else if(GetOffense() == OFF_DEF.OPPONENT)
        {
            stg.NextButtonView(false);
        }
	    
	
	}
	
	public void InitAttackInput()
	{
	    _attack_click = false; _attack_Field_Card = null;
	    _begin_Att_Pos = Vector3.zero;   _end_Att_Pos = Vector3.zero;
	}







	//기존 배틀과 완전히 다른 방식
	private bool battle_processing_ = false;
	/// <summary>
	/// FieldToAttack refuses every declaration while attackAble is false.
	/// </summary>
	public bool attackAble = true;
	/// <summary>
	/// _battle_process gates each battle step. A step that starts an animation clears it, and
	/// DamageEndNext, DieEffectEnd or AvatarAttackEndNext set it again to resume.
	/// </summary>
	private bool _battle_process = true;
    public void Process_Battle()
    {

	    
        TutorialLib attack_manager = null;
        TutorialLib defense_manager = null;



        // The libraries are picked again each frame from the current offense.
        if (GetOffense() == (int)OFF_DEF.PLAYER)
        {   attack_manager = _lib_Player;  defense_manager = _lib_Opp;}
        else                                   {   attack_manager = _lib_Opp;    defense_manager = _lib_Player;  }
        

        if(_battle_process == true)
        {

            switch (_bp_state)
            {

                //공격 페이즈 
                case BATTLEPHASE.BP_ATT_POP:         {

                        // The battle ends when the attack list is empty or once
                        // _attack_pops_left reaches 0. The count was taken when the battle
                        // started, so cards added later are not taken.
                        if(_attack_list.Count <= 0){ SetBPState(BATTLEPHASE.BP_END);   return; } 
                        if(_attack_pops_left <= 0){SetBPState(BATTLEPHASE.BP_END);   return; }

                        // The first element is taken, so attackers fight in declaration order. The
                        // popped id then moves to the sleep list.
                        foreach(int listed_uniq in _attack_list)
                        {    _cur_attack_uniq = listed_uniq; break;    }
                        
                       
                        _attack_pops_left -= 1;
                        DelAttackListUniq(_cur_attack_uniq);
                        
                        _attack_card_obj = attack_manager.GetCardObject(_cur_attack_uniq);
                        
                        // A missing attacker card ends the whole battle: Exception_Phase empties
                        // the list, and BP_ATT_POP then reaches BP_END.
                        if(_attack_card_obj == null){ Exception_Phase();  return; }

                        SetBPState(BATTLEPHASE.BP_CALCUL); 
                       
                    break;  }
                    
                //지금 부터는 실제 진행임    
                case BATTLEPHASE.BP_CALCUL:    {   
                        
                        //유효하지 않은 카드 처리를 해주자.
                        if(_attack_card_obj == null)          { InitBattle_Phase();  }
                        else                                  {   if(_attack_card_obj.GetComponent<Card>().IsBlock )
                                                                  {   foreach( int listed_uniq in _attack_card_obj.GetComponent<Card>().blockingList)
                                                                     {    _defense_card_obj = defense_manager.GetCardObject(listed_uniq);  _cur_defense_uniq = listed_uniq; 
                                                                          defense_manager.DefenseLine_Clear(_cur_defense_uniq);
                                                                          attack_manager.DefenseAttackLineRemove(_cur_attack_uniq);
                                                                          break;     }
    
                                                                      // One blocker is handled per pass: the loop breaks
                                                                      // at once, so only the first id is taken, its lines
                                                                      // are cleared, and it is removed here. After each
                                                                      // card fight DamageEndNext returns here for the next
                                                                      // blocker. When none is left, _cur_defense_uniq is 0
                                                                      // and the attacker goes to BP_AVATAR_ATT.
                                                                      DelBlockListUniq(_cur_defense_uniq);
                                                                      
                                                                      //유효하지 않은 방어카드 처리
                                                                      if(_defense_card_obj != null && _cur_defense_uniq != 0)  { SetBPState(BATTLEPHASE.BP_ATT_1);  }
                                                                                    else                                       
                                                                                        {       attack_manager.DefenseAttackLineRemove(_cur_attack_uniq);
                                                                                            SetBPState(BATTLEPHASE.BP_AVATAR_ATT);     } } 
                                                                  else      { attack_manager.DefenseAttackLineRemove(_cur_attack_uniq);
                                                                              SetBPState(BATTLEPHASE.BP_AVATAR_ATT);     } } break;  }

                case BATTLEPHASE.BP_AVATAR_ATT:                         {

                                                                        if(_attack_card_obj == null){ InitBattle_Phase(); }
                                                                        else                          { _battle_process = false; 
                                                                                                        // Penetration skips the shield; otherwise the shield
                                                                                                        // absorbs damage first. Shield 5 against attack 3
                                                                                                        // gives SetMinusShield(3) and no HP loss. Shield 3
                                                                                                        // against attack 5 gives SetMinusShield(5) and
                                                                                                        // SetMinusHp(2). Shield 3 against attack 3 gives
                                                                                                        // SetMinusShield(3) and SetMinusHp(0).
                                                                                                        int attack = _attack_card_obj.GetComponent<Card>().GetAttack();
                                                                                                        
                                                                                                        if(_attack_card_obj.GetComponent<Passive>().IsPenetration() || _attack_card_obj.GetComponent<Passive>().IsPenetration_EX() )
                                                                                                                     {  defense_manager.SetMinusHp(attack);  }
                                                                                                        //아바타 방어막 처리
                                                                                                        else     {  int def = 0; if(defense_manager.GetShield() > 0) { if(defense_manager.GetShield() - attack > 0) { defense_manager.SetMinusShield(attack); }
                                                                                                                                                                           else { def = defense_manager.GetShield() - attack; defense_manager.SetMinusShield(attack); defense_manager.SetMinusHp(Mathf.Abs(def)); } }
                                                                                                                                                                           else { defense_manager.SetMinusHp(attack);  } }
                                                                        
                                                                                                        // LifeLink heals the attacking hero by the same
                                                                                                        // attack value.
                                                                                                        if(_attack_card_obj.GetComponent<Passive>().IsLifeLink() || _attack_card_obj.GetComponent<Passive>().IsLifeLink_EX())
                                                                                                        {     attack_manager.SetPlusHP(attack);                  }            

                                                                        CheckChangeInfo();
                                                                       

                                                                        
                                                                        TutorialStage stage = TutorialStage.getInstance();
                                                                        // The avatar effect flag is true when the player
                                                                        // attacks. The machine stays paused until
                                                                        // AvatarAttackEndNext is called.
                                                                        if(GetOffense() == (int)OFF_DEF.PLAYER) {   stage.AvatarUI_effect(true); }
                                                                        else                       { stage.AvatarUI_effect(false); }}  break;    }
                                          
                case BATTLEPHASE.BP_ATT_1:                              {_battle_process = false;
                                                                        // Card fight: the attacker strikes first, then
                                                                        // DamageEndNext moves to BP_DEF_2 for the
                                                                        // counterstrike.
                                                                        attack_manager.AttackEffect(_cur_attack_uniq , 0); break;  }

                case BATTLEPHASE.BP_DEF_2:                              {_battle_process = false;
                                                                        defense_manager.AttackEffect(_cur_defense_uniq , 0); break;  }
                
                case BATTLEPHASE.BP_DEF_DIE:                        {_battle_process = false;
                                                                      // Death effects; DieEffectEnd decides what follows.
                                                                      defense_manager.SetCardDieBattle(_cur_defense_uniq); break; }
                                      
                case BATTLEPHASE.BP_ATT_DIE:                        {_battle_process = false;
                                                                       attack_manager.SetCardDieBattle(_cur_attack_uniq); break;  }
                
                //페이즈 사라짐 - 종료
                
	       
                case BATTLEPHASE.BP_END:                        {    battle_processing_ = true;
                                                                     _battle_process = false;
                                                                    _cur_attack_uniq = 0; _cur_defense_uniq = 0;

                                                                    if(_attack_card_obj != null) { _attack_card_obj.GetComponent<Card>().IsDamage = false;}   
                                                                    if(_defense_card_obj != null) { _defense_card_obj.GetComponent<Card>().IsDamage = false;}
                                                                    _attack_card_obj = null; 
                                                                    _defense_card_obj = null;

                                                                    StartCoroutine(NextBattlePhase());  break;    }                                          

            }
            

        }


        }

	
	IEnumerator NextBattlePhase()
	{
	    yield return new WaitForSeconds(0.5f);
		
		if(Registry._battle_First)
		{		    
         SetPhase(TURNPHASE.TP_END); 
		}
	}
	
	/// <summary>
	/// Resumes after an avatar hit: the attacker's blocking list is cleared, the defending hero is
	/// checked, and the next attacker is popped.
	/// </summary>
	public void AvatarAttackEndNext() { Check_BlockList_After(); _battle_process = true;  }
    public void Check_BlockList_After()
    {

        
        _attack_card_obj.GetComponent<Card>().blockingList.Clear();   //모든 리스트를 처리한다..
        
        bool hero_dead        = false;
        int loser  = 0;
        
        // Only the defending hero is checked. HP of 0 or lower ends the game with the victory or
        // defeat report.
        if(GetDefense() == (int)OFF_DEF.PLAYER)                {   if(_lib_Player.GetHp() <= 0) { hero_dead = true; loser = 0; }   }
        else                                                        {   if(_lib_Opp.GetHp()    <= 0) { hero_dead = true; loser = 1; }   }
        
        if(hero_dead) {   SetPhase(TURNPHASE.TP_NONE); TutorialStage stage =  TutorialStage.getInstance();
            
            //자신의 아바타 체력이 0 이하: 졌을 때
            //상대의 아바타 체력이 0 이하: 이겼을 때

            if (loser == 1)
            {
                BattleLog(BATTLELOG.BATTLELOG_VICTORY, string.Empty);
                stage.SendNetwork_BattleEnd(Registry._uid, _lib_Player.GetDieCount());
            }
            else
            {
                BattleLog(BATTLELOG.BATTLELOG_DEFEATE, string.Empty);
                stage.SendNetwork_BattleEnd(-Registry._uid, _lib_Player.GetDieCount());
            }

            return; }
            
            
        InitBattle_Phase();
    }

//공격 방어 관련

	
	public void DamageEndNext(){
	    
	    // After the attacker strikes, the defender strikes back. After the counterstrike, the
	    // defender's death is checked before the attacker's, so the two death effects play one at
	    // a time. If neither card dies, the fight is cleared and the next blocker is tried.
	    if(GetBPState() == BATTLEPHASE.BP_ATT_1){
	                              SetBPState(BATTLEPHASE.BP_DEF_2); }
	        
	    else if(GetBPState() == BATTLEPHASE.BP_DEF_2)  {
		   
		   bool die_def_check = false;
		   bool die_attack_check = false;

            die_def_check = Check_Defense_Die();
		    if(die_def_check ==  true)  {  SetBPState(BATTLEPHASE.BP_DEF_DIE); _battle_process = true; return; }
		 
		    die_attack_check = Check_Attack_Die();
		    if(die_attack_check == true) {  SetBPState(BATTLEPHASE.BP_ATT_DIE); _battle_process = true; return; }
            
		    InitCalcul();
		    
            SetBPState(BATTLEPHASE.BP_CALCUL);}
            
        
        // Reached only on the paths above where no card dies.
        _battle_process = true;

	}
	
	public void DieEffectEnd()
	{
	    // After the defender's death the attacker may still die; if it does not, the next blocker
	    // is tried.
	    if(GetBPState() == BATTLEPHASE.BP_DEF_DIE) {
	    
	    bool die_attack_check = false;
		    die_attack_check = Check_Attack_Die();
		    if(die_attack_check == true) {  SetBPState(BATTLEPHASE.BP_ATT_DIE); _battle_process = true; return; }
            
		    InitCalcul();
		    
		    SetBPState(BATTLEPHASE.BP_CALCUL); }
		    
		    else if(GetBPState() == BATTLEPHASE.BP_ATT_DIE) {
		        
		        TutorialLib defenselib = null;
		        if(GetOffense() == (int)OFF_DEF.PLAYER)    { defenselib = _lib_Opp;}
		        else                                   { defenselib = _lib_Player; }

		        // After the attacker's death, the lines of its remaining blockers are cleared and
		        // the next attacker is popped.
		        foreach( int listed_uniq in _attack_card_obj.GetComponent<Card>().blockingList)
            { defenselib.DefenseLine_Clear(listed_uniq); }
		        
		        
		        InitBattle_Phase();  }
		
		_battle_process = true;
	}

	/// <summary>
	/// Applies one strike of a card fight. The defense value (Origin_Defense plus Temp_Defense)
	/// acts as the card's health. The struck card takes the striker's attack, or, with Ruin, its
	/// own full defense value. The striker's attack is then changed to its attack minus the
	/// target's defense, not below 0. Example: attack 5 against defense 3 deals 5 and leaves attack
	/// 2; attack 2 against defense 4 leaves 0.
	/// </summary>
	public void BattleCardDamage()
	{
	    if(GetBPState() == BATTLEPHASE.BP_ATT_1) {
		    
		    int attack = GetAttackValue(_attack_card_obj);
		    int defense = GetDefenseValue(_defense_card_obj);
		    int attack_fx_index = 6;
		    int attackIndex = _attack_card_obj.GetComponent<Card>().Index;
		    // The effect id comes from the striker's card data, replacing the starting value.
		    attack_fx_index = Registry._cardinfo.GetCardData(attackIndex)._attack_fx;

		    if(_defense_card_obj != null) {
			    if(_attack_card_obj.GetComponent<Passive>().IsRuin() || _attack_card_obj.GetComponent<Passive>().IsRuin_EX()) {	
			       _defense_card_obj.GetComponent<Card>().Damage(defense , attack_fx_index);
			    }
			    else	{ _defense_card_obj.GetComponent<Card>().Damage(attack , attack_fx_index);}
            }
			int hp = attack - defense;
			if(hp <= 0) {  hp = 0; }	    
			_attack_card_obj.GetComponent<Card>().BattleAttack_Change(hp);

			
		}
	    else if(GetBPState() == BATTLEPHASE.BP_DEF_2) {
            // The counterstrike mirrors the strike above with the roles swapped.
            int attack = GetAttackValue(_defense_card_obj);
		    int defense = GetDefenseValue(_attack_card_obj);
		    int attack_fx_index = 0;
		    int defenseIndex = _defense_card_obj.GetComponent<Card>().Index;
		    attack_fx_index = Registry._cardinfo.GetCardData(defenseIndex)._attack_fx;

		    if(_attack_card_obj != null) {
			    if(_defense_card_obj.GetComponent<Passive>().IsRuin() || _defense_card_obj.GetComponent<Passive>().IsRuin_EX()) {	
			       _attack_card_obj.GetComponent<Card>().Damage(defense , attack_fx_index);
			    }
			    else	{ _attack_card_obj.GetComponent<Card>().Damage(attack , attack_fx_index);}
		    }
			int hp = attack - defense;
			if(hp <= 0) {  hp = 0; }	    
			_defense_card_obj.GetComponent<Card>().BattleAttack_Change(hp);
	    }



	}

    /// <summary>
    /// Clears only the current blocker, keeping the attacker for its next fight.
    /// </summary>
    public void InitCalcul()
    {
        _cur_defense_uniq = 0;
        if(_defense_card_obj != null) _defense_card_obj.GetComponent<Card>().IsDamage = false; 
        _defense_card_obj = null;  
    }

	

	 public void DelBlockList_All()
    {
        if(_attack_card_obj != null)
        {
            _attack_card_obj.GetComponent<Card>().blockingList.Clear();
        }
    }

	
	 /// <summary>
	 /// The defender dies when its defense value is 0 or less and it was damaged in this fight. An
	 /// Immortal card survives the first such check by setting its _die_Switch, and dies on the
	 /// next. Example: at 0 with the switch off, it survives and the switch turns on; at 0 again,
	 /// it dies.
	 /// </summary>
	 public bool Check_Defense_Die()
    {
		bool die = false;
		int def_hp = GetDefenseValue(_defense_card_obj);
		
		if(def_hp <= 0 && _defense_card_obj.GetComponent<Card>().IsDamage) {	if(_defense_card_obj.GetComponent<Passive>().IsImmotal() || _defense_card_obj.GetComponent<Passive>().IsImmotal_EX()) { if(!_defense_card_obj.GetComponent<Immortal>()._die_Switch) {                                            _defense_card_obj.GetComponent<Immortal>()._die_Switch = true; die = false; }
		                                                                                                       else                                                              { die = true; } } else  { die = true; } }    
		else                                                                                                                                                                             { die = false; }
		UnityEngine.MonoBehaviour.print(" def :::: " + def_hp.ToString() + "  ,  die : " + die.ToString());
		return die;
    }
    
     /// <summary>
     /// Same rule, applied to the attacker.
     /// </summary>
     public bool Check_Attack_Die()
    {
		bool die = false;
		int def_hp = GetDefenseValue(_attack_card_obj);
		
		if(def_hp <= 0 && _attack_card_obj.GetComponent<Card>().IsDamage) {if(_attack_card_obj.GetComponent<Passive>().IsImmotal() || _attack_card_obj.GetComponent<Passive>().IsImmotal_EX()) { if(!_attack_card_obj.GetComponent<Immortal>()._die_Switch) {                                               _attack_card_obj.GetComponent<Immortal>()._die_Switch = true; die = false; }
		                                                                                                           else                                                              { die = true; } } else  { die = true; } }    
		else                                                                                                                                                                                { die = false; }
		UnityEngine.MonoBehaviour.print(" attack def :::: " + def_hp.ToString() + "  ,  die : " + die.ToString());
		return die;		
    }
    

	//////////////////배틀 페이즈 상태
	
	private BATTLEPHASE _bp_state;						// 배틀에서 방어페이즈의 진행 정도를 결정한다. 
    public void SetBPState(BATTLEPHASE state) {
        _bp_state = state; }
    public BATTLEPHASE GetBPState() {
        return _bp_state;
    }
    
	// 1.공격 부분  배틀시작

	 private int _cur_attack_uniq = 0;
	 

	 private GameObject _attack_card_obj;


		// 	공격 리스트에서 제거
	 public void DelAttackListUniq(int uniq)
    {   if(uniq != 0)        { _attack_list.Remove(uniq);   _sleep_attack_list.Add(uniq);     }    }
    // 블럭리스트에서 제거
     public void DelBlockListUniq(int uniq)
    {    if(uniq != 0 && _attack_card_obj != null)      {   _attack_card_obj.GetComponent<Card>().blockingList.Remove(uniq);    }      }

    

	//방어카드의 유니크값
	private int _cur_defense_uniq = 0;


	 private GameObject _defense_card_obj;

    /// <summary>
    /// A null card counts as 0. Example: Origin_Defense 3 and Temp_Defense -1 give 2.
    /// </summary>
    public int GetDefenseValue(GameObject cobj)     {   if(cobj == null) return 0;                 int defval = cobj.GetComponent<Card>().Origin_Defense + cobj.GetComponent<Card>().Temp_Defense;  return defval;       }
    public int GetAttackValue(GameObject cobj)      {   if(cobj == null) return 0;                 int attackval = cobj.GetComponent<Card>().GetAttack();                                           return attackval ;   }

	private int _attack_pops_left= 0;//공격리스트의 공격 횟수 - 공격의 반복을 확인한다. 

    /// <summary>
    /// Entry point of a battle. It clears battle_processing_, shows the start warning, takes the
    /// pop count from the list and starts at BP_ATT_POP.
    /// </summary>
    public void InitBattleTurn()
    {
        battle_processing_ = false;
        TutorialStage.getInstance().WarnningText(UITextIndex.STEP_BATTLESTART ,false);
        _attack_pops_left = _attack_list.Count;
        InitBattle_Phase();
    }

    public void InitBattle_Phase()
    {
        _cur_attack_uniq = 0; _cur_defense_uniq = 0;
        if(_attack_card_obj != null) _attack_card_obj.GetComponent<Card>().IsDamage = false;          if(_defense_card_obj != null) _defense_card_obj.GetComponent<Card>().IsDamage = false;
        _attack_card_obj = null; _defense_card_obj = null;
        SetBPState(BATTLEPHASE.BP_ATT_POP);  _battle_process = true;
    }
    
     /// <summary>
     /// Same reset as InitBattle_Phase, but it also empties the attack list, which ends the battle
     /// at the next pop.
     /// </summary>
     public void Exception_Phase()
    {
        _cur_attack_uniq = 0; _cur_defense_uniq = 0;
        if(_attack_card_obj != null) _attack_card_obj.GetComponent<Card>().IsDamage = false;          if(_defense_card_obj != null) _defense_card_obj.GetComponent<Card>().IsDamage = false;
        _attack_card_obj = null; _defense_card_obj = null;
		_attack_list.Clear();
        SetBPState(BATTLEPHASE.BP_ATT_POP);  _battle_process = true;
    }

		/// <summary>
		/// Skips the rest of a battle: resets it and goes straight to the end phase.
		/// </summary>
		public void BattleNextPhase()
		{
        InitBattleTurn();
			SetPhase(TURNPHASE.TP_END);
		
		}
	
	/////////////-------------------
	//방어 페이즈
	private Vector3 _begin_Def_Pos = Vector3.zero;
	/// <summary>
	/// Defense drag state: the chosen blocker, the attacker it is dropped on, and whether the drag
	/// started on the selection UX.
	/// </summary>
	private bool _defense_click = false;
	private Transform _defense_Field_Card;
	private bool _defense_other_click = false;
	private Transform _defense_slide_other;
	/// <summary>
	/// Run once after a block is registered, then cleared.
	/// </summary>
	public CallBackFun _defenseCallBackFun = null;
	private bool _defense_UX = false;

	/// <summary>
	/// The player's blocks come from input. The opponent uses the AI handshake and starts the
	/// battle when the AI reports TurnOver.
	/// </summary>
	public void Process_Defense()	{
	    if(GetDefense() == (int)OFF_DEF.PLAYER) {
	    }
	    else if(GetDefense() == OFF_DEF.OPPONENT)    {
	        
	        if(TutorialScene._t_manager._ai.IsThinking == false)
            {
                
                TutorialScene._t_manager._ai.AIThink("Block");
            }
            else if (TutorialScene._t_manager._ai.TurnOver == true)
            {
                TutorialScene._t_manager._ai.IsThinking = false;
               
                SetPhase(TURNPHASE.TP_BATTLE); 
            }
        
	    }
	}

	/// <summary>
	/// Registers the dragged blocker against the hovered attacker, if that attacker is in the
	/// attack list. The attacker's incoming line is removed, the block line is drawn to a point
	/// offset by x +2.3 and z -3 from the attacker, and AddBlockOthers records the pair on the
	/// opponent library. Input is reset in every case.
	/// </summary>
	public void SlideDefense() {
		
			if(GetDefense() == (int)OFF_DEF.PLAYER){
                int attack_uniq = _defense_slide_other.GetComponent<Card>().Unique;
                int block_uniq = _defense_Field_Card.GetComponent<Card>().Unique;

                bool exist = false;
				foreach( int listed_uniq in _attack_list) {   if(listed_uniq == attack_uniq) {   exist = true; break;  } }

                if(exist == true)
                {           _defense_list.Add(block_uniq);
                            
                            _lib_Opp.DefenseAttackLineRemove(attack_uniq);

                            Vector3 pos = _defense_slide_other.position; pos.x += 2.3f;   pos.z += -3f;
                            
                            _lib_Player.Defense_Select_GlowOff(block_uniq);
                            _lib_Player.DefenseLine_View(block_uniq , pos , attack_uniq);

                            _lib_Opp.AddBlockOthers(attack_uniq , block_uniq);

                            if(_defenseCallBackFun != null)
                            {
                                _defenseCallBackFun();
                                _defenseCallBackFun = null;
                            }
                }
				
			
			}
			
			InitDefenseInput();

	}
	
	
	/// <summary>
	/// Opponent counterpart: sourceuniq blocks targetuniq from the player's attack list, with the
	/// same line offset.
	/// </summary>
	public void DefenseSelect_Opp(int sourceuniq , int targetuniq) {

		if(GetDefense() == OFF_DEF.OPPONENT) {
            bool exist = false;foreach( int listed_uniq in _attack_list) {   if(listed_uniq == targetuniq) {   exist = true; break;  } }

            if(exist == true)
            {

                _defense_list.Add(sourceuniq);

                _lib_Player.DefenseAttackLineRemove(targetuniq);

                Vector3 pos = _lib_Player.GetCardObject(targetuniq).transform.position; pos.x += 2.3f; pos.z += -3f;

                _lib_Opp.DefenseLine_View(sourceuniq, pos, targetuniq);

                _lib_Player.AddBlockOthers(targetuniq, sourceuniq);

            }

		}
		
		InitDefenseInput();
	}
	
	
	
    /// <summary>
    /// Used when the player cannot block: ends the phase after 1 s and shows a warning.
    /// </summary>
    public void AutoNextDefensePhase()
    {
		Invoke("DoNextDefense" , 1.0f);
        TutorialStage stg = TutorialStage.getInstance();
        stg.WarnningText(UITextIndex.CANNOT_DEFEND , false);
    }
	
	IEnumerator DelayNextDefense() { yield return new WaitForSeconds(0.5f);  DoNextDefense();}
	
	//드래그
	public void InputDefense() {
	    if(GetDefense() == (int)OFF_DEF.PLAYER) {
	     if(Input.GetMouseButtonDown(0) && _cardview_Input == false) {   BeginInputDefense();	    }
		 else if(Input.GetMouseButtonUp(0) && _cardview_Input == false) { UpDefenseInput();       }
		 
		 // While the selection UX is being dragged, MoveDefenseUX runs every frame to follow the
		 // pointer.
		 if(_defense_UX == true && _select_DefenseIndex != -1){
		     MoveDefenseUX();
		 }}}    										    
	
	/// <summary>
	/// Makes two hit tests from the same point. One, on the UX layer, decides whether the selection
	/// UX is being dragged. The other, on the card layer, picks a glowing field card of the player
	/// as the blocker and records its field slot and start position.
	/// </summary>
	public void BeginInputDefense(){	 _begin_Def_Pos = Vector3.zero;
	    if(Input.touchCount == 0) {  _begin_Def_Pos = Input.mousePosition; }
	    else { _begin_Def_Pos = Input.GetTouch(0).position; }
	    
	    RaycastHit ui_hit;
		Ray ui_ray = Camera.main.ScreenPointToRay(_begin_Def_Pos);
		
		if(Physics.Raycast(ui_ray , out ui_hit , Mathf.Infinity , ux_layer_mask_) == true)	{       _defense_UX = true;	}else{_defense_UX = false;}    
	    
	    
	    RaycastHit hit;  Ray ray = Camera.main.ScreenPointToRay(_begin_Def_Pos);
		if(Physics.Raycast(ray , out hit , Mathf.Infinity , card_layer_mask_) == true)	{ 
		    if(_lib_Player.SearchField(hit.transform.GetComponent<Card>().Unique) == true) {
				if(hit.transform.GetComponent<Card>().IsGlow == true)
				{ _select_DefenseIndex = _lib_Player.SearchFieldIndex(hit.transform.GetComponent<Card>().Unique);
				    _defense_click = true; _defense_Field_Card = hit.transform;  _ux_OriginPos = hit.transform.position; }
			}
		}
	}
	/// <summary>
	/// Field slot of the chosen blocker, or -1 when there is none.
	/// </summary>
	private int _select_DefenseIndex = -1;
	
	
	private Vector3 _ux_OriginPos = Vector3.zero;
	
	
	/// <summary>
	/// When a UX drag is released with both a blocker and an attacker chosen, the block is
	/// registered and the slot's selection is hidden. Otherwise the selection UX returns to where
	/// the blocker was. Either way, the drag state ends.
	/// </summary>
	public void UpDefenseInput() {
	    if(_defense_UX == true && _select_DefenseIndex != -1)  {
		
		    if(_defense_click == true && _defense_other_click == true) {  
		        SlideDefense();
                TutorialScene._t_manager.UnviewSelect(_select_DefenseIndex);
		    }
		    else { if(_select_DefenseIndex != -1) {  TutorialScene._t_manager.SetViewDefensePos(_select_DefenseIndex , _ux_OriginPos);  }  _defense_click = false; _defense_other_click = false; _defense_Field_Card = null; _defense_slide_other = null; }
		    _defense_UX = false; _select_DefenseIndex = -1;
		}
		else{
		    if(_select_DefenseIndex != -1) { TutorialScene._t_manager.SetViewDefensePos(_select_DefenseIndex , _ux_OriginPos);   } _defense_UX = false; _select_DefenseIndex = -1;
		}
	}
	
		
		
	/// <summary>
	/// A flying attacker can be blocked only by a flying or anti-aircraft card, plain or _EX. A
	/// wrong blocker snaps the UX back and clears the target. Any other attacking card under the
	/// pointer becomes the target, with the UX placed 0.5 lower in z. Moving off every attacker
	/// keeps the last target.
	/// </summary>
	public void MoveDefenseUX()
	{
	    Vector3 get_pos = Vector3.zero;
	    if(Input.touchCount == 0) {  get_pos = Input.mousePosition; }   else {   get_pos = Input.GetTouch(0).position; }

        RaycastHit hit;
	    Ray ray = Camera.main.ScreenPointToRay(get_pos);
	    if(Physics.Raycast(ray , out hit , Mathf.Infinity , card_layer_mask_) == true && _defense_UX && _select_DefenseIndex != -1 && hit.transform.GetComponent<Card>().IsAttack)
	    {
            if(hit.transform.GetComponent<Passive>().IsFlying() || hit.transform.GetComponent<Passive>().IsFlying_EX())  { 
	            if (_defense_Field_Card.GetComponent<Passive>().IsFlying() || _defense_Field_Card.GetComponent<Passive>().IsAntiAircraft() 
                    || _defense_Field_Card.GetComponent<Passive>().IsFlying_EX() || _defense_Field_Card.GetComponent<Passive>().IsAntiAircraft_EX()) {
	            _defense_other_click = true;
	           _defense_slide_other = hit.transform; 

	                 Vector3 new_pos = hit.transform.position ;  new_pos.z -= 0.5f;  
	              
	              
                 TutorialScene._t_manager.SetViewDefensePos(_select_DefenseIndex , new_pos);                     
	            }
                    else {  _defense_other_click = false; _defense_slide_other = null; TutorialScene._t_manager.SetViewDefensePos(_select_DefenseIndex , _ux_OriginPos);  } }
            else {  _defense_other_click = true;  _defense_slide_other = hit.transform;
	                 Vector3 new_pos = hit.transform.position ;  new_pos.z -= 0.5f;                TutorialScene._t_manager.SetViewDefensePos(_select_DefenseIndex , new_pos);   } }
	}
	
	
	
    /// <summary>
    /// The player gets to block only if there are attackers and Defense_Glow_On finds a blocker;
    /// otherwise the phase ends after 1 s.
    /// </summary>
    public void InitPhase_Defense_First()
    {
        TutorialStage stg = TutorialStage.getInstance();

        BattleLog(BATTLELOG.BATTLELOG_DEFENSESTART, string.Empty);

        _lib_Player.OffGlow();
        _lib_Player.OffAllGlow(); _lib_Opp.OffAllGlow();
        _lib_Player.HandAllGlowOff();

        if (GetDefense() == (int)OFF_DEF.PLAYER)
        {
            InitDefenseInput();
            if(_attack_list.Count > 0)
            {
                bool check = _lib_Player.Defense_Glow_On();

                if(check == false)
                {
                    AutoNextDefensePhase();
                }
                else
                {
                    stg.NextButtonView(true);
                    stg.WarnningText(UITextIndex.DEFENCE , false);
                }
                

            }
            else
            {
                AutoNextDefensePhase();
            }
           
        }
        else if (GetDefense() == OFF_DEF.OPPONENT)
        {
            stg.NextButtonView(false);
        }

    }
	
	public void InitDefenseInput()
	{
		_begin_Def_Pos = Vector3.zero;
	    _defense_click = false; _defense_Field_Card = null;  _defense_other_click = false; _defense_slide_other = null;
	}
	
	
	

	/////릴리즈 부문 시작	
	
	private float _release_time_term;
	
	/////////처리부문
	
	public void Process_Release()
	{
	    // The opponent releases through the AI. On TurnOver it goes to the turn change on turns 0
	    // and 1, or to attack later. Both sides then run ReleaseAfter_Check every frame.
	    if(GetOffense() == (int)OFF_DEF.PLAYER)
	 {  
	 }
	    
	    else if(GetOffense() == OFF_DEF.OPPONENT)
	 {
	        if(TutorialScene._t_manager._ai.IsThinking == false) { TutorialScene._t_manager._ai.AIThink("Main");         }
            else if (TutorialScene._t_manager._ai.TurnOver == true)  {   TutorialScene._t_manager._ai.IsThinking = false;   
                
                if(_turn_Count == 0 || _turn_Count == 1)  {   SetPhase(TURNPHASE.TP_CHANGE);    }
                else  {    SetPhase(TURNPHASE.TP_ATTCK);  }  }     }
        
        ReleaseAfter_Check();
	}

	//필드로 이동이 끝난 카드 처리
	public void ReleaseAfter_Check()
	{
	    // Finishes a release once the card reports MoveEnd. It runs every release frame but acts
	    // once per card, because MoveEnd is reset at once. A card with index 9000 goes through
	    // SetOfferMana(1) and ManaCardEffect and skips the ability check. Other cards fire
	    // abilities only from turn 2 on; on turns 0 and 1, type 2 and type 3 cards are removed
	    // instead.
	    bool mana_card = false;
	    bool ability_turn = true;
	    if(_turn_Count == 0 || _turn_Count == 1) { ability_turn = false; }

	    if(_offer_hand_card != null)
	    {
	        Card offer_card = _offer_hand_card.GetComponent<Card>();

	        if(offer_card.MoveEnd && offer_card.Index == 9000)
	        {
	            if(GetOffense() == (int)OFF_DEF.PLAYER)   {  _lib_Player.SetOfferMana(1);  _lib_Player.ManaCardEffect(offer_card.Unique);  }
	            else if(GetOffense() == OFF_DEF.OPPONENT)       {  _lib_Opp.SetOfferMana(1);     _lib_Opp.ManaCardEffect(offer_card.Unique);     }
	            mana_card = true;
	        }

	        if(offer_card.MoveEnd)
	        {
	            offer_card.MoveEnd = false;
	            _cardview_Input = false;

	            TutorialStage stg = TutorialStage.getInstance();
	            stg.ViewCardMagicDesc(offer_card.Index);

	            if(!mana_card)
	            {
	                if(GetOffense() == (int)OFF_DEF.PLAYER)
	                {
	                    if(ability_turn) { CheckActiveAbility(); }
	                    else             { TryFirstTurnAbilityOut(); }
	                }
	                else if(GetOffense() == OFF_DEF.OPPONENT)
	                {
	                    if(ability_turn) { CheckActiveAbility_ByAI(); }
	                    else             { TryFirstTurnAbilityOut_AI(); }
	                }
	            }

	            // Manual abilities wait for the buff drag, and automatic ones resolve here and set
	            // _buff_After. Cards without an ability go to ReleaseAfter.
	            if(_buff_Mode)
	            {
	                if(_buff_Select) { ActiveSkill_SelectProcess(); }
	                else
	                {
	                    if(GetOffense() == OFF_DEF.OPPONENT)                   { ActiveSkill_AutoProcess_ByAI(); }
	                    else if(GetOffense() == (int)OFF_DEF.PLAYER)      { ActiveSkill_AutoProcess(); }
	                }
	            }
	            else
	            {
	                ReleaseAfter();
	            }

	            // Input is reopened here after EndPosition closed it for the move.
	            _input_possible = true;

	            if(GetOffense() == (int)OFF_DEF.PLAYER && _lib_Player.drawFieldCallBackFun != null)
	            {
	                _lib_Player.drawFieldCallBackFun();
	                _lib_Player.drawFieldCallBackFun = null;
	            }
	        }
	    }

	    // Runs every frame and finishes an ability release whenever _buff_After is set, whether it
	    // was set just above or by the buff drag in an earlier frame.
	    BuffDoIt_After();
	}
	
	public void InitPhase_Release_First()
	{
	    TutorialStage stg = TutorialStage.getInstance();
	    BattleLog(BATTLELOG.BATTLELOG_RELEASESTART, string.Empty);

        // The player gets the pass button. If the field has room, ReleaseTermGlow runs after 0.5 s
        // and either lights the playable cards or ends the phase when none can be played. A full
        // field ends the phase after 1 s.
        if(GetOffense() == (int)OFF_DEF.PLAYER)	{
            

            stg.NextButtonView(true);
            
            if(!CheckFieldFull())
            {
                Invoke("ReleaseTermGlow" , 0.5f);

                stg.WarnningText(UITextIndex.RELEASE_CARDS , false);
                 
            }
            else
            {
                _lib_Player.OffGlow();
                AutoNextPhase();
            }

		}
        else
        {
            _lib_Player.OffGlow();
            stg.NextButtonView(false);
        }
        
        // Released cards can be picked from the start of each release phase.
        _possible_release = true;
	}

    public void ReleaseTermGlow()
    {
        bool check = _lib_Player.PossibleOnGlow();

        if(check == false)
        {
            AutoNextPhase();
        }
    }

    /// <summary>
    /// After a release, the playable cards are lit again 0.3 s later.
    /// </summary>
    IEnumerator NextReleaseTime()
    {
        yield return new WaitForSeconds(0.3f);
        _lib_Player.PossibleOnGlow();
        TutorialStage stg = TutorialStage.getInstance();
        stg.WarnningText(UITextIndex.RELEASE_CARDS , false);

    }
	
	//필드가 가득 찼는 지를 검사  //false가 나오면 정상 출력
    public bool CheckFieldFull()    	  {     bool temp = false;
                                            // The opponent branch has a side effect: at 7 field
                                            // cards it also resets the AI flags and jumps to
                                            // attack.
                                            if(GetOffense() == (int)OFF_DEF.PLAYER)             {    if(_lib_Player.GetFieldCount() >= 7)  temp = true;   }
			                                else if(GetOffense() == OFF_DEF.OPPONENT)             { if(_lib_Opp.GetFieldCount() >= 7) {   TutorialScene._t_manager._ai.IsThinking = false;
                                                                                                                                        TutorialScene._t_manager._ai.TurnOver   = false; 
                                                                                                                                    SetPhase(TURNPHASE.TP_ATTCK);temp = true; } }
                                            return temp;}
	
	
	
////////////////////입력//전체 플레이어 입력

	public void HandToField(){   
	    
	    
	    int index = _offer_hand_card.GetComponent<Card>().Index;
	    // While the tutorial names a card to release, other cards are refused and the input is given
	    // back. The restriction is removed once the named card is released.
	    if(_release_card_index != 0) {	if(_release_card_index != index) { _input_possible = true; _cardview_Input = false; _possible_release = true; return; } else {_release_card_index = 0;}  }
	    

	    Vector3 pos = Vector3.zero;
		// Every released card travels to the same world point. ReleaseAfter_Check completes the
		// release once the card's MoveEnd flag is set.
		pos.x = -2.3f; pos.y = 27.5f; pos.z = -11.5f;
		
		_click_card = false;
		    _lib_Player.OffGlow(); _lib_Player.HandAllGlowOff();
		
		string player = "Player";
		    string cardname = Registry._cardinfo.GetName(index);
		    
		
		    BattleLog(BATTLELOG.BATTLELOG_RELEASE , player , cardname);
		
		
		// The card's cost is paid now, before the card lands, and is added to the scene manager's
		// spent-mana and release totals.
		_lib_Player.SetMinusMana(Registry._cardinfo.GetCost(index));
		      

		TutorialScene._t_manager._spent_Mana += Registry._cardinfo.GetCost(_offer_hand_card.GetComponent<Card>().Index);
		
		
		TutorialScene._t_manager._game_ReleaseCount++;

        TutorialStage.getInstance().NextButtonView(false);
		_offer_hand_card.GetComponent<Card>().SetNextPos(pos, null); }
	
	
    public void HandToFieldOpp(Transform card)	{
	    
	    
	    // The AI's release. A null card is ignored; otherwise the card goes to the same point and
	    // the opponent pays its cost, without the player's statistics.
	    if(card == null) { return;}
	    
	    _offer_hand_card = card;
	    

	    string org = "Enemy";
		    string cardname = Registry._cardinfo.GetName(_offer_hand_card.GetComponent<Card>().Index);
		    BattleLog(BATTLELOG.BATTLELOG_RELEASE , org , cardname);
		
		
		Vector3 pos = Vector3.zero; pos.x = -2.3f; pos.y = 27.5f; pos.z = -11.5f; _offer_hand_card.GetComponent<Card>().SetNextPosOpp(pos);
		_lib_Opp.SetMinusMana(Registry._cardinfo.GetCost(_offer_hand_card.GetComponent<Card>().Index));
	return;}
		
    //턴 종료를 위한 해제
		public void ReleaseNext(){
	
	    _lib_Player.HandAllGlowOff();_lib_Player.OffAllGlow();
		// Same turn rule as DoNextRelease, without the offense check.
		if(_turn_Count == 0 || _turn_Count == 1) {	SetPhase(TURNPHASE.TP_CHANGE);	}
		else  {SetPhase(TURNPHASE.TP_ATTCK);}	}
    
	/// <summary>
	/// Completes a release without an ability. It puts the card to sleep on its owner's field and
	/// clears the release input. For the player it relights the playable cards after 0.3 s; for the
	/// opponent, CheckFieldFull may jump to attack when the field is full. It then resets the
	/// ability state, checks the defending hero and reopens release.
	/// </summary>
	public void ReleaseAfter() {

	    
		if(GetOffense() == (int)OFF_DEF.PLAYER) {
	        _lib_Player.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
		}
		else if(GetOffense() == OFF_DEF.OPPONENT) {
	        _lib_Opp.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
		}
		// InitInputRelease clears _offer_hand_card, so it must come after the sleep call that
		// reads it.
		InitInputRelease();
           
		if(GetOffense() == (int)OFF_DEF.PLAYER)
		{
		    if(!CheckFieldFull())
            {
                StartCoroutine(NextReleaseTime());
            }
            else
            {
                _lib_Player.OffGlow();
                _lib_Opp.OffGlow();
            }



            TutorialStage stg = TutorialStage.getInstance();
            stg.NextButtonView(true);
        }
        else
        {

            CheckFieldFull();

        }
        
        InitAbilityVar();

        TutorialScene._t_manager.ViewPlate(2);
        TutorialScene._t_manager.ViewUX(2);

        
        
        CheckHP();
        _possible_release = true;
        _cardview_Input = false;
	}
	
	/// <summary>
	/// RayToCard picks a card only while this is true. EndPosition clears it when a drag commits,
	/// and release completion sets it again.
	/// </summary>
	private bool _possible_release = true;
	
	/// <summary>
	/// Same completion as ReleaseAfter, for an ability release. When no target existed, the
	/// player's type 2 and type 3 cards are removed instead of being put to sleep; the opponent's
	/// card is always put to sleep. InitAbilityVar clears _buff_After, so this runs once per
	/// release.
	/// </summary>
	public void BuffDoIt_After()
	{ if(_buff_After == true) {
		if(GetOffense() == (int)OFF_DEF.PLAYER) {
		    if(_no_buff_target == true) {
		        
		        if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 2) { NoSelectCard();  _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);}
		        else if(Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == 3)   { NoSelectCard(); _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);}
		        
		    }
		    else{	
                _lib_Player.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
		    }
		}
		else if(GetOffense() == OFF_DEF.OPPONENT) {
	        _lib_Opp.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
		}
		InitInputRelease();
        
        if(GetOffense() == (int)OFF_DEF.PLAYER)
		{
		    if(!CheckFieldFull())
            {
                StartCoroutine(NextReleaseTime());
            }
            else
            {
                _lib_Player.OffGlow();
                _lib_Opp.OffGlow();
            }



            TutorialStage stg = TutorialStage.getInstance();
            stg.NextButtonView(true);
        }
        else
        {
            CheckFieldFull();
        }

        InitAbilityVar();
        
        TutorialScene._t_manager.ViewPlate(2);
        TutorialScene._t_manager.ViewUX(2);

        
        CheckHP();
        _possible_release = true;
        _cardview_Input = false;
        }
	}
	
	
	/// <summary>
	/// Checks only the defending hero after an effect. HP of 0 or lower ends the game, reporting
	/// +Registry._uid when the opponent lost and -Registry._uid when the player lost.
	/// </summary>
	public void CheckHP()
	{
	    bool hero_dead        = false;
        int loser  = 0;
        
        if(GetDefense() == (int)OFF_DEF.PLAYER)                {   if(_lib_Player.GetHp() <= 0) { hero_dead = true; loser = 0; }   }
        else                                                        {   if(_lib_Opp.GetHp()    <= 0) { hero_dead = true; loser = 1; }   }
        
        if(hero_dead) {   SetPhase(TURNPHASE.TP_NONE); TutorialStage stage =  TutorialStage.getInstance();
            
            //자신의 아바타 체력이 0 이하: 졌을 때
            //상대의 아바타 체력이 0 이하: 이겼을 때
            if (loser == 1)
            {
                BattleLog(BATTLELOG.BATTLELOG_VICTORY, string.Empty);
                stage.SendNetwork_BattleEnd(Registry._uid, _lib_Player.GetDieCount());
            }
            else
            {
                BattleLog(BATTLELOG.BATTLELOG_DEFEATE, string.Empty);
                stage.SendNetwork_BattleEnd(-Registry._uid, _lib_Player.GetDieCount());
            }
            
            
        }
	}
	
	/// <summary>
	/// Ends the player's release after 1 s with a warning; DoNextRelease does nothing on opponent
	/// turns.
	/// </summary>
	public void AutoNextPhase()
    {
		Invoke("DoNextRelease" , 1.0f);
        TutorialStage stg = TutorialStage.getInstance();
        stg.WarnningText(UITextIndex.CANNOT_RELEASE_MORE , false);
    }
	
	IEnumerator DelayNextRelease() { yield return new WaitForSeconds(0.5f);  DoNextRelease();}
	
	public void NoSelectCard()
	{
	    GameObject[] target = new GameObject[7];
	    for(int i = 0 ; i < 7 ; i++) {   target[i] = null;  }
	}
	
	
	public void InputRelease(){
	    // All release input is held while the tutorial waits on a card view.
	    if(_view_card_index != 0) return;
	    



	    if(GetOffense() == (int)OFF_DEF.PLAYER)            {
		    // Without a pending ability, a drag releases a hand card. With one pending, the drag
		    // moves the selection UX onto a target, and MoveUX follows the pointer each frame.
		    if(!_buff_Mode){
                if(Input.GetMouseButtonDown(0) && _cardview_Input == false) { BeganPosition(); }
			    else if(Input.GetMouseButtonUp(0) && _cardview_Input == false) {  EndPosition(); }
		    }
			else if(_buff_Mode){
                if(Input.GetMouseButtonDown(0) && _cardview_Input == false) { 
                    
                    DownBuffPosition();
			    
			    }
			    else if(Input.GetMouseButtonUp(0) && _cardview_Input == false) { 
			        
			        UpBuffPostion();
			    
			    }
			    
			    if(_buff_UX_ == true) {
			        MoveUX();
			    }
			    
			}
		} 
	  }																	//버프													
	

	//드래그할 때 2점을 비교
	public Vector3 _begin_Pos			 = Vector3.zero;
	public Vector3 _end_Pos				 = Vector3.zero;

	public void BeganPosition() {                _begin_Pos = Vector3.zero; 
	                                            if(Input.touchCount == 0) { _begin_Pos = Input.mousePosition; } else { _begin_Pos = Input.GetTouch(0).position; }
	                                             RayToCard(); }
	                                            
	public void EndPosition() {                  _end_Pos = Vector3.zero; 
	                                            if(Input.touchCount == 0) { _end_Pos = Input.mousePosition; } else { _end_Pos = Input.GetTouch(0).position; }
	                                            float distance = Vector3.Distance(_begin_Pos , _end_Pos);
                                                // A release needs a clicked, glowing hand card and a
                                                // drag of at least 100 pixels. It then closes input
                                                // and release picking until ReleaseAfter_Check and
                                                // ReleaseAfter reopen them.
                                                if(_click_card == true && distance >= 100) { _input_possible = false; _cardview_Input = true;   _possible_release = false;    HandToField(); } }
	
	


    
    //Public  변수				 
	public Transform  _offer_hand_card;
	public bool _click_card					 = false;
		
	//함수
	public void RayToCard() { RaycastHit hit; Ray ray = Camera.main.ScreenPointToRay(_begin_Pos); 
	                        // A hit card becomes _offer_hand_card at once. It is kept only if
	                        // release is allowed and the card is in the player's hand, and it
	                        // counts as clicked only if it glows. A hit on anything else clears
	                        // it, and a miss changes nothing.
	                        if(Physics.Raycast(ray , out hit , Mathf.Infinity , card_layer_mask_) == true)   {            _offer_hand_card = hit.transform;
	                                                if(_possible_release)          {                                                                     if(_lib_Player.SearchHand(hit.transform.GetComponent<Card>().Unique))   { if(hit.transform.GetComponent<Card>().IsGlow) { _click_card = true; 	} else {_click_card = false;}  }
													                                else                                                            { _offer_hand_card = null; _click_card = false; }    }
											    	                            else                                                            { _offer_hand_card = null;  _click_card = false;  }
                                                                        }
    }
	
	//버프에서 확인
	public Vector3 _begin_buff_Pos		 = Vector3.zero;
	public Vector3 _end_buff_Pos		 = Vector3.zero;
	public void DownBuffPosition(){	
	    _begin_buff_Pos = Vector3.zero;
	    if(Input.touchCount == 0) { _begin_buff_Pos = Input.mousePosition; } else { _begin_buff_Pos = Input.GetTouch(0).position; }
	    
	    RaycastHit hit;Ray ray = Camera.main.ScreenPointToRay(_begin_buff_Pos);
		
		// The buff drag starts only on the selection UX layer.
		if(Physics.Raycast(ray , out hit , Mathf.Infinity , ux_layer_mask_) == true)	{ _buff_UX_ = true;	}else{_buff_UX_ = false;}							}
	
	public void UpBuffPostion(){	
	    _end_buff_Pos = Vector3.zero;
	    if(Input.touchCount == 0) { _end_buff_Pos = Input.mousePosition; } else { _end_buff_Pos = Input.GetTouch(0).position; }
	    
	    // Releasing the drag applies the ability only if a target was hovered, the target is not
	    // the released card itself, and the drag began on the UX. The single-card ApplyAbility
	    // gets libType 1 for a debuff on the opponent and 0 for a buff on the player. The buff
	    // flags are then cleared, and _buff_After tells BuffDoIt_After to finish.
	    if(_buff_SelectObject == null || _offer_hand_card == null) return;
	  int offer_uniq =_offer_hand_card.GetComponent<Card>().Unique;
	  int hit_uniq = _buff_SelectObject.GetComponent<Card>().Unique;
	  
	  if(offer_uniq == hit_uniq) return;
	  
	    if(_buff_SelectObject != null && _buff_UX_ == true){ 
			if(_buff_Opp == true)	{
				ApplyAbility(_offer_hand_card.gameObject, _buff_SelectObject, _cur_Ability_Index, 1);
				_lib_Opp.OffAllGlow(); _buff_Mode = false;  _buff_Player = false;  _buff_Opp = false;    _buff_Select = false; _buff_After = true; _buff_UX_ = false;
				_buff_SelectObject = null;
			}
			else if(_buff_Player == true) {
                ApplyAbility(_offer_hand_card.gameObject, _buff_SelectObject, _cur_Ability_Index, 0);
				_lib_Player.OffAllGlow(); _buff_Mode = false; _buff_Player = false;  _buff_Opp = false;    _buff_Select = false; _buff_After = true; _buff_UX_ = false;
				_buff_SelectObject = null;
			}
		}}
		
		private bool _buff_UX_ = false;
		private GameObject _buff_SelectObject = null;
	
	
	public void MoveUX()
	{
	    // Tracks the pointer during a buff drag. A glowing field card on the chosen side becomes
	    // the target, and the UX moves onto it, shifted by +0.3 in y and -0.5 in z.
	    Vector3 get_pos = Vector3.zero;
	    if(Input.touchCount == 0) { get_pos = Input.mousePosition; } else { get_pos = Input.GetTouch(0).position; }

        
		 RaycastHit hit;
	     Ray ray = Camera.main.ScreenPointToRay(get_pos);
	   if(Physics.Raycast(ray , out hit , Mathf.Infinity , card_layer_mask_) == true && _buff_UX_ == true)
	   {
	       if(_buff_Opp == true)  {
	           if(_lib_Opp.SearchField(hit.transform.GetComponent<Card>().Unique) == true && hit.transform.GetComponent<Card>().IsGlow == true) {
	           Vector3 new_pos = hit.transform.position ; new_pos.y += 0.3f; new_pos.z -= 0.5f;

               
               TutorialScene._t_manager.SetUXPos(new_pos);
	     
	           _buff_SelectObject = hit.transform.gameObject;  }
	       }
	       else if(_buff_Player == true) {
	           if(_lib_Player.SearchField(hit.transform.GetComponent<Card>().Unique) == true && hit.transform.GetComponent<Card>().IsGlow == true) {
	           Vector3 new_pos = hit.transform.position ; new_pos.y += 0.3f; new_pos.z -= 0.5f;
                
               TutorialScene._t_manager.SetUXPos(new_pos);
	     
	           _buff_SelectObject = hit.transform.gameObject;  }
	       }
	   }                     }
	
	
	//릴리즈 입력 초기화
	public void InitInputRelease()
	{
	    // Clears the glows and the picked card; _offer_hand_card must be non-null on entry.
	    _offer_hand_card.GetComponent<Card>().BuffGlow(false);
	    _offer_hand_card.GetComponent<Card>().CardGlow(false);
	    _offer_hand_card.GetComponent<Card>().DeBuffGlow(false);
	    _begin_Pos = Vector3.zero;   _end_Pos = Vector3.zero;
	    _offer_hand_card = null;
	    _click_card = false;
	}
	
	public void InitInputTab_Release()
	{
	    // A lighter reset used when a card view closes; the picked card is kept.
	    _begin_Pos = Vector3.zero;   _end_Pos = Vector3.zero;
	    _click_card = false;
	}
	
	
	//좌표 변환
	public Vector3 ScreenToWorld(Vector3 scPos) {
		// Camera.main.ScreenToWorldPoint treats scPos.z as the distance from the camera, so a z of
		// 0 gives the camera's own position.
		Vector3 wTemp = Camera.main.ScreenToWorldPoint (scPos);
		return wTemp;
	}
}
