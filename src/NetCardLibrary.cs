/*
 * Tracks one player's side of a networked card duel: card ids in hand, on the field and in the
 * grave, plus mana, HP, shield and cards left. It also drives the matching card objects, glows,
 * lines and UI. Each id is registered once through AddDic and looked up as its GameObject and
 * components when needed. LIB_TYPE picks the side, which sets positions, UI slot and logged
 * nickname. Battle damage and healing change _battle_* copies that StartBattleInfoCopy fills
 * first, while server values wait in _delayinfo until SyncServerInfo_ClientInfo applies them.
 * Removal helpers start effects tagged with a mode, and EffectRecv repositions cards by that mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Must sit under a parent that carries NetDualManager, because the damage and destroy paths write
/// their battle log through transform.parent.
/// </summary>
public class NetCardLibrary : MonoBehaviour {

    #region Variable
    /// <summary>
    /// Side of the board this library plays. MINE and OPP choose different hand and field
    /// coordinates and UI slots, and any other value skips every side-specific branch.
    /// </summary>
    private LIBTYPE _lib_Type;

    /// <summary>
    /// Hand slots, sized to six by InitCardLibrary. Only the first _hand_count entries are live,
    /// and RemoveHand keeps the rest at zero.
    /// </summary>
    public int[] _hand_card;
    /// <summary>
    /// Count of live hand entries, which is also the index of the next free hand slot used by Draw
    /// and AddHand.
    /// </summary>
    private int _hand_count;

    //장착 구역
    public int[] _field_card;
    /// <summary>
    /// Count of live entries at the front of _field_card, which holds up to seven ids. AddField
    /// writes at this index, so callers must keep it below seven.
    /// </summary>
    private int _field_count;

    //무덤
    public List<int> _die_card;

    /// <summary>
    /// 딜레이 정보
    /// </summary>
    public DelayPlayerInfo _delayinfo;

    //라이브러리 성향
    private int _mana;
    /// <summary>
    /// Persistent values, written by the setters and by server sync. Battle damage and healing
    /// never change them directly.
    /// </summary>
    private int _hp;
    private int _shield;
    private int _left_CardCount;

    //배틀 중에 변경해줌 배틀용으로 맥스로 넣어주고 밸경해준다
    private int _battle_mana;
    /// <summary>
    /// Working copies used during a battle. StartBattleInfoCopy seeds them from the persistent
    /// values, and SetMinusHp, SetPlusHP and SetMinusShield change only these copies.
    /// </summary>
    private int _battle_hp;
    private int _battle_shield;
    private int _battle_leftcount;

    //카드 유니크와 모델 딕셔너리
    private Dictionary<int, GameObject> _card_lib = new Dictionary<int, GameObject>();
    
    #endregion

    #region Property

    public LIBTYPE LIB_TYPE {
        get { return _lib_Type; }
        set { _lib_Type = value; }
    }

    #endregion

    #region Unity Function

    /// <summary>
    /// Builds the containers in Awake so they exist before Start or any outside call adds cards or
    /// touches the delay info.
    /// </summary>
    void Awake() {
        InitCardLibrary();
    }

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	
	}

    /// <summary>
    /// Drops the id-to-object references when this component is destroyed. The card objects
    /// themselves are not destroyed here.
    /// </summary>
    void OnDestroy() {
        _card_lib.Clear();
    }
    #endregion


    #region InitLibrary
    /// <summary>
    /// 턴계산 페이즈 때 라이브러리 리셋
    /// </summary>
    public void InitTurnPhase_Library() {

        //맞은판정 히트 판정 리셋
        for (int i = 0; i < _field_count; i++) {

            // Clears last turn's blocking list and hit flags on each field card, so block, attack
            // and damage checks start fresh. OffAllGlow then removes every highlight.
            GetCard(_field_card[i]).ClearBlockList();
            GetCard(_field_card[i]).IsBlock = false;
            GetCard(_field_card[i]).IsAttack = false;
            GetCard(_field_card[i]).IsDamage = false;
        }


        OffAllGlow();
    }

    /// <summary>
    /// Ends turn-only attack buffs and recomputes battle attack values for each field card. The
    /// looping effect is removed only when the card is neither buffed nor jailed, so a card that is
    /// also buffed or jailed keeps its looping effect.
    /// </summary>
    public void InitBattleTurn() {

        for (int i = 0; i < _field_count; i++) {

            //턴공격만 버프 받은 유닛은 카드 버프해제
            if (GetCardObject(_field_card[i]).GetComponent<Card>().IsTurn_AttackBuff) {
                if (!GetCardObject(_field_card[i]).GetComponent<Card>().IsBuff && !GetCardObject(_field_card[i]).GetComponent<Card>().IsJail) { // 버프 걸린게 아니라면
                    GetCardObject(_field_card[i]).GetComponent<Card>().DestroyLoopEffect();
                }
                GetCardObject(_field_card[i]).GetComponent<Card>().Turn_AttackValue = 0;
                GetCardObject(_field_card[i]).GetComponent<Card>().IsTurn_AttackBuff = false;
            }

            //유닛 버프된 수치 초기화
            GetCardObject(_field_card[i]).GetComponent<Card>().SetBattleAttackValue();
            // SetBattleAttackValue runs before EndBattleAttackValue on each card. Keep this order
            // when changing the reset.
            GetCardObject(_field_card[i]).GetComponent<Card>().EndBattleAttackValue();

        }

    }
    #endregion

    #region Info

    //라이브러리 정보 가져오기
    public int GetMana() {
        return _mana;
    }

    public int GetHP() {
        return _hp;
    }

    public int GetShield() {
        return _shield;
    }

    public int GetLeftCardCount() {
        return _left_CardCount;
    }


    public void SetMana(int mana) {
        // Only stores the value. Unlike SetMinusMana, it does not refresh the mana UI.
        _mana = mana;
    }

    public void SetHP(int hp) {
        _hp = hp;

        // For the local side, the low-HP warning shows at 5 or below and hides above 5. For
        // example, setting 5 shows it and 6 hides it. The opponent's HP never toggles the warning.
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {

            //HP 5이하면
            StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();

            if (_hp <= 5) {
                _scene.ViewSprWarnning(true);
            }
            else if (_hp > 5) {
                _scene.ViewSprWarnning(false);
            }

        }

    }

    public void SetShield(int shield) {
        _shield = shield;
    }

    public void SetLeftCard(int left) {
        _left_CardCount = left;
    }

    /// <summary>
    /// Subtracts mana, clamping at zero, so 3 minus 5 leaves 0. The clamped value then goes to the
    /// mana UI for this side.
    /// </summary>
    public void SetMinusMana(int sub) {

        _mana -= sub;
        if (_mana < 0) {
            _mana = 0;
        }

        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();
            _scene.UISetMana(_mana, true);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();
            _scene.UISetMana(_mana, false);
        }
    }    

    //배틀 시작
    public void StartBattleInfoCopy() {
        
        // Call at the start of a battle, before any SetMinusHp, SetPlusHP or SetMinusShield, since
        // those read and write only these copies. The persistent values stay unchanged until SetHP
        // or a sync writes them.
        _battle_mana = _mana;
        _battle_hp   = _hp;
        _battle_shield = _shield;
        _battle_leftcount = _left_CardCount;
    }

    /// <summary>
    /// Applies a pending server snapshot once. When _change_info is set, it shows the delayed HP,
    /// mana, cards left and shield in this side's UI and stores them in the persistent fields. It
    /// then clears the flag and zeroes the delayed values, so a second call does nothing. The
    /// _battle_* copies are not touched.
    /// </summary>
    public void SyncServerInfo_ClientInfo() {
        
        if (_delayinfo._change_info) {
           
           
            if(_lib_Type == LIBTYPE.LIBTYPE_MINE) {
                StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();
                _scene.UISetHP(_delayinfo._delay_hp, true);
                _scene.UISetMana(_delayinfo._delay_mana, true);
                _scene.UISetLeftCard(_delayinfo._delay_leftcount, true);
                _scene.UISetShield(_delayinfo._delay_shield, true);
            }
            else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
                StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();
                _scene.UISetHP(_delayinfo._delay_hp, false);
                _scene.UISetMana(_delayinfo._delay_mana, false);
                _scene.UISetLeftCard(_delayinfo._delay_leftcount, false);
                _scene.UISetShield(_delayinfo._delay_shield, false);
            }
         
            // SetHP also raises or lowers the local low-HP warning for the new value.
            SetMana(_delayinfo._delay_mana);
            SetHP(_delayinfo._delay_hp);
            SetShield(_delayinfo._delay_shield);
            SetLeftCard(_delayinfo._delay_leftcount);

            // Resetting after applying keeps the same snapshot from being replayed on the next
            // call.
            _delayinfo._change_info = false;
            _delayinfo._delay_hp = 0;
            _delayinfo._delay_leftcount = 0;
            _delayinfo._delay_mana = 0;
            _delayinfo._delay_shield = 0;
        }
    }

    /// <summary>
    /// Applies hero damage to battle HP, clamped at zero, logs it under this side's nickname and
    /// updates the HP label and damage tween. The tween shows the requested amount, so 3 HP hit for
    /// 5 ends at 0 but animates 5. For the local side the warning turns on at 5 or below; this
    /// method never turns it off.
    /// </summary>
    public void SetMinusHp(int mhp) {

        _battle_hp -= mhp;
        if (_battle_hp < 0) {
            _battle_hp = 0;
        }
        
        // The nickname stays empty when LIB_TYPE is neither side, and the log entry is still
        // written.
        string nickname = string.Empty;
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            nickname = Registry._playerInfo._player_Name;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            nickname = Registry._enemyInfo.nick_name;
        }
        transform.parent.GetComponent<NetDualManager>().BattleLog(BATTLELOG.BATTLELOG_DAMAGEHERO, nickname, string.Empty, mhp);
        
        StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            _scene.UISetHP(_battle_hp, true);
            _scene.UIHpDamageTween(mhp, true);

            if (_battle_hp <= 5) {
                _scene.ViewSprWarnning(true);
            }
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            _scene.UISetHP(_battle_hp, false);
            _scene.UIHpDamageTween(mhp, false);
        }
    }

    /// <summary>
    /// Heals battle HP, capped at Registry._hp_MAX. With a cap of 20, 18 plus 5 ends at 20, while
    /// the tween still shows 5. For the local side the warning is hidden once HP is above 5.
    /// </summary>
    public void SetPlusHP(int php) {

        _battle_hp += php;
        if (_battle_hp > Registry._hp_MAX) {
            _battle_hp = Registry._hp_MAX;
        }

        StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            _scene.UISetHP(_battle_hp, true);
            _scene.UIHpPlusTween(php, true);

            if (_battle_hp > 5) {
                _scene.ViewSprWarnning(false);
            }
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            _scene.UISetHP(_battle_hp, false);
            _scene.UIHpPlusTween(php, false);
        }
    }

    public int GetBattleShield() {
        return _battle_shield;
    }

    /// <summary>
    /// Lowers battle shield, clamped at zero. The tween shows the requested amount even when less
    /// shield was left.
    /// </summary>
    public void SetMinusShield(int msh) {

        _battle_shield -= msh;
        if (_battle_shield <= 0) {
            _battle_shield = 0;
        }

        StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            _scene.UISetShield(_battle_shield, true);
            _scene.UIShieldDamageTween(msh, true);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            _scene.UISetShield(_battle_shield, false);
            _scene.UIShieldDamageTween(msh, false);
        }

    }

    #endregion

    #region ActiveSkill_Select
    /// <summary>
    /// Returns the id of the cheapest hand card by Registry cost, skipping any card whose Index is
    /// 80. Eligible ids are copied into a six-slot buffer and exchange-sorted by cost, and only
    /// slot 0 is read. Ties keep hand order: costs [2,1,1] put the first 1 in front. An empty hand,
    /// or one holding only Index-80 cards, returns the buffer's 0, the same id Draw ignores.
    /// </summary>
    public int SearchLowCost() {

        int cheapest_uniq = 0;

        int[] para_card;
        para_card = new int[6];
        int count = 0;
        for(int i = 0;i < _hand_count;i++){
            
            if(GetCardObject(_hand_card[i]).GetComponent<Card>().Index != 80){
                para_card[count] = _hand_card[i];
                count++;
            }
        }
        int paracount = count;

        int temp = 0;
        // For each i, any later card that is cheaper is swapped into slot i. Slot 0 therefore
        // holds the lowest cost after the first pass, and later passes order the rest.
        for (int i = 0; i < paracount; i++) {
            for (int j = i + 1; j < paracount; j++) {
                int icost = Registry._cardinfo.GetCost(GetCardObject(para_card[i]).GetComponent<Card>().Index);
                int jcost = Registry._cardinfo.GetCost(GetCardObject(para_card[j]).GetComponent<Card>().Index);
                if (icost > jcost) {
                    temp = para_card[i];
                    para_card[i] = para_card[j];
                    para_card[j] = temp;
                }
            }
        }

        cheapest_uniq = para_card[0];

        return cheapest_uniq;
    }
    #endregion

    #region Set_DrawCard

    /// <summary>
    /// Moves a registered card into the next hand slot and sends it toward that slot's position,
    /// plus its rotation for the local side. It then attaches the card's passives and active skill.
    /// Id 0 does nothing, and an unknown id is logged and skipped, leaving the hand unchanged. The
    /// slot index also indexes Registry's hand position tables, so the hand must hold fewer than
    /// six cards.
    /// </summary>
    public void Draw(int uniq) {

        if (uniq == 0) {
            return;
        }

        GameObject card_obj = null;
        if (!_card_lib.TryGetValue(uniq, out card_obj)) {
            print("library card not found   uniq : " + uniq);
            return;
        }

        if (uniq != 0) {
            _hand_card[_hand_count] = uniq;
        }

        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            card_obj.GetComponent<Card>().SetNextPos(Registry._pos_Hand_Player[_hand_count], null);
            card_obj.GetComponent<Card>().SetRotation(Registry._rot_Hand_Player[_hand_count]);
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            card_obj.GetComponent<Card>().SetNextPos(Registry._pos_Hand_Opp[_hand_count], null);
        }


        // Counting up after positioning matters: the position tables above are read with the old
        // count, which is the new card's slot.
        _hand_count++;

        SetPassiveAttach(card_obj);

        SetActiveSkillAttach(card_obj);

    }

    /// <summary>
    /// Attaches every non-zero passive id from the card's ability list. Zero entries are treated as
    /// empty slots.
    /// </summary>
    public void SetPassiveAttach(GameObject card) {
        ArrayList _abilityinfo = Registry._cardinfo.GetAbility(card.GetComponent<Card>().Index);

        foreach (int _pid in _abilityinfo) {
            if (_pid != 0) {
                card.GetComponent<Passive>().AttachPassive(_pid);
            }
        }
    }

    /// <summary>
    /// Attaches the card's active skill when its data names one; an active id of 0 means the card
    /// has none. AttachActiveSkill receives the ability's fun1 value.
    /// </summary>
    public void SetActiveSkillAttach(GameObject card) {

        CardData _data = Registry._cardinfo.GetCardData(card.GetComponent<Card>().Index);

        if (_data._active != 0) {
            AbilityData _ability = Registry._abilityinfo.GetAbilityData(_data._active);

            card.GetComponent<ActiveSkill>().AbilityIndex = _data._active;
            card.GetComponent<ActiveSkill>().AttachActiveSkill(_ability.fun1, true);
        }

    }

    /// <summary>
    /// Lets each field card whose Passive reports either regeneration variant restore its defense.
    /// </summary>
    public void ReFieldRegeneration() {

        for (int i = 0; i < _field_count; i++) {
            //mines
            if (GetCardObject(_field_card[i]).GetComponent<Passive>().IsRegeneration() || GetCardObject(_field_card[i]).GetComponent<Passive>().IsRegeneration_EX()) {
                GetCardObject(_field_card[i]).GetComponent<Card>().ReGenerationDefense();
            }
        }
    }

    #endregion

    #region CardObject & Uniq

    /// <summary>
    /// Registers an id with its object. Dictionary.Add throws if the id is already present, so each
    /// unique must be registered only once.
    /// </summary>
    public void AddDic(int uniq, GameObject obj) {
        _card_lib.Add(uniq, obj);
    }

    /// <summary>
    /// Looks up an id's object, logging and returning null when the id is not registered. Callers
    /// that chain GetComponent on the result need a registered id.
    /// </summary>
    public GameObject GetCardObject(int uniq) {

        GameObject card_obj = null;
        if (!_card_lib.TryGetValue(uniq, out card_obj)) {
            print("library card not found    " + uniq + " lib Type : " + _lib_Type);
        }

        return card_obj;
    }

    /// <summary>
    /// Same lookup as GetCardObject, but returns the Card component. Only registered ids are
    /// expected here.
    /// </summary>
    public Card GetCard(int uniq) {

        GameObject card_obj = null;
        if (!_card_lib.TryGetValue(uniq, out card_obj)) {
            print("library card component not found    " + uniq + " lib Type : " + _lib_Type);
        }

        return card_obj.GetComponent<Card>();
    }

    #endregion

    #region Hand Card

    public int GetHandCount() {
        return _hand_count;
    }

    /// <summary>
    /// Returns the live array itself. Entries at or past GetHandCount are not live cards.
    /// </summary>
    public int[] GetHandCard() {
        return _hand_card;
    }

    /// <summary>
    /// Appends the id without positioning it or attaching skills, unlike Draw. The hand must have a
    /// free slot.
    /// </summary>
    public void AddHand(int uniq) {

        _hand_card[_hand_count] = uniq;
        _hand_count++;
    }

    /// <summary>
    /// Removes every occurrence of the id and closes the gap while keeping order, then zeroes the
    /// old live range. For example, hand [4,7,9] with count 3, minus 7, becomes [4,9,0] with count
    /// 2. An id not in the hand leaves the contents as they were.
    /// </summary>
    public void RemoveHand(int uniq) {

        int[] temp_hand;
        temp_hand = new int[6];

        int temp_count = 0;

        for (int i = 0; i < _hand_count; i++) {
            if (_hand_card[i] != uniq) {
                temp_hand[temp_count] = _hand_card[i];
                temp_count++;
            }
        }

        for (int i = 0; i < _hand_count; i++) {
            _hand_card[i] = 0;
        }

        for (int i = 0; i < temp_count; i++) {
            _hand_card[i] = temp_hand[i];
        }

        _hand_count = temp_count;
    }
    #endregion

    #region Field Card

    public int GetFieldCount() {
        return _field_count;
    }

    public int[] GetFieldCard() {
        return _field_card;
    }

    public void AddField(int uniq) {

        _field_card[_field_count] = uniq;
        _field_count++;
    }

    /// <summary>
    /// Returns the slot of the last matching field entry, or -1 when the id is not on the field.
    /// </summary>
    public int SearchFieldIndex(int uniq) {

        int slot = -1;

        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                slot = i;
            }
        }

        return slot;
    }

    /// <summary>
    /// Same compaction as RemoveHand, over the seven-slot field: [3,5,8] minus 3 becomes [5,8,0]
    /// with count 2.
    /// </summary>
    public void RemoveField(int uniq) {

        int[] temp_field;
        temp_field = new int[7];

        int temp_count = 0;

        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] != uniq) {
                temp_field[temp_count] = _field_card[i];
                temp_count++;
            }
        }

        for (int i = 0; i < _field_count; i++) {
            _field_card[i] = 0;
        }

        for (int i = 0; i < temp_count; i++) {
            _field_card[i] = temp_field[i];
        }

        _field_count = temp_count;
    }

    #endregion

    #region Die Card

    /// <summary>
    /// Sends a card to the grave and strips any attached buff card, or failing that any debuff
    /// card, resetting its remembered values to zeros. The grave list accepts duplicates, so adding
    /// the same id twice leaves two entries.
    /// </summary>
    public void AddDie(int uniq, bool notbuff = false) {
        
        _die_card.Add(uniq);

        GameObject card_obj = GetCardObject(uniq);

        if (card_obj != null) {
            if (card_obj.GetComponent<Card>().IsBuff) {
                card_obj.GetComponent<Card>().DestroyBuffCard();
                card_obj.GetComponent<Card>().MemoryBuffCard(0, 0);
            }
            else if (card_obj.GetComponent<Card>().IsDeBuff) {
                card_obj.GetComponent<Card>().DestroyDeBuffCard();
                card_obj.GetComponent<Card>().MemoryDeBuffCard(0, 0);
            }
        }
    }

    public void RemoveDie(int uniq) {
        // List.Remove drops only the first matching entry.
        _die_card.Remove(uniq);
    }

    public int GetDieCount() {
        return _die_card.Count;
    }
    #endregion

    #region Object Search

    /// <summary>
    /// Scans only the live hand slots and returns true when the id appears at least once.
    /// </summary>
    public bool SearchHand(int uniq) {

        bool isExist = false;

        for (int i = 0; i < _hand_count; i++) {

            if (_hand_card[i] == uniq) {
                isExist = true;
            }
        }

        return isExist;
    }

    public bool SearchField(int uniq) {

        bool isExist = false;

        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                isExist = true;
            }
        }

        return isExist;
    }

    #endregion

    #region Field_Screen_Position
    /// <summary>
    /// Converts a world point to screen pixels through the main camera, with z carrying the
    /// distance in front of the camera. Requires a camera tagged MainCamera.
    /// </summary>
    public Vector3 WorldToUI(Vector3 wpos){    
        Vector3 uipos = Camera.main.WorldToScreenPoint(wpos);    
        return uipos;
    }

    /// <summary>
    /// Moves each live hand card to its slot's Registry position, rotating only local cards. Call
    /// after RemoveHand so the remaining cards slide into the closed gap.
    /// </summary>
    public void SetRePositionHand() {
        for (int i = 0; i < _hand_count; i++) {

            Vector3 pos = Vector3.zero;

            if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
                pos = Registry._pos_Hand_Player[i];
                Vector3 rot = Registry._rot_Hand_Player[i];
                GetCard(_hand_card[i]).SetRotation(rot);
            }
            else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
                pos = Registry._pos_Hand_Opp[i];
            }

            GetCard(_hand_card[i]).SetNextPosHand(pos);
        }
    }

    /// <summary>
    /// Lays out field cards in one row, 5 units apart and centred on x = -2.5. The local row sits
    /// at z 4.23 and the opponent's at 11.57. Both parity branches start at -2.5 - 2.5 × (count -
    /// 1). Four cards start at -15 + 2 × 2.5 = -10, giving -10, -5, 0, 5. Three start at -17.5 + 4
    /// × 2.5 = -7.5, giving -7.5, -2.5, 2.5.
    /// </summary>
    public void SetRePositionField() {
        for (int i = 0; i < _field_count; i++) {

            Vector3 pos = Vector3.zero;

            if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
                pos.y = 5.83f;
                pos.z = 4.23f;
            }
            else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
                pos.y = 5.83f;
                pos.z = 11.57f;

                
            }

      

            int a = _field_count % 2;

            if (a == 0) {
                pos.x = -15f + (6 - _field_count) * 2.5f + 5.0f * i;
            }
            else if (a == 1) {
                pos.x = -17.5f + (7 - _field_count) * 2.5f + 5.0f * i;
            }
            GetCard(_field_card[i]).SetNextPos(pos, null);
        }
    }

    /// <summary>
    /// Plays a hand card onto the field. The card is added to the field before leaving the hand,
    /// then both rows are laid out again so the hand closes up and the field re-centres.
    /// </summary>
    public void SetFieldPos(int carduniq) {

        AddField(carduniq);
        RemoveHand(carduniq);

        SetRePositionHand();
        SetRePositionField();

    }

    /// <summary>
    /// Returns a grave card to the field and lays out the field again; the hand is unaffected.
    /// </summary>
    public void SetFieldPosToDie(int uniq) {

        AddField(uniq);
        RemoveDie(uniq);

        SetRePositionField();
    }

    #endregion

    #region InitLibrary

    /// <summary>
    /// Creates a new grave list, a six-slot hand and a seven-slot field with zero counts, and
    /// clears the pending server snapshot. Cards previously held in these containers are forgotten,
    /// but the id-to-object registry is kept.
    /// </summary>
    public void InitCardLibrary() {

        _die_card = new List<int>();
        _die_card.Clear();

        _hand_card = new int[6];
        _hand_count = 0;

        _field_card = new int[7];
        _field_count = 0;

        _delayinfo._change_info = false;
        _delayinfo._delay_hp = 0;
        _delayinfo._delay_leftcount = 0;
        _delayinfo._delay_mana = 0;
        _delayinfo._delay_shield = 0;
    }
    #endregion

    #region defense

    /// <summary>
    /// Highlights every field card that can still be declared a defender, shows its defense marker
    /// at its slot, and returns true when at least one is lit. A card qualifies when it is not
    /// already in the duel manager's defense list, is not sleeping, has no attack-only passive, and
    /// has Registry type 1.
    /// </summary>
    public bool Defense_Glow_On() {

        bool isdefenseable = false;

        bool isneglect = false;

        bool candefence = false;

        int cardcount = 0;

        for (int i = 0; i < _field_count; i++) {

            foreach (int p in NetGame._gm._net_dm._defense_list) {
                if (_field_card[i] == p) {
                    isneglect = true;
                }
            }

            int index = GetCardObject(_field_card[i]).GetComponent<Card>().Index;

            if (!isneglect && !GetCardObject(_field_card[i]).GetComponent<Card>().IsSleep && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsOnlyAttack()
                && Registry._cardinfo.GetType(index) == 1) {
                GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(true);
                // The field slot index i, not the id, keys the defense UI, so slots must match the
                // field order at the time of the call.
                NetGame._gm._net_bs.ViewDefenseUx(i);
                NetGame._gm._net_bs.SetViewDefensePos(i, GetCardObject(_field_card[i]).transform.position);

                isdefenseable = true;
                cardcount++;
            }

            // Reset for each card, so one card being in the defense list does not exclude the
            // cards after it.
            isneglect = false;
        }

        if (cardcount > 0) {
            candefence = true;
        }

        return candefence;

    }

    public void Defense_Glow_Off() {

        for (int i = 0; i < _field_count; i++) {
            GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
        }

    }

    public void Debuff_Select_GlowOn(int uniq) {
        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                GetCardObject(_field_card[i]).GetComponent<Card>().DeBuffGlow(true);
            }
        }
    }

    public void Defense_Select_GlowOff(int uniq) {
        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
            }
        }
    }

    /// <summary>
    /// Turns on the defense line of the matching field card, passing it otherPos.
    /// </summary>
    public void DefenseLine_View(int uniq, Vector3 otherPos, int otheruniq) {

        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetViewDefenseLine(otherPos, otherPos, true);
            }
        }
    }

    public void DefenseLine_Clear(int uniq) {
        // Hides the card's defense line and clears its selected position. The id must be
        // registered.
        GetCardObject(uniq).GetComponent<Card>().SetViewDefenseLine(Vector3.zero, Vector3.zero, false);
        GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
    }

    #endregion

    #region attack

    /// <summary>
    /// Highlights each field card that may attack with glow and its release marker, and returns
    /// true when any is lit. Eligible cards are awake, lack a defence-only passive, and have
    /// Registry type 1.
    /// </summary>
    public bool FieldAttack_Possible_GlowOn() {

        bool isattackable = false;

        int cardcount = 0;

        for (int i = 0; i < _field_count; i++) {

            int index = GetCardObject(_field_card[i]).GetComponent<Card>().Index;

            if (!GetCardObject(_field_card[i]).GetComponent<Card>().IsSleep
            && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsOnlyDefence()
            && Registry._cardinfo.GetType(index) == 1) {

                GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(true);
                GetCard(_field_card[i]).ReleaseWay(true);

                cardcount++;
            }
        }

        if (cardcount > 0) {
            isattackable = true;
        }

        return isattackable;
    }

    public void FieldAttack_All_GlowOff() {

        for (int i = 0; i < _field_count; i++) {
            GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
            GetCard(_field_card[i]).ReleaseWay(false);
        }

    }

    public void Attack_Select_Glow_Off(int uniq) {

        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
                GetCard(_field_card[i]).ReleaseWay(false);
            }
        }

    }

    /// <summary>
    /// Shows the attack line of the matching field card toward a fixed world point chosen by
    /// LIB_TYPE, converted to screen coordinates. The point does not depend on where the attacker
    /// stands.
    /// </summary>
    public void AttackLineView(int uniq) {

        Vector3 uipos = Vector3.zero;
        Vector3 pos = Vector3.zero;

        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            pos.x = -11;
            pos.y = 23;
            pos.z = -7;
        }
        else if(_lib_Type == LIBTYPE.LIBTYPE_OPP){
            pos.x = 9.5f;
            pos.y = 19;
            pos.z = -15;
        }
        
        uipos = WorldToUI(pos);

        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                GetCard(_field_card[i]).SetViewAttackLine(uipos, true);

                GetCard(_field_card[i]).AttackLinePlayerOrOpp(_lib_Type, uipos);
            }
        }
    }

    public void ClearAttackLine(int uniq) {
        GetCardObject(uniq).GetComponent<Card>().SetViewAttackLine(Vector3.zero, false);
        GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
    }

    public void DefenseAttackLineRemove(int uniq) {
        // Like ClearAttackLine, but goes through SetRemoveAttackLine before clearing the
        // selection.
        GetCardObject(uniq).GetComponent<Card>().SetRemoveAttackLine(Vector3.zero, false);
        GetCardObject(uniq).GetComponent<Card>().PosUnSelect();
    }

    /// <summary>
    /// Hides attack and defense lines on every field card and clears their selections.
    /// </summary>
    public void ClearAllLine() {
        for (int i = 0; i < _field_count; i++) {
            GetCardObject(_field_card[i]).GetComponent<Card>().SetViewAttackLine(Vector3.zero, false);
            GetCardObject(_field_card[i]).GetComponent<Card>().SetViewDefenseLine(Vector3.zero, Vector3.zero, false);
            GetCardObject(_field_card[i]).GetComponent<Card>().PosUnSelect();
        }
    }

    public void ClearBlockList() {
        for (int i = 0; i < _field_count; i++) {
            GetCardObject(_field_card[i]).GetComponent<Card>().ClearBlockList();
        }
    }

    /// <summary>
    /// Records blockuniq in the matching field card's block list and marks that card as blocking.
    /// InitTurnPhase_Library clears both.
    /// </summary>
    public void AddBlockOthers(int uniq, int blockuniq) {

        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                GetCardObject(_field_card[i]).GetComponent<Card>().AddBlockUnique(blockuniq);
                GetCardObject(_field_card[i]).GetComponent<Card>().IsBlock = true;
            }
        }
    }

    #endregion

    #region Get AbilityTarget

    #region TargetForAbility
    /// <summary>
    /// Picks up to targetnum random type-1 field cards and returns their objects in a six-slot
    /// array, with maxcount set to 6 and selectcount to the number filled. An empty field returns
    /// at once and leaves selectcount as passed.
    /// </summary>
    public GameObject[] GetAbilityTarget_Random_Field(int targetnum, ref int maxcount, ref int selectcount, int exceptuniq = 0, int targetterm = 1) {
        GameObject[] return_Target;
        return_Target = new GameObject[6];
        int gameObjecCount = 0;

        for (int i = 0; i < 6; i++) {
            return_Target[i] = null;
        }

        maxcount = 6;

        if (_field_count <= 0) {
            return return_Target;
        }

        List<int> select = new List<int>();

        int[] paracheck;
        paracheck = new int[7];
        for (int i = 0; i < 7; i++) {
            paracheck[i] = 0;
        }

        int paracount = 0;

        for (int i = 0; i < _field_count; i++) {

            int uniq = _field_card[i];
            int index = GetCard(uniq).Index;

            if (Registry._cardinfo.GetType(index) == 1) {
                paracheck[paracount] = uniq;
                paracount++;
            }
        }


        // When there are no more eligible cards than targetnum, all of them are taken in field
        // order with no random draw. For example, two eligible cards with targetnum 3 returns
        // both.
        if (paracount <= targetnum) {
            for (int i = 0; i < paracount; i++) {
                select.Add(paracheck[i]);
            }
        }
        else {
            int rantarget = 0;

            int count = paracount;

            // Draws without repeats: it takes a random index below count, removes that id and
            // compacts the array, so count shrinks by one. With four candidates and targetnum 2,
            // the first draw is from 4 and the second from 3, then the loop stops.
            while (count > 0) {
                rantarget = Random.Range(0, count);

                bool isCheck = false;
                for (int i = 0; i < select.Count; i++) {
                    if (paracheck[rantarget] == select[i]) {
                        isCheck = true;
                    }
                }

                // Zero marks an empty slot and is never selected.
                if (paracheck[rantarget] == 0) {
                    isCheck = true;
                }

                if (!isCheck) {
                    select.Add(paracheck[rantarget]);

                    int tempcount = 0;
                    int[] temparray;
                    temparray = new int[7];

                    for (int i = 0; i < count; i++) {
                        if (paracheck[rantarget] != paracheck[i]) {
                            temparray[tempcount] = paracheck[i];
                            tempcount++;
                        }
                    }

                    for (int i = 0; i < 7; i++) {
                        paracheck[i] = 0;
                    }

                    for (int i = 0; i < tempcount; i++) {
                        paracheck[i] = temparray[i];
                    }
                    count = tempcount;
                }
                // Forcing count to zero ends the loop once enough targets are chosen.
                if (select.Count >= targetnum) {
                    count = 0;
                }
            }
        }

        for (int i = 0; i < select.Count; i++) {
            int uniq = select[i];
            return_Target[gameObjecCount] = GetCardObject(uniq);

            gameObjecCount++;
        }

        selectcount = gameObjecCount;
        return return_Target;
    }

    /// <summary>
    /// Picks random type-1 grave cards and returns their objects in a three-slot array, with
    /// maxcount 3. The goal is clamped first to the grave size, then to the free field slots out of
    /// seven. For example, grave 5, field 5 and targetnum 3 gives 3, then 5 + 3 ≥ 7 lowers it to 2.
    /// A full field leaves nothing to pick.
    /// </summary>
    public GameObject[] GetAbilityTarget_Random_Grave(int targetnum, ref int maxcount, ref int selectcount) {
        GameObject[] return_Target;
        return_Target = new GameObject[3];
        int gameObjecCount = 0;

        for (int i = 0; i < 3; i++) {
            return_Target[i] = null;
        }

        maxcount = 3;

        if (_die_card.Count <= 0) {
            return return_Target;
        }

        List<int> select = new List<int>();



        int targetNumber = targetnum;
        if (_die_card.Count <= targetNumber)
            targetNumber = _die_card.Count;

        if (_field_count + targetNumber >= 7)
            targetNumber = 7 - _field_count;



        int ran;
        // phase counts grave indices not yet examined. Once every index has been tried, the loop
        // ends even if fewer type-1 cards were found than wanted.
        int phase = _die_card.Count;
        List<int> examined = new List<int>();
        while (targetNumber > 0) {

            // Repeated indices are drawn and discarded, so the loop may spin several times before
            // it finds a new index.
            ran = Random.Range(0, _die_card.Count);

            bool isCheck = false;
            // examined holds grave indices, not uniques, so a repeated index is rejected.
            foreach (int i in examined) {
                if (ran == i)
                    isCheck = true;
            }

            if (!isCheck) {
                examined.Add(ran);
                int uniq = _die_card[ran];

                int index = GetCardObject(uniq).GetComponent<Card>().Index;
                if (Registry._cardinfo.GetType(index) == 1) {

                    // select stores grave positions, which are turned back into ids when the
                    // result array is filled.
                    select.Add(ran);
                    targetNumber--;
                }
                phase--;
                if (phase <= 0) {
                    phase = 0;
                    targetNumber = 0;
                }
            }
        }

        for (int i = 0; i < select.Count; i++) {
            int uniq = _die_card[select[i]];
            return_Target[gameObjecCount] = GetCardObject(uniq);
            gameObjecCount++;
        }

        selectcount = gameObjecCount;
        return return_Target;
    }



    /// <summary>
    /// Takes the first targetnum type-1 cards in hand order, not a random set, and returns their
    /// objects in a five-slot array with maxcount 5. targetnum is clamped to the hand size first.
    /// An empty hand returns at once without setting selectcount.
    /// </summary>
    public GameObject[] GetAbilityTarget_Random_Hand(int targetnum, ref int maxcount, ref int selectcount) {
        GameObject[] return_Target;
        return_Target = new GameObject[5];
        int gameObjecCount = 0;

        for (int i = 0; i < 5; i++) {
            return_Target[i] = null;
        }

        maxcount = 5;

        if (_hand_count <= 0) {
            return return_Target;
        }

        List<int> select = new List<int>();

        int targetNumber = targetnum;
        if (_hand_count <= targetNumber)
            targetNumber = _hand_count;


        for (int i = 0; i < _hand_count; i++) {
            int uniq = _hand_card[i];

            int index = GetCard(uniq).Index;
            if (Registry._cardinfo.GetType(index) == 1 && targetNumber > 0) {
                select.Add(i);
                targetNumber--;
            }
        }

        for (int i = 0; i < select.Count; i++) {
            int uniq = _hand_card[select[i]];
            return_Target[gameObjecCount] = GetCardObject(uniq);
            gameObjecCount++;
        }
        selectcount = gameObjecCount;
        return return_Target;
    }

    /// <summary>
    /// Returns every type-1 field card's object in a seven-slot array, packed from the front.
    /// maxcount is 7, and selectcount is how many were found.
    /// </summary>
    public GameObject[] GetAbilityTarget_All_Field(ref int maxcount, ref int selectcount) {
        GameObject[] return_Target;
        return_Target = new GameObject[7];
        int gameObjecCount = 0;

        for (int i = 0; i < 7; i++) {
            return_Target[i] = null;
        }

        maxcount = 7;

        for (int i = 0; i < _field_count; i++) {
            int index = GetCard(_field_card[i]).Index;
            if (Registry._cardinfo.GetType(index) == 1) {

                return_Target[gameObjecCount] = GetCardObject(_field_card[i]);
                gameObjecCount++;
            }
        }
        selectcount = gameObjecCount;
        return return_Target;
    }

    /// <summary>
    /// Same as GetAbilityTarget_All_Field, but over the hand with six slots.
    /// </summary>
    public GameObject[] GetAbilityTarget_All_Hand(ref int maxcount, ref int selectcount) {
        GameObject[] return_Target;
        return_Target = new GameObject[6];
        int gameObjecCount = 0;

        for (int i = 0; i < 6; i++) {
            return_Target[i] = null;
        }

        maxcount = 6;

        for (int i = 0; i < _hand_count; i++) {

            int index = GetCard(_hand_card[i]).Index;
            if (Registry._cardinfo.GetType(index) == 1) {
                return_Target[gameObjecCount] = GetCardObject(_hand_card[i]);
                gameObjecCount++;
            }
        }
        selectcount = gameObjecCount;
        return return_Target;
    }

    /// <summary>
    /// Returns the object only when the id is on the field. A card elsewhere, or an unknown id,
    /// gives null.
    /// </summary>
    public GameObject GetAbilityTarget_Me(int uniq) {

        GameObject me = null;

        for (int i = 0; i < _field_count; i++) {
            if (_field_card[i] == uniq) {
                me = GetCardObject(_field_card[i]);
            }
        }

        return me;
    }
    #endregion

    #endregion

    #region effect

    /// <summary>
    /// Starts a coroutine and returns at once. The coroutine waits 0.3 seconds, then has the duel
    /// manager apply battle card damage.
    /// </summary>
    public void AttackEffect(int uniq, int effectKind = 0) {
        StartCoroutine(AttackEffectTimeTerm());
    }

    IEnumerator AttackEffectTimeTerm() {
        yield return new WaitForSeconds(0.3f);
        NetGame._gm._net_dm.BattleCardDamage();
    }

    /// <summary>
    /// Finishes a card effect by its mode, matching the modes this class passes to PlayEffect: 0
    /// hand drop, 1 field death, 2 battle death, 3 heal, 4 other buff, 6 mana card. Every mode
    /// except 3 and 4 first moves the card to x = -40 on its side's row. Mode 0 then reveals the
    /// dropped card, and modes 1 to 4 and 6 lay out the field again. Mode 2 also tells the duel
    /// manager the death effect ended, and mode 6 plays the avatar effect and a mana-up tween of 1.
    /// </summary>
    public void EffectRecv(EFFECT_CARD mode) {

        if (mode._mode != 3 && mode._mode != 4) {
            Vector3 targetposition = GetCardObject(mode._carduniq).transform.position;

            targetposition.x = -40.0f;

            if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
                targetposition.y = 7.0f;
                targetposition.z = 3.2f;
            }
            else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
                targetposition.y = 7.0f;
                targetposition.z = 10.5f;
            }

            // Both the Card's current position and the transform are set to the same point, so the
            // two stay in step.
            GetCardObject(mode._carduniq).GetComponent<Card>().SetCurPos(targetposition);
            GetCardObject(mode._carduniq).transform.position = targetposition;
        }


        switch (mode._mode) {
            case 0:
                GetCardObject(mode._carduniq).GetComponent<Card>().CardGlow(false);
                SetRePositionHand();
                
                // Zeroes the dropped card's x and y rotation, leaving z, and hides its back
                // object.
                GameObject dropedCard = GetCardObject(mode._carduniq);
                Vector3 eulerAng = dropedCard.transform.eulerAngles;
                eulerAng.x = 0.0f;
                eulerAng.y = 0.0f;
                eulerAng.x = 0.0f;
                dropedCard.transform.eulerAngles = eulerAng;
                dropedCard.GetComponent<Card>()._back_CardObject.SetActive(false);

                // On the opponent's side, the dropped card's class marker and ability labels are
                // filled in unless it has the hide passive. Either way its drop markers are turned
                // off.
                if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
                    if (GetCardObject(mode._carduniq).GetComponent<Passive>().IsHide()) {
                        GetCardObject(mode._carduniq).GetComponent<Card>()._dropObj.SetActive(false);
                        GetCardObject(mode._carduniq).GetComponent<Card>()._dropWay.SetActive(false);
                    }
                    else {
                        DropCardClass(ref dropedCard, GetCardObject(mode._carduniq).GetComponent<Card>().Index);
                        GetCardObject(mode._carduniq).GetComponent<Card>()._dropObj.SetActive(false);
                        GetCardObject(mode._carduniq).GetComponent<Card>()._dropWay.SetActive(false);
                    }
                }
                // Sets the duel manager's drop-selected flag after the drop has been shown.
                NetGame._gm._net_dm.IsDrop_Select = true;

                break;

            case 1:
                SetRePositionField();
                break;

            case 2:
                SetRePositionField();
                NetGame._gm._net_dm.DieEffectEnd();
                break;

            case 3:
            case 4:
                SetRePositionField();
                break;

            case 5:
                break;

            case 6:
                bool mine = false;
                if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
                    mine = true;
                }
                else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
                    mine = false;
                }

                StageNetBattle _scene = (StageNetBattle)NetGame._stage.GetCurComponent();
                _scene.AvatarAbilityEffect(mine, 2);
                _scene.UIManaUpTween(1, mine);

                SetRePositionField();
                break;

            case 7:
                break;
        }

    }

    /// <summary>
    /// Discards a hand card: removes it from the hand, adds it to the grave and logs the destroy
    /// under this side's nickname. It then plays the drop effect at the card's position and
    /// rotation and moves the card to x = -40. The hand is laid out again only when EffectRecv
    /// handles mode 0.
    /// </summary>
    public void SetHandDrop(int uniq) {

        RemoveHand(uniq);
        AddDie(uniq);
        string nickname = string.Empty;
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            nickname = Registry._playerInfo._player_Name;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            nickname = Registry._enemyInfo.nick_name;
        }

        string cardName = Registry._cardinfo.GetName(GetCardObject(uniq).GetComponent<Card>().Index);
        transform.parent.GetComponent<NetDualManager>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, nickname, cardName, 0);
        
        Vector3 _pos;
        EFFECT_CARD _model;
        _model._mode = 0;
        _model._carduniq = uniq;

        _pos = GetCardObject(uniq).transform.position;

        Vector3 eulerAng = GetCardObject(uniq).transform.localEulerAngles;

        // The effect starts from the card's current spot before the card is moved, so it plays
        // where the card was.
        NetGame._gEffect.PlayEffect(transform, "drop", _model, _pos, eulerAng);
        Vector3 postion = GetCardObject(uniq).transform.position;

        postion.x = -40.0f;

        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            postion.y = 7.0f;
            postion.z = 3.2f;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            postion.y = 7.0f;
            postion.z = 10.5f;
        }


        GetCardObject(uniq).GetComponent<Card>().SetCurPos(postion);
        GetCardObject(uniq).transform.position = postion;
    }

    /// <summary>
    /// Hides all seven class markers, blanks the three ability labels and hides their backgrounds.
    /// </summary>
    public void DropCardClassNone(ref GameObject card) {
        for (int i = 0; i < 7; i++) {
            card.GetComponent<Card>()._obj_class[i].SetActive(false);
        }
        for (int i = 0; i < 3; i++) {
            card.GetComponent<Card>()._label_ability[i].GetComponent<UILabel>().text = string.Empty;
            card.GetComponent<Card>()._abilityBG[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shows the class marker for the card's grade and special flag and fills in its ability names.
    /// Markers are indexed 0 Normal, 1 or 2 Rare, 3 or 4 Unique, and 5 or 6 Legend, with the higher
    /// of each pair for "Special"; a Rare Special card lights marker 2. Any other grade name lights
    /// marker 0. Ability names equal to "Null" leave their slot as it was.
    /// </summary>
    public void DropCardClass(ref GameObject card, int index) {

        string specialStr = Registry._cardinfo.GetSpecial(index);
        CardEnum.CARD_GRAD grade = (CardEnum.CARD_GRAD)Registry._cardinfo.GetGrade(index);
        int classData = 0;

        if (grade.ToString() == "Normal") {
            classData = 0;
        }
        else if (grade.ToString() == "Rare") {
            if (specialStr == "Special") {
                classData = 2;
            }
            else {
                classData = 1;
            }
        }
        else if (grade.ToString() == "Unique") {
            if (specialStr == "Special") {
                classData = 4;
            }
            else {
                classData = 3;
            }
        }
        else if (grade.ToString() == "Legend") {
            if (specialStr == "Special") {
                classData = 6;
            }
            else {
                classData = 5;
            }
        }

        if (card.GetComponent<Card>()._obj_class[classData] != null)
            card.GetComponent<Card>()._obj_class[classData].SetActive(true);

        string[] abiltyNames = Registry._cardinfo.GetAbilityName(index);

        for (int i = 0;i < 3;i++) {
            if (abiltyNames[i] != "Null") {
                card.GetComponent<Card>()._abilityBG[i].SetActive(true);
                card.GetComponent<Card>()._label_ability[i].SetActive(true);
                card.GetComponent<Card>()._label_ability[i].GetComponent<UILabel>().text = abiltyNames[i];
            }
        }
   
    }

    /// <summary>
    /// Kills a field card: removes it from the field, adds it to the grave and logs the destroy. It
    /// then plays the destroy effect with mode 1 and moves the card to x = -40. EffectRecv lays out
    /// the field again afterwards.
    /// </summary>
    public void SetCardDie(int uniq) {

        RemoveField(uniq);
        AddDie(uniq);
        string nickname = string.Empty;
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            nickname = Registry._playerInfo._player_Name;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            nickname = Registry._enemyInfo.nick_name;
        }
        string cardName = Registry._cardinfo.GetName(GetCardObject(uniq).GetComponent<Card>().Index);
        transform.parent.GetComponent<NetDualManager>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, nickname, cardName, 0);

        EFFECT_CARD _model;
        _model._mode = 1;
        _model._carduniq = uniq;

        Vector3 _pos = GetCardObject(uniq).transform.position;
        // The effect spawns offset from the card by +2.3 on x and -3.5 on z. EffectPlay,
        // EffectPlayLoop and the other death paths use the same offset.
        _pos.x += 2.3f;
        _pos.y = _pos.y;
        _pos.z += -3.5f;

        NetGame._gEffect.PlayEffect(transform, "destroy", _model, _pos, transform.localEulerAngles);
        Vector3 postion = GetCardObject(uniq).transform.position;

        postion.x = -40.0f;

        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            postion.y = 7.0f;
            postion.z = 3.2f;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            postion.y = 7.0f;
            postion.z = 10.5f;
        }


        GetCardObject(uniq).GetComponent<Card>().SetCurPos(postion);
        GetCardObject(uniq).transform.position = postion;
    }

    /// <summary>
    /// Moves a field card to the grave with the disappear effect in mode 6, without a log entry and
    /// without moving the card to x = -40 here. EffectRecv later moves it, plays the avatar effect
    /// and mana tween, and lays out the field again.
    /// </summary>
    public void ManaCardEffect(int uniq)
    {
        RemoveField(uniq);
        AddDie(uniq);

        EFFECT_CARD _model;
        _model._mode = 6;
        _model._carduniq = uniq;

        Vector3 _pos = GetCardObject(uniq).transform.position;
        _pos.x += 2.3f;
        _pos.y = _pos.y;
        _pos.z += -3.5f;

        NetGame._gEffect.PlayEffect(transform, "disappear", _model, _pos, transform.localEulerAngles);
    }

    /// <summary>
    /// Same as SetCardDie but with mode 2, so EffectRecv also tells the duel manager that the death
    /// effect ended.
    /// </summary>
    public void SetCardDieBattle(int uniq) {

        RemoveField(uniq);
        AddDie(uniq);
        string nickname = string.Empty;
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            nickname = Registry._playerInfo._player_Name;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            nickname = Registry._enemyInfo.nick_name;
        }
        string cardName = Registry._cardinfo.GetName(GetCardObject(uniq).GetComponent<Card>().Index);
        transform.parent.GetComponent<NetDualManager>().BattleLog(BATTLELOG.BATTLELOG_BEENDESTROY, nickname, cardName, 0);
        EFFECT_CARD _model;
        _model._mode = 2;
        _model._carduniq = uniq;

        Vector3 _pos = GetCardObject(uniq).transform.position;
        _pos.x += 2.3f;
        _pos.y = _pos.y;
        _pos.z += -3.5f;

        NetGame._gEffect.PlayEffect(transform, "destroy", _model, _pos, transform.localEulerAngles);
        Vector3 postion = GetCardObject(uniq).transform.position;

        postion.x = -40.0f;

        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            postion.y = 7.0f;
            postion.z = 3.2f;
        }
        else if (_lib_Type == LIBTYPE.LIBTYPE_OPP) {
            postion.y = 7.0f;
            postion.z = 10.5f;
        }


        GetCardObject(uniq).GetComponent<Card>().SetCurPos(postion);
        GetCardObject(uniq).transform.position = postion;
    }

    /// <summary>
    /// Plays a one-shot effect named buffname on a card. "heal" is sent as mode 3 and any other
    /// name as mode 4; EffectRecv answers both by laying out the field again without moving the
    /// card.
    /// </summary>
    public void EffectPlay(int uniq, string buffname) {

        Vector3 _pos = GetCardObject(uniq).transform.position;
        _pos.x += 2.3f;
        _pos.y = _pos.y;
        _pos.z += -3.5f;

        EFFECT_CARD _model;
        _model._mode = 3;
        _model._carduniq = uniq;
        if (buffname == "heal") {
            _model._mode = 3;
        }
        else {
            _model._mode = 4;
        }

        NetGame._gEffect.PlayEffect(transform, buffname, _model, _pos, transform.localEulerAngles);
    }

    /// <summary>
    /// Starts a looping effect named buffname at the card's offset position and returns the object
    /// from PlayLoop.
    /// </summary>
    public GameObject EffectPlayLoop(int uniq, string buffname) {

        Vector3 _pos = GetCardObject(uniq).transform.position;
        _pos.x += 2.3f;
        _pos.y = _pos.y;
        _pos.z += -3.5f;

        return NetGame._gEffect.PlayLoop(buffname, _pos);
    }

    #endregion

    #region Glow

    /// <summary>
    /// Lights every hand card with glow and release marker; HandAllGlowOff removes both.
    /// </summary>
    public void HandAllGlowOn() {
        for (int i = 0; i < _hand_count; i++) {

            GetCard(_hand_card[i]).CardGlow(true);
            GetCard(_hand_card[i]).ReleaseWay(true);
        }

    }
    public void HandAllGlowOff() {
        for (int i = 0; i < _hand_count; i++) {

            GetCard(_hand_card[i]).CardGlow(false);
            GetCard(_hand_card[i]).ReleaseWay(false);
        }
    }

    /// <summary>
    /// Same as HandAllGlowOff, but only for the local side. The opponent's hand is left alone.
    /// </summary>
    public void OffGlow() {
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            for (int i = 0; i < _hand_count; i++) {
                GetCard(_hand_card[i]).CardGlow(false);
                GetCard(_hand_card[i]).ReleaseWay(false);
            }
        }
    }

    /// <summary>
    /// Lights hand cards with glow only, without release markers.
    /// </summary>
    public void DropHandAllGlowOn() {
        for (int i = 0; i < _hand_count; i++) {

            GetCard(_hand_card[i]).CardGlow(true);
        }

    }

    public void DropOnHand() {

        // Only the local side shows drop markers; for the opponent this does nothing. DropOffHand
        // hides them again.
        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            for (int i = 0; i < _hand_count; i++) {

                GetCard(_hand_card[i])._dropObj.SetActive(true);
                GetCard(_hand_card[i])._dropWay.SetActive(true);
            }
        }
    }

    public void DropOffHand() {

        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            for (int i = 0; i < _hand_count; i++) {

                GetCard(_hand_card[i])._dropObj.SetActive(false);
                GetCard(_hand_card[i])._dropWay.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Lights the local hand cards the player can afford with current mana, and returns true when
    /// any is lit. On turn counts 0 and 1 only Registry types 1 and 4 qualify; later turns allow
    /// any type. For example, 3 mana lights a cost-3 card but not a cost-4 one. Cards already lit
    /// are not turned off here, and the opponent side always returns false.
    /// </summary>
    public bool PossibleOnGlow() {

        bool canPlay = false;
        int cardcount = 0;

        if (_lib_Type == LIBTYPE.LIBTYPE_MINE) {
            for (int i = 0; i < _hand_count; i++) {

                int index = GetCardObject(_hand_card[i]).GetComponent<Card>().Index;
                int cost = Registry._cardinfo.GetCost(index);

                if (GetMana() >= cost) {

                    int type = Registry._cardinfo.GetType(index);

                    if (NetGame._gm._net_dm.Turn_Count == 0 || NetGame._gm._net_dm.Turn_Count == 1) {
                        if (type == 1 || type == 4) {
                            GetCardObject(_hand_card[i]).GetComponent<Card>().CardGlow(true);
                            GetCardObject(_hand_card[i]).GetComponent<Card>().ReleaseWay(true);
                            cardcount++;
                        }
                    }
                    else {
                        GetCardObject(_hand_card[i]).GetComponent<Card>().CardGlow(true);
                        GetCardObject(_hand_card[i]).GetComponent<Card>().ReleaseWay(true);
                        cardcount++;
                    }
                }
            }
        }

        if (cardcount > 0) {
            canPlay = true;
        }
        return canPlay;
    }

    /// <summary>
    /// Removes card, debuff and buff glows and release markers from every field card.
    /// </summary>
    public void OffAllGlow() {

        for (int i = 0; i < _field_count; i++) {
        
            GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(false);
            GetCardObject(_field_card[i]).GetComponent<Card>().DeBuffGlow(false);
            GetCardObject(_field_card[i]).GetComponent<Card>().BuffGlow(false);
            GetCard(_field_card[i]).ReleaseWay(false);
        }
    }

    #endregion

    #region Sleep

    /// <summary>
    /// Puts the matching field card to sleep or wakes it, unless its passive allows direct action;
    /// for such a card the call has no effect.
    /// </summary>
    public void SetSleepCard(int uniq, bool sleep) {

        for (int i = 0; i < _field_count; i++) {
            if (uniq == _field_card[i] && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsDirectActive()) {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetSleep(sleep);
            }
        }
    }

    /// <summary>
    /// Wakes each sleeping field card unless it is jailed; jailed cards stay asleep.
    /// </summary>
    public void CheckSleepOff() {
        for (int i = 0; i < _field_count; i++) {
            if (GetCardObject(_field_card[i]).GetComponent<Card>().IsSleep && !GetCardObject(_field_card[i]).GetComponent<Card>().IsJail) {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetSleep(false);
            }
        }
    }

    /// <summary>
    /// Sets the matching card's sleep state after an attack, except for cards with either alert
    /// passive, which keep their state.
    /// </summary>
    public void AfterAttackSleep(int uniq, bool sleep) {

        for (int i = 0; i < _field_count; i++) {
            if (uniq == _field_card[i] && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsAlert() && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsAlert_EX()) {
                GetCardObject(_field_card[i]).GetComponent<Card>().SetSleep(sleep);
            }
        }
    }

    #endregion

    /// <summary>
    /// Reports whether a buff has a valid target on this field. With mine, a field of exactly one
    /// card returns false; otherwise it returns true when any type-1 card lacks both target-immune
    /// passives. An empty field gives mycard -1, counts zero and also returns false. With mine
    /// false, the field must be non-empty, and the card must also lack both magic-immune passives.
    /// </summary>
    public bool BuffFieldCount(bool mine = true) {

        bool returnthing = false;

        if (mine) {
            int mycard = _field_count - 1;

            if (mycard == 0) {
                returnthing = false;
            }
            else {
                int i = 0;
                for (int j = 0; j < _field_count; j++) {
                    int index = GetCardObject(_field_card[j]).GetComponent<Card>().Index;
                    if (!GetCardObject(_field_card[j]).GetComponent<Passive>().IsTargetImmune() && !GetCardObject(_field_card[j]).GetComponent<Passive>().IsTargetImmune_EX() && Registry._cardinfo.GetType(index) == 1) {

                        i++;
                    }
                }

                if (i == 0) {
                    returnthing = false;
                }
                else {
                    returnthing = true;
                }
            }
        }
        else {

            if (_field_count == 0) {
                returnthing = false;
            }
            else {
                int i = 0;
                for (int j = 0; j < _field_count; j++) {
                    int index = GetCardObject(_field_card[j]).GetComponent<Card>().Index;
                    if (!GetCardObject(_field_card[j]).GetComponent<Passive>().IsTargetImmune() && !GetCardObject(_field_card[j]).GetComponent<Passive>().IsTargetImmune_EX()
                        && Registry._cardinfo.GetType(index) == 1 && !GetCardObject(_field_card[j]).GetComponent<Passive>().IsMagicImmune() && !GetCardObject(_field_card[j]).GetComponent<Passive>().IsMagicImmune_EX() 
                        && Registry._cardinfo.GetType(index) == 1) {

                        i++;
                    }
                }

                if (i == 0) {
                    returnthing = false;
                }
                else {
                    returnthing = true;
                }
            }
        }

        return returnthing;
    }

    /// <summary>
    /// Lights the same cards BuffFieldCount would count, leaving out uniq itself; the mine flag
    /// chooses between the same two rule sets.
    /// </summary>
    public void SelectBuffGlow(int uniq, bool mine = true) {

        if (mine) {
            for (int i = 0; i < _field_count; i++) {
                if (uniq != _field_card[i]) {

                    int index = GetCardObject(_field_card[i]).GetComponent<Card>().Index;
                    if (!GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune() && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune_EX()  && Registry._cardinfo.GetType(index) == 1) {
                        GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(true);
                    }
                }

            }
        }
        else {
            for (int i = 0; i < _field_count; i++) {
                if (uniq != _field_card[i]) {

                    int index = GetCardObject(_field_card[i]).GetComponent<Card>().Index;
                    if (!GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune() && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsTargetImmune_EX() 
                        && Registry._cardinfo.GetType(index) == 1 && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsMagicImmune() && !GetCardObject(_field_card[i]).GetComponent<Passive>().IsMagicImmune_EX() && Registry._cardinfo.GetType(index) == 1) {
                        
                        GetCardObject(_field_card[i]).GetComponent<Card>().CardGlow(true);
                    }
                }
            
            }
        }
    }
}
