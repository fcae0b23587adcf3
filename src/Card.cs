/*
 * Drives one card object on the battle board. It finds its child visuals by name and fills them
 * from Registry._cardinfo. It keeps attack and defense as a base part (_origin_att, _origin_def)
 * plus a temporary part, alongside a separate _battle_attack, and shows each number clamped to 0–9
 * by shifting texture offsets on named materials. Each frame Update advances a position tween,
 * whose phase moves one step per StartTween call, and then applies any running shake.
 * Scene-dependent work goes to the tutorial, network or local game objects chosen by
 * Registry._scene.
 */
using UnityEngine;
using System.Collections;

public class Card : MonoBehaviour
{
	public GameObject _realeaseWay = null;
	public GameObject _glow_Defence = null;
	public GameObject _glow_Buff = null;
	public GameObject _glow_Common = null;
	public GameObject _line_Defence = null;
	public GameObject _line_Attack = null;
	public GameObject _damage_Number = null;
	public GameObject _sleep_CardObject = null;
	public GameObject _back_CardObject = null;
	public GameObject _special_Object = null;
	/// <summary>
	/// Seven grade badges found as children Class1 to Class7; SetCardUnique and SetNextPosOpp show
	/// at most one, picked by grade and whether the card is Special.
	/// </summary>
	public GameObject[] _obj_class = new GameObject[7];
	/// <summary>
	/// Three ability slots matched by position to the three names from GetAbilityName; slot i is
	/// shown only if name i is not "Null".
	/// </summary>
	public GameObject[] _abilityBG = new GameObject[3];
	public GameObject[] _label_ability = new GameObject[3];
	/// <summary>
	/// Anchor whose world position GetFingerPos maps into UI camera space.
	/// </summary>
	public Transform _finger_pos;
	public GameObject _dropObj = null;
	public GameObject _dropWay = null;

	public int _card_Index;		// Card Index
	public int _card_Uniq;		// Card Unique Number
	private bool _back_View;	// Back View
	private bool _is_Sleep;		// Toggle for Show Sleep Object
	private bool _is_Glow;		// Toggle for Show Glow Object
	private bool _is_Attack;	// In case of Attack
	private bool _is_Blocked;	// In case of blocked
	private bool _put_Damage;	// In case of one damage

	public int _origin_att;		// original Attack Value
	public int _origin_def;		// Original Defense Value
	public int _tmp_attack_value;// Temp Attack Value
	public int _tmp_defense_value;// Temp Defense Value
	/// <summary>
	/// Attack value used in fights and returned by GetAttack; unlike the base plus temp sum, it
	/// also holds changes made through AddAttack and BattleAttack_Change.
	/// </summary>
	private int _battle_attack;	// Buff + Debuff for Fighting with enemy
	private bool _turn_Attack_Buff;	// Attack Buff for Current Turn
	/// <summary>
	/// Attack change recorded for the current turn; AddAttack accumulates only the part of each
	/// change that was actually applied, while SetBattleAttackValue and EndBattleAttackValue
	/// overwrite it when they clamp.
	/// </summary>
	private int _turn_Attack_Value;	// Attack Buff Value

	public bool _is_Buff;		// In Case of Buff Card
	public int _buff_Uniq;		// Buff Added Card Unique Number
	public int _buff_LibType;	// Buff Added Card Lib Type  0 => Player 1 => Opp
	public bool _is_DeBuff;		// In Case of Debuff Card
	public int _deBuff_Uniq;	// Debuff Added Card Unique Number
	public int _deBuff_LibType; // Debuff Added Card Lib Type  0 => Player 1 => Opp
	public bool _is_Jail;		// In Case of Jail Card
	private GameObject _loop_Effect = null;	// In Case of Loop Particle for Using_Ability

	/// <summary>
	/// Resting position captured by ShakeCard; UpdateShake jitters around it and restores it when
	/// the shake time runs out.
	/// </summary>
	private Vector3 originPosition;
	private float shake_radius;
	private float shake_time_left;
	public bool _is_shake;
	public bool _is_battle_shake;
	/// <summary>
	/// Current tween phase; StartTween moves it one step along NONE, HAND, EXTENT, FIELD, FIELDTO,
	/// and DieOnceTween jumps straight to EXTENT_EX.
	/// </summary>
	private CARDMOVE _move_state;
	private bool _field_Move_End;		// field move end
	private bool _is_land_field = false;
	/// <summary>
	/// Delegate stored by SetNextPos; MoveInit runs it once when the next tween arrives and then
	/// clears it.
	/// </summary>
	private CallBackFun callBack = null;
	/// <summary>
	/// Holds boxed int unique numbers added by AddBlockUnique; GetBlockList hands out this same
	/// list, so callers share every later change to it.
	/// </summary>
	public ArrayList blockingList = new ArrayList();

	/// <summary>
	/// Start point of the current tween; it changes only on arrival or through SetCurPos, so a move
	/// started before the previous one lands lerps from the last arrival point, not from the card's
	/// current position.
	/// </summary>
	private Vector3 _cur_Pos;
	private Vector3 _next_Pos;
	/// <summary>
	/// Start and end Euler angles lerped during the MOVE_FIELD phase; they are set from outside,
	/// except that InitCardMove zeroes _next_Angle.
	/// </summary>
	public Vector3 _cur_Angle;
	public Vector3 _next_Angle;
	/// <summary>
	/// Time.time when the tween began; MoveTween derives progress from the time elapsed since then.
	/// </summary>
	private float _start_Move;
	private float _journey_Length;
	private bool _move_Excute;
	private float _speed;
	private float _extend_speed;
	private float _down_speed;

	/// <summary>
	/// Heights used by PosUnSelect and PosSelect; InitCardMove sets them to 5.83 and 6.83 during
	/// Awake, replacing any value set in the inspector.
	/// </summary>
	public float _origin_Y_pos;
	public float _select_Y_pos;

	// Get, Set Functions ====================================================
	public int Index
	{
		get { return _card_Index; }
		set { _card_Index = value; }
	}

	public int Unique
	{
		get { return _card_Uniq; }
		set { _card_Uniq = value; }
	}

	public bool IsBack
	{
		get { return _back_View; }
		set { _back_View = value; }
	}

	public bool IsSleep
	{
		get { return _is_Sleep; }
		private set { _is_Sleep = value; }
	}

	public bool IsGlow
	{
		get { return _is_Glow; }
		private set { _is_Glow = value; }
	}

	public bool IsAttack
	{
		get { return _is_Attack; }
		set { _is_Attack = value; }
	}

	public bool IsBlock
	{
		get { return _is_Blocked; }
		set { _is_Blocked = value; }
	}

	public bool IsDamage
	{
		get { return _put_Damage; }
		set { _put_Damage = value; }
	}

	public int Temp_Attack
	{
		get { return _tmp_attack_value; }
		set { _tmp_attack_value = value; }
	}

	public int Temp_Defense
	{
		get { return _tmp_defense_value; }
		set { _tmp_defense_value = value; }
	}

	public int Origin_Attack
	{
		get { return _origin_att; }
		private set { _origin_att = value; }
	}

	public int Origin_Defense
	{
		get { return _origin_def; }
		private set { _origin_def = value; }
	}

	public bool IsTurn_AttackBuff
	{
		get { return _turn_Attack_Buff; }
		set { _turn_Attack_Buff = value; }
	}

	public int Turn_AttackValue
	{
		get { return _turn_Attack_Value; }
		set { _turn_Attack_Value = value; }
	}

	public bool IsBuff
	{
		get { return _is_Buff; }
		private set { _is_Buff = value; }
	}

	public bool IsDeBuff
	{
		get { return _is_DeBuff; }
		private set { _is_DeBuff = value; }
	}

	public bool IsJail
	{
		get { return _is_Jail; }
		private set { _is_Jail = value; }
	}

	// Unity Functions ========================================================
	void Awake()
	{
		// Child references are looked up first; the loop below needs all seven Class1–Class7
		// children to have been found, or it throws on a null slot.
		SettingObject();

		InitCardStatus();
	    for (int i = 0; i < 7; i++)
	    {
			_obj_class[i].SetActive(false);
		}
	}

	/// <summary>
	/// The tween runs before the shake, so while a shake is active its jittered position replaces
	/// the tween's position for that frame.
	/// </summary>
	void Update()
	{
		MoveTween();

		UpdateShake();
	}

	// CardAttackLine setting =================================================
	public void SetViewAttackLine(Vector3 Lpos, bool view = true)
	{
		// Shows or hides the attack line aimed at Lpos and records the attack flag; showing raises
		// the card to _select_Y_pos, but hiding leaves the height alone, unlike
		// SetViewDefenseLine.
		_line_Attack.GetComponent<Trajectory>().SetLineRenerEnable(view);
		_line_Attack.GetComponent<Trajectory>().SetTarget(Lpos);
		_line_Attack.GetComponent<Trajectory>().SetViewLine(view);
		_line_Attack.SetActive(view);
		_is_Attack = view;

		if (view)
		{
			PosSelect();
		}

	}

	public void SetRemoveAttackLine(Vector3 Lpos, bool view = true)
	{
		// Same line setup as SetViewAttackLine, but it touches neither _is_Attack nor the card's
		// height.
		_line_Attack.GetComponent<Trajectory>().SetLineRenerEnable(view);
		_line_Attack.GetComponent<Trajectory>().SetTarget(Lpos);
		_line_Attack.GetComponent<Trajectory>().SetViewLine(view);
		_line_Attack.SetActive( view );
	}

	// From Player to Opp
	public void AttackLinePlayerOrOpp(LIBTYPE type, Vector3 scpos)
	{
		// LIBTYPE_PLAYER passes true and LIBTYPE_OPP passes false to the trajectory; any other
		// value changes nothing.
		if (type == LIBTYPE.LIBTYPE_PLAYER)// True = Player to Opp
		{
			_line_Attack.GetComponent<Trajectory>().TargetPosUse(true, scpos);
		}
		else if (type == LIBTYPE.LIBTYPE_OPP)// False = Opp to Player
		{
			_line_Attack.GetComponent<Trajectory>().TargetPosUse(false, scpos);
		}
	}

	public void SetViewDefenseLine(Vector3 lPos, Vector3 cardPos, bool view = true)
	{
		// The card's own world position is converted to screen space with the main camera before
		// it is handed to the trajectory; showing raises the card and hiding lowers it to
		// _origin_Y_pos.
		Vector3 screenPoint = Camera.main.WorldToScreenPoint(cardPos);
		_line_Defence.GetComponent<Trajectory>().SetLineRenerEnable(view);
		_line_Defence.GetComponent<Trajectory>().SetTarget(lPos);
		_line_Defence.GetComponent<Trajectory>().SetViewLine(view);
		_line_Defence.GetComponent<Trajectory>().SetDefensePos(screenPoint);
		_line_Defence.SetActive(view);

		if (view)
		{
			PosSelect();
		}
		else
		{
			PosUnSelect();
		}
	}


	public void ClearBlockList()
	{
		blockingList.Clear();
	}

	public void AddBlockUnique( int uniq)
	{
		blockingList.Add(uniq);
	}

	public ArrayList GetBlockList()
	{
		return blockingList;
	}


	public void SetSleep(bool sleep)
	{
		// While the card is jailed, a request to wake is overridden: sleep stays true and the
		// overlay stays visible. Example: SetSleep(false) on a jailed card leaves IsSleep true.
		_is_Sleep = sleep;
		_sleep_CardObject.SetActive(sleep);

		if (_is_Sleep == false && _is_Jail)
		{
			_sleep_CardObject.SetActive(true);
			_is_Sleep = true;
		}
	}

	public void Damage(int damage, int att_type)
	{
		// Damage comes off base plus temp defense, the remainder becomes the new base, and temp is
		// reset to zero. Example: base 4, temp 2, damage 3 gives 3, so base 3 and temp 0; damage 7
		// gives -1, clamped to base 0.
		int def = _origin_def + _tmp_defense_value;
		def -= damage;

		if (def < 0)
		{
			def = 0;
			_origin_def = 0;
		}
		else
		{
			_origin_def = def;
		}
		_tmp_defense_value = 0;

		_put_Damage = true;
		_damage_Number.SetActive(true);
		_damage_Number.GetComponent<DamageLabel>().ProcessDamage(damage);
		
		// The effect name is the _ef_fire entry that Registry._effectinfo returns for att_type; it
		// plays offset from the card through the effect player of the current scene.
		string ef_effect_string = string.Empty;
		ef_effect_string = Registry._effectinfo.GetEffectData(att_type)._ef_fire;
		EFFECT_CARD passArg;
		passArg._mode = 0;
		passArg._carduniq = _card_Uniq;

		Vector3 playpos = transform.position;
		playpos.x += 2.5f;
		playpos.y = playpos.y;
		playpos.z += -3.5f;

		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			TutorialScene._gEffect.PlayEffect(transform, ef_effect_string, passArg, playpos, transform.localEulerAngles);
		}
		else if (Registry._scene == GameScene._Scene_NetGame)
		{
			NetGame._gEffect.PlayEffect(transform, ef_effect_string, passArg, playpos, transform.localEulerAngles);
		}
		else
		{
			InGame._gEffect.PlayEffect(transform, ef_effect_string, passArg, playpos, transform.localEulerAngles);
		}

		// Marking this as a battle shake makes UpdateShake call EndDamageEffect when the
		// half-second shake ends. This class never clears the flag, so later shakes also end that
		// way unless it is reset from outside.
		_is_battle_shake = true;
        ShakeCard(0.5f, 0.5f);
		
		// Base is at least zero and temp is zero at this point, so the value shown is never
		// negative.
		DefValue_Texure(GetDefense());

	}

	public void CardGlow(bool glow)
	{
		// In the tutorial, removing the glow also puts the card back on the CARD layer, undoing
		// the TUTORIAL layers set by GetArrowPos, GetFingerPos and HighLight.
		_glow_Common.SetActive(glow);
		_is_Glow = glow;

		// The tutorial layer changed
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			if(glow == false)
				gameObject.layer = LayerMask.NameToLayer("CARD");
		}
		// The tutorial layer changed - Finished

	}

	public void DeBuffGlow(bool glow)
	{
		_glow_Defence.SetActive(glow);
	}

	public void BuffGlow(bool glow)
	{
		_glow_Buff.SetActive(glow);
	}

	public void ReleaseWay(bool act)
	{
		_realeaseWay.SetActive(act);
	}

	public void SetCardUnique(int uniq, int index, bool back = false)
	{
		// Every child visual is reset before it is filled, so the same object can be reassigned to
		// another card; the class and ability loops expect all seven and all three slots to be
		// set.
		for (int i = 0; i < 7; i++)
		{
			_obj_class[i].SetActive(false);
		}
				
		for(int i = 0; i < 3; i++)
		{
			_label_ability[i].GetComponent<UILabel>().text = string.Empty;
			_abilityBG[i].SetActive(false);
		}

		_card_Index = index;
		_card_Uniq = uniq;

		// The child lookup runs again only if a core reference is null; it skips children that are
		// inactive at that moment, because GetComponentsInChildren is called without
		// includeInactive.
		NullObjectCheck();
		_realeaseWay.SetActive(false);
		_glow_Defence.SetActive(false);
		_glow_Buff.SetActive(false);
		_glow_Common.SetActive(false);
		_line_Defence.SetActive(false);
		_line_Attack.SetActive(false);
		_damage_Number.SetActive(false);
		_sleep_CardObject.SetActive(false);
		_dropObj.SetActive(false);
		_dropWay.SetActive(false);
		_back_CardObject.SetActive(back);
		
		_back_View = back;

		// Base stats come from the card table; the temp parts are not reset here, so
		// _battle_attack below includes whatever temp attack the object already held.
		_origin_att = Registry._cardinfo.GetAtt(_card_Index);
		_origin_def = Registry._cardinfo.GetDef(_card_Index);
		
		if (Registry._cardinfo.GetSpecial(_card_Index) == "None")
		{
			_special_Object.SetActive(false);
		}
		else
		{
			_special_Object.SetActive(true);
		}

		_battle_attack = _origin_att + _tmp_attack_value;

		string specialString = Registry._cardinfo.GetSpecial(_card_Index);
		CardEnum.CARD_GRAD gradEnum = (CardEnum.CARD_GRAD)Registry._cardinfo.GetGrade(_card_Index);

		//$$ GRAD OBJECT
		int gradIndex = 0;
		// Grade and Special together pick one of seven badges: Normal 0, Rare 1 or 2, Unique 3 or
		// 4, Legend 5 or 6, with the higher index of each pair for Special cards; any other grade
		// falls back to 0. Example: a Special Unique card shows Class5 (index 4).
		if (gradEnum.ToString() == "Normal")
		{
			gradIndex = 0;
		}
		else if (gradEnum.ToString() == "Rare")
		{
			if (specialString == "Special")
			{
				gradIndex = 2;
			}
			else
			{
				gradIndex = 1;
			}
		}
		else if (gradEnum.ToString() == "Unique")
		{
			if (specialString == "Special")
			{
				gradIndex = 4;
			}
			else
			{
				gradIndex = 3;
			}
		}
		else if (gradEnum.ToString() == "Legend")
		{
			if (specialString == "Special")
			{
				gradIndex = 6;
			}
			else
			{
				gradIndex = 5;
			}
		}

		if (_obj_class[gradIndex] != null)
			_obj_class[gradIndex].SetActive(true);

		//$$ Skill Array Initialization
		string[] abilityString = Registry._cardinfo.GetAbilityName(index);
		for (int i = 0; i < 3; i++)
		{
			if (abilityString[i] != "Null")
			{
				_abilityBG[i].SetActive(true);
				_label_ability[i].SetActive(true);
				_label_ability[i].GetComponent<UILabel>().text = abilityString[i];
			}
		}

		// A face-down card hides every ability slot and grade badge set above.
		if( back == true )
		{
			for (int i = 0; i < 3; i++)
			{
				_abilityBG[ i ].SetActive( false );
				_label_ability[ i ].SetActive( false );
				_label_ability[ i ].GetComponent<UILabel>().text = string.Empty;
			}

			for (int i = 0; i < 7; i++)
			{
				_obj_class[ i ].SetActive( false );
			}
		}
	}

	public void SetBattleAttackValue()
	{
		// Rebuilds battle attack from base plus temp and clamps it to 0–9, overwriting
		// _turn_Attack_Value with the correction when it clamps. Example: base 2 and temp -5 give
		// -3, so the turn value becomes 3 and battle attack 0; base 6 and temp 5 give 11, turn
		// value -2 and battle attack 9.
		_battle_attack =  _origin_att + _tmp_attack_value;
		if (_battle_attack <= 0)
		{
			_turn_Attack_Value = 0 - _battle_attack;
			_battle_attack = 0;
		}
		if (_battle_attack >= 9)
		{
			_turn_Attack_Value = 9 - _battle_attack;
			_battle_attack = 9;
		}

		AttValue_Texture(_battle_attack);
	}

	public void EndBattleAttackValue()
	{
		// Same clamping as SetBattleAttackValue, but _battle_attack is written only when clamping
		// happens; for an in-range sum the sum is shown while GetAttack keeps returning the
		// previous battle value.
		int battleValue =  _origin_att + _tmp_attack_value;
		if (battleValue <= 0)
		{
			_turn_Attack_Value = 0 - battleValue;
			battleValue = 0;
			_battle_attack = 0;
		}
		if (battleValue >= 9)
		{
			_turn_Attack_Value = 9 - battleValue;
			battleValue = 9;
			_battle_attack = 9;
		}

		AttValue_Texture(battleValue);
	}

	public void BattleAttack_Change(int att)
	{
		// Sets and shows the value as given, with no clamping, so for creature cards att must be a
		// valid index into Registry._attValue.
		_battle_attack = att;
		AttValue_Texture(att);
	}

	public void ReGenerationDefense()
	{

		// Both branches reload base defense from the card table; temp defense is kept and added
		// into the shown value without clamping.
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			_origin_def = Registry._cardinfo.GetDef(_card_Index);
		}
		else
		{
			_origin_def = Registry._cardinfo.GetDef(_card_Index);
		}
		int def =  _tmp_defense_value + _origin_def;

		DefValue_Texure(def);
	}

	public int GetDefense()
	{
		// Unclamped sum, so it can be below 0 or above 9 even though the display is clamped.
		int def =  _tmp_defense_value + _origin_def;
		return def;
	}

	public int GetAttack()
	{
		return _battle_attack;
	}

	public void AddAttack(int att)
	{
		// The turn total first takes the full att; if clamping cuts the result, it is corrected so
		// it records only what was applied. Example: battle 3 and att -5 give -2, clamped to 0, so
		// the turn total moves by -5 and then +2, net -3; battle 7 and att 4 give 11, clamped to
		// 9, net +2.
		_turn_Attack_Value += att;
		int value = _battle_attack + att;
		if (value <= 0)
		{
			value = 0;
			_turn_Attack_Value += (0 - _battle_attack) - att;
		}
		if (value >= 9)
		{
			value = 9;
			_turn_Attack_Value += (9 - _battle_attack) - att;
		}

		// The battle attack absorbs this call's buff, while _turn_Attack_Value keeps the running
		// total for the turn.
		_battle_attack = value;	
		AttValue_Texture(_battle_attack);
	}

	public void AddDefense(int val)
	{
		// Adds to temp defense and shows the clamped sum. Above 9 the temp part is cut so base
		// plus temp equals 9; below 0 only the display is clamped. Example: base 5, temp 0 and val
		// 6 give 11, shown as 9 with temp cut to 4.
		_tmp_defense_value += val;

		int defense = _tmp_defense_value + _origin_def;
		if (defense < 0)
		{
			defense = 0;
		}
		if (defense >= 9)
		{
			defense = 9;
			_tmp_defense_value = ( defense - _origin_def );
		}
		DefValue_Texure(defense);
	}

	public void HealDefense(int val)
	{
		// Changes base defense instead of temp. Clamping works as in AddDefense, so a heal past 9
		// can make temp negative. Example: base 8, temp 0 and heal 3 give base 11, shown as 9,
		// temp -2.
		_origin_def += val;
		int defense =  _tmp_defense_value + _origin_def;
		if (defense < 0)
		{
			defense = 0;
		}
		if (defense >= 9)
		{
			defense = 9;
			_tmp_defense_value = (defense - _origin_def);
		}
		DefValue_Texure(defense);
	}

	public void DamageDefence(int val)
	{
		// Lowers base defense directly, with no effect, label or shake, and can leave base below
		// 0; only the shown value is clamped at 0.
		_origin_def = _origin_def - val;
		int defense =  _tmp_defense_value + _origin_def;
		if (defense < 0)
		{
			defense = 0;
		}
		if (defense >= 9)
		{
			defense = 9;
			_tmp_defense_value = (defense - _origin_def);
		}
		DefValue_Texure(defense);
	}

	public void AttValue_Texture(int att)
	{
		// The number is shown by moving the texture offset of the material whose runtime name is
		// "AttValue_Label_mat (Instance)", the name Unity gives an instantiated material. Creature
		// cards (type 1) look up the offset in Registry._attValue by the value; every other type
		// gets the fixed offset (0.75, 0).
		Vector2 sp_offset = new Vector2(0.75f, 0.0f);
		
		for(int i=0; i<transform.renderer.materials.Length; i++)
		{
			int type = 0;

			if (Registry._scene == GameScene._Scene_Tutorial)
			{
				type = Registry._cardinfo.GetType(_card_Index);
			}
			else
			{
				type = Registry._cardinfo.GetType(_card_Index);
			}

			if (transform.renderer.materials[i].name == "AttValue_Label_mat (Instance)")
			{
				if (type == 1)
				{
					transform.renderer.materials[i].mainTextureOffset = Registry._attValue[att];
				}
				else
				{
					transform.renderer.materials[i].mainTextureOffset = sp_offset;
				}
			}
		}
	}

	public void DefValue_Texure(int def)
	{
		// Same scheme as AttValue_Texture, applied to the defense material with
		// Registry._defValue; for creature cards the value is used directly as the table index.
		Vector2 sp_offset = new Vector2(0.75f, 0.0f);

		for(int i=0; i<transform.renderer.materials.Length; i++)
		{
			int type;
			if (Registry._scene == GameScene._Scene_Tutorial)
			{
				type = Registry._cardinfo.GetType(_card_Index);
			}
			else
			{
				type = Registry._cardinfo.GetType(_card_Index);
			}
			if (transform.renderer.materials[i].name == "DefValue_Label_mat (Instance)")
			{
				if (type == 1)
				{
					transform.renderer.materials[i].mainTextureOffset = Registry._defValue[def];
				}
				else
				{
					transform.renderer.materials[i].mainTextureOffset = sp_offset;
				}
			}
		}
	}

	public void SetValueTexture()
	{
		// Refreshes both numbers from base plus temp. A sum above 9 is capped by rewriting the
		// temp part, and a sum below 0 is only shown as 0. _battle_attack is set to the shown
		// attack, which drops any battle-only change. Example: base 7 and temp 4 show 9 and set
		// temp to 2.
		int att = _tmp_attack_value + _origin_att;
		int def = _tmp_defense_value + _origin_def;
		if (att < 0)
		{
			att = 0;
		}
		if (def < 0)
		{
			def = 0;
		}

		if (att >= 9)
		{
			att = 9;
			_tmp_attack_value = (att - _origin_att);
		}
		if (def >= 9)
		{
			def = 9;
			_tmp_defense_value = (def - _origin_def);
		}

		_battle_attack = att;
		AttValue_Texture(att);
		DefValue_Texure(def);
	
	}

	public void SetValueTexture_ByBuff()
	{
		// Unlike SetValueTexture, attack starts from the current battle attack, so battle-only
		// changes stay visible and _battle_attack is not rewritten; above 9, temp attack is set to
		// 9 minus base.
		int att = GetAttack();
		int def = _tmp_defense_value + _origin_def;
		if (att < 0)
		{
			att = 0;
		}
		if (def < 0)
		{
			def = 0;
		}

		if (att >= 9)
		{
			att = 9;
			_tmp_attack_value = (att - _origin_att);
		}
		if (def >= 9)
		{
			def = 9;
			_tmp_defense_value = (def - _origin_def);
		}
		
		AttValue_Texture(att);
		DefValue_Texure(def);
	}

	public void UpdateShake()
	{
        // Each frame places the card at a random point within shake_radius of the saved position;
        // when the time runs out, the card snaps back and a battle shake then reports the end of
        // the damage step.
        if (_is_shake)
        {
            transform.position = originPosition + Random.insideUnitSphere * shake_radius;
            shake_time_left -= Time.deltaTime;
            if (shake_time_left <= 0f)
            {
                _is_shake = false;
                transform.position = originPosition;
                if (_is_battle_shake)
                {
                    EndDamageEffect();
                }
            }
        }
	}

	public void ShakeCard(float sec, float intensy)
	{
		// Saves the current position as the rest point, so a call made while a shake is running
		// captures a jittered position as the new rest point.
		originPosition = transform.position;
		shake_time_left = sec;
		shake_radius = intensy;
		_is_shake = true;
	}

    public void EndDamageEffect()
    {
		// Notifies the damage manager of the scene picked by Registry._scene: tutorial, network or
		// local game.
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			TutorialScene._t_manager._t_dm.DamageEndNext();
		}
		else if (Registry._scene == GameScene._Scene_NetGame)
		{
			NetGame._gm._net_dm.DamageEndNext();
		}
		else
		{
			InGame._gm._dm.DamageEndNext();
		}
             
    }
	//======================= ==================================================
	public void InitCardStatus()
	{
		// Clears stats, the sleep, glow and attack flags, the buff link and movement; debuff,
		// jail, block, back-view and damage flags keep their values.
		_origin_att = 0;
		_origin_def = 0;
		_tmp_attack_value = 0;
		_tmp_defense_value = 0;
		_battle_attack = 0;
		_is_Sleep = false;
		_is_Glow = false;
		_is_Attack = false;
		
		InitCardMove();

		_is_Buff = false;
		_buff_Uniq = 0;
		_buff_LibType = 0;

		_turn_Attack_Buff = false;
		_turn_Attack_Value = 0;
	}

	public void NullObjectCheck()
	{
		// Checks nine of the looked-up references; _special_Object, _finger_pos, _dropObj,
		// _dropWay and the arrays are not checked.
		if (_realeaseWay == null || _glow_Defence == null || _glow_Buff == null || _glow_Common == null || _line_Defence == null ||
			_line_Attack == null || _damage_Number == null || _sleep_CardObject == null || _back_CardObject == null)
		{
			SettingObject();
		}
	}

	public void SettingObject()
	{
		// Walks the card's own transform and its active descendants and stores each one whose name
		// matches a known part; a later object with the same name replaces an earlier match.
		// Ability backgrounds, labels and drop objects are hidden as soon as they are found.
		Transform[] objs = GetComponentsInChildren<Transform>();
		foreach (Transform trs in objs)
		{
			if (trs.gameObject.name == "cardbackground")
			{
				_back_CardObject = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "cardsleep")
			{
				_sleep_CardObject = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "CardGlow")
			{
				_glow_Common = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "Line")
			{
				_line_Attack = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "Def_Line")
			{
				_line_Defence = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "CardGlow_Def")
			{
				_glow_Defence = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "DamageObject")
			{
				_damage_Number = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "CardGlow_Buff")
			{
				_glow_Buff = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "releaseway")
			{
				_realeaseWay = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "specialeffect")
			{
				_special_Object = trs.gameObject;
				continue;
			}
			else if (trs.gameObject.name == "finger_pos")
			{
				_finger_pos = trs;
				continue;
			}
			else if (trs.gameObject.name == "Spr_AbilityBG1")
			{
				_abilityBG[0] = trs.gameObject;
				_abilityBG[0].SetActive(false);
				continue;
			}
			else if (trs.gameObject.name == "Spr_AbilityBG2")
			{
				_abilityBG[1] = trs.gameObject;
				_abilityBG[1].SetActive(false);
				continue;
			}
			else if (trs.gameObject.name == "Spr_AbilityBG3")
			{
				_abilityBG[2] = trs.gameObject;
				_abilityBG[2].SetActive(false);
				continue;
			}
			else if (trs.gameObject.name == "Ability1_Label")
			{
				_label_ability[0] = trs.gameObject;
				_label_ability[0].SetActive(false);
				continue;
			}
			else if (trs.gameObject.name == "Ability2_Label")
			{
				_label_ability[1] = trs.gameObject;
				_label_ability[1].SetActive(false);
				continue;
			}
			else if (trs.gameObject.name == "Ability3_Label")
			{
				_label_ability[2] = trs.gameObject;
				_label_ability[2].SetActive(false);
				continue;
			}
			else if (trs.gameObject.name == "Drop")
			{
				_dropObj = trs.gameObject;
				_dropObj.SetActive(false);
				continue;
			}
			else if (trs.gameObject.name == "dropway")
			{
				_dropWay = trs.gameObject;
				_dropWay.SetActive(false);
			}
			else
			{
				// Any other name is compared against Class1 to Class7 and stored at index 0 to 6.
				for (int i = 0; i < 7; i++)
				{
					string name = string.Format("Class{0}", i + 1);
					if (trs.gameObject.name == name)
					{
						_obj_class[i] = trs.gameObject;
						break;
					}
				}
			}
		}
	}
	// Card Information ==============================================
	public void ChangeCardInfo(int index)
	{
		// Restyles the card from table entry index by walking its instantiated materials and
		// updating each one it recognises by name; the tutorial and game branches do the same
		// work.
		Vector2 sp_offset = new Vector2(0.75f, 0.0f);

		//If Tutorial
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			for (int i = 0; i < transform.renderer.materials.Length; i++)
			{
				//$$ GRAD MASK
				int grad = Registry._cardinfo.GetGrade(index);
				int type = Registry._cardinfo.GetType(index);

				// Stat numbers follow the same rule as AttValue_Texture, but the values come
				// straight from the table rather than from this card's current stats.
				if (transform.renderer.materials[i].name == "DefValue_Label_mat (Instance)")
				{
					if (type == 1)
					{
						transform.renderer.materials[i].mainTextureOffset = Registry._defValue[Registry._cardinfo.GetDef(index)];
					}
					else
					{
						transform.renderer.materials[i].mainTextureOffset = sp_offset;
					}
				}
				else if (transform.renderer.materials[i].name == "AttValue_Label_mat (Instance)")
				{
					if (type == 1)
					{
						transform.renderer.materials[i].mainTextureOffset = Registry._attValue[Registry._cardinfo.GetAtt(index)];
					}
					else
					{
						transform.renderer.materials[i].mainTextureOffset = sp_offset;
					}
				}
				else if (transform.renderer.materials[i].name == "ManaValue_Label_mat (Instance)")
				{
					// Mana is the reverse case: type 4 gets the fixed offset, and every other type
					// looks up its cost in Registry._manaValue.
					if (type == 4)
					{
						transform.renderer.materials[i].mainTextureOffset = sp_offset;
					}
					else
					{
						transform.renderer.materials[i].mainTextureOffset = Registry._manaValue[Registry._cardinfo.GetCost(index)];
					}
				}
				else if (transform.renderer.materials[i].name == "Creature_mat (Instance)")
				{
					string creaturePath = string.Empty;
					// In asset bundle mode the bare name is loaded from Registry._BattleRes;
					// otherwise it is prefixed with a folder and loaded through Resources.Load.
					if (Registry._assetBundleMode)
						creaturePath = string.Empty;
					else
						creaturePath = "BattleField/card/";

					if (type == 1)
					{
						creaturePath += "Creature";
					}
					else if (type == 2)
					{
						creaturePath += "Enchantment";
					}
					else if (type == 3)
					{
						creaturePath += "Equipment";
					}
					else
					{
						creaturePath += "opacity1";
					}

					Texture creatureTexture = null;
					if (Registry._assetBundleMode)
						creatureTexture = Registry._BattleRes.Load(creaturePath, typeof(Texture)) as Texture;
					else
						creatureTexture = Resources.Load(creaturePath) as Texture;

					// If loading returns null, the material keeps its previous texture.
					if (creatureTexture != null)
					{
						transform.renderer.materials[i].mainTexture = creatureTexture;
					}
				}
				else if (transform.renderer.materials[i].name == "Card_Illust_mat (Instance)")
				{
					string illustPath = string.Empty;
					
					Texture illustTexture = null;
					
					if (Registry._assetBundleMode)
					{
						illustPath = Registry._cardinfo.GetImage(index);
						illustTexture = Registry._CardTexture.Load(illustPath, typeof(Texture)) as Texture;
					}
					else
					{
						illustPath = "Textures/Card/" + Registry._cardinfo.GetImage(index);
						illustTexture = Resources.Load(illustPath) as Texture;
					}
					
					if (illustTexture != null)
					{
						transform.renderer.materials[i].mainTexture = illustTexture;
					}
				}
				else if (transform.renderer.materials[i].name == "CardSmall_Border_mat (Instance)")
				{
					string borderSpritePath = string.Empty;
					if (Registry._assetBundleMode)
						borderSpritePath = string.Empty;
					else
						borderSpritePath = "BattleField/card/";

					//$$ GRAD SWITCH
					switch (grad)
					{
						// Grades 0 to 3 pick a border by type, and types other than 1–3 use the
						// mana border; grade 4 uses the hero border for any type. Any other grade
						// leaves the path as just the prefix.
						case 0:
							if (type == 1)
							{
								borderSpritePath += "CardSmall_Normal_Creature";
							}
							else if (type == 2)
							{
								borderSpritePath += "CardSmall_Normal_Enchantment";
							}
							else if (type == 3)
							{
								borderSpritePath += "CardSmall_Normal_Equipment";
							}
							else
							{
								borderSpritePath += "CardSmall_Mana";
							}
							break;
						case 1:
							if (type == 1)
							{
								borderSpritePath += "CardSmall_Rare_Creature";
							}
							else if (type == 2)
							{
								borderSpritePath += "CardSmall_Rare_Enchantment";
							}
							else if (type == 3)
							{
								borderSpritePath += "CardSmall_Rare_Equipment";
							}
							else
							{
								borderSpritePath += "CardSmall_Mana";
							}
							break;
						case 2:
							if (type == 1)
							{
								borderSpritePath += "CardSmall_Unique_Creature";
							}
							else if (type == 2)
							{
								borderSpritePath += "CardSmall_Unique_Enchantment";
							}
							else if (type == 3)
							{
								borderSpritePath += "CardSmall_Unique_Equipment";
							}
							else
							{
								borderSpritePath += "CardSmall_Mana";
							}
							break;
						case 3:
							if (type == 1)
							{
								borderSpritePath += "CardSmall_Legend_Creature";
							}
							else if (type == 2)
							{
								borderSpritePath += "CardSmall_Legend_Enchantment";
							}
							else if (type == 3)
							{
								borderSpritePath += "CardSmall_Legend_Equipment";
							}
							else
							{
								borderSpritePath += "CardSmall_Mana";
							}
							break;
						case 4:
							borderSpritePath += "CardSmall_Hero";
							break;
					}

					Texture borderTexture = null;
					if (Registry._assetBundleMode)
						borderTexture = Registry._BattleRes.Load(borderSpritePath, typeof(Texture)) as Texture;
					else
						borderTexture = Resources.Load(borderSpritePath) as Texture;

					if (borderTexture != null)
					{
						transform.renderer.materials[i].mainTexture = borderTexture;
					}
				}
			}

			// Base stats are reloaded, but temp values and _battle_attack are left as they were.
			_origin_att = Registry._cardinfo.GetAtt(index);
			_origin_def = Registry._cardinfo.GetDef(index);
		}
		//If Game
		else
		{

			for (int i = 0; i < transform.renderer.materials.Length; i++)
			{
				//$$ GRAD MASK
				int grad = Registry._cardinfo.GetGrade(index);
				int type = Registry._cardinfo.GetType(index);

				if (transform.renderer.materials[i].name == "DefValue_Label_mat (Instance)")
				{
					if (type == 1)
					{
						transform.renderer.materials[i].mainTextureOffset = Registry._defValue[Registry._cardinfo.GetDef(index)];
					}
					else
					{
						transform.renderer.materials[i].mainTextureOffset = sp_offset;
					}
				}
				else if (transform.renderer.materials[i].name == "AttValue_Label_mat (Instance)")
				{
					if (type == 1)
					{
						transform.renderer.materials[i].mainTextureOffset = Registry._attValue[Registry._cardinfo.GetAtt(index)];
					}
					else
					{
						transform.renderer.materials[i].mainTextureOffset = sp_offset;
					}
				}
				else if (transform.renderer.materials[i].name == "ManaValue_Label_mat (Instance)")
				{
					if (type == 4)
					{
						transform.renderer.materials[i].mainTextureOffset = sp_offset;
					}
					else
					{
						transform.renderer.materials[i].mainTextureOffset = Registry._manaValue[Registry._cardinfo.GetCost(index)];
					}
				}
				else if (transform.renderer.materials[i].name == "Creature_mat (Instance)")
				{
					string creaturePath = string.Empty;

					if (Registry._assetBundleMode)
						creaturePath = string.Empty;
					else
						creaturePath = "BattleField/card/";

					if (type == 1)
					{
						creaturePath += "Creature";
					}
					else if (type == 2)
					{
						creaturePath += "Enchantment";
					}
					else if (type == 3)
					{
						creaturePath += "Equipment";
					}
					else
					{
						creaturePath += "opacity1";
					}

					Texture creatureTexture = null;
					if (Registry._assetBundleMode)
						creatureTexture = Registry._BattleRes.Load(creaturePath, typeof(Texture)) as Texture;
					else
						creatureTexture = Resources.Load(creaturePath) as Texture;

					if (creatureTexture != null)
					{
						transform.renderer.materials[i].mainTexture = creatureTexture;
					}
				}
				else if (transform.renderer.materials[i].name == "Card_Illust_mat (Instance)")
				{
					string illustPath = string.Empty;

					Texture illustTexture = null;

					if (Registry._assetBundleMode)
					{
						illustPath = Registry._cardinfo.GetImage(index);
						illustTexture = Registry._CardTexture.Load(illustPath, typeof(Texture)) as Texture;
					}
					else
					{
						illustPath = "Textures/Card/" + Registry._cardinfo.GetImage(index);
						illustTexture = Resources.Load(illustPath) as Texture;
					}
					
					if (illustTexture != null)
					{
						transform.renderer.materials[i].mainTexture = illustTexture;
					}
				}
				else if (transform.renderer.materials[i].name == "CardSmall_Border_mat (Instance)")
				{
					string borderSpritePath = string.Empty;

					if (Registry._assetBundleMode)
						borderSpritePath = string.Empty;
					else
						borderSpritePath = "BattleField/card/";

					//$$ GRAD SWITCH
					switch (grad)
					{
						case 0:
							if (type == 1)
							{
								borderSpritePath += "CardSmall_Normal_Creature";
							}
							else if (type == 2)
							{
								borderSpritePath += "CardSmall_Normal_Enchantment";
							}
							else if (type == 3)
							{
								borderSpritePath += "CardSmall_Normal_Equipment";
							}
							else
							{
								borderSpritePath += "CardSmall_Mana";
							}
							break;
						case 1:
							if (type == 1)
							{
								borderSpritePath += "CardSmall_Rare_Creature";
							}
							else if (type == 2)
							{
								borderSpritePath += "CardSmall_Rare_Enchantment";
							}
							else if (type == 3)
							{
								borderSpritePath += "CardSmall_Rare_Equipment";
							}
							else
							{
								borderSpritePath += "CardSmall_Mana";
							}
							break;
						case 2:
							if (type == 1)
							{
								borderSpritePath += "CardSmall_Unique_Creature";
							}
							else if (type == 2)
							{
								borderSpritePath += "CardSmall_Unique_Enchantment";
							}
							else if (type == 3)
							{
								borderSpritePath += "CardSmall_Unique_Equipment";
							}
							else
							{
								borderSpritePath += "CardSmall_Mana";
							}
							break;
						case 3:
							if (type == 1)
							{
								borderSpritePath += "CardSmall_Legend_Creature";
							}
							else if (type == 2)
							{
								borderSpritePath += "CardSmall_Legend_Enchantment";
							}
							else if (type == 3)
							{
								borderSpritePath += "CardSmall_Legend_Equipment";
							}
							else
							{
								borderSpritePath += "CardSmall_Mana";
							}
							break;
						case 4:
							borderSpritePath += "CardSmall_Hero";
							break;
					}
					
					Texture borderTexture = null;
					if (Registry._assetBundleMode)
						borderTexture = Registry._BattleRes.Load(borderSpritePath, typeof(Texture)) as Texture;
					else
						borderTexture = Resources.Load(borderSpritePath) as Texture;

					if (borderTexture != null)
					{
						transform.renderer.materials[i].mainTexture = borderTexture;
					}
				}
			}

			_origin_att = Registry._cardinfo.GetAtt(index);
			_origin_def = Registry._cardinfo.GetDef(index);
		}
	}

	public void MemoryBuffCard(int uniq, int libType)
	{
		// A uniq of 0 means no buff card and clears the link; any other value records which card
		// buffs this one and which side's library owns it (0 for player, anything else for
		// opponent).
		if (uniq != 0)
		{
			_is_Buff = true;
			_buff_Uniq = uniq;
			_buff_LibType = libType;
		}
		else
		{
			_is_Buff = false;
			_buff_Uniq = 0;
			_buff_LibType = 0;
		}
	}

	public void DestroyBuffCard()
	{
		// Does nothing without a linked buff card. Otherwise it removes the added passive, wipes
		// both temp stats, refreshes the numbers, drops the loop effect and calls SetCardDie on
		// the owning library. The buff fields stay set until MemoryBuffCard is called with 0.
		if (_buff_Uniq != 0)
		{
			transform.GetComponent<Passive>().DestroyAddPassive();
			_tmp_attack_value = 0;
			_tmp_defense_value = 0;
			SetValueTexture();
			DestroyLoopEffect();
			
			if( Registry._scene == GameScene._Scene_Tutorial )
			{
				if( _buff_LibType == 0 )
				{
					TutorialScene._t_manager._t_dm._lib_Player.SetCardDie( _buff_Uniq );
				}
				else
				{
					TutorialScene._t_manager._t_dm._lib_Opp.SetCardDie( _buff_Uniq );
				}
			}
			else if ( Registry._scene == GameScene._Scene_NetGame)
			{
				if (_buff_LibType == 0)
				{
					NetGame._gm._net_dm._lib_Player.SetCardDie(_buff_Uniq);
				}
				else
				{
					NetGame._gm._net_dm._lib_Opp.SetCardDie(_buff_Uniq);
				}
			}
			else
			{
				if( _buff_LibType == 0 )
				{
					InGame._gm._dm._lib_Player.SetCardDie( _buff_Uniq );
				}
				else
				{
					InGame._gm._dm._lib_Opp.SetCardDie( _buff_Uniq );
				}
			}
		}
	}
	
	public void MemoryDeBuffCard(int carduniq, int libType)
	{
		// Same convention as MemoryBuffCard, applied to the card that debuffs this one.
		if (carduniq != 0)
		{
			_is_DeBuff = true;
			_deBuff_Uniq = carduniq;
			_deBuff_LibType = libType;
		}
		else
		{
			_is_DeBuff = false;
			_deBuff_Uniq = 0;
			_deBuff_LibType = 0;
		}
	}

	public void DestroyDeBuffCard()
	{
		if (_deBuff_Uniq != 0)
		{
			// Leaving jail also wakes the card, which SetSleep(false) alone refuses to do while
			// the jail flag is set.
			if(_is_Jail)
			{
				_is_Jail = false;
				_sleep_CardObject.SetActive(false);
				_is_Sleep = false;
			}


			DestroyLoopEffect();
			_tmp_attack_value = 0;
			_tmp_defense_value = 0;
			SetValueTexture();

			transform.GetComponent<Passive>().DestroyAddPassive();

			// The library mapping is the reverse of DestroyBuffCard: lib type 0 sends SetCardDie
			// to the opponent's library, and any other value sends it to the player's.
			if( Registry._scene == GameScene._Scene_Tutorial )
			{
				if( _deBuff_LibType == 0 )
				{
					TutorialScene._t_manager._t_dm._lib_Opp.SetCardDie( _deBuff_Uniq );

				}
				else
				{
					TutorialScene._t_manager._t_dm._lib_Player.SetCardDie( _deBuff_Uniq );
				}
			}
			else if ( Registry._scene == GameScene._Scene_NetGame)
			{
				if (_deBuff_LibType == 0)
				{
					NetGame._gm._net_dm._lib_Opp.SetCardDie(_deBuff_Uniq);

				}
				else
				{
					NetGame._gm._net_dm._lib_Player.SetCardDie(_deBuff_Uniq);
				}
			}
			else
			{
				if( _deBuff_LibType == 0 )
				{
					InGame._gm._dm._lib_Opp.SetCardDie( _deBuff_Uniq );
				}
				else
				{
					InGame._gm._dm._lib_Player.SetCardDie( _deBuff_Uniq );
				}
			}
		}
	}

	public void SetJail(bool jail)
	{
	    // Jailing forces sleep on; passing false only clears the flag and leaves sleep and the
	    // overlay as they are.
	    _is_Jail = jail;
		
		if (_is_Jail == true)
		{
			_sleep_CardObject.SetActive(true);
			_is_Sleep = true;
		}
	}

	// Add Effect for using effect
	public void SetLoopEffect(GameObject gob)
	{
		// Only one loop effect is kept: the previous one is destroyed before the new object is
		// parented to the card, so it follows the card's moves. gob must not be null.
		if (_loop_Effect != null)
		{
			Destroy(_loop_Effect);
			_loop_Effect = null;
		}

		_loop_Effect = gob;
		_loop_Effect.transform.parent = transform;
	}

	public void DestroyLoopEffect()
	{
		if (_loop_Effect != null)
		{
			Destroy(_loop_Effect);
			_loop_Effect = null;
		}
	}

	// ACTIVE for Tutorial Arrow Tutorial
	public Vector3 GetArrowPos(Camera uicamera, Camera maincamera)
	{
		// Moves the card to the TUTORIAL layer as a side effect, then maps the release marker's
		// world position into the UI camera's world space through viewport coordinates.
		gameObject.layer = LayerMask.NameToLayer("TUTORIAL");

		Vector3 postion = _realeaseWay.transform.position;
		postion = uicamera.ViewportToWorldPoint(maincamera.WorldToViewportPoint(postion));

		return postion;

	}

	public void HighLight()
	{
		// CardGlow(false) in the tutorial undoes this by resetting the layer to CARD.
		gameObject.layer = LayerMask.NameToLayer("TUTORIALHIGHLIGHT");
	}

	// For Finger Drag Usage
	public Vector3 GetFingerPos(Camera uicamera, Camera maincamera)
	{
		gameObject.layer = LayerMask.NameToLayer("TUTORIAL");

		Vector3 postion = _finger_pos.transform.position;
		postion = uicamera.ViewportToWorldPoint(maincamera.WorldToViewportPoint(postion));

		return postion;
	}

	private void OnDestroy()
	{
		// Destroys the separately referenced parts; the grade badges, ability slots and
		// _finger_pos are not destroyed here.
		if (_realeaseWay != null)
		{
			Destroy(_realeaseWay);
			_realeaseWay = null;
		}
		if (_glow_Defence != null)
		{
			Destroy(_glow_Defence);
			_glow_Defence = null;
		}

		if (_glow_Buff != null)
		{
			Destroy(_glow_Buff);
			_glow_Buff = null;
		}

		if (_glow_Common != null)
		{
			Destroy(_glow_Common);
			_glow_Common = null;
		}

		if (_line_Defence != null)
		{
			Destroy(_line_Defence);
			_line_Defence = null;
		}

		if (_line_Attack != null)
		{
			Destroy(_line_Attack);
			_line_Attack = null;
		}

		if (_damage_Number != null)
		{
			Destroy(_damage_Number);
			_damage_Number = null;
		}

		if (_sleep_CardObject != null)
		{
			Destroy(_sleep_CardObject);
			_sleep_CardObject = null;
		}

		if (_back_CardObject != null)
		{
			Destroy(_back_CardObject);
			_back_CardObject = null;
		}

		if (_special_Object != null)
		{
			Destroy(_special_Object);
			_special_Object = null;
		}

		if (_dropObj != null)
		{
			Destroy(_dropObj);
			_dropObj = null;
		}

		if (_dropWay != null)
		{
			Destroy(_dropWay);
			_dropWay = null;
		}
	}

	//$$$$$$$$$$$$$$$$$$$ FOR MOVE $$$$$$$$$$$$$$$$$$$$

	public bool MoveEnd
	{
		get { return _field_Move_End; }
		set { _field_Move_End = value; }
	}

	public bool LandField
	{
		get { return _is_land_field; }
		private set { _is_land_field = value; }
	}

	public void HoldCardPostion()
	{
		// Called by name through Invoke after the enlarged-view tween lands, so renaming it
		// silently stops that call; the parent must carry the library component of the current
		// scene.
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			transform.parent.GetComponent<TutorialLib>().SetFieldPos(_card_Uniq);
		}
		else if (Registry._scene == GameScene._Scene_NetGame)
		{
			transform.parent.GetComponent<NetCardLibrary>().SetFieldPos(_card_Uniq);
		}
		else
		{
			transform.parent.GetComponent<CardLibrary>().SetFieldPos(_card_Uniq);
		}
	}

	public void HoldCardPostionEX()
	{
		// Invoked by name half a second after the MOVE_EXTENT_EX tween lands; passes this card's
		// unique number to the parent library's SetFieldPosToDie.
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			transform.parent.GetComponent<TutorialLib>().SetFieldPosToDie(_card_Uniq);
		}
		else if (Registry._scene == GameScene._Scene_NetGame)
		{
			transform.parent.GetComponent<NetCardLibrary>().SetFieldPosToDie(_card_Uniq);
		}
		else
		{
			transform.parent.GetComponent<CardLibrary>().SetFieldPosToDie(_card_Uniq);
		}
	}

	public void MoveTween()
	{
		// Progress is elapsed time times the phase speed, divided by the trip length, and
		// Vector3.Lerp clamps it at 1. Example: a 30-unit trip at speed 150 takes 0.2 seconds.
		// Once the squared distance left drops below a threshold, the card snaps to the target and
		// MoveInit stops the tween.
		if (_move_Excute)
		{
			// HandMoveTween does not change the phase, so its moves use whichever branch the
			// current phase selects.
			if (_move_state == CARDMOVE.MOVE_HAND)
			{
				float dist = (Time.time - _start_Move) * _speed;
				float fracJourney = dist / _journey_Length;
				transform.position = Vector3.Lerp(_cur_Pos, _next_Pos, fracJourney);
				float remain = (_next_Pos - transform.position).sqrMagnitude;
				if (remain < 0.1f)
				{
					transform.position = _next_Pos;
					_cur_Pos = _next_Pos;
					MoveInit();
				}

			}
			else if (_move_state == CARDMOVE.MOVE_EXTENT)
			{
				float dist = (Time.time - _start_Move) * _extend_speed;
				float fracJourney = dist / _journey_Length;
				transform.position = Vector3.Lerp(_cur_Pos, _next_Pos, fracJourney);

				Vector3 rot = transform.eulerAngles;
				// The enlarged view holds a fixed tilt of 318 degrees on x and 0 on y on every
				// frame.
				rot.x = 318.0f;
				rot.y = 0.0f;
				transform.eulerAngles = rot;

				float remain = (_next_Pos - transform.position).sqrMagnitude;
				if (remain < 0.1f)
				{
					transform.position = _next_Pos;
					_cur_Pos = _next_Pos;
					MoveInit();
					
					// On arrival, the stage's card offer view is reset, a drag effect plays at an
					// offset, and HoldCardPostion is scheduled 1.2 seconds later.
					if (Registry._scene == GameScene._Scene_Tutorial)
					{
						TutorialStage.getInstance().CardViewOfferInit();

						TutorialScene._t_ui_stage.HideFinger();
					}
					else if (Registry._scene == GameScene._Scene_NetGame)
					{
						StageNetBattle stage = (StageNetBattle)NetGame._stage.GetCurComponent();
						stage.CardViewOfferInit();
					}
					else
					{
						StageBattle stage = (StageBattle)InGame._stage.GetCurComponent();
						stage.CardViewOfferInit();
					}
				
					
					//Draw Effect
					Vector3 pos = transform.position;
					pos.x += 2.2f;
					pos.y = pos.y;
					pos.z += -4.5f;
					EFFECT_CARD passArg;
					passArg._mode = 5;
					passArg._carduniq = _card_Uniq;

					if (Registry._scene == GameScene._Scene_Tutorial)
					{
						TutorialScene._gEffect.PlayEffect(transform, "card_drag", passArg, pos, transform.localEulerAngles);
					}
					else if (Registry._scene == GameScene._Scene_NetGame)
					{
						NetGame._gEffect.PlayEffect(transform, "card_drag", passArg, pos, transform.localEulerAngles);
					}
					else
					{
						InGame._gEffect.PlayEffect(transform, "card_drag", passArg, pos, transform.localEulerAngles);
					}
		
					Invoke( "HoldCardPostion", 1.2f);
				}
			}
			else if (_move_state == CARDMOVE.MOVE_EXTENT_EX)
			{
				float dist = (Time.time - _start_Move) * _extend_speed;
				float fracJourney = dist / _journey_Length;
				transform.position = Vector3.Lerp(_cur_Pos, _next_Pos, fracJourney);
				float remain = (_next_Pos - transform.position).sqrMagnitude;
				if (remain < 0.1f)
				{
					transform.position = _next_Pos;
					_cur_Pos = _next_Pos;
					MoveInit();

					Invoke("HoldCardPostionEX", 0.5f);
				}
			}
			else if (_move_state == CARDMOVE.MOVE_FIELD)
			{
				float dist = (Time.time - _start_Move) * _down_speed;
				float fracJourney = dist / _journey_Length;
				transform.position = Vector3.Lerp(_cur_Pos, _next_Pos, fracJourney);

				// Forward to Back
				Vector3 angle = transform.eulerAngles;
				// The angle lerp runs only while the card's x angle is non-zero; a result of
				// exactly 360 is folded to 0 so later checks see a flat card.
				if (angle.x != 0)
				{
					transform.eulerAngles = Vector3.Lerp(_cur_Angle, _next_Angle, fracJourney);
					Vector3 tmp = transform.eulerAngles;
					if (tmp.x == 360)
					{
						tmp.x = 0.0f;
						transform.eulerAngles = tmp;
					}
				}

				float remain = (_next_Pos - transform.position).sqrMagnitude;
				// The field phases accept a larger arrival radius (squared distance 0.3) than the
				// other phases (0.1).
				if (remain < 0.3f)
				{
					transform.position = _next_Pos;
					_cur_Pos = _next_Pos;
					MoveInit();
					// Landing sets MoveEnd and LandField, plays sound 13 and returns the card to
					// the CARD layer.
					_field_Move_End = true;
					
					if (Registry._scene == GameScene._Scene_Tutorial)
					{
						TutorialScene._gsound.Play(13);
					}
					else if (Registry._scene == GameScene._Scene_NetGame)
					{
						NetGame._gsound.Play(13);
					}
					else
					{
						InGame._gsound.Play(13);
					}

					_is_land_field = true;

					// The tutorial layer changed
					gameObject.layer = LayerMask.NameToLayer("CARD");
					// The tutorial layer changed - Finished

				}
			}
			else if (_move_state == CARDMOVE.MOVE_FIELDTO)
			{
				float dist = (Time.time - _start_Move) * _down_speed;
				float fracJourney = dist / _journey_Length;
				transform.position = Vector3.Lerp(_cur_Pos, _next_Pos, fracJourney);

				float remain = (_next_Pos - transform.position).sqrMagnitude;
				if (remain < 0.3f)
				{
					transform.position = _next_Pos;
					_cur_Pos = _next_Pos;
					MoveInit();
				}
			}
		}
	}

	public void StartTween()
	{
		// Each call measures the trip, starts the clock and moves the phase one step: NONE to HAND
		// with sound 14, HAND to EXTENT on the TEMPCARD layer, EXTENT to FIELD, and FIELD or
		// EXTENT_EX to FIELDTO, where it stays. The phase therefore depends on how many moves the
		// card has made, not on the target.
		_journey_Length = Vector3.Distance(_cur_Pos, _next_Pos);
		_move_Excute = true;
		_start_Move = Time.time;

		if (_move_state == CARDMOVE.MOVE_NONE)
		{
			_move_state = CARDMOVE.MOVE_HAND;
			PlaySound(14);
		}
		else if (_move_state == CARDMOVE.MOVE_HAND)
		{
			gameObject.layer = LayerMask.NameToLayer("TEMPCARD");
			_move_state = CARDMOVE.MOVE_EXTENT;
		}
		else if (_move_state == CARDMOVE.MOVE_EXTENT)
		{
			_move_state = CARDMOVE.MOVE_FIELD;
		}
		else if (_move_state == CARDMOVE.MOVE_FIELD)
		{
			_move_state = CARDMOVE.MOVE_FIELDTO;
		}
		else if (_move_state == CARDMOVE.MOVE_EXTENT_EX)
		{
			_move_state = CARDMOVE.MOVE_FIELDTO;
		}
	}

	public void PlaySound(int sound)
	{
		// Picks the sound manager of the current scene.
		SoundManager gs = null;
		if (Registry._scene == GameScene._Scene_NetGame)
		{
			gs = NetGame._gsound;
		}
		else
		{
			gs = ( Registry._scene == GameScene._Scene_Tutorial ? TutorialScene._gsound : InGame._gsound );
		}
		gs.Play( sound );
	}

	public void HandMoveTween()
	{
		// Restarts the tween toward _next_Pos without changing the phase.
		_journey_Length = Vector3.Distance(_cur_Pos, _next_Pos);
		_move_Excute = true;
		_start_Move = Time.time;
	}

	public void DieOnceTween()
	{
		// Enters MOVE_EXTENT_EX directly, skipping the normal phase order.
		_journey_Length = Vector3.Distance(_cur_Pos, _next_Pos);
		_move_Excute = true;
		_start_Move = Time.time;

		_move_state = CARDMOVE.MOVE_EXTENT_EX;
	}

	public void SetCurPos(Vector3 pos)
	{
		_cur_Pos = pos;
	}

	public void SetNextPos(Vector3 pos, CallBackFun _callBack = null)
	{
		// A target equal to the last arrival point is ignored, so the phase does not advance and
		// the callback is not stored.
		if (_cur_Pos == pos)
			return;

		// Speeds are reset on every call, replacing the defaults from InitCardMove and the faster
		// values set by SetNextPosOpp.
		_speed = 150.0f;
		_extend_speed = 130.0f;
		_down_speed = 200.0f;

		_next_Pos = pos;

		StartTween();

		_move_Excute = true;
		// The callback is stored after StartTween, and it fires when this tween arrives.
		callBack = _callBack;
	}

	public void SetNextPosOpp(Vector3 pos)
	{
		if (_cur_Pos == pos)
			return;

		// Before moving, the card is shown face down if its Passive reports it hidden; otherwise
		// it is shown face up with its abilities and grade badge, using the same badge mapping as
		// SetCardUnique.
		if (GetComponent<Passive>().IsHide())
		{
			_back_CardObject.SetActive(true);
			_back_View = true;

			for (int i = 0; i < 3; i++)
			{
				_abilityBG[i].SetActive(false);
				_label_ability[i].SetActive(false);
			}
		}
		else
		{
			_back_CardObject.SetActive(false);
			_back_View = false;

			//$$ Skill Array Initialization
			string[] abilityString = Registry._cardinfo.GetAbilityName(_card_Index);
			for (int i = 0; i < 3; i++)
			{
				if (abilityString[i] != "Null")
				{
					_abilityBG[i].SetActive(true);
					_label_ability[i].SetActive(true);
					_label_ability[i].GetComponent<UILabel>().text = abilityString[i];
				}
			}

			string specialString = Registry._cardinfo.GetSpecial(_card_Index);
			CardEnum.CARD_GRAD gradEnum = (CardEnum.CARD_GRAD)Registry._cardinfo.GetGrade(_card_Index);

			//$$ GRAD OBJECT
			int gradIndex = 0;
			if (gradEnum.ToString() == "Normal")
			{
				gradIndex = 0;
			}
			else if (gradEnum.ToString() == "Rare")
			{
				if (specialString == "Special")
				{
					gradIndex = 2;
				}
				else
				{
					gradIndex = 1;
				}
			}
			else if (gradEnum.ToString() == "Unique")
			{
				if (specialString == "Special")
				{
					gradIndex = 4;
				}
				else
				{
					gradIndex = 3;
				}
			}
			else if (gradEnum.ToString() == "Legend")
			{
				if (specialString == "Special")
				{
					gradIndex = 6;
				}
				else
				{
					gradIndex = 5;
				}
			}

			if (_obj_class[gradIndex] != null)
				_obj_class[gradIndex].SetActive(true);
		}

		_next_Pos = pos;

		// Opponent moves use faster extend and field speeds; no callback is stored, so any
		// callback still pending from an earlier SetNextPos fires when this tween arrives.
		_speed = 150.0f;
		_extend_speed = 310.0f;
		_down_speed = 310.0f;
		StartTween();
		_move_Excute = true;
	}

	public void SetRotation(Vector3 rot)
	{
		transform.localEulerAngles = rot;
	}

	// Move for Hand Cards
	public void SetNextPosHand(Vector3 pos)
	{
		// Moves within the current phase; a target equal to the last arrival point is ignored.
		if (_cur_Pos == pos)
			return;

		_next_Pos = pos;

		HandMoveTween();
		_move_Excute = true;
	}

	public void SetDieToFieldPos(Vector3 pos)
	{
		// Starts the death-path tween, then resets the card to its table stats with no temp values
		// and refreshes the shown numbers.
		if (_cur_Pos == pos)
			return;

		_extend_speed = 130.0f;
		_down_speed = 200.0f;

		_next_Pos = pos;

		DieOnceTween();

		_move_Excute = true;

	
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			_origin_att = Registry._cardinfo.GetAtt(_card_Index);
			_origin_def = Registry._cardinfo.GetDef(_card_Index);
		}
		else
		{
			_origin_att = Registry._cardinfo.GetAtt(_card_Index);
			_origin_def = Registry._cardinfo.GetDef(_card_Index);
		}

		_tmp_attack_value = 0;
		_tmp_defense_value = 0;
		SetValueTexture();
	}

	public void PosSelect()
	{
		// Only the height changes; x and z stay where the tween or shake left them.
		Vector3 pos = transform.position;
		pos.y = _select_Y_pos;
		transform.position = pos;
	}

	public void PosUnSelect()
	{
		Vector3 pos = transform.position;
		pos.y = _origin_Y_pos;
		transform.position = pos;
	}

	public void InitCardMove()
	{
		// Returns the card to the NONE phase with default speeds, so the next StartTween runs the
		// hand phase again.
		_move_state = CARDMOVE.MOVE_NONE;
		_start_Move = 0.0f;
		_move_Excute = false;
		_journey_Length = 0.0f;
		_speed = 120.0f;
		_extend_speed = 150.0f;
		_down_speed = 200.0f;
		_next_Angle.x = 0.0f;
		_next_Angle.y = 0.0f;
		_next_Angle.z = 0.0f;
		_origin_Y_pos = 5.83f;
		_select_Y_pos = 6.83f;

		_field_Move_End = false;
		_is_land_field = false;
	}

	public void MoveInit()
	{
		// Stops the tween and runs any stored callback once, then clears it.
		_start_Move = 0.0f;
		_move_Excute = false;
		_journey_Length = 0.0f;
		if (callBack != null)
		{
			callBack();
			callBack = null;
		}
	}
}
