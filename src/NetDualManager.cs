/*
 * Runs one side of a networked two-player card battle, phase by phase, for a Unity scene. Each
 * frame, Update first runs one-time setup when the phase has changed, then the per-phase work
 * (timers, AI turns for PvE, the battle state machine), then mouse or touch input for the phase.
 * The local phase only changes in SetPhaseNetwork_Recv; local code asks to move on through
 * SetPhaseNetwork_Send, which sends a turn pass through the stage. Two NetCardLibrary components
 * hold each side's cards, and _offense and _defense pick which one acts. Unique card IDs flow from
 * the attack phase's _attack_list, through the defense phase's blockers, into Process_Battle, and
 * end in _sleep_attack_list for the next turn change.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A MonoBehaviour: Awake builds both card libraries, Update drives the turn, and OnDestroy tears
/// the libraries down again.
/// </summary>
public class NetDualManager : MonoBehaviour
{
    /// <summary>
    /// Scene objects found by absolute path in InitDualManager; each one gets a NetCardLibrary
    /// added at runtime and is destroyed in OnDestroy.
    /// </summary>
    public GameObject _Library_Player;
    public GameObject _Library_Opp;

    /// <summary>
    /// Libraries for the local player and for the opponent. Most methods below use them without a
    /// null check, so Awake must have found both scene objects.
    /// </summary>
    public NetCardLibrary _lib_Player = null;
    public NetCardLibrary _lib_Opp = null;

    /// <summary>
    /// Layer bitmasks for Physics.Raycast. Card picks test only card_layer_mask_, and drag handles
    /// for defense and ability targeting test only ux_layer_mask_, so the two kinds of hit never
    /// mix.
    /// </summary>
    public static LayerMask card_layer_mask_ = 512;
    public static LayerMask ux_layer_mask_ = 1024;

    /// <summary>
    /// Counts finished turn changes; InitPhase_Change_First adds one each turn. The release code
    /// treats counts 0 and 1 as opening turns: it offers no release from the card view and removes
    /// magic or doppel cards without running their ability.
    /// </summary>
    public int Turn_Count
    {
        get
        {
            return _turn_Count;
        }

        set
        {
            _turn_Count = value;
        }

    }

    /// <summary>
    /// Nothing in this class sets the flag true; Process_Drop waits for it after a hand card was
    /// touched, and InitDrop clears it.
    /// </summary>
    public bool IsDrop_Select
    {
        get
        {
            return _drop_Select;
        }
        set
        {
            _drop_Select = value;
        }

    }
    /// <summary>
    /// Same flag as _cardview_Input, exposed for other components that open or close the card view.
    /// </summary>
    public bool IsCard_View
    {
        get
        {
            return _cardview_Input;
        }
        set
        {
            _cardview_Input = value;
        }
    }

    /// <summary>
    /// _game_phase is written only by SetPhaseNetwork_Recv and InitDualManager. _old_game_phase
    /// holds the phase whose entry setup last ran, so a difference between the two triggers
    /// DoInitDualProcess once.
    /// </summary>
    private TURNPHASE _game_phase = TURNPHASE.TP_NONE;
    private TURNPHASE _old_game_phase = TURNPHASE.TP_NONE;

    /// <summary>
    /// Each list holds boxed int unique IDs. _attack_list holds declared attackers, _defense_list
    /// holds cards that chose to block, and _sleep_attack_list holds attackers already resolved in
    /// battle, which are put to sleep at the next turn change.
    /// </summary>
    public ArrayList _attack_list;
    public ArrayList _defense_list;
    public ArrayList _sleep_attack_list;

    /// <summary>
    /// Which side attacks and which defends this turn. The two values are swapped together in
    /// InitPhase_Change_First and set together in FirstHandSetting.
    /// </summary>
    OFF_DEF _offense;
    OFF_DEF _defense;

    int _turn_Count = 0;

    /// <summary>
    /// Drop-phase state: _drop_touch marks that a glowing hand card was pressed, and
    /// _drop_hand_card is that card.
    /// </summary>
    bool _drop_Select = false;
    bool _drop_touch = false;
    Transform _drop_hand_card = null;
    Vector3 _begin_Drop_Pos = Vector3.zero;
    Vector3 _end_Drop_Pos = Vector3.zero;
    /// <summary>
    /// Countdown seconds for the forced drop; Process_Drop reads it only while _drop_Timer is true.
    /// </summary>
    float _drop_Timer_sec = 0f;
    bool _drop_Timer = false;
    /// <summary>
    /// Latch that lets Process_Drop ask for the next phase once per drop phase.
    /// InitPhase_Draw_First clears it.
    /// </summary>
    bool _once_drop = false;

    public bool _cardview_Input = false; // 카드뷰가 활성화되어 있는 동안은 입력을 막음.
    /// <summary>
    /// Card under the last tap for the card view; HandToView needs it and InitTabView clears it.
    /// </summary>
    public Transform _view_card = null;
    Vector3 _begin_view_Pos = Vector3.zero;
    Vector3 _end_view_Pos = Vector3.zero;

    /// <summary>
    /// Master switch for InputProcess. It is cleared while a release is on its way to the server
    /// and set again when the released card has landed.
    /// </summary>
    public bool _input_possible = true;

    /// <summary>
    /// When true, Update returns at once, which freezes phases, timers and input together.
    /// </summary>
    public bool _battle_End_Loof = false;


    #region Ability
    /// <summary>
    /// Active-ability state. _buff_Mode means a released card has an ability pending, _buff_Select
    /// means the user must choose a target, _buff_Player or _buff_Opp names the side to choose on,
    /// and _buff_After tells BuffDoIt_After to finish the release.
    /// </summary>
    bool _buff_Mode = false;
    bool _buff_Select = false;
    bool _buff_Player = false;
    bool _buff_Opp = false;
    bool _buff_After = false;
    /// <summary>
    /// Ability table index of the pending ability; ApplyAbility and the network sends read it.
    /// </summary>
    int _cur_Ability_Index = 0;
    bool _no_buff_target = false; // 쓰이지 않는 카드 room off 판별용.
    #endregion

    #region Attack Variable
    /// <summary>
    /// Attack-phase countdown, ticked by TimerCheck_Attack while _phase_Timer_Attack is true.
    /// </summary>
    float _Time_Attack;
    bool _phase_Timer_Attack = false;
    /// <summary>
    /// Own field card pressed at the start of an attack swipe, with the press and release positions
    /// used to judge its direction.
    /// </summary>
    Transform _attack_Field_Card = null;
    Vector3 _begin_Att_Pos = Vector3.zero;
    Vector3 _end_Att_Pos = Vector3.zero;
    bool _attack_click = false;
    /// <summary>
    /// _turn_end_attack stops Process_Attack once the phase has been handed on; _timeuse_end makes
    /// the 1.5 second cleanup run once.
    /// </summary>
    bool _turn_end_attack = false;
    bool _timeuse_end = false;
    #endregion

    #region Battle Variable
    /// <summary>
    /// battle_processing_ becomes true at BP_END so Process_Battle stops until InitBattleTurn
    /// clears it. _battle_process is false while the state machine waits for an effect callback to
    /// resume it.
    /// </summary>
    bool battle_processing_ = false;
    bool _battle_process = true;

    // Defense phase variable
    BATTLEPHASE _bp_state = BATTLEPHASE.BP_NONE;
    /// <summary>
    /// Attacker and blocker in the current fight, as unique ID and as scene object.
    /// </summary>
    int _cur_attack_uniq = 0;
    GameObject _attack_card_obj = null;
    int _cur_defense_uniq = 0;
    GameObject _defense_card_obj = null;

    /// <summary>
    /// How many attackers may still be popped; InitBattleTurn sets it to the attack list size, so
    /// the battle ends after that many pops even if the list still has entries.
    /// </summary>
    int _attack_pops_left = 0;
    #endregion

    #region Defense Variable
    /// <summary>
    /// Defense-phase countdown and drag state: the pressed own field card, the attacker it was
    /// dragged onto, and a latch set once the phase is handed on.
    /// </summary>
    float _Time_Defense;
    bool _phase_Timer_Defense = false;
    Vector3 _begin_Def_Pos = Vector3.zero;
    bool _defense_click = false;
    Transform _defense_Field_Card = null;
    bool _defense_other_click = false;
    Transform _defense_slide_other = null;
    bool _turn_end_defense = false;

    /// <summary>
    /// _defense_UX is true when the press began on a UX-layer handle; _select_DefenseIndex is the
    /// pressed card's field slot, or -1 when no drag is active.
    /// </summary>
    bool _defense_UX = false;
    int _select_DefenseIndex = -1;
    /// <summary>
    /// When set, NextReleaseTime waits 0.8 seconds in SupplyDelay before lighting the next
    /// releasable cards; it is cleared after one use.
    /// </summary>
    public bool _supply_Delay = false;

    /// <summary>
    /// World position of the pressed defender, used to snap its handle back when no attacker is
    /// chosen.
    /// </summary>
    Vector3 _ux_OriginPos = Vector3.zero;

    /// <summary>
    /// Process_Release sets this false in the last 4 seconds of the release timer, and
    /// ReleaseCardView refuses releases while it is false.
    /// </summary>
    public bool _timeRelease = true;

    #endregion

    #region Release Variable
    /// <summary>
    /// Release-phase countdown, ticked by TimerCheck.
    /// </summary>
    float _phase_Time = 0f;
    bool _phase_Timer = false;
    /// <summary>
    /// Lets taps open the card view and start releases; it is cleared while a release or ability
    /// targeting is in progress.
    /// </summary>
    public bool _possible_release = false;
    Vector3 _begin_Pos = Vector3.zero;
    Vector3 _end_Pos = Vector3.zero;
    /// <summary>
    /// _send_hand_card is the hand card picked to send; _offer_hand_card is the card the server
    /// confirmed, which moves to the field and whose ability is handled.
    /// </summary>
    public bool _click_card = false;
    public Transform _send_hand_card = null;
    public Transform _offer_hand_card = null;

    Vector3 _begin_buff_Pos = Vector3.zero;
    Vector3 _end_buff_Pos = Vector3.zero;

    /// <summary>
    /// _buff_UX_ marks a drag of the ability target handle, and _buff_SelectObject is the field
    /// card last hovered as a valid target.
    /// </summary>
    bool _buff_UX_ = false;
    GameObject _buff_SelectObject = null;
    bool _turn_end_ = false;
    /// <summary>
    /// _cardMoving is true from a confirmed release until the card has been handled after landing;
    /// _releaseTimeOut marks that the release timer ran out while a card may still be moving;
    /// _timeout_Once makes that timeout run once.
    /// </summary>
    bool _cardMoving = false;
    bool _releaseTimeOut = false;
    bool _timeout_Once = false;
    #endregion

    #region InGame Tools
    /// <summary>
    /// Builds the libraries and lists in Awake so they exist before the first Update.
    /// </summary>
    private void Awake()
    {
        InitDualManager();

    }

    private void Start()
    {

    }

    /// <summary>
    /// Order matters: entry setup runs before per-phase work so a new phase's timers are set before
    /// they are counted, and input runs last on the updated state.
    /// </summary>
    private void Update()
    {
        if (_battle_End_Loof)
            return;

        DoInitDualProcess();
        DoDualProcess();
        InputProcess();

    }

    /// <summary>
    /// Entry setup for a phase, run in the first Update after SetPhaseNetwork_Recv changed the
    /// phase. The early return makes it run once per change; when both phases are TP_NONE at start
    /// it does nothing.
    /// </summary>
    public void DoInitDualProcess()
    {
        if (GetOldPhase() == GetPhase())
        {
            return;
        }

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.WarnningText(UITextIndex.HAND_DECK_FULL, true);

        // Label slot for the phase banner, e.g. TP_ATTCK gives 4 and TP_END gives 7; TP_CHANGE and
        // TP_START share 0.
        int labelindex = 0;
        switch (GetPhase())
        {
            case TURNPHASE.TP_CHANGE:
                InitPhase_Change_First();
                labelindex = 0;
                break;
            case TURNPHASE.TP_START:
                InitPhase_Start_First();
                labelindex = 0;
                break;
            case TURNPHASE.TP_DROP:
                InitPhase_Drop_First();
                labelindex = 1;
                break;
            case TURNPHASE.TP_DRAW:
                InitPhase_Draw_First();
                labelindex = 2;
                break;
            case TURNPHASE.TP_RELEASE:
                InitPhase_Release_First();
                labelindex = 3;
                break;
            case TURNPHASE.TP_ATTCK:
                InitPhase_Attack_First();
                labelindex = 4;
                break;
            case TURNPHASE.TP_DEFENSE:
                InitPhase_Defense_First();
                labelindex = 5;
                break;
            case TURNPHASE.TP_BATTLE:
                BattleLog(BATTLELOG.BATTLELOG_BATTLESTART, string.Empty, string.Empty);
                InitBattleTurn();
                labelindex = 6;
                break;
            case TURNPHASE.TP_END:
                InitPhase_End_First();
                labelindex = 7;
                break;
        }
        // Banner owner: 0 when the local player attacks this turn, 1 otherwise.
        int who = 0;
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            who = 0;

        }
        else
        {
            who = 1;
        }
        // The banner shows the turn one-based: a _turn_Count of 2 is shown as turn 3.
        stg.TurnPhaseView(who, labelindex, _turn_Count + 1);

        // Clears the end-of-phase latches so the new phase's processing can hand the phase on
        // again.
        _turn_end_defense = false;
        _turn_end_ = false;
        _turn_end_attack = false;
        // Recording the phase last makes the next frame's equality check return early.
        SetOldPhase(GetPhase());
    }

    /// <summary>
    /// Per-frame phase work. TP_CHANGE, TP_START, TP_DRAW and TP_END do all their work in their
    /// entry setup, so they have nothing here.
    /// </summary>
    public void DoDualProcess()
    {
        switch (GetPhase())
        {
            case TURNPHASE.TP_CHANGE:
                break;
            case TURNPHASE.TP_START:
                break;
            case TURNPHASE.TP_DROP:
                Process_Drop();
                break;
            case TURNPHASE.TP_DRAW:
                break;
            case TURNPHASE.TP_RELEASE:
                Process_Release();
                break;
            case TURNPHASE.TP_ATTCK:
                Process_Attack();
                break;
            case TURNPHASE.TP_DEFENSE:
                Process_Defense();
                break;
            case TURNPHASE.TP_BATTLE:
                // battle_processing_ stops the battle state machine after BP_END until
                // InitBattleTurn runs for the next battle phase.
                if (!battle_processing_)
                {
                    Process_Battle();
                }
                break;
            case TURNPHASE.TP_END:
                break;
        }

    }

    /// <summary>
    /// Routes one frame of pointer input. Nothing runs while _input_possible is false or a popup
    /// holds input. TabViewRay runs before the phase handler, so a single press can count both as a
    /// card-view tap and as a phase action.
    /// </summary>
    public void InputProcess()
    {
        if (_input_possible == false)
            return;

        if (Registry._game_in_popup_input == true)
        {
            return;
        }
        TabViewRay();
        switch (GetPhase())
        {
            case TURNPHASE.TP_DROP:
                InputDrop();
                break;
            case TURNPHASE.TP_RELEASE:
                InputRelease();
                break;
            case TURNPHASE.TP_ATTCK:
                InputAttack();
                break;
            case TURNPHASE.TP_DEFENSE:
                InputDefense();
                break;
        }
    }

    /// <summary>
    /// Ends the local side's current action phase early; only release, attack and defense react,
    /// and each Do method checks that the local side is the one acting.
    /// </summary>
    public void NextState()
    {
        InitTabView();

        switch (GetPhase())
        {
            case TURNPHASE.TP_RELEASE:
                DoNextRelease();
                break;
            case TURNPHASE.TP_ATTCK:
                DoNextAttack();
                break;
            case TURNPHASE.TP_DEFENSE:
                DoNextDefense();
                break;
        }

    }

    /// <summary>
    /// Finishes the player's release phase: stops its timer and input, cancels a pending
    /// SupplyDelay, hides glows and the ability plate, and asks for the next phase.
    /// </summary>
    public void DoNextRelease()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            InitPhaseTimer();
            InitInputRelease();
            InitInputTab_Release();

            // StopCoroutine with a string stops only coroutines started by that name, which is how
            // NextReleaseTime starts SupplyDelay.
            StopCoroutine("SupplyDelay");

            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
            stg.LeftSecondView(false, 0);
            _lib_Player.OffGlow();
            _lib_Player.OffAllGlow();
            _lib_Opp.OffAllGlow();
            NetGame._gm._net_bs.ViewPlate(2);
            NetGame._gm._net_bs.ViewUX(2);

            // Sends the turn pass only if the phase is still release, so a phase already moved on
            // by the server is not passed twice.
            if (GetPhase() == TURNPHASE.TP_RELEASE)
            {
                SetPhaseNetwork_Send();
            }
        }
    }

    /// <summary>
    /// Finishes the player's attack phase: stops the attack timer, logs the attack set, cancels the
    /// stage's attack-all coroutine, hides glows, locks attack buttons and asks for the next phase
    /// if still in attack.
    /// </summary>
    public void DoNextAttack()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            InitPhaseTimer_Attack();

            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
            stg.LeftSecondView(false, 0);

            BattleLog(BATTLELOG.BATTLELOG_SETATTACK, string.Empty, string.Empty);
            stg.StopCoroutine("InvokeAttackAll");

            _lib_Player.OffGlow();
            _lib_Player.OffAllGlow();
            _lib_Opp.OffAllGlow();
            stg.SetPossibleAttack(false);

            if (GetPhase() == TURNPHASE.TP_ATTCK)
            {
                SetPhaseNetwork_Send();
            }
        }

    }

    /// <summary>
    /// Finishes the local defense when the player is the defender: stops the timer, logs, hides
    /// glows and the defense handles, and asks for the next phase if still in defense.
    /// </summary>
    public void DoNextDefense()
    {
        if (GetDefense() == OFF_DEF.PLAYER)
        {
            InitPhaseTimer_Defense();
            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
            stg.LeftSecondView(false, 0);

            BattleLog(BATTLELOG.BATTLELOG_SETDEFENDE, string.Empty, string.Empty);
            _lib_Player.OffGlow();
            _lib_Player.OffAllGlow();
            _lib_Opp.OffAllGlow();
            NetGame._gm._net_bs.UnViewDefenseUx();
            if (GetPhase() == TURNPHASE.TP_DEFENSE)
            {
                SetPhaseNetwork_Send();
            }
        }
    }
    #endregion

    #region Drop Select

    /// <summary>
    /// Only the attacking side drops cards, and input is ignored while the card view is open.
    /// </summary>
    public void InputDrop()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {

            if (Input.GetMouseButtonDown(0) && !_cardview_Input)
            {
                BeginDropPosition();
            }
            else if (Input.GetMouseButtonUp(0) && !_cardview_Input)
            {
                EndDropPosition();

            }

        }
    }


    /// <summary>
    /// Takes the press position from the first touch when one exists, otherwise from the mouse,
    /// then tests which card was pressed.
    /// </summary>
    public void BeginDropPosition()
    {
        _begin_Drop_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _begin_Drop_Pos = Input.mousePosition;
        }
        else
        {
            _begin_Drop_Pos = Input.GetTouch(0).position;
        }

        RayDropFirst();
    }

    /// <summary>
    /// A drop needs a drag of at least 100 screen pixels from a valid card. E.g. pressing at
    /// (500,200) and releasing at (500,320) gives 120 and drops the card; releasing at (500,250)
    /// gives 50 and clears the selection.
    /// </summary>
    public void EndDropPosition()
    {
        _end_Drop_Pos = Vector3.zero;

        if (Input.touchCount == 0)
        {
            _end_Drop_Pos = Input.mousePosition;
        }
        else
        {
            _end_Drop_Pos = Input.GetTouch(0).position;
        }

        float len = Vector3.Distance(_begin_Drop_Pos, _end_Drop_Pos);
        if (_drop_touch == true)
        {
            if (len >= 100)
            {
                DoDropSelect();
            }
            else
            {
                InitDrop();
            }
        }
    }

    /// <summary>
    /// Accepts only a card in the player's hand that glows; InitPhase_Drop_First lit the hand with
    /// DropHandAllGlowOn. The hit object is assumed to carry a Card component.
    /// </summary>
    public void RayDropFirst()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(_begin_Drop_Pos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, card_layer_mask_))
        {
            if (_lib_Player.SearchHand(hit.transform.GetComponent<Card>().Unique) && hit.transform.GetComponent<Card>().IsGlow)
            {
                _drop_hand_card = hit.transform;
                _drop_touch = true;
            }
        }

    }

    /// <summary>
    /// Per-frame drop phase. The _once_drop latch makes it hand the phase on once. For the
    /// attacking player, a hand under 6 with nothing touched needs no drop and moves on after 0.5
    /// seconds; a touched and confirmed drop moves on too; otherwise the timer forces a drop. In
    /// PvE the AI handles the opponent's drop; in PvP nothing is done locally for the opponent.
    /// </summary>
    public void Process_Drop()
    {
        if (_once_drop == true)
            return;

        if (GetOffense() == OFF_DEF.PLAYER)
        {
            // Invoke calls the method by its name string, so renaming SetPhaseNetwork_Send breaks
            // this and the other Invoke calls.
            if (_lib_Player.GetHandCount() < 6 && _drop_touch == false)
            {
                InitDropTimer();
                Invoke("SetPhaseNetwork_Send", 0.5f);
                _once_drop = true;
            }
            if (_drop_touch && _drop_Select)
            {
                InitDrop();
                InitDropTimer();
                Invoke("SetPhaseNetwork_Send", 0.5f);
                _once_drop = true;
            }
            if (_drop_Timer)
            {
                // CheckDropTimer truncates, so the clock reads 1 once fewer than 2 seconds remain;
                // e.g. 1.9 seconds left gives 1 and fires the forced drop.
                int clock = CheckDropTimer();
                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                stg.LeftSecondView(_drop_Timer, clock);
                if (clock <= 1)
                {
                    InitDrop();
                    InitDropTimer();
                    stg.LeftSecondView(_drop_Timer, 0);
                    // The forced drop picks the player's lowest-cost hand card and sends it
                    // exactly as if the user had dragged it.
                    int low_uniq = _lib_Player.SearchLowCost();
                    _drop_hand_card = _lib_Player.GetCardObject(low_uniq).transform;
                    _drop_touch = true;
                    DoDropSelect();
                }
            }
        } // opp hand set drop

        else if (GetOffense() == OFF_DEF.OPPONENT && Registry._enemyInfo._is_PvE == true)
        {
            if (_lib_Opp.GetHandCount() < 6)
            {
                Invoke("SetPhaseNetwork_Send", 0.5f);
                _once_drop = true;
            }
            else if (_lib_Opp.GetHandCount() == 6)
            {
                if (NetGame._gm._ai.IsThinking == false)
                {
                    NetGame._gm._ai.AIThink("Drop"); //must thinking
                }
                else
                {
                    if (NetGame._gm._ai.TurnOver == true)
                    {
                        NetGame._gm._ai.IsThinking = false;
                        NetGame._gm._ai.TurnOver = false;
                        StartCoroutine(DelayDropNextOpp());
                        _once_drop = true;
                    }
                }
            }
        }


    }

    /// <summary>
    /// One-second pause after the AI's drop before asking for the next phase.
    /// </summary>
    IEnumerator DelayDropNextOpp()
    {
        yield return new WaitForSeconds(1);
        SetPhaseNetwork_Send();
    }


    /// <summary>
    /// 이하, OtherPlayer일때
    /// </summary>
    public void DrawOpp(int uniq)
    {
        // Adds the card with this unique ID to the opponent's library.
        _lib_Opp.Draw(uniq);
    }

    /// <summary>
    /// Adds the card with this unique ID to the player's library.
    /// </summary>
    public void DrawPlayer(int uniq)
    {
        _lib_Player.Draw(uniq);
    }

    #endregion

    #region Phase Start
    /// <summary>
    /// Start of a turn: hides the next button, shows whose turn it is, and clears the released and
    /// viewed cards so nothing from the last turn carries over.
    /// </summary>
    public void InitPhase_Start_First()
    {
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.NextButtonViewImm(false);

        if (GetOffense() == OFF_DEF.PLAYER)
        {
            stg.TurnTitleView(0);
        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            stg.TurnTitleView(1);
        }

        _offer_hand_card = null;
        _view_card = null;

        BattleLog(BATTLELOG.BATTLELOG_TURNSTART, string.Empty, string.Empty);
    }
    #endregion

    #region Phase End
    /// <summary>
    /// End of a turn: both libraries regenerate field cards, reset their battle state and sync with
    /// the server data; then every magic card still on either field is removed.
    /// </summary>
    public void InitPhase_End_First()
    {
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.NextButtonViewImm(false);

        BattleLog(BATTLELOG.BATTLELOG_TURNOFF, string.Empty, string.Empty);

        _lib_Player.ReFieldRegeneration();
        _lib_Opp.ReFieldRegeneration();

        _lib_Player.InitBattleTurn();
        _lib_Opp.InitBattleTurn();
        _lib_Player.SyncServerInfo_ClientInfo();
        _lib_Opp.SyncServerInfo_ClientInfo();

        // Field cards are looked up by unique ID and their type is taken from the card table; only
        // CARDTYPE_MAGIC cards are marked dead.
        for (int i = 0; i < _lib_Player.GetFieldCount(); ++i)
        {
            int type = Registry._cardinfo.GetType(_lib_Player.GetCard(_lib_Player.GetFieldCard()[i]).Index);
            if (type == (int)CARDTYPE.CARDTYPE_MAGIC)
            {
                _lib_Player.SetCardDie(_lib_Player.GetFieldCard()[i]);
            }

        }
        for (int j = 0; j < _lib_Opp.GetFieldCount(); ++j)
        {
            int type = Registry._cardinfo.GetType(_lib_Opp.GetCard(_lib_Opp.GetFieldCard()[j]).Index);
            if (type == (int)CARDTYPE.CARDTYPE_MAGIC)
            {
                _lib_Opp.SetCardDie(_lib_Opp.GetFieldCard()[j]);
            }
        }

    }
    #endregion

    #region Phase Draw
    /// <summary>
    /// Entry of the draw phase: hides the next button and logs the draw.
    /// </summary>
    public void InitPhase_Draw_First()
    {
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.NextButtonViewImm(false);

        _once_drop = false; //hand count check begin again..
        BattleLog(BATTLELOG.BATTLELOG_DRAWSTART, string.Empty, string.Empty);
    }
    #endregion

    #region Phase Drop
    /// <summary>
    /// Entry of the drop phase: resets drop input and timer. Only when the player attacks with 6 or
    /// more cards in hand does it light the hand, open the drop state and start the countdown;
    /// otherwise Process_Drop sees no drop is needed.
    /// </summary>
    public void InitPhase_Drop_First()
    {
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.NextButtonViewImm(false);

        InitDrop();
        InitDropTimer();
        if (GetOffense() == OFF_DEF.PLAYER && _lib_Player.GetHandCount() >= 6)
        {
            _lib_Player.DropHandAllGlowOn();
            _lib_Player.DropOnHand();
            SetDropTimer();
            stg.WarnningText(UITextIndex.HAND_DECK_FULL, false);
        }
    }
    #endregion
    #region Phase Change
    /// <summary>
    /// Turn change. The old offense must still be set when InitTurnPhaseBefore runs, since it
    /// decides whose attackers are put to sleep; the swap follows, and InitTurnAfter then wakes the
    /// new attacker's cards.
    /// </summary>
    public void InitPhase_Change_First()
    {
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.NextButtonViewImm(false);

        InitTurnPhaseBefore();

        _turn_Count = _turn_Count + 1;
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            SetOffense(OFF_DEF.OPPONENT);
            SetDefense(OFF_DEF.PLAYER);
        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            SetOffense(OFF_DEF.PLAYER);
            SetDefense(OFF_DEF.OPPONENT);
        }

        InitTurnAfter();

    }
    #endregion
    #region Battle Log
    /// <summary>
    /// Writes a formatted line to the stage log, prefixed with the turn. E.g. in turn 3,
    /// BATTLELOG_SETDEFENDE with "Enemy" and a card name gives "[Turn 3] " plus the table text
    /// formatted with those two values. DAMAGEHERO formats the damage first and the side second;
    /// EFFECTAPPLY uses only the card name; other entries ignore the arguments.
    /// </summary>
    public void BattleLog(BATTLELOG log, string playerenemy, string cardname = "", int damage = 0)
    {
        string src = Registry._uitext._battlelog_info[(int)log]._text;
        string header = "[Turn " + _turn_Count.ToString() + "] ";

        // Copies the turn count to the game manager on every log line.
        NetGame._gm._turn_PlayCount = _turn_Count;

        if (log == BATTLELOG.BATTLELOG_SETDEFENDE || log == BATTLELOG.BATTLELOG_BEENDESTROY)
        {
            header = header + string.Format(src, playerenemy, cardname);
        }
        else if (log == BATTLELOG.BATTLELOG_EFFECTAPPLY)
        {
            header = header + string.Format(src, cardname);
        }
        else if (log == BATTLELOG.BATTLELOG_DAMAGEHERO)
        {
            header = header + string.Format(src, damage, playerenemy);
        }
        else
        {
            header = header + src;
        }

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.AddTextLog((int)log, header);

    }
    #endregion

    #region Drop Func
    /// <summary>
    /// Clears the drop selection and its press positions; the timer is kept apart in InitDropTimer.
    /// </summary>
    public void InitDrop()
    {
        _drop_touch = false;
        _drop_Select = false;
        _drop_hand_card = null;
        _begin_Drop_Pos = Vector3.zero;
        _end_Drop_Pos = Vector3.zero;
    }

    public void InitDropTimer()
    {
        _drop_Timer_sec = 0f;
        _drop_Timer = false;
    }

    /// <summary>
    /// Starts the forced-drop countdown from the configured draw/drop time.
    /// </summary>
    public void SetDropTimer()
    {
        _drop_Timer_sec = Registry._battle_draw_drop_Time;
        _drop_Timer = true;
    }

    /// <summary>
    /// Counts the drop timer down by the frame time and returns whole seconds left, truncated. E.g.
    /// 2.70 minus a 0.016 frame gives 2.684 and returns 2. When it reaches zero the timer stops and
    /// 0 is returned; with the timer off it also returns 0.
    /// </summary>
    public int CheckDropTimer()
    {
        int iTime = 0;
        if (_drop_Timer)
        {
            _drop_Timer_sec = _drop_Timer_sec - Time.deltaTime;
            iTime = (int)_drop_Timer_sec;

            if (_drop_Timer_sec <= 0)
            {
                _drop_Timer = false;
                _drop_Timer_sec = 0;
                iTime = 0;
            }
        }
        return iTime;
    }

    /// <summary>
    /// Commits the drop of _drop_hand_card: turns hand glows and drop mode off, marks the card
    /// dropped locally, then sends its index and unique ID. A null card only resets the selection.
    /// </summary>
    public void DoDropSelect()
    {
        if (_drop_hand_card == null)
        {
            InitDrop();
            return;
        }
        _lib_Player.HandAllGlowOff();
        _lib_Player.DropOffHand();
        _lib_Player.SetHandDrop(_drop_hand_card.GetComponent<Card>().Unique);
        int uniqs = _drop_hand_card.GetComponent<Card>().Unique;
        int index = _drop_hand_card.GetComponent<Card>().Index;

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Drop(index, uniqs);

        InitDropTimer();
    }

    /// <summary>
    /// Applies the opponent's drop, received as a unique ID, to the opponent's library.
    /// </summary>
    public void DropSelectOpp(int uniq)
    {
        if (Registry._enemyInfo._is_PvE == true)
        {
        }
        _lib_Opp.SetHandDrop(uniq);
    }
    #endregion
    #region Phase Change Function CallBack
    /// <summary>
    /// Turn cleanup, run with the offense of the ending turn. The attacker's resolved cards are put
    /// to sleep, the defender's block lines are cleared, every attack line and all three lists are
    /// emptied, and both libraries reset their turn state.
    /// </summary>
    public void InitTurnPhaseBefore()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            foreach (int uniq in _sleep_attack_list)
            {
                _lib_Player.AfterAttackSleep(uniq, true);

            }

            foreach (int uniq in _defense_list)
            {
                _lib_Opp.DefenseLine_Clear(uniq);
            }
        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            foreach (int uniq in _sleep_attack_list)
            {
                _lib_Opp.AfterAttackSleep(uniq, true);
            }
            foreach (int uniq in _defense_list)
            {
                _lib_Player.DefenseLine_Clear(uniq);
            }
        }
        // attack line clear all
        _lib_Player.ClearAllLine();
        _lib_Opp.ClearAllLine();
        _defense_list.Clear();
        _attack_list.Clear();
        _sleep_attack_list.Clear();

        _lib_Player.InitTurnPhase_Library();
        _lib_Opp.InitTurnPhase_Library();

    }

    /// <summary>
    /// Runs after the swap, so the side now attacking gets its sleeping cards checked for waking.
    /// </summary>
    public void InitTurnAfter()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            _lib_Player.CheckSleepOff();
        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            _lib_Opp.CheckSleepOff();
        }

    }
    #endregion
    #region Start 5 Hand
    /// <summary>
    /// Sets the opening order and draws the player's opening hand. PvE puts the player first and
    /// resets the AI; PvP follows Registry._battle_First. The first five entries of cards are
    /// drawn, so the array needs at least five.
    /// </summary>
    public void FirstHandSetting(UserCard[] cards)
    {
        if (Registry._enemyInfo._is_PvE == true)
        {
            SetOffense(OFF_DEF.PLAYER);
            SetDefense(OFF_DEF.OPPONENT);
            NetGame._gm._ai.InitAI();
        }
        else if (Registry._battle_First)
        {
            SetOffense(OFF_DEF.PLAYER);
            SetDefense(OFF_DEF.OPPONENT);

        }
        else
        {
            SetOffense(OFF_DEF.OPPONENT);
            SetDefense(OFF_DEF.PLAYER);

        }
        for (int k = 0; k < 5; k++)
        {
            _lib_Player.Draw(cards[k].card_unique);
        }

    }
    #endregion
    #region Start 5 EnemyHand
    /// <summary>
    /// Draws the opponent's opening hand from the first five entries of cards.
    /// </summary>
    public void EnemyHandSetting(UserCard[] cards)
    {
        for (int k = 0; k < 5; k++)
        {
            print(" enemy draw " + cards[k].card_unique);
            _lib_Opp.Draw(cards[k].card_unique);
        }
    }
    #endregion

    #region Set Phase Funcion
    /// <summary>
    /// Asks the server to pass the turn phase; the local phase does not change until the server's
    /// reply reaches SetPhaseNetwork_Recv.
    /// </summary>
    public void SetPhaseNetwork_Send()
    {
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_TurnPass(TURNPHASE.TP_NONE);
    }

    /// <summary>
    /// The only place a new phase is taken in; its entry setup runs in the next Update.
    /// </summary>
    public void SetPhaseNetwork_Recv(TURNPHASE tp)
    {
        _game_phase = tp;

    }
    public TURNPHASE GetPhase()
    {
        return _game_phase;
    }

    public void SetOldPhase(TURNPHASE tp)
    {
        _old_game_phase = tp;
    }

    public TURNPHASE GetOldPhase()
    {
        return _old_game_phase;
    }

    // offense, defense
    public void SetOffense(OFF_DEF od)
    {
        _offense = od;
    }
    public OFF_DEF GetOffense() //공격자.
    {
        return _offense;
    }

    public void SetDefense(OFF_DEF od)
    {
        _defense = od;
    }
    public OFF_DEF GetDefense() // 수비자.
    {
        return _defense;
    }

    #endregion

    #region DualManager Initialize
    /// <summary>
    /// Finds the two scene objects, adds a NetCardLibrary to each and tags it as player or
    /// opponent, then resets phases, lists and view state. Either object missing logs an error and
    /// stops the setup there.
    /// </summary>
    public void InitDualManager()
    {
        _Library_Player = GameObject.Find("/GameSystem/DualManager/Player");
        if (_Library_Player == null)
        {
            Debug.LogError(" DualManager Player Initialize fail");
            return;
        }

        _lib_Player = _Library_Player.AddComponent("NetCardLibrary") as NetCardLibrary;
        _lib_Player.LIB_TYPE = LIBTYPE.LIBTYPE_PLAYER;

        _Library_Opp = GameObject.Find("/GameSystem/DualManager/Opp");
        if (_Library_Opp == null)
        {
            Debug.LogError(" DualManager Opp Initialize fail");
            return;
        }
        _lib_Opp = _Library_Opp.AddComponent("NetCardLibrary") as NetCardLibrary;
        _lib_Opp.LIB_TYPE = LIBTYPE.LIBTYPE_OPP;

        // Both phases start as TP_NONE and compare equal, so no entry setup runs until the first
        // phase arrives from the server.
        _game_phase = TURNPHASE.TP_NONE;
        _old_game_phase = TURNPHASE.TP_NONE;

        _attack_list = new ArrayList();
        _defense_list = new ArrayList();
        _sleep_attack_list = new ArrayList();

        _turn_Count = 0;

        _cardview_Input = false;
        _offer_hand_card = null;
        _view_card = null;

    }
    #endregion
    #region CardView
    /// <summary>
    /// Card-view taps are read only while _possible_release is true, which keeps them off during a
    /// release or ability targeting.
    /// </summary>
    public void TabViewRay()
    {
        if (_possible_release == false)
            return;

        if (Input.GetMouseButtonDown(0) && !_cardview_Input)
        {
            BeginTab();
        }
        else if (Input.GetMouseButtonUp(0) && !_cardview_Input)
        {
            EndTab();
        }
    }

    /// <summary>
    /// Records the press position, touch first then mouse, and looks for a face-up card under it.
    /// </summary>
    public void BeginTab()
    {
        _begin_view_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _begin_view_Pos = Input.mousePosition;
        }
        else
        {
            _begin_view_Pos = Input.GetTouch(0).position;
        }
        RayViewFirst();
    }

    /// <summary>
    /// A release within 5 pixels of the press is a tap and opens the card view; a longer drag
    /// discards the candidate so drags for other actions do not open it. E.g. moving 3 pixels opens
    /// the view; moving 40 does not.
    /// </summary>
    public void EndTab()
    {
        _end_view_Pos = Vector3.zero;

        if (Input.touchCount == 0)
        {
            _end_view_Pos = Input.mousePosition;
        }
        else
        {
            _end_view_Pos = Input.GetTouch(0).position;
        }

        float len = Vector3.Distance(_begin_view_Pos, _end_view_Pos);
        if (_view_card != null)
        {
            if (len <= 5f)
            {
                HandToView();
            }
            else
            {
                _view_card = null;
                _cardview_Input = false;
                _begin_view_Pos = Vector3.zero;
                _end_view_Pos = Vector3.zero;
            }
        }



    }

    /// <summary>
    /// Any card-layer hit counts, on either side of the board, as long as its back object is
    /// hidden.
    /// </summary>
    public void RayViewFirst()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(_begin_view_Pos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, card_layer_mask_))
        {
            /// 해당 카드가 지금 뒷면으로 되어있다면 뷰는 작동하지 않게 처리.
            if (hit.transform.GetComponent<Card>()._back_CardObject.activeSelf == false)
                _view_card = hit.transform;
        }

    }

    /// <summary>
    /// Opens the card view for _view_card and blocks other input while it is open. The view offers
    /// a release button only when the player is attacking in the release phase, the card is still
    /// in the player's hand, mana covers its cost, the turn count is past 1, and the field has
    /// fewer than 7 cards. E.g. 3 mana and a cost of 4 shows the card without the button.
    /// </summary>
    public void HandToView()
    {
        if (_view_card == null)
            return;

        _cardview_Input = true;

        int index = _view_card.GetComponent<Card>().Index;
        int uniqs = _view_card.GetComponent<Card>().Unique;

        bool flg_released = false;
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            if (GetPhase() == TURNPHASE.TP_RELEASE)
            {
                GameObject go = _lib_Player.GetCardObject(uniqs);
                if (go != null)
                {
                    if (go.GetComponent<Card>().Index == index && _lib_Player.SearchHand(uniqs))
                    {
                        int cost = Registry._cardinfo.GetCost(index);
                        if (_lib_Player.GetMana() >= cost && _turn_Count != 0 && _turn_Count != 1 && _lib_Player.GetFieldCount() < 7)
                        {
                            flg_released = true;
                        }
                    }
                }
            }
        }
        // A card whose index or unique ID is zero is not shown.
        if (_view_card != null && uniqs != 0 && index != 0)
        {
            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
            stg.CardViewOn(index, uniqs, flg_released);
        }
    }

    /// <summary>
    /// 카드뷰에서 버튼으로 닫히면 call.
    /// </summary>
    public void CloseCardView()
    {
        // Reopens input after the view is closed and drops any picked hand card.
        _cardview_Input = false;
        _send_hand_card = null;
        InitTabView();

        // With a phase running, every kind of pending input is reset so nothing half-selected
        // before the view survives it.
        if (GetPhase() != TURNPHASE.TP_NONE) // initial value is NONE.
        {
            InitInputTab_Release();
            InitAttackInput();
            InitDefenseInput();
            InitDrop();
        }
    }
    /// <summary>
    /// 카드뷰에서 릴리즈하겠다고 뜨면, 놓을 때 call.
    /// </summary>
    /// 
    public void ReleaseCardView(int index, int uniq)
    {
        // Outside the release phase, or in its last 4 seconds, the request is dropped and input
        // reset.
        if (GetPhase() != TURNPHASE.TP_RELEASE || _timeRelease == false)
        {
            _click_card = false;
            _cardview_Input = false;
            InitInputTab_Release();
            InitTabView();
            return;
        }
        
        // The card is looked up again by unique ID; view and release input stay off until the
        // server confirms through Recv_HandToField.
        _send_hand_card = _lib_Player.GetCardObject(uniq).transform;


        _click_card = false;
        _cardview_Input = false;
        _possible_release = false;
        _input_possible = false;
        HandToField();
    }

    /// <summary>
    /// Forgets the tapped card and the tap positions.
    /// </summary>
    public void InitTabView()
    {
        _begin_view_Pos = Vector3.zero;
        _end_view_Pos = Vector3.zero;
        _view_card = null;
    }


    #endregion

    void OnDestroy()
    {
        // Destroys the library host objects, the library components, and empties the shared lists.
        if (_Library_Player != null)
        {
            Destroy(_Library_Player);
            _Library_Player = null;
        }

        if (_Library_Opp != null)
        {
            Destroy(_Library_Opp);
            _Library_Opp = null;
        }

        if (_lib_Player != null)
        {
            Destroy(_lib_Player);
            _lib_Player = null;
        }

        if (_lib_Opp != null)
        {
            Destroy(_lib_Opp);
            _lib_Opp = null;
        }


        _attack_list.Clear();
        _defense_list.Clear();
        _sleep_attack_list.Clear();
    }
    #region Ability (Tank 수, 옵션 수 기준)
    /// <summary>
    /// Ends any pending ability: clears every ability flag, including _buff_After, so
    /// BuffDoIt_After stops repeating.
    /// </summary>
    public void InitAbilityVar()
    {
        _buff_Mode = false;
        _buff_Select = false;
        _buff_Player = false;
        _buff_Opp = false;
        _buff_After = false;

        _cur_Ability_Index = 0;

        _no_buff_target = false;

    }

    /// <summary>
    /// Picks the libraries by offense: the opponent's library is the attacker when the opponent
    /// attacks, otherwise the player's is.
    /// </summary>
    private void SetCardLibraries(ref NetCardLibrary attacker_lib, ref NetCardLibrary defenser_lib)
    {
        if (GetOffense() == OFF_DEF.OPPONENT)
        {
            attacker_lib = _lib_Opp;
            defenser_lib = _lib_Player;
        }
        else
        {
            attacker_lib = _lib_Player;
            defenser_lib = _lib_Opp;
        }

    }

    /// <summary>
    /// Reads the ability's choice field: 0 means the user picks the target; any other value is
    /// handled automatically by the AutoProcess methods.
    /// </summary>
    public bool ActiveAbility_Decision(int index)
    {
        bool decision = false;
        if (Registry._abilityinfo.GetAbilityData(index).choice == 0)
        {
            //유저가 선택.
            decision = true;
        }
        else
        {
            //자동선택.
            decision = false;
        }

        return decision;
    }

    /// <summary>
    /// Target field of the ability row.
    /// </summary>
    public int ActiveAbility_Target(int index)
    {
        int target = 0;
        target = Registry._abilityinfo.GetAbilityData(index).target;

        return target;
    }

    /// <summary>
    /// place1 of the ability row; the choice code below compares it with 0 and 1 to pick the side.
    /// </summary>
    public int ActiveAbility_Place(int index)
    {
        int place = 0;
        place = Registry._abilityinfo.GetAbilityData(index).place1;

        return place;
    }

    /// <summary>
    /// place2 of the ability row; the choice code below reads 0 as avatar, 1 as field, 2 as grave
    /// and 3 as hand targets.
    /// </summary>
    public int ActiveAbility_Place2(int index)
    {
        int place = 0;
        place = Registry._abilityinfo.GetAbilityData(index).place2;

        return place;
    }

    /// <summary>
    /// Target count of the ability row, used by the random pickers.
    /// </summary>
    public int ActiveAbility_TargetNum(int index)
    {
        int num = 0;
        num = Registry._abilityinfo.GetAbilityData(index).targetnum;

        return num;
    }

    /// <summary>
    /// With no valid target on the chosen side, the selection is abandoned and _no_buff_target
    /// is set. BuffDoIt_After then discards a magic or doppel card instead of sleeping it.
    /// </summary>
    public void ActiveSkill_SelectProcess()
    {
        // Each frame of a user-targeted ability, this lights the valid targets on the chosen side
        // and shows the target plate and handle at the released card. Plate and handle value 0 is
        // used for own side, 1 for the opponent's side, and 2 whenever targeting ends.
        if (_buff_Mode == true)
        {
            if (_buff_Player == true || _buff_Opp == true)
            {
                if (_buff_Select == true)
                {
                    if (_buff_Player)
                    {
                        // BuffFieldCount(true) reports whether the player's field holds a valid
                        // buff target.
                        if (_lib_Player.BuffFieldCount(true))
                        {
                            _lib_Player.SelectBuffGlow(_offer_hand_card.GetComponent<Card>().Unique, true);
                            _offer_hand_card.GetComponent<Card>().BuffGlow(true);
                            NetGame._gm._net_bs.ViewPlate(0);
                            NetGame._gm._net_bs.ViewUX(0);
                            NetGame._gm._net_bs.SetUXPos(_offer_hand_card.transform.position);
                        }
                        else
                        {
                            _buff_Mode = false;
                            _buff_Player = false;
                            _buff_Opp = false;
                            _buff_Select = false;
                            _buff_After = true;
                            _no_buff_target = true;
                        }
                    }
                    else if (_buff_Opp == true)
                    {
                        // Debuff targets are looked for on the opponent's field, with the released
                        // card lit in the debuff style.
                        if (_lib_Opp.BuffFieldCount(false))
                        {
                            _lib_Opp.SelectBuffGlow(_offer_hand_card.GetComponent<Card>().Unique, false);
                            _offer_hand_card.GetComponent<Card>().DeBuffGlow(true);
                            NetGame._gm._net_bs.ViewPlate(1);
                            NetGame._gm._net_bs.ViewUX(1);
                            NetGame._gm._net_bs.SetUXPos(_offer_hand_card.transform.position);
                        }
                        else
                        {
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

    /// <summary>
    /// Runs an automatic ability by its choice value: 1 picks random targets, 2 takes all targets,
    /// 4 targets an avatar. Other values do nothing here.
    /// </summary>
    public void ActiveSkill_AutoProcess()
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);

        int decision = data.choice;
        if (decision == 1)
        {
            ChoicePlaceRandom();
        }
        else if (decision == 2)
        {
            ChoicePlaceAll();
        }
        else if (decision == 4)
        {
            ChoicePlaceAvatar();
        }
    }

    /// <summary>
    /// Picks random targets for the player's automatic ability, applies it locally, removes the
    /// used card where its type requires, then sends the ability with up to 7 target slots. place1
    /// 0 targets the player's cards and 1 the opponent's; place2 1, 2 and 3 take field, grave or
    /// hand.
    /// </summary>
    public void ChoicePlaceRandom()
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);

        int place = data.place1;
        int place2 = data.place2;
        int target = data.target;
        int num = data.targetnum;

        // temp_count receives how many targets were found and single_count the count passed to
        // ApplyAbility; both are written by the library.
        int temp_count = 0;
        int single_count = 0;
        int player_lib = 0;
        GameObject[] card_array = new GameObject[7];
        if (place == 0 && place2 == 1)
        {
            // The released card's own unique ID is passed to the field picker.
            int release_uniq = _offer_hand_card.GetComponent<Card>().Unique;
            card_array = _lib_Player.GetAbilityTarget_Random_Field(num, ref single_count, ref temp_count, release_uniq, 1);
            player_lib = 0;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Player, player_lib, place2, single_count);
        }
        else if (place == 1 && place2 == 1)
        {
            card_array = _lib_Opp.GetAbilityTarget_Random_Field(num, ref single_count, ref temp_count, 1, 1);
            player_lib = 1;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Opp, player_lib, place2, single_count);
        }
        else if (place == 0 && place2 == 2)
        {
            card_array = _lib_Player.GetAbilityTarget_Random_Grave(num, ref single_count, ref temp_count);
            player_lib = 0;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Player, player_lib, place2, single_count);
        }
        else if (place == 1 && place2 == 2)
        {
            card_array = _lib_Opp.GetAbilityTarget_Random_Grave(num, ref single_count, ref temp_count);
            player_lib = 1;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Opp, player_lib, place2, single_count);

        }
        else if (place == 0 && place2 == 3)
        {
            card_array = _lib_Player.GetAbilityTarget_Random_Hand(num, ref single_count, ref temp_count);
            player_lib = 0;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Player, player_lib, place2, single_count);
        }
        else if (place == 1 && place2 == 3)
        {
            card_array = _lib_Opp.GetAbilityTarget_Random_Hand(num, ref single_count, ref temp_count);
            player_lib = 1;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Opp, player_lib, place2, single_count);
        }

        // Magic cards are removed after use; a doppel card is removed only when no target was
        // found.
        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
        {
            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_DOPPEL
            && temp_count == 0)
        {
            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }

        // Empty 7-slot target list; unused slots stay zero for the receiver.
        UserCard[] card_info = new UserCard[7];
        for (int i = 0; i < 7; ++i)
        {
            card_info[i].card_id = 0;
            card_info[i].card_unique = 0;
        }

        int index = _offer_hand_card.GetComponent<Card>().Index;
        int uniq = _offer_hand_card.GetComponent<Card>().Unique;

        // For abilities whose fun1 is STATE_ALL no targets are sent. Otherwise the first
        // temp_count picks are copied; e.g. 2 targets fill slots 0 and 1, and slots 2 to 6 stay
        // zero.
        if (data.fun1 != (int)STATE.STATE_ALL)
        {
            for (int i = 0; i < temp_count; ++i)
            {
                if (card_array[i] != null)
                {
                    card_info[i].card_id = card_array[i].GetComponent<Card>().Index;
                    card_info[i].card_unique = card_array[i].GetComponent<Card>().Unique;
                }
            }
        }


        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Abillity(_cur_Ability_Index, index, uniq, player_lib, temp_count, card_info);

        // Tells BuffDoIt_After to put the card to sleep or finish the release.
        _buff_After = true;
    }
    /// <summary>
    /// Same as ChoicePlaceRandom but takes every target in the field or hand; grave targets have no
    /// all-variant here.
    /// </summary>
    public void ChoicePlaceAll()
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);

        int place = data.place1;
        int place2 = data.place2;
        int target = data.target;
        int num = data.targetnum;

        int temp_count = 0;
        int single_count = 0;
        int player_lib = 0;
        GameObject[] card_array = new GameObject[7];
        if (place == 0 && place2 == 1)
        {
            card_array = _lib_Player.GetAbilityTarget_All_Field(ref single_count, ref temp_count);
            player_lib = 0;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Player, player_lib, place2, single_count);

        }
        else if (place == 1 && place2 == 1)
        {
            card_array = _lib_Opp.GetAbilityTarget_All_Field(ref single_count, ref temp_count);
            player_lib = 1;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Opp, player_lib, place2, single_count);

        }
        else if (place == 0 && place2 == 3)
        {
            card_array = _lib_Player.GetAbilityTarget_All_Hand(ref single_count, ref temp_count);
            player_lib = 0;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Player, player_lib, place2, single_count);

        }
        else if (place == 1 && place2 == 3)
        {
            card_array = _lib_Opp.GetAbilityTarget_All_Hand(ref single_count, ref temp_count);
            player_lib = 1;

            ApplyAbility(_offer_hand_card.gameObject, card_array, _cur_Ability_Index, _lib_Opp, player_lib, place2, single_count);

        }

        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
        {
            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_DOPPEL
           && temp_count == 0)
        {
            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }

        UserCard[] card_info = new UserCard[7];
        for (int i = 0; i < 7; ++i)
        {
            card_info[i].card_id = 0;
            card_info[i].card_unique = 0;
        }

        int index = _offer_hand_card.GetComponent<Card>().Index;
        int uniq = _offer_hand_card.GetComponent<Card>().Unique;

        if (data.fun1 != (int)STATE.STATE_ALL)
        {
            for (int i = 0; i < temp_count; ++i)
            {
                if (card_array[i] != null)
                {
                    card_info[i].card_id = card_array[i].GetComponent<Card>().Index;
                    card_info[i].card_unique = card_array[i].GetComponent<Card>().Unique;
                }
            }
        }



        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Abillity(_cur_Ability_Index, index, uniq, player_lib, temp_count, card_info);

        _buff_After = true;
    }
    /// <summary>
    /// Avatar abilities (place2 0) use the three-argument ApplyAbility on the chosen side's
    /// library. No targets are collected, so temp_count stays 0: a doppel card is removed and an
    /// empty target list is sent.
    /// </summary>
    public void ChoicePlaceAvatar()
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);

        int place = data.place1;
        int place2 = data.place2;
        int target = data.target;
        int num = data.targetnum;

        int temp_count = 0;
        int single_count = 0;
        int player_lib = 0;
        GameObject[] card_array = new GameObject[7];
        if (place == 0 && place2 == 0)
        {
            player_lib = 0;

            ApplyAbility(_offer_hand_card.gameObject, _lib_Player, _cur_Ability_Index);

        }
        else if (place == 1 && place2 == 0)
        {
            player_lib = 1;

            ApplyAbility(_offer_hand_card.gameObject, _lib_Opp, _cur_Ability_Index);

        }

        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
        {
            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_DOPPEL
           && temp_count == 0)
        {
            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }

        UserCard[] card_info = new UserCard[7];
        for (int i = 0; i < 7; ++i)
        {
            card_info[i].card_id = 0;
            card_info[i].card_unique = 0;
        }

        int index = _offer_hand_card.GetComponent<Card>().Index;
        int uniq = _offer_hand_card.GetComponent<Card>().Unique;

        if (data.fun1 != (int)STATE.STATE_ALL)
        {
            for (int i = 0; i < temp_count; ++i)
            {
                if (card_array[i] != null)
                {
                    card_info[i].card_id = card_array[i].GetComponent<Card>().Index;
                    card_info[i].card_unique = card_array[i].GetComponent<Card>().Unique;
                }
            }
        }

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Abillity(_cur_Ability_Index, index, uniq, player_lib, temp_count, card_info);

        _buff_After = true;
    }

    // receive
    public void ActiveSkill_Pvp(int abilityindex, int releaseuniq, int selectLibtype, int selectCountmax, int[] selectUniq)
    {
        // Receives an ability used by the opponent. selectLibtype is the sender's view: 0 means
        // their own side, which is our _lib_Opp, and 1 means our player side. E.g. the opponent
        // buffing its own field sends 0, giving chooseLib _lib_Opp and doLibType 1. selectUniq
        // must hold 7 entries; zero entries stay null.
        _cur_Ability_Index = abilityindex;
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);
        int decision = data.choice;
        NetCardLibrary chooseLib = null;
        GameObject releasecard = _lib_Opp.GetCardObject(releaseuniq);
        GameObject[] selectCards = new GameObject[7];
        int doLibType = 0;
        if (selectLibtype == 0)
        {
            chooseLib = _lib_Opp;
            doLibType = 1;
        }
        else if (selectLibtype == 1)
        {
            chooseLib = _lib_Player;
            doLibType = 0;
        }

        for (int i = 0; i < 7; i++)
        {
            selectCards[i] = null;
            if (selectUniq[i] != 0)
            {
                selectCards[i] = chooseLib.GetCardObject(selectUniq[i]);
            }
        }

        // Choice 0, 1 and 2 all replay the sender's chosen targets; 4 replays an avatar ability.
        if (decision == 1 || decision == 0 || decision == 2)
        {
            ChoicePlace_PVP(releasecard, selectCards, chooseLib, doLibType, selectCountmax, _cur_Ability_Index);
        }
        else if (decision == 4)
        {
            ChoicePlaceAvatar_PVP(releasecard, chooseLib, _cur_Ability_Index);
        }

    }

    /// <summary>
    /// Replays a received targeted ability on our copy of the board, removes the opponent's magic
    /// card, or its doppel card when count is 0, hides the target plate and reopens release and
    /// view input.
    /// </summary>
    public void ChoicePlace_PVP(GameObject releaseCard, GameObject[] selectCards, NetCardLibrary doLib, int libType, int count, int abilityIndex)
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(abilityIndex);

        int place = data.place1;
        int place2 = data.place2;
        int target = data.target;
        int num = data.targetnum;

        ApplyAbility(releaseCard, selectCards, abilityIndex, doLib, libType, place2, count);


        if (Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
        {
            _lib_Opp.SetCardDie(releaseCard.GetComponent<Card>().Unique);
        }
        else if (Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_DOPPEL
            && count == 0)
        {
            _lib_Opp.SetCardDie(releaseCard.GetComponent<Card>().Unique);
        }

        NetGame._gm._net_bs.ViewPlate(2);
        NetGame._gm._net_bs.ViewUX(2);

        _possible_release = true;
        _cardview_Input = false;
    }

    /// <summary>
    /// Replays a received avatar ability; in this path a doppel card is removed whatever it did.
    /// </summary>
    public void ChoicePlaceAvatar_PVP(GameObject releaseCard, NetCardLibrary doLib, int abilityIndex)
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(abilityIndex);

        ApplyAbility(releaseCard, doLib, abilityIndex);


        if (Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
        {
            _lib_Opp.SetCardDie(releaseCard.GetComponent<Card>().Unique);
        }
        else if (Registry._cardinfo.GetType(releaseCard.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_DOPPEL) // opp doppel avatar.............
        {
            _lib_Opp.SetCardDie(releaseCard.GetComponent<Card>().Unique);
        }
    }
    #endregion

    /// <summary>
    /// Automatic ability for the AI opponent. Choice 0 also goes to the random picker because the
    /// AI never goes through user targeting.
    /// </summary>
    public void ActiveSkill_AutoProcess_ByAI()
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);

        int decision = data.choice;
        if (decision == 1 || decision == 0)
        {
            ChoicePlaceRandom_AI();
        }
        else if (decision == 2)
        {
            ChoicePlaceAll_AI();
        }
        else if (decision == 4)
        {
            ChoicePlaceAvatar_AI();
        }
    }

    /// <summary>
    /// AI version of the random pick: place1 0 means the AI's own side, which is _lib_Opp. Unlike
    /// ChoicePlaceRandom it applies nothing locally and removes no card; it only picks targets and
    /// sends them.
    /// </summary>
    public void ChoicePlaceRandom_AI()
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);

        int place = data.place1;
        int place2 = data.place2;
        int target = data.target;
        int num = data.targetnum;

        int temp_count = 0;
        int single_count = 0;
        int player_lib = 0;
        GameObject[] card_array = new GameObject[7];
        if (place == 0 && place2 == 1)
        {
            int release_uniq = _offer_hand_card.GetComponent<Card>().Unique;
            card_array = _lib_Opp.GetAbilityTarget_Random_Field(num, ref single_count, ref temp_count, release_uniq, 1);
            player_lib = 0;

        }
        else if (place == 1 && place2 == 1)
        {
            card_array = _lib_Player.GetAbilityTarget_Random_Field(num, ref single_count, ref temp_count, 1, 1);
            player_lib = 1;
        }
        else if (place == 0 && place2 == 2)
        {
            card_array = _lib_Opp.GetAbilityTarget_Random_Grave(num, ref single_count, ref temp_count);
            player_lib = 0;
        }
        else if (place == 1 && place2 == 2)
        {
            card_array = _lib_Player.GetAbilityTarget_Random_Grave(num, ref single_count, ref temp_count);
            player_lib = 1;
        }
        else if (place == 0 && place2 == 3)
        {
            card_array = _lib_Opp.GetAbilityTarget_Random_Hand(num, ref single_count, ref temp_count);
            player_lib = 0;

        }
        else if (place == 1 && place2 == 3)
        {
            card_array = _lib_Player.GetAbilityTarget_Random_Hand(num, ref single_count, ref temp_count);
            player_lib = 1;

        }

        UserCard[] card_info = new UserCard[7];
        for (int i = 0; i < 7; ++i)
        {
            card_info[i].card_id = 0;
            card_info[i].card_unique = 0;
        }

        int index = _offer_hand_card.GetComponent<Card>().Index;
        int uniq = _offer_hand_card.GetComponent<Card>().Unique;

        if (data.fun1 != (int)STATE.STATE_ALL)
        {
            for (int i = 0; i < temp_count; ++i)
            {
                if (card_array[i] != null)
                {
                    card_info[i].card_id = card_array[i].GetComponent<Card>().Index;
                    card_info[i].card_unique = card_array[i].GetComponent<Card>().Unique;
                }
            }
        }

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Abillity(_cur_Ability_Index, index, uniq, player_lib, temp_count, card_info);

        _buff_After = true;
    }
    /// <summary>
    /// AI version of the all-targets pick: it chooses targets on the side place1 names, from the
    /// AI's view, and only sends them.
    /// </summary>
    public void ChoicePlaceAll_AI()
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);

        int place = data.place1;
        int place2 = data.place2;
        int target = data.target;
        int num = data.targetnum;

        int temp_count = 0;
        int single_count = 0;
        int player_lib = 0;
        GameObject[] card_array = new GameObject[7];
        if (place == 0 && place2 == 1)
        {
            card_array = _lib_Opp.GetAbilityTarget_All_Field(ref single_count, ref temp_count);
            player_lib = 0;

        }
        else if (place == 1 && place2 == 1)
        {
            card_array = _lib_Player.GetAbilityTarget_All_Field(ref single_count, ref temp_count);
            player_lib = 1;

        }
        else if (place == 0 && place2 == 3)
        {
            card_array = _lib_Opp.GetAbilityTarget_All_Hand(ref single_count, ref temp_count);
            player_lib = 0;

        }
        else if (place == 1 && place2 == 3)
        {
            card_array = _lib_Player.GetAbilityTarget_All_Hand(ref single_count, ref temp_count);
            player_lib = 1;

        }

        UserCard[] card_info = new UserCard[7];
        for (int i = 0; i < 7; ++i)
        {
            card_info[i].card_id = 0;
            card_info[i].card_unique = 0;
        }

        int index = _offer_hand_card.GetComponent<Card>().Index;
        int uniq = _offer_hand_card.GetComponent<Card>().Unique;

        if (data.fun1 != (int)STATE.STATE_ALL)
        {
            for (int i = 0; i < temp_count; ++i)
            {
                if (card_array[i] != null)
                {
                    card_info[i].card_id = card_array[i].GetComponent<Card>().Index;
                    card_info[i].card_unique = card_array[i].GetComponent<Card>().Unique;
                }
            }
        }


        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Abillity(_cur_Ability_Index, index, uniq, player_lib, temp_count, card_info);

        _buff_After = true;
    }
    /// <summary>
    /// AI version of the avatar ability: it only sends the ability with an empty target list.
    /// </summary>
    public void ChoicePlaceAvatar_AI()
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(_cur_Ability_Index);

        int place = data.place1;
        int place2 = data.place2;
        int target = data.target;
        int num = data.targetnum;

        int temp_count = 0;
        int single_count = 0;
        int player_lib = 0;
        GameObject[] card_array = new GameObject[7];
        if (place == 0 && place2 == 0)
        {
            player_lib = 0;

        }
        else if (place == 1 && place2 == 0)
        {
            player_lib = 1;

        }

        UserCard[] card_info = new UserCard[7];
        for (int i = 0; i < 7; ++i)
        {
            card_info[i].card_id = 0;
            card_info[i].card_unique = 0;
        }

        int index = _offer_hand_card.GetComponent<Card>().Index;
        int uniq = _offer_hand_card.GetComponent<Card>().Unique;

        if (data.fun1 != (int)STATE.STATE_ALL)
        {
            for (int i = 0; i < temp_count; ++i)
            {
                if (card_array[i] != null)
                {
                    card_info[i].card_id = card_array[i].GetComponent<Card>().Index;
                    card_info[i].card_unique = card_array[i].GetComponent<Card>().Unique;
                }
            }
        }



        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Abillity(_cur_Ability_Index, index, uniq, player_lib, temp_count, card_info);

        _buff_After = true;
    }

    /// <summary>
    /// Opening-turn release of the player: a magic or doppel card is removed without its ability
    /// running.
    /// </summary>
    public void TryFirstTurnAbilityOut()
    {
        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
        {
            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_DOPPEL)
        {
            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }
    }

    /// <summary>
    /// Same as TryFirstTurnAbilityOut for the opponent's card, removed from the opponent's library.
    /// </summary>
    public void TryFirstTurnAbilityOut_AI()
    {
        if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
        {
            _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }
        else if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_DOPPEL)
        {
            _lib_Opp.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
        }
    }

    /// <summary>
    /// Starts the AI's ability if the released card has one, always as an automatic ability with no
    /// side chosen; otherwise all ability flags are cleared.
    /// </summary>
    public void CheckActiveAbility_ByAI()
    {
        if (_offer_hand_card.GetComponent<ActiveSkill>().IsActiveSkill() == true)
        {
            _buff_Mode = true;
            _buff_Player = false;
            _buff_Opp = false;
            _buff_Select = false;
            _cur_Ability_Index = _offer_hand_card.GetComponent<ActiveSkill>().AbilityIndex;
        }
        else
        {
            InitAbilityVar();
        }
    }

    /// <summary>
    /// Starts the player's ability if the released card has one. User-chosen abilities (choice 0)
    /// set the target side from place1 and turn on target selection; automatic ones leave selection
    /// off for ActiveSkill_AutoProcess.
    /// </summary>
    public void CheckActiveAbility()
    {
        if (_offer_hand_card.GetComponent<ActiveSkill>().IsActiveSkill() == true)
        {
            _buff_Mode = true;
            _cur_Ability_Index = _offer_hand_card.GetComponent<ActiveSkill>().AbilityIndex;
            if (ActiveAbility_Decision(_cur_Ability_Index))
            {
                if (ActiveAbility_Place(_cur_Ability_Index) == 0) // 0 내, 1 네. 2 capsule 3 hand
                {
                    _buff_Player = true;
                    _buff_Opp = false;
                }
                else if (ActiveAbility_Place(_cur_Ability_Index) == 1)
                {
                    _buff_Player = false;
                    _buff_Opp = true;
                }
                _buff_Select = true;
                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                stg.WarnningText(UITextIndex.GIVE_EFFECT, false);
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

    /// <summary>
    /// Applies an avatar-level ability to doLib by matching the skill's name string and passing
    /// value1 (and value2 for the combined skills). chooseType is 0 for buffs, 1 for debuffs and 0
    /// otherwise. A name not listed does nothing, but the effect is still logged.
    /// </summary>
    public void ApplyAbility(GameObject releasecard, NetCardLibrary doLib, int abilityIndex)
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(abilityIndex);

        int chooseType = 0;
        if (data.effect == (int)STATE.STATE_BUFF)
        {
            chooseType = 0;
        }
        else if (data.effect == (int)STATE.STATE_DEBUFF)
        {
            chooseType = 1;
        }

        if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ManaPlus")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_ManaPlus.ExecuteAbility(doLib, data.value1, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ManaMinus")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_ManaMinus.ExecuteAbility(doLib, data.value1, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPPlus")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_HPPlus.ExecuteAbility(doLib, data.value1, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPMinus")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_HPMinus.ExecuteAbility(doLib, data.value1, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ShieldPlus")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_ShieldPlus.ExecuteAbility(doLib, data.value1, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "ShieldMinus")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_ShieldMinus.ExecuteAbility(doLib, data.value1, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPPlus_ShieldPlus")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_HPPlus_ShieldPlus.ExecuteAbility(doLib, data.value1, data.value2, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "HPMinus_ShieldMinus")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_HPMinus_ShieldMinus.ExecuteAbility(doLib, data.value1, data.value2, chooseType);
        }

        string name = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
        BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY, string.Empty, name);
    }

    /// <summary>
    /// Applies a user-chosen single-target ability; libType 0 acts on the player's library and 1 on
    /// the opponent's. It logs first, runs the skill matched by name, removes a magic card from the
    /// player's library, then sends the one target.
    /// </summary>
    public void ApplyAbility(GameObject releasecard, GameObject selectcard, int abilityIndex, int libType)
    {
        AbilityData data = Registry._abilityinfo.GetAbilityData(abilityIndex);
        int temp = 1;
        NetCardLibrary doLib = null;
        if (libType == 0)
        {
            doLib = _lib_Player;
        }
        else if (libType == 1)
        {
            doLib = _lib_Opp;
        }

        int effect = data.effect;
        int chooseType = 0;
        if (effect == (int)STATE.STATE_BUFF)
        {
            chooseType = 0;
        }
        else if (effect == (int)STATE.STATE_DEBUFF)
        {
            chooseType = 1;
        }

        string name = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
        BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY, string.Empty, name);
        // Each skill name is matched against its component on ActiveSkill; the dot and poison-jail
        // names are accepted but run nothing here.
        if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Doppelganger")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Doppelganger.ExecuteAbility(selectcard, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Supply")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Supply.ExecuteAbility(doLib, data.targetnum, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Drop")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Drop.ExecuteAbility(selectcard, doLib, data.place2);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AllMagicDispel")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AllMagicDispel.ExcuteAbility(selectcard, doLib, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Damage.ExecuteAbility(selectcard, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Heal.ExecuteAbility(selectcard, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUp")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkUp.ExecuteAbility(selectcard, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDown")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkDown.ExecuteAbility(selectcard, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage_AtkDown")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Damage_AtkDown.ExecuteAbility(selectcard, doLib, data.value1, data.value2, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal_AtkUp")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Heal_AtkUp.ExecuteAbility(selectcard, doLib, data.value1, data.value2, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Summon")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Summon.ExecuteAbility(selectcard, doLib);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkUp")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkUp.ExecuteAbility(selectcard, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkDown")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkDown.ExecuteAbility(selectcard, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Damage")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Damage.ExecuteAbility(selectcard, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Heal")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Heal.ExecuteAbility(selectcard, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Jail")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Jail.ExecuteAbility(selectcard, libType, doLib, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPassive")
        {
            int passive_uniq = releasecard.GetComponent<Card>().Unique;
            releasecard.GetComponent<ActiveSkill>()._comp_AddPassive.ExecuteAbility(selectcard, passive_uniq, libType, doLib, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkUpEquip.ExecuteAbility(selectcard, libType, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDownEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkDownEquip.ExecuteAbility(selectcard, libType, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "DotHeal"
            || releasecard.GetComponent<ActiveSkill>().GetActiveName() == "DotDamage"
            || releasecard.GetComponent<ActiveSkill>().GetActiveName() == "PoisonJail")
        {

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddFlying_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddFlying_AtkUpEquip.ExecuteAbility(selectcard, libType, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPenetration_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddPenetration_AtkUpEquip.ExecuteAbility(selectcard, libType, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddMagicImmune_DotHeal")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddMagicImmune_DotHeal.ExecuteAbility(selectcard, libType, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddImmortal_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddImmortal_AtkUpEquip.ExecuteAbility(selectcard, libType, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddRuin_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddRuin_AtkUpEquip.ExecuteAbility(selectcard, libType, doLib, data.value1, effect);
        }


        if (Registry._cardinfo.GetType(releasecard.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
        {
            _lib_Player.SetCardDie(releasecard.GetComponent<Card>().Unique);
        }

        // network
        UserCard[] card_info = new UserCard[7];
        for (int i = 0; i < 7; ++i)
        {
            card_info[i].card_id = 0;
            card_info[i].card_unique = 0;
        }

        int index = releasecard.GetComponent<Card>().Index;
        int uniq = releasecard.GetComponent<Card>().Unique;

        // temp is fixed at 1, so only slot 0 is filled, and only when fun1 is not STATE_ALL.
        if (data.fun1 != (int)STATE.STATE_ALL)
        {
            for (int i = 0; i < temp; ++i)
            {
                if (selectcard != null)
                {
                    card_info[i].card_id = selectcard.GetComponent<Card>().Index;
                    card_info[i].card_unique = selectcard.GetComponent<Card>().Unique;
                }
            }
        }



        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Abillity(_cur_Ability_Index, index, uniq, libType, temp, card_info);


    }

    /// <summary>
    /// dobappel temp_cards, count는 카운드 갯수. max count는 선택한 것 갯수.
    /// </summary>
    /// <param name="releasecard"></param>
    /// <param name="selectcard"></param>
    /// <param name="abilityIndex"></param>
    /// <param name="doLib"></param>
    /// <param name="libType"></param>
    /// <param name="place"></param>
    /// <param name="max"></param>
    public void ApplyAbility(GameObject releasecard, GameObject[] selectcard, int abilityIndex, NetCardLibrary doLib, int libType, int place, int max)
    {
        // Applies a multi-target ability. place and max are passed to skills that take several
        // targets; Jail, AddPassive and the equip skills use only selectcard[0]. This overload
        // neither removes the card nor sends anything, so its callers do both.
        AbilityData data = Registry._abilityinfo.GetAbilityData(abilityIndex);

        int player_lib = 0;
        player_lib = libType;
        int chooseType = 0;
        int effect = data.effect;
        if (effect == (int)STATE.STATE_BUFF)
        {
            chooseType = 0;
        }
        else if (effect == (int)STATE.STATE_DEBUFF)
        {
            chooseType = 1;
        }

        string name = Registry._cardinfo.GetName(releasecard.GetComponent<Card>().Index);
        BattleLog(BATTLELOG.BATTLELOG_EFFECTAPPLY, string.Empty, name);
        if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Doppelganger")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Doppelganger.ExecuteAbility(selectcard, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Supply")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Supply.ExecuteAbility(doLib, data.targetnum, chooseType);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Drop")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Drop.ExecuteAbility(selectcard, doLib, place, max);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AllMagicDispel")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AllMagicDispel.ExcuteAbility(selectcard, doLib, max, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Damage.ExecuteAbility(selectcard, doLib, place, max, data.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Heal.ExecuteAbility(selectcard, doLib, place, max, data.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUp")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkUp.ExecuteAbility(selectcard, doLib, place, max, data.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDown")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkDown.ExecuteAbility(selectcard, doLib, place, max, data.value1, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Damage_AtkDown")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Damage_AtkDown.ExecuteAbility(selectcard, doLib, place, max, data.value1, data.value2, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Heal_AtkUp")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Heal_AtkUp.ExecuteAbility(selectcard, doLib, place, max, data.value1, data.value2, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Summon")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Summon.ExecuteAbility(selectcard, doLib, max);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkUp")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkUp.ExecuteAbility(selectcard, doLib, max, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Turn_AtkDown")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Turn_AtkDown.ExecuteAbility(selectcard, doLib, max, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Damage")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Damage.ExecuteAbility(selectcard, doLib, max, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Dispel_Heal")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Dispel_Heal.ExecuteAbility(selectcard, doLib, max, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "Jail")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_Jail.ExecuteAbility(selectcard[0], player_lib, doLib, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPassive")
        {
            int uniq = releasecard.GetComponent<Card>().Unique;
            releasecard.GetComponent<ActiveSkill>()._comp_AddPassive.ExecuteAbility(selectcard[0], uniq, player_lib, doLib, effect);

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkUpEquip.ExecuteAbility(selectcard[0], player_lib, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AtkDownEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AtkDownEquip.ExecuteAbility(selectcard[0], player_lib, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "DotHeal"
            || releasecard.GetComponent<ActiveSkill>().GetActiveName() == "DotDamage"
            || releasecard.GetComponent<ActiveSkill>().GetActiveName() == "PoisonJail")
        {

        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddFlying_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddFlying_AtkUpEquip.ExecuteAbility(selectcard[0], player_lib, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddPenetration_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddPenetration_AtkUpEquip.ExecuteAbility(selectcard[0], player_lib, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddMagicImmune_DotHeal")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddMagicImmune_DotHeal.ExecuteAbility(selectcard[0], player_lib, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddImmortal_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddImmortal_AtkUpEquip.ExecuteAbility(selectcard[0], player_lib, doLib, data.value1, effect);
        }
        else if (releasecard.GetComponent<ActiveSkill>().GetActiveName() == "AddRuin_AtkUpEquip")
        {
            releasecard.GetComponent<ActiveSkill>()._comp_AddRuin_AtkUpEquip.ExecuteAbility(selectcard[0], player_lib, doLib, data.value1, effect);
        }



    }


    #region Attack Function, Other Logic Include.

    /// <summary>
    /// _attack_list는 모두 uniq으로.
    /// </summary>
    public void Process_Attack()
    {
        // Per-frame attack phase. Once the phase has been handed on, the latch returns early.
        // ReleaseAfterException runs first so a released card still landing when the release phase
        // timed out is finished here.
        if (_turn_end_attack == true)
            return;
        ReleaseAfterException();
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            if (_phase_Timer_Attack)
            {
                // Worked timing: at 1.5 seconds left glows and attack buttons turn off and the set
                // is logged once; at 0.5 seconds the phase is passed on and latched. The displayed
                // second is the float truncated.
                float clock = TimerCheck_Attack();
                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                stg.LeftSecondView(_phase_Timer_Attack, (int)clock);
                if (clock <= 1.5f && _timeuse_end == false)
                {
                    stg.LeftSecondView(_phase_Timer_Attack, 0);
                    _lib_Player.OffGlow();
                    _lib_Player.OffAllGlow();
                    _lib_Opp.OffAllGlow();
                    BattleLog(BATTLELOG.BATTLELOG_SETATTACK, string.Empty, string.Empty);
                    stg.SetPossibleAttack(false);
                    _timeuse_end = true;
                }
                if (clock <= 0.5f)
                {
                    stg.NextButtonViewImm(false);
                    stg.SetPossibleAttack(false);

                    SetPhaseNetwork_Send();
                    _turn_end_attack = true;
                    _timeuse_end = false;
                }
            }
        }
        else if ((GetOffense() == OFF_DEF.OPPONENT) && Registry._enemyInfo._is_PvE == true)
        {
            // PvE opponent: the AI thinks about attacks, and once it reports TurnOver the phase is
            // passed on at once.
            if (NetGame._gm._ai.IsThinking == false)
            {
                NetGame._gm._ai.AIThink("Attack");
            }
            else
            {
                if (NetGame._gm._ai.TurnOver == true)
                {
                    // GO NextTurn Send
                    NetGame._gm._ai.IsThinking = false;
                    SetPhaseNetwork_Send(); // msgs
                    _turn_end_attack = true;
                }
            }

        }
    }

    /// <summary>
    /// Empties the attack list without touching lines or glows.
    /// </summary>
    public void AttackListClear()
    {
        _attack_list.Clear();
    }

    /// <summary>
    /// Declares the pressed field card as an attacker. A card already in the list is ignored;
    /// otherwise it is added, its glow turned off, its attack line drawn and a BTYPE_SET message
    /// sent.
    /// </summary>
    public void FieldToAttack()
    {
        bool check = false;
        foreach (int uniq in _attack_list)
        {
            if (uniq == _attack_Field_Card.GetComponent<Card>().Unique)
            {
                check = true;
            }
        }
        if (check == true)
            return;


        if (check == false)
        {
            _attack_list.Add(_attack_Field_Card.GetComponent<Card>().Unique);

        }

        if (GetOffense() == OFF_DEF.PLAYER)
        {
            _lib_Player.Attack_Select_Glow_Off(_attack_Field_Card.GetComponent<Card>().Unique);
            //뷰작업
            _lib_Player.AttackLineView(_attack_Field_Card.GetComponent<Card>().Unique);

            //네트워킹 전함.
            int index = _attack_Field_Card.GetComponent<Card>().Index;
            int uniq = _attack_Field_Card.GetComponent<Card>().Unique;
            int type = (int)BTYPE.BTYPE_SET;
            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
            stg.SendNetwok_Attack(index, uniq, type);

        }

        InitAttackInput();
    }

    /// <summary>
    /// Adds an attacker declared by the opponent, skipping duplicates, and draws its line while the
    /// opponent attacks.
    /// </summary>
    public void FieldToAttack_Opp(int uniq)
    {
        bool check = false;
        foreach (int _uniq in _attack_list)
        {
            if (_uniq == uniq)
            {
                check = true;
            }
        }

        if (check == false)
        {
            _attack_list.Add(uniq);
        }

        if (GetOffense() == OFF_DEF.OPPONENT)
        {
            _lib_Opp.AttackLineView(uniq);
        }
    }

    /// <summary>
    /// Withdraws the pressed card from the attack list if it is there: removes its line, lights it
    /// as available again and sends BTYPE_CANCEL. The press state is reset either way.
    /// </summary>
    public void FieldAttack_Cancel()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            int uniq = _attack_Field_Card.GetComponent<Card>().Unique;
            bool check = false;
            foreach (int _uniq in _attack_list)
            {
                if (uniq == _uniq)
                {
                    check = true;
                }
            }
            if (check == true)
            {
                // ArrayList.Remove compares with Equals, so a boxed int with the same value is
                // found.
                _attack_list.Remove(uniq);
                _lib_Player.ClearAttackLine(uniq);
                _attack_Field_Card.GetComponent<Card>().CardGlow(true);
                _attack_Field_Card.GetComponent<Card>().ReleaseWay(true);

                // 네트워킹 전함.
                int index = _attack_Field_Card.GetComponent<Card>().Index;
                int _uniq = _attack_Field_Card.GetComponent<Card>().Unique;
                int type = (int)BTYPE.BTYPE_CANCEL;
                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                stg.SendNetwok_Attack(index, _uniq, type);
            }
        }

        InitAttackInput();
    }

    /// <summary>
    /// Withdraws an opponent attacker and its line when the opponent is attacking and the card is
    /// in the list.
    /// </summary>
    public void FieldAttack_Cancel_Opp(int uniq)
    {

        if (GetOffense() == OFF_DEF.OPPONENT)
        {
            bool check = false;
            foreach (int _uniq in _attack_list)
            {
                if (_uniq == uniq)
                {
                    check = true;
                }
            }
            if (check == true)
            {
                _lib_Opp.ClearAttackLine(uniq);
                _attack_list.Remove(uniq);
            }

        }

    }

    /// <summary>
    /// Declares every eligible field card as an attacker at once and ends local attack input. A
    /// card qualifies when it is awake, not defense-only and of general type. Up to 7 unique IDs go
    /// into the all-attack message, unused slots left at 0.
    /// </summary>
    public void AttackAll()
    {
        _turn_end_attack = true;
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.NextButtonViewImm(false);
        stg.SetPossibleAttack(false);
        InitTabView();
        AttackListClear();
        int[] multiple_uniq = new int[7];
        int mult_gnum = 0;

        for (int i = 0; i < 7; i++)
        {
            multiple_uniq[i] = 0;
        }

        for (int i = 0; i < _lib_Player.GetFieldCount(); i++)
        {
            GameObject card_obj = _lib_Player.GetCardObject(_lib_Player.GetFieldCard()[i]);
            int index = card_obj.GetComponent<Card>().Index;
            if (card_obj.GetComponent<Card>().IsSleep == false
                && card_obj.GetComponent<Passive>().IsOnlyDefence() == false
                && (Registry._cardinfo.GetType(index) == (int)CARDTYPE.CARDTYPE_GENERAL))
            {
                _attack_list.Add(card_obj.GetComponent<Card>().Unique);
                multiple_uniq[mult_gnum] = card_obj.GetComponent<Card>().Unique;
                mult_gnum++;
                if (GetOffense() == OFF_DEF.PLAYER)
                {
                    _lib_Player.Attack_Select_Glow_Off(card_obj.GetComponent<Card>().Unique);

                    //뷰작업 추가
                    _lib_Player.AttackLineView(card_obj.GetComponent<Card>().Unique);
                }

            }
        }

        if (GetOffense() == OFF_DEF.PLAYER)
        {
            StageNetBattle stg2 = (StageNetBattle)NetGame._stage.GetCurComponent();
            stg2.SendNetwork_AllAttack(Registry._uid, multiple_uniq);
            stg2.LeftSecondView(true, 0);
        }

        InitPhaseTimer_Attack();
        InitAttackInput();
    }

    /// <summary>
    /// Only the attacking player swipes cards, and not while the card view is open.
    /// </summary>
    public void InputAttack()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            if (Input.GetMouseButtonDown(0) && !_cardview_Input)
            {
                BeginInputAttack();
            }
            else if (Input.GetMouseButtonUp(0) && !_cardview_Input)
            {
                EndInputAttack();
            }
        }
    }

    /// <summary>
    /// Records the press position, touch first then mouse, and checks which field card was pressed.
    /// </summary>
    public void BeginInputAttack()
    {
        _begin_Att_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _begin_Att_Pos = Input.mousePosition;
        }
        else
        {
            _begin_Att_Pos = Input.GetTouch(0).position;
        }

        AttackSelectCard();
    }

    /// <summary>
    /// An attack swipe must be at least 100 pixels and more vertical than horizontal. Screen y
    /// grows upward, so w_ylen is positive for a downward swipe. E.g. pressing at y 300 and
    /// releasing at y 150 gives 150 and cancels the attack; releasing at y 450 gives -150 and
    /// declares it.
    /// </summary>
    public void EndInputAttack()
    {
        _end_Att_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _end_Att_Pos = Input.mousePosition;
        }
        else
        {
            _end_Att_Pos = Input.GetTouch(0).position;
        }

        float len = Vector3.Distance(_begin_Att_Pos, _end_Att_Pos);

        float w_xlen = _begin_Att_Pos.x - _end_Att_Pos.x;
        float w_ylen = _begin_Att_Pos.y - _end_Att_Pos.y;
        if (_attack_click == true && len >= 100f && (Mathf.Abs(w_xlen) < Mathf.Abs(w_ylen)))
        {
            if (w_ylen > 105)
            {
                FieldAttack_Cancel();
            }
            else if (w_ylen < 105)
            {
                FieldToAttack();
            }

        }
    }

    /// <summary>
    /// Accepts the player's own field card that glows, which means it can attack, or already
    /// attacks, which means it can be withdrawn.
    /// </summary>
    public void AttackSelectCard()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(_begin_Att_Pos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, card_layer_mask_))
        {
            if (_lib_Player.SearchField(hit.transform.GetComponent<Card>().Unique))
            {
                if (hit.transform.GetComponent<Card>().IsGlow || hit.transform.GetComponent<Card>().IsAttack)
                {
                    _attack_click = true;
                    _attack_Field_Card = hit.transform;
                }
            }

        }
    }

    /// <summary>
    /// Entry of the attack phase: reopens input, marks the release as timed out so
    /// ReleaseAfterException can finish a card still landing, and logs the start. When the player
    /// attacks and no field card can attack, the phase moves on at once; otherwise the next button
    /// and timer start.
    /// </summary>
    public void InitPhase_Attack_First()
    {
        _input_possible = true;
        _turn_end_ = false;
        _releaseTimeOut = true;//강제전송 이슈 수습. 공격페이즈에서 광역 시전시 
        //행동을 수행할 수 없음.
        _lib_Player.OffGlow();

        _Time_Attack = 0f;
        _phase_Timer_Attack = false;

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        BattleLog(BATTLELOG.BATTLELOG_ATTACKSTART, string.Empty, string.Empty);
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            _lib_Player.OffGlow();
            _lib_Player.OffAllGlow();
            _lib_Player.HandAllGlowOff();

            bool attack_term = _lib_Player.FieldAttack_Possible_GlowOn();
            if (attack_term == false)
            {
                stg.SetPossibleAttack(false);
                stg.NextButtonViewImm(false);
                AutoNextAttackPhase();
            }
            else
            {
                stg.NextButtonView(true);
                stg.SetPossibleDelay(true);
                SetAttackTimer();
                stg.WarnningText(UITextIndex.ATTACK, false);
            }

        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            stg.NextButtonViewImm(false); //for chat button off.
            stg.SetPossibleAttack(false);
        }
    }

    /// <summary>
    /// Hands the attack phase on and warns that nothing can attack.
    /// </summary>
    public void AutoNextAttackPhase()
    {
        DoNextAttack();
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.WarnningText(UITextIndex.CANNOT_ATTACK, false);
    }

    /// <summary>
    /// Forgets the pressed attacker and its swipe positions.
    /// </summary>
    public void InitAttackInput()
    {
        _attack_click = false;
        _attack_Field_Card = null;
        _begin_Att_Pos = Vector3.zero;
        _end_Att_Pos = Vector3.zero;

    }



    /// <summary>
    /// Starts the attack countdown from the configured attack time.
    /// </summary>
    public void SetAttackTimer()
    {
        _Time_Attack = Registry._battle_Attack_Time;
        _phase_Timer_Attack = true;
    }

    /// <summary>
    /// Counts the attack timer down by the frame time and returns the seconds left as a float; it
    /// returns 0 once the time runs out or when the timer is off.
    /// </summary>
    public float TimerCheck_Attack() // later int to float
    {
        float iTime = 0;
        if (_phase_Timer_Attack)
        {
            _Time_Attack = _Time_Attack - Time.deltaTime;
            iTime = _Time_Attack;

            if (_Time_Attack <= 0)
            {
                _phase_Timer_Attack = false;
                _Time_Attack = 0;
                iTime = 0;
            }
        }
        return iTime;
    }

    public void InitPhaseTimer_Attack()
    {
        _Time_Attack = 0f;
        _phase_Timer_Attack = false;
    }
    #endregion

    #region Process_Battle Function - Computing
    /// <summary>
    /// Battle resolution, one state per frame, in the order attackers were declared. BP_ATT_POP
    /// takes the next attacker, BP_CALCUL pairs it with its next blocker or sends it at the avatar,
    /// and the damage and death states each start an effect and set _battle_process false until the
    /// matching callback resumes the machine. BP_END stops the machine and passes the phase on.
    /// </summary>
    public void Process_Battle()
    {
        // offense 0 = player.
        NetCardLibrary attacker_lib = null;
        NetCardLibrary defenser_lib = null;
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            attacker_lib = _lib_Player;
            defenser_lib = _lib_Opp;
        }
        else
        {
            attacker_lib = _lib_Opp;
            defenser_lib = _lib_Player;
        }

        if (_battle_process == true)
        {
            switch (_bp_state)
            {
                case BATTLEPHASE.BP_ATT_POP: // 차례대로 attack_List를 Pop
                    if (_attack_list.Count <= 0)
                    {
                        SetBPState(BATTLEPHASE.BP_END);
                        return;
                    }
                    else if (_attack_pops_left <= 0)
                    {
                        SetBPState(BATTLEPHASE.BP_END);
                        return;
                    }
                    else
                    {
                        // foreach with break reads element 0, the oldest declared attacker still
                        // in the list.
                        foreach (int uniq in _attack_list)
                        {
                            _cur_attack_uniq = uniq;
                            break;
                        }
                        _attack_pops_left -= 1;
                        // Popping moves the attacker to the sleep list, so it is put to sleep at
                        // the next turn change even if it dies.
                        DelAttackListUniq(_cur_attack_uniq);

                        _attack_card_obj = attacker_lib.GetCardObject(_cur_attack_uniq);
                        // An attacker no longer on the board makes Exception_Phase empty the list,
                        // so the next pop ends the battle.
                        if (_attack_card_obj == null)
                        {
                            Exception_Phase();
                            return;
                        }
                        SetBPState(BATTLEPHASE.BP_CALCUL);
                    }

                    break;

                case BATTLEPHASE.BP_CALCUL:
                    {
                        if (_attack_card_obj == null)
                        {
                            InitBattle_Phase();
                        }
                        else
                        {
                            // Only the first blocker still in blockingList is taken; its line is
                            // cleared, it is removed from that list, and later CALCUL passes take
                            // the next one.
                            if (_attack_card_obj.GetComponent<Card>().IsBlock == true)
                            {
                                foreach (int uniq in _attack_card_obj.GetComponent<Card>().blockingList)
                                {
                                    _defense_card_obj = defenser_lib.GetCardObject(uniq);
                                    _cur_defense_uniq = uniq;

                                    defenser_lib.DefenseLine_Clear(_cur_defense_uniq);
                                    attacker_lib.DefenseAttackLineRemove(_cur_attack_uniq);
                                    break;
                                }

                                DelBlockListUniq(_cur_defense_uniq);
                                // With a blocker found the attacker strikes it first; when the
                                // attacker is marked blocked but no blocker remains, it hits the
                                // defender's avatar instead.
                                if (_defense_card_obj != null && _cur_defense_uniq != 0)
                                {
                                    SetBPState(BATTLEPHASE.BP_ATT_1);
                                }
                                else
                                {
                                    attacker_lib.DefenseAttackLineRemove(_cur_attack_uniq);
                                    SetBPState(BATTLEPHASE.BP_AVATAR_ATT);
                                }
                            }
                            else // no block 
                            {
                                attacker_lib.DefenseAttackLineRemove(_cur_attack_uniq);
                                SetBPState(BATTLEPHASE.BP_AVATAR_ATT);
                            }

                        }

                        break;
                    }


                case BATTLEPHASE.BP_AVATAR_ATT:
                    {
                        if (_attack_card_obj == null)
                        {
                            InitBattle_Phase();
                        }
                        else
                        {
                            _battle_process = false;
                            int attack = _attack_card_obj.GetComponent<Card>().GetAttack();

                            // Penetration damage goes straight to HP. Otherwise the shield absorbs
                            // first. E.g. shield 6 and attack 5 leave shield 1; shield 3 and
                            // attack 5 remove the 3 shield and take 2 HP; with shield 5 and attack
                            // 5 the shield is emptied and 0 HP is taken.
                            if (_attack_card_obj.GetComponent<Passive>().IsPenetration() || _attack_card_obj.GetComponent<Passive>().IsPenetration_EX())
                            {
                                defenser_lib.SetMinusHp(attack);
                            }
                            else
                            {
                                int remain = 0;
                                //보호막 먼저 뚫는다.
                                if (defenser_lib.GetBattleShield() > 0)
                                {
                                    if (defenser_lib.GetBattleShield() - attack > 0)
                                    {
                                        defenser_lib.SetMinusShield(attack);
                                    }
                                    else // 보호막의 수치가 attack 보다 작을 경우 체력으로 도달
                                    {
                                        remain = defenser_lib.GetBattleShield() - attack;
                                        int minus_shield = defenser_lib.GetBattleShield();
                                        defenser_lib.SetMinusShield(minus_shield);
                                        defenser_lib.SetMinusHp(Mathf.Abs(remain));
                                    }
                                }
                                else
                                {
                                    defenser_lib.SetMinusHp(attack);
                                }
                            }

                            // Life-link heals the attacking side by the full attack value,
                            // whatever the shield absorbed.
                            if (_attack_card_obj.GetComponent<Passive>().IsLifeLink() || _attack_card_obj.GetComponent<Passive>().IsLifeLink_EX())
                            {
                                attacker_lib.SetPlusHP(attack);
                            }

                            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                            // The avatar effect flag tells the stage which avatar was hit: true
                            // when the player attacks.
                            if (GetOffense() == OFF_DEF.PLAYER)
                            {
                                stg.AvatarUI_effect(true);
                            }
                            else
                            {
                                stg.AvatarUI_effect(false);
                            }


                        }
                        break;
                    }

                // Attacker strikes the blocker; DamageEndNext resumes the machine.
                case BATTLEPHASE.BP_ATT_1:
                    _battle_process = false;
                    attacker_lib.AttackEffect(_cur_attack_uniq, 0);
                    break;

                // Blocker strikes back; DamageEndNext resumes the machine.
                case BATTLEPHASE.BP_DEF_2:
                    _battle_process = false;
                    defenser_lib.AttackEffect(_cur_defense_uniq, 0);
                    break;


                // Death effects; DieEffectEnd resumes the machine.
                case BATTLEPHASE.BP_DEF_DIE:
                    {
                        _battle_process = false;
                        defenser_lib.SetCardDieBattle(_cur_defense_uniq);
                    }
                    break;
                case BATTLEPHASE.BP_ATT_DIE:
                    {
                        _battle_process = false;
                        attacker_lib.SetCardDieBattle(_cur_attack_uniq);
                    }
                    break;

                // Clears the damage flags and current pair, sets battle_processing_ so
                // DoDualProcess stops calling here, and passes the phase on after half a second.
                case BATTLEPHASE.BP_END: //by turn over
                    _battle_process = false;
                    battle_processing_ = true;
                    _cur_attack_uniq = 0;
                    _cur_defense_uniq = 0;
                    if (_attack_card_obj != null)
                    {
                        _attack_card_obj.GetComponent<Card>().IsDamage = false;
                    }
                    if (_defense_card_obj != null)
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
    /// Half-second pause before asking for the phase after the battle.
    /// </summary>
    IEnumerator NextBattlePhase()
    {
        yield return new WaitForSeconds(0.5f);
        SetPhaseNetwork_Send();
    }

    /// <summary>
    /// Resumes the battle after the avatar hit: the attacker's remaining blockers are dropped and
    /// the next attacker is popped.
    /// </summary>
    public void AvatarAttackEndNext()
    {
        Check_BlockList_After();

        _battle_process = true;
    }

    /// <summary>
    /// Empties the attacker's blocking list and returns to BP_ATT_POP. It needs _attack_card_obj to
    /// be set.
    /// </summary>
    public void Check_BlockList_After()
    {
        _attack_card_obj.GetComponent<Card>().blockingList.Clear();
        InitBattle_Phase();
    }

    /// <summary>
    /// After the attacker's strike the blocker strikes back. After the counter, the blocker's death
    /// is checked first, then the attacker's; with no death, the blocker is forgotten and BP_CALCUL
    /// looks for the next blocker of the same attacker.
    /// </summary>
    public void DamageEndNext()
    {

        if (GetBPState() == BATTLEPHASE.BP_ATT_1)
        {
            SetBPState(BATTLEPHASE.BP_DEF_2);

        }
        else if (GetBPState() == BATTLEPHASE.BP_DEF_2)
        {
            bool def_die = Check_Defense_Die();
            if (def_die)
            {
                SetBPState(BATTLEPHASE.BP_DEF_DIE);
            }
            else
            {
                bool att_die = Check_Attack_Die();
                if (att_die)
                {
                    SetBPState(BATTLEPHASE.BP_ATT_DIE);
                }
                else
                {
                    InitCalcul();
                    SetBPState(BATTLEPHASE.BP_CALCUL);
                }
            }
        }
        _battle_process = true;
    }

    /// <summary>
    /// 카드사망 이펙트 False.
    /// </summary>
    public void DieEffectEnd()
    {
        // After a blocker dies, the attacker may also be dead; if not, it fights its next blocker.
        if (GetBPState() == BATTLEPHASE.BP_DEF_DIE)
        {
            bool att_die = Check_Attack_Die();
            if (att_die)
            {
                SetBPState(BATTLEPHASE.BP_ATT_DIE);
            }
            else
            {
                InitCalcul();
                SetBPState(BATTLEPHASE.BP_CALCUL);
            }
        }
        else if (GetBPState() == BATTLEPHASE.BP_ATT_DIE)
        {
            // After the attacker dies, the lines of its unfought blockers are cleared and the next
            // attacker is popped.
            NetCardLibrary defenser_lib = null;
            if (GetOffense() == OFF_DEF.PLAYER)
            {
                defenser_lib = _lib_Opp;
            }
            else
            {
                defenser_lib = _lib_Player;
            }

            foreach (int uniq in _attack_card_obj.GetComponent<Card>().blockingList)
            {
                defenser_lib.DefenseLine_Clear(uniq);
            }

            InitBattle_Phase();
        }

        _battle_process = true;
    }

    public void BattleCardDamage()
    {
        // Worked strike: with attack 4 against defense 6 the blocker takes 4 and the attacker's
        // battle attack becomes max(4-6,0) = 0; with attack 7 against defense 3 it takes 7 and 4
        // remains. An attacker with Ruin deals the target's own defense instead, e.g. 6 against
        // defense 6.
        if (GetBPState() == BATTLEPHASE.BP_ATT_1)
        {
            int attack = GetAttackValue(_attack_card_obj);
            int def = GetDefenseValue(_defense_card_obj);

            int fx_index = (int)SOUNDTYPE.SE_ATK_ABST;
            int attack_index = _attack_card_obj.GetComponent<Card>().Index;
            // The hit effect index comes from the striking card's data, replacing the default
            // sound type set just above.
            fx_index = Registry._cardinfo.GetCardData(attack_index)._attack_fx;
            if (_defense_card_obj != null)
            {
                /// 가호 획득시 반대로 되도록.
                if (_attack_card_obj.GetComponent<Passive>().IsRuin() || _attack_card_obj.GetComponent<Passive>().IsRuin_EX())
                {
                    _defense_card_obj.GetComponent<Card>().Damage(def, fx_index);
                }
                else
                {
                    _defense_card_obj.GetComponent<Card>().Damage(attack, fx_index);
                }
            }
            int limit_attack = attack - def;
            if (limit_attack <= 0)
            {
                limit_attack = 0;
            }
            _attack_card_obj.GetComponent<Card>().BattleAttack_Change(limit_attack);
        }
        else if (GetBPState() == BATTLEPHASE.BP_DEF_2)
        {
            int attack = GetAttackValue(_defense_card_obj);
            int def = GetDefenseValue(_attack_card_obj);

            int fx_index = 0;
            int defense_index = _defense_card_obj.GetComponent<Card>().Index;
            fx_index = Registry._cardinfo.GetCardData(defense_index)._attack_fx;
            if (_attack_card_obj != null)
            {
                if (_defense_card_obj.GetComponent<Passive>().IsRuin() || _defense_card_obj.GetComponent<Passive>().IsRuin_EX())
                {
                    _attack_card_obj.GetComponent<Card>().Damage(def, fx_index);
                }
                else
                {
                    _attack_card_obj.GetComponent<Card>().Damage(attack, fx_index);
                }
            }
            int limit_attack = attack - def;
            if (limit_attack <= 0)
            {
                limit_attack = 0;
            }
            _defense_card_obj.GetComponent<Card>().BattleAttack_Change(limit_attack);
        }
    }



    /// <summary>
    /// Forgets the current blocker so BP_CALCUL can take the next one, keeping the attacker.
    /// </summary>
    public void InitCalcul()
    {
        _cur_defense_uniq = 0;
        if (_defense_card_obj != null)
        {
            _defense_card_obj.GetComponent<Card>().IsDamage = false;
        }
        _defense_card_obj = null;
    }

    /// <summary>
    /// Drops every remaining blocker of the current attacker.
    /// </summary>
    public void DelBlockList_All()
    {
        if (_attack_card_obj != null)
        {
            _attack_card_obj.GetComponent<Card>().blockingList.Clear();
        }
    }

    /// <summary>
    /// A blocker dies when its defense (origin plus temporary) is 0 or less and it took damage this
    /// fight. An Immortal card survives the first such check by setting its switch and dies on a
    /// later one; e.g. defense -2 with the switch off survives, with it on dies.
    /// </summary>
    public bool Check_Defense_Die()
    {
        bool die = false;
        int def = GetDefenseValue(_defense_card_obj);
        if (def <= 0 && _defense_card_obj.GetComponent<Card>().IsDamage == true)
        {
            if (_defense_card_obj.GetComponent<Passive>().IsImmotal() || _defense_card_obj.GetComponent<Passive>().IsImmotal_EX())
            {
                if (_defense_card_obj.GetComponent<Immortal>()._die_Switch == false)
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
        print(" def :::: " + def + "  ,  die : " + die);
        return die;
    }

    /// <summary>
    /// Same rule as Check_Defense_Die, applied to the current attacker.
    /// </summary>
    public bool Check_Attack_Die()
    {
        bool die = false;
        int def = GetDefenseValue(_attack_card_obj);
        if (def <= 0 && _attack_card_obj.GetComponent<Card>().IsDamage == true)
        {
            if (_attack_card_obj.GetComponent<Passive>().IsImmotal() || _attack_card_obj.GetComponent<Passive>().IsImmotal_EX())
            {
                if (_attack_card_obj.GetComponent<Immortal>()._die_Switch == false)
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
        print(" attack def :::: " + def + "  ,  die : " + die);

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

    /// <summary>
    /// Moves an attacker from the attack list to the sleep list; 0 means no card and is ignored.
    /// </summary>
    public void DelAttackListUniq(int uniq)
    {
        if (uniq != 0)
        {
            _attack_list.Remove(uniq);
            _sleep_attack_list.Add(uniq);
        }
    }

    /// <summary>
    /// Removes one blocker from the current attacker's blocking list; nothing happens without an
    /// attacker or for ID 0.
    /// </summary>
    public void DelBlockListUniq(int uniq)
    {
        // 오류. 에러 제거. card_object가 null일 경우 없는 대상의 uniq가 딜리트도 안되는데 simple_pop을 통해서 안죽었던건데?
        if (uniq != 0 && _attack_card_obj != null)
        {
            _attack_card_obj.GetComponent<Card>().blockingList.Remove(uniq);
        }
    }

    /// <summary>
    /// Defense is Origin_Defense plus Temp_Defense; a missing card counts as 0.
    /// </summary>
    public int GetDefenseValue(GameObject cobj)
    {
        if (cobj == null)
            return 0;
        int def = cobj.GetComponent<Card>().Origin_Defense + cobj.GetComponent<Card>().Temp_Defense;

        return def;
    }

    /// <summary>
    /// Attack comes from Card.GetAttack; a missing card counts as 0.
    /// </summary>
    public int GetAttackValue(GameObject cobj)
    {
        if (cobj == null)
            return 0;
        int attack = cobj.GetComponent<Card>().GetAttack();
        return attack;
    }

    /// <summary>
    /// Entry of the battle phase: reopens the state machine, hides buttons and defense handles, and
    /// fixes the number of pops to the attackers declared now.
    /// </summary>
    public void InitBattleTurn()
    {
        battle_processing_ = false;
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.WarnningText(UITextIndex.STEP_BATTLESTART, false);
        stg.NextButtonViewImm(false);
        stg.SetPossibleAttack(false);
        NetGame._gm._net_bs.UnViewDefenseUx();
        _attack_pops_left = _attack_list.Count;
        InitBattle_Phase();
    }

    /// <summary>
    /// Clears the current pair and their damage flags and restarts at BP_ATT_POP with the machine
    /// running.
    /// </summary>
    public void InitBattle_Phase()
    {
        _cur_attack_uniq = 0;
        _cur_defense_uniq = 0;
        if (_attack_card_obj != null)
        {
            _attack_card_obj.GetComponent<Card>().IsDamage = false;
        }

        if (_defense_card_obj != null)
        {
            _defense_card_obj.GetComponent<Card>().IsDamage = false;
        }

        _attack_card_obj = null;
        _defense_card_obj = null;

        SetBPState(BATTLEPHASE.BP_ATT_POP);
        _battle_process = true;
    }

    /// <summary>
    /// Like InitBattle_Phase but also empties the attack list, which ends the battle at the next
    /// pop.
    /// </summary>
    public void Exception_Phase()
    {
        _cur_attack_uniq = 0;
        _cur_defense_uniq = 0;
        if (_attack_card_obj != null)
        {
            _attack_card_obj.GetComponent<Card>().IsDamage = false;
        }

        if (_defense_card_obj != null)
        {
            _defense_card_obj.GetComponent<Card>().IsDamage = false;
        }

        _attack_card_obj = null;
        _defense_card_obj = null;
        _attack_list.Clear();

        SetBPState(BATTLEPHASE.BP_ATT_POP);
        _battle_process = true;
    }

    /// <summary>
    /// Resets the battle state and asks for the next phase.
    /// </summary>
    public void BattleNextPhase()
    {
        InitBattleTurn();
        SetPhaseNetwork_Send();

    }



    #endregion

    #region Defense Function
    /// <summary>
    /// Per-frame defense phase. For the defending player the countdown truncates to whole seconds,
    /// so the phase ends once less than one second is left, e.g. at 0.9 seconds. For a PvE
    /// opponent, the AI chooses blocks and the phase moves on when it reports TurnOver.
    /// </summary>
    public void Process_Defense()
    {
        if (_turn_end_defense == true)
            return;

        if (GetDefense() == OFF_DEF.PLAYER)
        {
            if (_phase_Timer_Defense)
            {
                int clock = TimerCheck_Defense();
                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                stg.LeftSecondView(_phase_Timer_Defense, clock);
                if (clock == 0)
                {
                    InitPhaseTimer_Defense();
                    stg.LeftSecondView(_phase_Timer_Defense, 0);
                    BattleLog(BATTLELOG.BATTLELOG_SETDEFENDE, string.Empty, string.Empty);
                    _lib_Player.OffGlow();
                    _lib_Player.OffAllGlow();
                    _lib_Opp.OffAllGlow();
                    NetGame._gm._net_bs.UnViewDefenseUx();
                    SetPhaseNetwork_Send();
                    _turn_end_defense = true;
                }
            }
        }
        else if (GetDefense() == OFF_DEF.OPPONENT && Registry._enemyInfo._is_PvE == true)
        {
            if (NetGame._gm._ai.IsThinking == false)
            {
                NetGame._gm._ai.AIThink("Block");
            }
            else
            {
                if (NetGame._gm._ai.TurnOver == true)
                {
                    // GO NextTurn Send
                    NetGame._gm._ai.IsThinking = false;
                    SetPhaseNetwork_Send();
                    _turn_end_defense = true;
                }
            }
        }
    }

    /// <summary>
    /// Commits a block dragged by the player. The target must still be in the attack list; the
    /// blocker is then added to the defense list, the attacker's direct line removed, a defense
    /// line drawn to a point offset by 2.3 in x and -3 in z from the attacker, the blocker
    /// registered on the attacker, and the pair sent.
    /// </summary>
    public void SlideDefense()
    {
        if (GetDefense() == OFF_DEF.PLAYER)
        {
            int other = _defense_slide_other.GetComponent<Card>().Unique;
            int my = _defense_Field_Card.GetComponent<Card>().Unique;
            bool attack = false;

            foreach (int uniq in _attack_list)
            {
                if (uniq == other)
                {
                    attack = true;
                    break;
                }
            }
            if (attack == true)
            {
                _defense_list.Add(my);
                _lib_Opp.DefenseAttackLineRemove(other);
                // 선 표시.
                Vector3 defense_pos = _defense_slide_other.position;
                defense_pos.x += 2.3f;
                defense_pos.z += -3f;

                _lib_Player.Defense_Select_GlowOff(my);
                _lib_Player.DefenseLine_View(my, defense_pos, other);

                _lib_Opp.AddBlockOthers(other, my);
                // 네트워킹.
                int index = _defense_Field_Card.GetComponent<Card>().Index;
                int uniq = _defense_Field_Card.GetComponent<Card>().Unique;

                int oppindex = _defense_slide_other.GetComponent<Card>().Index;
                int oppuniq = _defense_slide_other.GetComponent<Card>().Unique;

                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                stg.SendNetwok_Defense(index, uniq, oppindex, oppuniq);
            }

        }
        InitDefenseInput();
    }

    /// <summary>
    /// Replays a block chosen by the opponent: sourceuniq is their card, targetuniq our attacker,
    /// which must be in the attack list. The line is drawn with the same offsets as SlideDefense.
    /// </summary>
    public void DefenseSelect_Opp(int sourceuniq, int targetuniq)
    {
        // sourceuniq defenses targetuniq.
        if (GetDefense() == OFF_DEF.OPPONENT)
        {
            bool attack = false;
            foreach (int uniq in _attack_list)
            {
                if (uniq == targetuniq)
                {
                    attack = true;
                    break;
                }

            }

            if (attack == true)
            {
                _defense_list.Add(sourceuniq);
                _lib_Player.DefenseAttackLineRemove(targetuniq);
                Vector3 defense_pos = _lib_Player.GetCardObject(targetuniq).transform.position;
                defense_pos.x += 2.3f;
                defense_pos.z += -3f;

                _lib_Opp.DefenseLine_View(sourceuniq, defense_pos, targetuniq);

                _lib_Player.AddBlockOthers(targetuniq, sourceuniq);
            }
        }


        InitDefenseInput();
    }

    /// <summary>
    /// The defender presses a handle, drags it over an attacker and releases; while a drag is
    /// active, MoveDefenseUX tracks it each frame.
    /// </summary>
    public void InputDefense()
    {
        if (GetDefense() == OFF_DEF.PLAYER)
        {
            if (Input.GetMouseButtonDown(0) && !_cardview_Input)
            {
                BeginInputDefense();
            }
            else if (Input.GetMouseButtonUp(0) && !_cardview_Input)
            {
                UpDefenseInput();
            }

            if (_defense_UX == true && _select_DefenseIndex != -1)
            {
                MoveDefenseUX();
            }
        }
    }

    /// <summary>
    /// Two raycasts on one press: the UX layer tells whether a drag handle was pressed, and the
    /// card layer finds a glowing card on the player's field, whose slot, transform and position
    /// are kept for the drag.
    /// </summary>
    public void BeginInputDefense()
    {
        _begin_Def_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _begin_Def_Pos = Input.mousePosition;
        }
        else
        {
            _begin_Def_Pos = Input.GetTouch(0).position;
        }

        RaycastHit res;
        Ray res_axis = Camera.main.ScreenPointToRay(_begin_Def_Pos);

        if (Physics.Raycast(res_axis, out res, Mathf.Infinity, ux_layer_mask_))
        {
            _defense_UX = true;
        }
        else
        {
            _defense_UX = false;
        }

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(_begin_Def_Pos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, card_layer_mask_) && _lib_Player.SearchField(hit.transform.GetComponent<Card>().Unique)
            && hit.transform.GetComponent<Card>().IsGlow)
        {
            _select_DefenseIndex = _lib_Player.SearchFieldIndex(hit.transform.GetComponent<Card>().Unique);
            _defense_click = true;
            _defense_Field_Card = hit.transform;

            _ux_OriginPos = hit.transform.position;
        }
    }

    /// <summary>
    /// Release of a defense drag: with both a defender and a valid attacker chosen the block is
    /// committed and its handle hidden; otherwise the handle snaps back and the choice is
    /// forgotten. The drag ends either way.
    /// </summary>
    public void UpDefenseInput()
    {
        if (_defense_UX == true && _select_DefenseIndex != -1)
        {
            if (_defense_click && _defense_other_click)
            {
                SlideDefense();
                NetGame._gm._net_bs.UnviewSelect(_select_DefenseIndex); //defense lock complete;
            }
            else
            {
                if (_select_DefenseIndex != -1)
                {
                    NetGame._gm._net_bs.SetViewDefensePos(_select_DefenseIndex, _ux_OriginPos);
                }

                _defense_click = false;
                _defense_other_click = false;
                _defense_Field_Card = null;
                _defense_slide_other = null;
            }

            _defense_UX = false;
            _select_DefenseIndex = -1;
        }
        else
        {
            if (_select_DefenseIndex != -1)
            {
                NetGame._gm._net_bs.SetViewDefensePos(_select_DefenseIndex, _ux_OriginPos);
            }

            _defense_UX = false;
            _select_DefenseIndex = -1;
        }

    }

    /// <summary>
    /// Moves the handle to an attacker under the pointer. A flying attacker can be chosen only by a
    /// defender with Flying or AntiAircraft; then the handle snaps 0.5 in front of the attacker,
    /// and an invalid pick snaps it home.
    /// </summary>
    public void MoveDefenseUX()
    {
        Vector3 scPos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            scPos = Input.mousePosition;
        }
        else
        {
            scPos = Input.GetTouch(0).position;
        }

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(scPos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, card_layer_mask_) && _defense_UX == true && _select_DefenseIndex != -1)
        {
            if (hit.transform.GetComponent<Card>().IsAttack)
            {
                if (hit.transform.GetComponent<Passive>().IsFlying() || hit.transform.GetComponent<Passive>().IsFlying_EX())
                {
                    if (_defense_Field_Card.GetComponent<Passive>().IsFlying() || _defense_Field_Card.GetComponent<Passive>().IsAntiAircraft()
                        || _defense_Field_Card.GetComponent<Passive>().IsFlying_EX() || _defense_Field_Card.GetComponent<Passive>().IsAntiAircraft_EX())
                    {
                        _defense_other_click = true;
                        _defense_slide_other = hit.transform;

                        Vector3 defpos = hit.transform.position;
                        defpos.z -= 0.5f;
                        //위치강제..
                        NetGame._gm._net_bs.SetViewDefensePos(_select_DefenseIndex, defpos);
                    }
                    else
                    {
                        _defense_other_click = false;
                        _defense_slide_other = null;

                        NetGame._gm._net_bs.SetViewDefensePos(_select_DefenseIndex, _ux_OriginPos);
                    }
                }
                else
                {
                    _defense_other_click = true;
                    _defense_slide_other = hit.transform;
                    Vector3 defpos = hit.transform.position;
                    defpos.z -= 0.5f;
                    //위치강제..
                    NetGame._gm._net_bs.SetViewDefensePos(_select_DefenseIndex, defpos);
                }
            }
        }
    }


    /// <summary>
    /// Entry of the defense phase: reopens input, hides glows and takes the battle copies of both
    /// sides. When the player defends, blocking is offered only if there are attackers and some
    /// card can block; otherwise the phase moves on at once.
    /// </summary>
    public void InitPhase_Defense_First()
    {
        _input_possible = true;
        _turn_end_attack = false;

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        BattleLog(BATTLELOG.BATTLELOG_DEFENSESTART, string.Empty, string.Empty);
        stg.SetPossibleAttack(false);
        stg.NextButtonViewImm(false);

        _lib_Player.OffGlow();
        _lib_Player.OffAllGlow();
        _lib_Opp.OffAllGlow();
        _lib_Player.HandAllGlowOff();

        _lib_Player.StartBattleInfoCopy(); //duplicated all cards to process defense action the card information.
        _lib_Opp.StartBattleInfoCopy(); // may be the duplicated cards falls into the flying duel update..

        if (GetDefense() == OFF_DEF.PLAYER)
        {
            InitDefenseInput();
            if (_attack_list.Count > 0)
            {
                bool defense_term = _lib_Player.Defense_Glow_On();
                if (defense_term == false)
                {
                    stg.SetPossibleAttack(false);
                    stg.NextButtonViewImm(false);
                    AutoNextDefensePhase();
                }
                else
                {
                    stg.NextButtonView(true);
                    SetDefenseTimer();
                    stg.WarnningText(UITextIndex.DEFENCE, false);
                }

            }
            else
            {
                AutoNextDefensePhase();
            }

        }
        else if (GetDefense() == OFF_DEF.OPPONENT)
        {
            stg.NextButtonViewImm(false); //for chat button off.
        }
    }

    /// <summary>
    /// Hands the defense phase on and warns that nothing can block.
    /// </summary>
    public void AutoNextDefensePhase()
    {
        DoNextDefense();
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.WarnningText(UITextIndex.CANNOT_DEFEND, false);
    }

    /// <summary>
    /// Forgets the pressed defender and the chosen attacker.
    /// </summary>
    public void InitDefenseInput()
    {
        _begin_Def_Pos = Vector3.zero;
        _defense_click = false;
        _defense_Field_Card = null;
        _defense_other_click = false;
        _defense_slide_other = null;
    }

    /// <summary>
    /// Starts the defense countdown from the configured defense time.
    /// </summary>
    public void SetDefenseTimer()
    {
        _Time_Defense = Registry._battle_Defense_Time;
        _phase_Timer_Defense = true;
    }

    /// <summary>
    /// Counts the defense timer down and returns whole seconds left, truncated; e.g. 1.7 seconds
    /// gives 1. At zero the timer stops and 0 is returned.
    /// </summary>
    public int TimerCheck_Defense()
    {
        int iTime = 0;
        if (_phase_Timer_Defense)
        {
            _Time_Defense = _Time_Defense - Time.deltaTime;
            iTime = (int)_Time_Defense;

            if (_Time_Defense <= 0)
            {
                InitPhaseTimer_Defense();
                iTime = 0;
            }
        }
        return iTime;
    }

    public void InitPhaseTimer_Defense()
    {
        _Time_Defense = 0f;
        _phase_Timer_Defense = false;
    }
    #endregion

    #region Release Function

    // 턴인포 카드만 도는게 아니라 하나 하나 card 자신에 붙혀줘야함.
    public void Process_Release()
    {
        // releasetimer(4) -> releaseNext -> end turn : server.

        if (_turn_end_ == true)
        {
            // After the release phase has been ended locally, only a card still landing is
            // finished.
            ReleaseAfterException();
            return;
        }

        if (GetOffense() == OFF_DEF.PLAYER)
        {
            if (_phase_Timer)
            {
                // The shown countdown hides the last 5 seconds: 20.7 seconds left shows 15, and
                // anything under 6 shows 0. Under 4 seconds releases are refused; at 2.5 seconds
                // the timeout runs once.
                float clock = TimerCheck();
                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                int free = (int)(clock - 5f);
                if (free <= 0)
                {
                    free = 0;
                }
                stg.LeftSecondView(_phase_Timer, free);
                if (clock <= 4)
                {
                    _lib_Player.OffGlow();
                    _lib_Player.OffAllGlow();
                    _lib_Opp.OffAllGlow();
                    StopCoroutine("SupplyDelay");
                    _send_hand_card = null;
                    _timeRelease = false;
                }
                else
                {
                    _timeRelease = true;
                }
                // Timeout: stops the timer, unlocks view and release flags, and marks
                // _releaseTimeOut so a card still moving is finished by ReleaseAfterException. An
                // ability waiting for a target on a landed card is dropped and the card removed.
                // The next phase is asked for one second later.
                if (clock <= 2.5f && _timeout_Once == false)
                {
                    _timeout_Once = true;
                    InitPhaseTimer();
                    stg.LeftSecondView(_phase_Timer, 0);
                    stg.NextButtonViewImm(false);

                    _cardview_Input = false;
                    _send_hand_card = null;
                    _possible_release = true;
                    _releaseTimeOut = true;
                    _buff_UX_ = false;
                    _buff_SelectObject = null;
                    if (_cardMoving == false && _buff_Mode == true)
                    {
                        NoSelectCard();
                        _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
                    }
                    NetGame._gm._net_bs.ViewPlate(2);
                    NetGame._gm._net_bs.ViewUX(2);

                    Invoke("ReleaseNext", 1f);

                    _turn_end_ = true;
                }
            }
        }
        else if (GetOffense() == OFF_DEF.OPPONENT && Registry._enemyInfo._is_PvE == true)
        {
            // PvE opponent: the AI plays its releases, and after TurnOver the phase is passed on
            // with a 1.5 second delay.
            if (NetGame._gm._ai.IsThinking == false)
            {
                NetGame._gm._ai.AIThink("Main");
            }
            else
            {
                if (NetGame._gm._ai.TurnOver == true)
                {
                    // GO NextTurn Send
                    NetGame._gm._ai.IsThinking = false;
                    StartCoroutine(AISendNextTurnDelay());

                    _turn_end_ = true;
                }
            }
        }

        // Runs every frame, for both sides, to handle a card that has just landed.
        ReleaseAfter_Check();
    }

    /// <summary>
    /// 1.5 second pause after the AI's releases before asking for the next phase.
    /// </summary>
    IEnumerator AISendNextTurnDelay()
    {
        yield return new WaitForSeconds(1.5f);
        SetPhaseNetwork_Send();
    }
    /// <summary>
    /// For each player field card with index 9000 the mana effect is applied to the offered card,
    /// so two such cards apply it twice.
    /// </summary>
    public void ManaException()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            for (int i = 0; i < _lib_Player.GetFieldCount(); ++i)
            {
                if (_lib_Player.GetCard(_lib_Player.GetFieldCard()[i]).Index == 9000) //마나부스트 발동됨(몇 턴 동안 +1)
                {
                    _lib_Player.ManaCardEffect(_offer_hand_card.GetComponent<Card>().Unique);
                }
            }
        }
    }

    /// <summary>
    /// Finishes a card that landed after the release phase timed out. By type: magic runs an
    /// automatic ability or, if it needed a target, is dropped and removed; doppel is removed; mana
    /// applies its effect; other player cards are put to sleep. The opponent's mana and general
    /// cards are handled the same way.
    /// </summary>
    public void ReleaseAfterException()
    {
        if (_cardMoving && _releaseTimeOut && _offer_hand_card != null)
        {

            int type = 0;

            if (_offer_hand_card.GetComponent<Card>().LandField && _offer_hand_card.GetComponent<Card>().MoveEnd)
            {
                _lib_Player.OffGlow();
                _lib_Opp.OffGlow();
                NetGame._gm._net_bs.ViewPlate(2);
                NetGame._gm._net_bs.ViewUX(2);
                type = Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index);
                if (GetOffense() == OFF_DEF.PLAYER)
                {
                    if (type == (int)CARDTYPE.CARDTYPE_MAGIC)
                    {
                        CheckActiveAbility();
                        if (_buff_Mode == true && _buff_Select == false)
                        {
                            ActiveSkill_AutoProcess();
                        }
                        else if (_buff_Mode == true && _buff_Select == true)
                        {
                            NoSelectCard();
                            _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
                        }
                    }
                    else if (type == (int)CARDTYPE.CARDTYPE_DOPPEL) // type doppelganger used
                    {
                        NoSelectCard();
                        _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
                    }
                    else if (type == (int)CARDTYPE.CARDTYPE_MANA)
                    {
                        _lib_Player.ManaCardEffect(_offer_hand_card.GetComponent<Card>().Unique);
                    }
                    else
                    {
                        _lib_Player.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
                    }
                }
                else if (type == (int)CARDTYPE.CARDTYPE_MANA)
                {
                    _lib_Opp.ManaCardEffect(_offer_hand_card.GetComponent<Card>().Unique);
                }
                else if (type == (int)CARDTYPE.CARDTYPE_GENERAL)
                {
                    _lib_Opp.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
                }
                _offer_hand_card.GetComponent<Card>().MoveEnd = false;
                _possible_release = true;
                _cardview_Input = false;
                // Without a pending ability the release ends here; with one, the second block
                // below ends it once the automatic ability has set _buff_After.
                if (_buff_Mode == false)
                {
                    _cardMoving = false;
                    _releaseTimeOut = false;
                    InitInputRelease();
                    InitAbilityVar();
                    InitTabView();
                }
            }
        }

        if (_buff_Mode == true && _buff_Select == false && _buff_After == true)
        {
            _cardMoving = false;
            _releaseTimeOut = false;
            NetGame._gm._net_bs.ViewPlate(2);
            NetGame._gm._net_bs.ViewUX(2);
            _possible_release = true;
            _cardview_Input = false;
            InitInputRelease();
            InitAbilityVar();
            InitTabView();
            _lib_Player.OffGlow();
            _lib_Opp.OffGlow();
        }
    }

    /// <summary>
    /// Handles the offered card once it has landed. A card with index 9000 applies its mana effect
    /// and skips ability handling. With a timeout the work is left to ReleaseAfterException. In
    /// turns 0 and 1 abilities are skipped; a PvP opponent's abilities arrive through
    /// ActiveSkill_Pvp instead. After that, a pending ability is targeted or run automatically, or
    /// the release ends.
    /// </summary>
    public void ReleaseAfter_Check()
    {
        bool flg_doppel = false;
        bool play = true;

        if (Turn_Count == 0 || Turn_Count == 1)
        {
            play = false;
        }

        if (_offer_hand_card != null)
        {
            if (_offer_hand_card.GetComponent<Card>().MoveEnd && _offer_hand_card.GetComponent<Card>().Index == 9000)
            {
                if (GetOffense() == OFF_DEF.PLAYER)
                {
                    _lib_Player.ManaCardEffect(_offer_hand_card.GetComponent<Card>().Unique);
                }
                else if (GetOffense() == OFF_DEF.OPPONENT)
                {
                    _lib_Opp.ManaCardEffect(_offer_hand_card.GetComponent<Card>().Unique);
                }
                flg_doppel = true;
            }

            if (_releaseTimeOut == true)
                return;

            // Clearing MoveEnd first makes this landing handled once.
            if (_offer_hand_card.GetComponent<Card>().MoveEnd == true)
            {
                _offer_hand_card.GetComponent<Card>().MoveEnd = false;
                _cardview_Input = false;
                _cardMoving = false;

                // 카드뷰 출력
                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                stg.ViewCardMagicDesc(_offer_hand_card.GetComponent<Card>().Index);


                if (flg_doppel == false) // 초기 턴 교환시 일반카드 or 버프. 체크 0 1 턴.
                {
                    if (GetOffense() == OFF_DEF.PLAYER)
                    {
                        if (play == true)
                        {
                            CheckActiveAbility();
                        }
                        else if (play == false)
                        {
                            TryFirstTurnAbilityOut();
                        }
                    }
                    else if (GetOffense() == OFF_DEF.OPPONENT)
                    {
                        if (Registry._enemyInfo._is_PvE == true)
                        {
                            if (play == true)
                            {
                                CheckActiveAbility_ByAI();
                            }
                            else if (play == false)
                            {
                                TryFirstTurnAbilityOut_AI();
                            }
                        }
                        else // pvp일떄의 체킹.
                        {
                            if (play == false)
                            {
                                TryFirstTurnAbilityOut_AI();
                            }
                        }
                    }
                }

                //Release Next
                if (_buff_Mode)
                {
                    stg.NextButtonViewImm(false);
                    if (_buff_Select == true)
                    {
                        ActiveSkill_SelectProcess();
                    }
                    else if (_buff_Select == false)
                    {
                        if (GetOffense() == OFF_DEF.OPPONENT)
                        {
                            if (Registry._enemyInfo._is_PvE == true)
                            {
                                ActiveSkill_AutoProcess_ByAI();
                            }
                        }
                        else if (GetOffense() == OFF_DEF.PLAYER)
                        {
                            ActiveSkill_AutoProcess();
                        }
                    }
                }
                else
                {
                    ReleaseAfter();
                }

                _input_possible = true;

            }
        }
        // Runs every frame; it acts only after an ability has set _buff_After.
        BuffDoIt_After();

    }

    /// <summary>
    /// The field holds at most 7 cards. The check covers the player and a PvE opponent; for a PvP
    /// opponent it returns false.
    /// </summary>
    public bool CheckFieldFull()
    {
        bool check = false;
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            if (_lib_Player.GetFieldCount() >= 7)
            {
                check = true;
            }
        }
        else if (GetOffense() == OFF_DEF.OPPONENT && Registry._enemyInfo._is_PvE == true)
        {
            if (_lib_Opp.GetFieldCount() >= 7)
            {
                check = true;
            }
        }

        return check;
    }

    /// <summary>
    /// Turns off hand and field glows and asks for the next phase; started by name through Invoke.
    /// </summary>
    public void ReleaseNext()
    {
        _lib_Player.HandAllGlowOff();
        _lib_Player.OffAllGlow();
        SetPhaseNetwork_Send();
    }

    /// <summary>
    /// Ends a release without an ability. The landed card is put to sleep unless its index is 9000.
    /// For the player, the next releasable cards light up while the field has room and the next
    /// button returns; then ability and view state reset.
    /// </summary>
    public void ReleaseAfter()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            if (_offer_hand_card.GetComponent<Card>().Index != 9000)
            {
                _lib_Player.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
            }
        }
        else if (GetOffense() == OFF_DEF.OPPONENT)
        {
            if (_offer_hand_card.GetComponent<Card>().Index != 9000)
            {
                _lib_Opp.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
            }
        }

        _cardMoving = false;
        InitInputRelease();

        if (GetOffense() == OFF_DEF.PLAYER)
        {
            if (CheckFieldFull() == false)
            {
                NextReleaseTime();
            }
            else
            {
                _lib_Player.OffGlow();
                _lib_Opp.OffGlow();
            }
            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
            stg.NextButtonViewImm(true);
        }
        else
        {
            CheckFieldFull();
        }

        InitAbilityVar();
        NetGame._gm._net_bs.ViewPlate(2);
        NetGame._gm._net_bs.ViewUX(2);
        _possible_release = true;
        _cardview_Input = false;
        InitTabView();
    }

    /// <summary>
    /// Ends a release after its ability ran. A player card with no valid target is dropped and
    /// removed if it is doppel or magic; other cards are put to sleep. Release then reopens as in
    /// ReleaseAfter, and InitAbilityVar clears _buff_After so this runs once.
    /// </summary>
    public void BuffDoIt_After()
    {
        if (_buff_After == true)
        {
            if (GetOffense() == OFF_DEF.PLAYER)
            {
                if (_no_buff_target == true)
                {
                    // to type doppel remove to room bug.
                    if (Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_DOPPEL
                        || Registry._cardinfo.GetType(_offer_hand_card.GetComponent<Card>().Index) == (int)CARDTYPE.CARDTYPE_MAGIC)
                    {
                        NoSelectCard();
                        _lib_Player.SetCardDie(_offer_hand_card.GetComponent<Card>().Unique);
                    }
                }
                else
                {
                    _lib_Player.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
                }
            }
            else if (GetOffense() == OFF_DEF.OPPONENT)
            {
                _lib_Opp.SetSleepCard(_offer_hand_card.GetComponent<Card>().Unique, true);
            }
            _cardMoving = false;
            InitInputRelease();
            if (GetOffense() == OFF_DEF.PLAYER)
            {
                if (CheckFieldFull() == false)
                {
                    NextReleaseTime();
                }
                else
                {
                    _lib_Player.OffGlow();
                    _lib_Opp.OffGlow();
                }
                StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
                stg.NextButtonViewImm(true);
            }
            else
            {
                CheckFieldFull();
            }
            InitAbilityVar();
            NetGame._gm._net_bs.ViewPlate(2);
            NetGame._gm._net_bs.ViewUX(2);
            _possible_release = true;
            _cardview_Input = false;
            InitTabView();
        }
    }

    /// <summary>
    /// Sends an ability message with no targets, so the other client learns the card was used up,
    /// and ends the ability that waited for its target.
    /// </summary>
    public void NoSelectCard()
    {
        // Library type 0 and target count 0 make an ability message with no targets.
        NetGame._gm._net_bs.ViewPlate(2);
        NetGame._gm._net_bs.ViewUX(2);
        _possible_release = true;
        _cardview_Input = false;
        int temp = 0;
        int type = 0;
        GameObject[] card_array = new GameObject[7];
        for (int i = 0; i < 7; ++i)
        {
            card_array[i] = null;
        }
        UserCard[] card_info = new UserCard[7];
        for (int i = 0; i < 7; ++i)
        {
            card_info[i].card_id = 0;
            card_info[i].card_unique = 0;
        }

        int index = _offer_hand_card.GetComponent<Card>().Index;
        int uniq = _offer_hand_card.GetComponent<Card>().Unique;

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.SendNetwork_Abillity(_cur_Ability_Index, index, uniq, type, temp, card_info);
        InitAbilityVar();
    }
    /// <summary>
    /// Release input for the attacking player, ignored while an in-game card view is open. Without
    /// a pending ability a press and release drag a hand card; with one they drag the target
    /// handle, moved each frame by MoveUX.
    /// </summary>
    public void InputRelease()
    {
        if (GetOffense() == OFF_DEF.PLAYER)
        {
            if (_buff_Mode == false)
            {
                if (Input.GetMouseButtonDown(0) && NetGame._ui.GetCardViewIngame() == null)
                {
                    BeganPosition();
                }
                else if (Input.GetMouseButtonUp(0) && NetGame._ui.GetCardViewIngame() == null)
                {
                    EndPosition();
                }
            }
            // Card Buff
            else if (_buff_Mode == true)
            {
                if (Input.GetMouseButtonDown(0) && NetGame._ui.GetCardViewIngame() == null)
                {
                    DownBuffPosition();
                }
                else if (Input.GetMouseButtonUp(0) && NetGame._ui.GetCardViewIngame() == null)
                {
                    UpBuffPostion();
                }

                if (_buff_UX_ == true)
                {
                    MoveUX();
                }
            }
        }
    }

    public void BeganPosition() // 처음 누른 부분의 카드 확인
    {
        // Press position comes from the first touch when one exists, otherwise from the mouse.
        _begin_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _begin_Pos = Input.mousePosition;
        }
        else
        {
            _begin_Pos = Input.GetTouch(0).position;
        }

        RayToCard();
    }

    /// <summary>
    /// A drag of 100 pixels or more from a glowing hand card sends its release and locks input
    /// until the server answers; a shorter one cancels. E.g. dragging 150 pixels up sends the
    /// release; a 30 pixel tap clears the pick.
    /// </summary>
    public void EndPosition() // 다 누른 부분의 카드 확인
    {
        _end_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _end_Pos = Input.mousePosition;
        }
        else
        {
            _end_Pos = Input.GetTouch(0).position;
        }

        float len = Vector3.Distance(_begin_Pos, _end_Pos);

        if (_click_card == true)
        {
            if (len >= 100)
            {
                _input_possible = false;
                _cardview_Input = true;
                _possible_release = false;
                HandToField();
            }
            else
            {
                InitInputRelease();
                _offer_hand_card = null;
                _click_card = false;
                _possible_release = true;
                _cardview_Input = false;
                InitTabView();
            }
        }
    }

    /// <summary>
    /// Keeps the hit card as _send_hand_card only if release is allowed and it is in the player's
    /// hand; _click_card is then true only when it glows.
    /// </summary>
    public void RayToCard()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(_begin_Pos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, card_layer_mask_))
        {
            _send_hand_card = hit.transform;
            if (_possible_release == true)
            {
                if (_lib_Player.SearchHand(hit.transform.GetComponent<Card>().Unique))
                {
                    if (hit.transform.GetComponent<Card>().IsGlow)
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
                    _send_hand_card = null;
                    _offer_hand_card = null;
                    _click_card = false;
                }
            }
            else
            {
                _send_hand_card = null;
                _offer_hand_card = null;
                _click_card = false;
                InitTabView();
            }
        }
    }

    /// <summary>
    /// Sends the picked card's release; the card moves only when the server confirms it in
    /// Recv_HandToField.
    /// </summary>
    public void HandToField()
    {
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.NextButtonViewImm(false);
        _click_card = false;
        _lib_Player.OffGlow();
        _lib_Player.HandAllGlowOff();

        int index = _send_hand_card.GetComponent<Card>().Index;
        int uniq = _send_hand_card.GetComponent<Card>().Unique;
        stg.SendNetwork_Release(index, uniq);
        _send_hand_card = null;
    }

    /// <summary>
    /// Server confirmation of the player's release. It marks the card as moving and offered, logs
    /// it under the player's name (hidden cards logged with a placeholder text), adds its cost to
    /// spent mana and counts the release, then moves it to a fixed staging point.
    /// </summary>
    public void Recv_HandToField(int index, int uniq)
    {
        if (uniq == 0)
        {
            return;
        }

        if (_lib_Player.GetCardObject(uniq) == null)
        {
            print(" not exist hand card " + uniq + " ....index : " + index);
            return;
        }

        _cardMoving = true;
        _offer_hand_card = _lib_Player.GetCardObject(uniq).transform;
        string header = Registry._playerInfo._player_Name;
        string _cardname = Registry._cardinfo.GetName(_offer_hand_card.GetComponent<Card>().Index);
        if (_offer_hand_card.GetComponent<Passive>().IsHide() == true)
        {
            _cardname = string.Empty;
            _cardname = Registry._uitext._battlelog_info[(int)BATTLELOG.BATTLELOG_CARDHIDE_RELEASE]._text;
        }
        BattleLog(BATTLELOG.BATTLELOG_RELEASE, header, _cardname);

        NetGame._gm._spent_Mana = NetGame._gm._spent_Mana + Registry._cardinfo.GetCost(_offer_hand_card.GetComponent<Card>().Index);
        NetGame._gm._game_ReleaseCount = NetGame._gm._game_ReleaseCount + 1;

        Vector3 sample_pos = Vector3.zero;
        sample_pos.x = -2.3f;
        sample_pos.y = 27.5f;
        sample_pos.z = -11.5f;
        _offer_hand_card.GetComponent<Card>().SetNextPos(sample_pos, null);
    }

    /// <summary>
    /// Server notice of the opponent's release: same logging and staging as Recv_HandToField,
    /// without the mana and count totals, and with card-view input blocked while it moves.
    /// </summary>
    public void HandToFieldOpp(int index, int uniq)
    {
        if (uniq == 0)
        {
            return;
        }
        if (_lib_Opp.GetCardObject(uniq) == null)
        {
            print(" opp not exist hand card " + uniq + " ....index : " + index);
            return;
        }

        _cardMoving = true;
        _offer_hand_card = _lib_Opp.GetCardObject(uniq).transform;
        _cardview_Input = true;
        string header = Registry._enemyInfo.nick_name;
        string _cardname = Registry._cardinfo.GetName(_offer_hand_card.GetComponent<Card>().Index);
        if (_offer_hand_card.GetComponent<Passive>().IsHide() == true)
        {
            _cardname = string.Empty;
            _cardname = Registry._uitext._battlelog_info[(int)BATTLELOG.BATTLELOG_CARDHIDE_RELEASE]._text;
        }
        BattleLog(BATTLELOG.BATTLELOG_RELEASE, header, _cardname);

        Vector3 sample_pos = Vector3.zero;
        sample_pos.x = -2.3f;
        sample_pos.y = 27.5f;
        sample_pos.z = -11.5f;
        _offer_hand_card.GetComponent<Card>().SetNextPosOpp(sample_pos);
    }


    #region ActiveUse Card Buff
    /// <summary>
    /// A press on the UX layer starts dragging the target handle; any other press snaps the handle
    /// back to the released card.
    /// </summary>
    public void DownBuffPosition() // 처음 누른 부분의 카드 확인
    {
        _begin_buff_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _begin_buff_Pos = Input.mousePosition;
        }
        else
        {
            _begin_buff_Pos = Input.GetTouch(0).position;
        }


        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(_begin_buff_Pos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, ux_layer_mask_))
        {
            _buff_UX_ = true;
        }
        else
        {
            _buff_UX_ = false;
            if (_offer_hand_card != null)
            {
                NetGame._gm._net_bs.SetUXPos(_offer_hand_card.transform.position);
            }
        }
    }

    /// <summary>
    /// Ends a target drag. Nothing was hovered, or the hovered card is the released card itself,
    /// snaps the handle back. Otherwise the ability is applied to the hovered card on the chosen
    /// side, glows are cleared and _buff_After is set so BuffDoIt_After finishes the release.
    /// </summary>
    public void UpBuffPostion() // 다 누른 부분의 카드 확인
    {
        _end_buff_Pos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            _end_buff_Pos = Input.mousePosition;
        }
        else
        {
            _end_buff_Pos = Input.GetTouch(0).position;
        }

        // 빈부분 터치..
        if (_buff_SelectObject == null || _offer_hand_card == null)
        {
            _buff_UX_ = false;
            if (_offer_hand_card != null)
            {
                NetGame._gm._net_bs.SetUXPos(_offer_hand_card.transform.position);
            }
            return;
        }

        /// 상대의 버프창일때 버프카드의 uniq와 selecobject의 uniq가 같을경우 return;
        int releaseUniq = _offer_hand_card.GetComponent<Card>().Unique;
        int selectUniq = _buff_SelectObject.GetComponent<Card>().Unique;
        if (releaseUniq == selectUniq)
        {
            _buff_UX_ = false;
            if (_offer_hand_card != null)
            {
                NetGame._gm._net_bs.SetUXPos(_offer_hand_card.transform.position);
            }
            return;
        }
        if (_buff_SelectObject != null && _buff_UX_ == true)
        {
            if (_buff_Opp == true)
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
            else if (_buff_Player == true)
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
    /// <summary>
    /// While dragging, a glowing field card on the chosen side under the pointer becomes the
    /// target, and the handle snaps 0.3 up and 0.5 in front of it.
    /// </summary>
    public void MoveUX()
    {
        Vector3 scPos = Vector3.zero;
        if (Input.touchCount == 0)
        {
            scPos = Input.mousePosition;
        }
        else
        {
            scPos = Input.GetTouch(0).position;
        }

        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(scPos);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, card_layer_mask_) && _buff_UX_ == true)
        {
            if (_buff_Opp == true)
            {
                if (_lib_Opp.SearchField(hit.transform.GetComponent<Card>().Unique) && hit.transform.GetComponent<Card>().IsGlow)
                {
                    Vector3 buffpos = hit.transform.position;
                    buffpos.y += 0.3f;
                    buffpos.z -= 0.5f;
                    NetGame._gm._net_bs.SetUXPos(buffpos);
                    _buff_SelectObject = hit.transform.gameObject;
                }
            }
            else if (_buff_Player == true)
            {
                if (_lib_Player.SearchField(hit.transform.GetComponent<Card>().Unique) && hit.transform.GetComponent<Card>().IsGlow)
                {
                    Vector3 buffpos = hit.transform.position;
                    buffpos.y += 0.3f;
                    buffpos.z -= 0.5f;
                    NetGame._gm._net_bs.SetUXPos(buffpos);
                    _buff_SelectObject = hit.transform.gameObject;
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Entry of the release phase: clears the timeout and moving flags and logs. The attacking
    /// player gets the next button, and the releasable cards light after 0.5 seconds, unless the
    /// field is full, which ends the phase at once. The timer starts for both sides.
    /// </summary>
    public void InitPhase_Release_First()
    {
        _timeout_Once = false;
        _cardMoving = false;
        _releaseTimeOut = false;
        BattleLog(BATTLELOG.BATTLELOG_RELEASESTART, string.Empty, string.Empty);

        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();

        if (GetOffense() == OFF_DEF.PLAYER)
        {
            stg.NextButtonView(true);
            if (CheckFieldFull() == false)
            {
                Invoke("ReleaseTermGlow", 0.5f);
                stg.WarnningText(UITextIndex.RELEASE_CARDS, false);
            }
            else
            {
                stg.NextButtonViewImm(false);
                _lib_Player.OffGlow();
                AutoNextPhase();
            }
        }
        else
        {
            _lib_Player.OffGlow();
            stg.NextButtonViewImm(false);
        }
        InitInputRelease();
        InitPhaseTimer();
        SetTimer(Registry._battle_Release_Time, 0);
        _possible_release = true;
    }

    /// <summary>
    /// Lights the player's releasable hand cards; when none can be released the phase ends.
    /// </summary>
    public void ReleaseTermGlow()
    {
        bool release_term = _lib_Player.PossibleOnGlow();
        if (release_term == false)
        {
            AutoNextPhase();
        }
    }

    /// <summary>
    /// Hands the release phase on and warns that no more cards can be released.
    /// </summary>
    public void AutoNextPhase()
    {
        DoNextRelease();
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.WarnningText(UITextIndex.CANNOT_RELEASE_MORE, false);
    }

    /// <summary>
    /// 0.8 second pause before lighting releasable cards again; started and stopped by its name
    /// string.
    /// </summary>
    IEnumerator SupplyDelay()
    {
        yield return new WaitForSeconds(0.8f);
        _lib_Player.PossibleOnGlow();
        StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
        stg.WarnningText(UITextIndex.RELEASE_CARDS, false);
    }

    /// <summary>
    /// Relights releasable cards after a release, waiting in SupplyDelay when _supply_Delay was
    /// set.
    /// </summary>
    void NextReleaseTime()
    {
        if (_supply_Delay == true)
        {
            _supply_Delay = false;
            StartCoroutine("SupplyDelay");
        }
        else
        {
            _lib_Player.PossibleOnGlow();
            StageNetBattle stg = (StageNetBattle)NetGame._stage.GetCurComponent();
            stg.WarnningText(UITextIndex.RELEASE_CARDS, false);
        }

    }

    /// <summary>
    /// Turns the offered card's glows off and forgets it together with the release press.
    /// </summary>
    public void InitInputRelease()
    {
        if (_offer_hand_card != null)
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

    /// <summary>
    /// Resets the release press but keeps the offered card.
    /// </summary>
    public void InitInputTab_Release()
    {
        _begin_Pos = Vector3.zero;
        _end_Pos = Vector3.zero;
        _click_card = false;
    }

    /// <summary>
    /// Starts the release countdown with the given seconds.
    /// </summary>
    public void SetTimer(float time, int type)
    {
        _phase_Time = time;
        _phase_Timer = true;
    }

    /// <summary>
    /// Counts the release timer down by the frame time and returns the seconds left as a float; it
    /// returns 0 once the time runs out or when the timer is off.
    /// </summary>
    public float TimerCheck() // later int to float , 예외오류 수정
    {
        float iTime = 0;
        if (_phase_Timer)
        {
            _phase_Time = _phase_Time - Time.deltaTime;
            iTime = _phase_Time;

            if (_phase_Time <= 0)
            {
                _phase_Timer = false;
                _phase_Time = 0;
                iTime = 0;
            }
        }
        return iTime;
    }

    /// <summary>
    /// Stops the release timer.
    /// </summary>
    public void InitPhaseTimer()
    {
        _phase_Time = 0f;
        _phase_Timer = false;
    }

    /// <summary>
    /// Converts a screen position to world space with the main camera; the z of scPos gives the
    /// distance from the camera.
    /// </summary>
    public Vector3 ScreenToWorld(Vector3 scPos)
    {
        Vector3 worldPos = Camera.main.ScreenToWorldPoint(scPos);

        return worldPos;
    }


    #endregion
}
