/*
 * Gives a game object one active-skill behaviour chosen by an integer index. AttachActiveSkill
 * matches the index against ActiveSkillIndex values, adds the matching component to the same
 * GameObject, keeps a reference to it in the field for that type and records a name. Awake runs
 * InitActive first, so every reference field starts out null whatever the inspector or prefab
 * held. After that, GetActiveName and IsActiveSkill report what the most recent attach call
 * recorded.
 */
using UnityEngine;

public class ActiveSkill : MonoBehaviour {

	/// <summary>
	/// Written and read only through AbilityIndex; nothing else in this class uses it.
	/// </summary>
	private int _ability_Index;
	/// <summary>
	/// Stays null until an index that has a case is attached. An index with no case leaves the
	/// previous value in place.
	/// </summary>
	private string _as_name;
	/// <summary>
	/// Any AttachActiveSkill call sets this to true, and nothing in this class sets it back to
	/// false.
	/// </summary>
	private bool _as_AcitveSkill;
	
	/// <summary>
	/// Holds one reference per skill component type. A single AttachActiveSkill call assigns at
	/// most one of these fields, and InitActive sets all of them to null. Because the fields are
	/// public, Unity shows and serializes them.
	/// </summary>
	public ManaPlus				_comp_ManaPlus;
	public ManaMinus			_comp_ManaMinus;
	public HPPlus				_comp_HPPlus;
	public HPMinus				_comp_HPMinus;
	public ShieldPlus			_comp_ShieldPlus;
	public ShieldMinus			_comp_ShieldMinus;
	public HPPlus_ShieldPlus	_comp_HPPlus_ShieldPlus;
	public HPMinus_ShieldMinus	_comp_HPMinus_ShieldMinus;
	public Doppelganger			_comp_Doppelganger;
	public Supply				_comp_Supply;
	public Drop					_comp_Drop;
	public AllMagicDispel		_comp_AllMagicDispel;
	public Damage				_comp_Damage;
	public Heal					_comp_Heal;
	public AtkUp				_comp_AtkUp;
	public AtkDown				_comp_AtkDown;
	public Damage_AtkDown		_comp_Damage_AtkDown;
	public Heal_AtkUp			_comp_Heal_AtkUp;
	public Summon				_comp_Summon;
	public Jail					_comp_Jail;
	public AddPassive			_comp_AddPassive;
	public Turn_AtkUp			_comp_Turn_AtkUp;
	public Turn_AtkDown			_comp_Turn_AtkDown;
	public Dispel_Damage		_comp_Dispel_Damage;
	public Dispel_Heal			_comp_Dispel_Heal;
	public AtkUpEquip			_comp_AtkUpEquip;
	public AtkDownEquip			_comp_AtkDownEquip;
	public AddFlying_AtkUpEquip	_comp_AddFlying_AtkUpEquip;
	public AddPenetration_AtkUpEquip	_comp_AddPenetration_AtkUpEquip;
	public AddMagicImmune_DotHeal		_comp_AddMagicImmune_DotHeal;
	public AddImmortal_AtkUpEquip		_comp_AddImmortal_AtkUpEquip;
	public AddRuin_AtkUpEquip	_comp_AddRuin_AtkUpEquip;
	
	/// <summary>
	/// A plain pass-through to _ability_Index with no checks, so any int value is accepted.
	/// </summary>
	public int AbilityIndex {
		set { _ability_Index = value; }
		get { return _ability_Index; }
	}
	
	/// <summary>
	/// Clearing the fields here drops any references that came from serialization as soon as the
	/// component wakes, before a skill is attached.
	/// </summary>
	void Awake() {
		InitActive();		
	}
	
	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only drops the references. Components that were already added stay on the GameObject, and
	/// the name and the active flag are not changed.
	/// </summary>
	public void InitActive() {
		_comp_ManaPlus = null;
		_comp_ManaMinus = null;
		_comp_HPPlus = null;
		_comp_HPMinus = null;
		_comp_ShieldPlus = null;
		_comp_ShieldMinus = null;
		_comp_HPPlus_ShieldPlus = null;
		_comp_HPMinus_ShieldMinus = null;
		_comp_Doppelganger = null;
		_comp_Supply = null;
		_comp_Drop = null;
		_comp_AllMagicDispel = null;
		_comp_Damage = null;
		_comp_Heal = null;
		_comp_AtkUp = null;
		_comp_AtkDown = null;
		_comp_Damage_AtkDown = null;
		_comp_Heal_AtkUp = null;
		_comp_Summon = null;
		_comp_Jail = null;
		_comp_AddPassive = null;
		_comp_Turn_AtkUp= null;
		_comp_Turn_AtkDown = null;
		_comp_Dispel_Damage = null;
		_comp_Dispel_Heal = null;
		_comp_AtkUpEquip = null;
		_comp_AtkDownEquip = null;
		_comp_AddFlying_AtkUpEquip = null;
		_comp_AddPenetration_AtkUpEquip = null;
		_comp_AddMagicImmune_DotHeal = null;
		_comp_AddImmortal_AtkUpEquip = null;
		_comp_AddRuin_AtkUpEquip = null;		
	}
	
	//  ActiveSkill Index로 이루어진  이름을 반환한다
	public string GetActiveName() {
		// Returns null before any matching attach. After several attaches, it returns the name
		// from the last one that matched a case.
		return _as_name;
	}

	public bool IsActiveSkill(){
		return _as_AcitveSkill;
	}
	
	//  ActiveSkillIndex 로 Component를 붙인다
	public void AttachActiveSkill(int index, bool isMain = true ){
		
		// The flag is set before the switch runs. An index with no case therefore still makes
		// IsActiveSkill return true, while the name keeps its old value.
		_as_AcitveSkill = true;
		// The enum members are cast to int to compare with the parameter. A repeat call adds
		// another component, and the field and name then reflect only the latest one.
		switch( index ){

		// Each single case adds its own component type to this GameObject, stores it in the
		// matching field and sets the name to that type's name.
		case (int)ActiveSkillIndex.Doppelganger:
			_comp_Doppelganger = gameObject.AddComponent<Doppelganger>();
			_as_name = "Doppelganger";
			break;

		case (int)ActiveSkillIndex.Supply:			
			_comp_Supply = gameObject.AddComponent<Supply>();
			_as_name = "Supply";
			break;
		
		case (int)ActiveSkillIndex.Drop:
			_comp_Drop = gameObject.AddComponent<Drop>();
			_as_name = "Drop";
			break;
		
		case (int)ActiveSkillIndex.ManaPlus:
			_comp_ManaPlus = gameObject.AddComponent<ManaPlus>();
			_as_name = "ManaPlus";
			break;
		
		case (int)ActiveSkillIndex.ManaMinus:
			_comp_ManaMinus = gameObject.AddComponent<ManaMinus>();
			_as_name = "ManaMinus";
			break;
		
		case (int)ActiveSkillIndex.HPPlus:
			_comp_HPPlus = gameObject.AddComponent<HPPlus>();
			_as_name = "HPPlus";
			break;
		
		case (int)ActiveSkillIndex.HPMinus:
			_comp_HPMinus = gameObject.AddComponent<HPMinus>();
			_as_name = "HPMinus";
			break;
		
		case (int)ActiveSkillIndex.ShieldPlus:
			_comp_ShieldPlus = gameObject.AddComponent<ShieldPlus>();
			_as_name = "ShieldPlus";
			break;

		case (int)ActiveSkillIndex.ShieldMinus:
			_comp_ShieldMinus = gameObject.AddComponent<ShieldMinus>();
			_as_name = "ShieldMinus";
			break;
			
		case (int)ActiveSkillIndex.AllMagicDispel:
			_comp_AllMagicDispel = gameObject.AddComponent<AllMagicDispel>();
			_as_name = "AllMagicDispel";
			break;

		case (int)ActiveSkillIndex.Damage:
			_comp_Damage = gameObject.AddComponent<Damage>();
			_as_name = "Damage";
			break;

		case (int)ActiveSkillIndex.Heal:
			_comp_Heal = gameObject.AddComponent<Heal>();
			_as_name = "Heal";
			break;		
	
		case (int)ActiveSkillIndex.AtkUp:
			_comp_AtkUp = gameObject.AddComponent<AtkUp>();
			_as_name = "AtkUp";
			break;
		
		case (int)ActiveSkillIndex.AtkDown:
			_comp_AtkDown = gameObject.AddComponent<AtkDown>();
			_as_name = "AtkDown";
			break;
		
		case (int)ActiveSkillIndex.Damage_AtkDown:
			_comp_Damage_AtkDown = gameObject.AddComponent<Damage_AtkDown>();
			_as_name = "Damage_AtkDown";
			break;
		
		case (int)ActiveSkillIndex.Heal_AtkUp:
			_comp_Heal_AtkUp = gameObject.AddComponent<Heal_AtkUp>();
			_as_name = "Heal_AtkUp";
			break;

		case (int)ActiveSkillIndex.HPPlus_ShieldPlus:
			_comp_HPPlus_ShieldPlus = gameObject.AddComponent<HPPlus_ShieldPlus>();
			_as_name = "HPPlus_ShieldPlus";
			break;
			
		case (int)ActiveSkillIndex.HPMinus_ShieldMinus:
			_comp_HPMinus_ShieldMinus = gameObject.AddComponent<HPMinus_ShieldMinus>();
			_as_name = "HPMinus_ShieldMinus";
			break;

		case (int)ActiveSkillIndex.Summon:
			_comp_Summon = gameObject.AddComponent<Summon>();
			_as_name = "Summon";
			break;	
	
		case (int)ActiveSkillIndex.Turn_AtkUp:
			_comp_Turn_AtkUp = gameObject.AddComponent<Turn_AtkUp>();
			_as_name = "Turn_AtkUp";
			break;
			
		case (int)ActiveSkillIndex.Turn_AtkDown:
			_comp_Turn_AtkDown = gameObject.AddComponent<Turn_AtkDown>();
			_as_name = "Turn_AtkDown";
			break;

		case (int)ActiveSkillIndex.Dispel_Damage:
			_comp_Dispel_Damage = gameObject.AddComponent<Dispel_Damage>();
			_as_name = "Dispel_Damage";
			break;

		case (int)ActiveSkillIndex.Dispel_Heal:
			_comp_Dispel_Heal = gameObject.AddComponent<Dispel_Heal>();
			_as_name = "Dispel_Heal";
			break;
					
		// Plain Jail gets its own component, unlike the jail variants that follow, which all share
		// AddPassive.
		case ( int )ActiveSkillIndex.Jail:
			_comp_Jail = gameObject.AddComponent<Jail>();
			_as_name = "Jail";
			break;
			
		// These ten jail variants share one AddPassive component. The raw index is passed to
		// SetPassiveIndex so that component receives which variant was chosen, and all ten report
		// the same name, "AddPassive".
		case ( int )ActiveSkillIndex.DotHeal_Jail :
		case ( int )ActiveSkillIndex.OneShotKill_Jail :
		case ( int )ActiveSkillIndex.AtkDown_Jail :
		case ( int )ActiveSkillIndex.AtkDown_50_Jail :
		case ( int )ActiveSkillIndex.BlockDispel_Jail :
		case ( int )ActiveSkillIndex.DotDamage_DeBuff_Jail :
		case ( int )ActiveSkillIndex.DotDamageInc_Jail :
		case ( int )ActiveSkillIndex.AtkDown_ShieldDown_Jail :
		case ( int )ActiveSkillIndex.ManaMinus_Jail :
		case ( int )ActiveSkillIndex.ManaMinus_ReservedDmg_AllInactivate_Ten_Jail :
			_comp_AddPassive = gameObject.AddComponent<AddPassive>();
			_comp_AddPassive.SetPassiveIndex( index );
			_as_name = "AddPassive";
			break;
		
		case (int) ActiveSkillIndex.AtkUpEquip:
			_comp_AtkUpEquip = gameObject.AddComponent<AtkUpEquip>();
			_as_name = "AtkUpEquip";
			break;

		case (int) ActiveSkillIndex.AtkDownEquip :
			_comp_AtkDownEquip = gameObject.AddComponent<AtkDownEquip>();
			_as_name = "AtkDownEquip";
			break ;

		// This case and the next two only set a name. No component is added and no field is
		// assigned, so every reference stays as it was.
		case (int) ActiveSkillIndex.DotHeal_Equip :
			_as_name = "DotHeal";
			break ;

		case (int) ActiveSkillIndex.DotDamage_Equip :
			_as_name = "DotDamage";
			break ;

		case (int) ActiveSkillIndex.PoisonJail_Equip :
			_as_name = "PoisonJail";
			break ;

		// From here on, the enum member name differs from the component and the recorded name. For
		// example, AddFlying_AddEquip adds AddFlying_AtkUpEquip, and AddMagicImmune_DotHeal_Equip
		// adds AddMagicImmune_DotHeal.
		case ( int ) ActiveSkillIndex.AddFlying_AddEquip :
			_comp_AddFlying_AtkUpEquip = gameObject.AddComponent<AddFlying_AtkUpEquip>();
			_as_name = "AddFlying_AtkUpEquip";
			break ;

		case ( int ) ActiveSkillIndex.AddPenetration_AddEquip :
			_comp_AddPenetration_AtkUpEquip = gameObject.AddComponent<AddPenetration_AtkUpEquip>();
			_as_name = "AddPenetration_AtkUpEquip";
			break ;

		case ( int ) ActiveSkillIndex.AddMagicImmune_DotHeal_Equip :
			_comp_AddMagicImmune_DotHeal = gameObject.AddComponent<AddMagicImmune_DotHeal>();
			_as_name = "AddMagicImmune_DotHeal";
			break ;

		case ( int ) ActiveSkillIndex.AddImmortal_AddEquip :
			_comp_AddImmortal_AtkUpEquip = gameObject.AddComponent<AddImmortal_AtkUpEquip>();
			_as_name = "AddImmortal_AtkUpEquip";
			break ;

		// This is the last case. There is no default branch, so an index outside every case adds
		// nothing and leaves the name unchanged.
		case ( int ) ActiveSkillIndex.AddRuin_AddEquip :
			_comp_AddRuin_AtkUpEquip = gameObject.AddComponent<AddRuin_AtkUpEquip>();
			_as_name = "AddRuin_AtkUpEquip";
			break ;

		}
	
	}


}
