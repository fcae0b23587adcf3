/// <summary>
/// Active-skill codes of the Ability sheet (column fun1), as ActiveSkill.AttachActiveSkill reads
/// them. 0 is no active skill. The jail codes are 3001 to 3010, the numbers AddPassive.SetPassiveIndex
/// takes; the equip codes follow at 4001.
/// </summary>
public enum ActiveSkillIndex
{
	Doppelganger = 1,
	Supply,
	Drop,
	ManaPlus,
	ManaMinus,
	HPPlus,
	HPMinus,
	ShieldPlus,
	ShieldMinus,
	AllMagicDispel,
	Damage,
	Heal,
	AtkUp,
	AtkDown,
	Damage_AtkDown,
	Heal_AtkUp,
	HPPlus_ShieldPlus,
	HPMinus_ShieldMinus,
	Summon,
	Turn_AtkUp,
	Turn_AtkDown,
	Dispel_Damage,
	Dispel_Heal,

	Jail = 3000,
	DotHeal_Jail = 3001,
	OneShotKill_Jail,
	AtkDown_Jail,
	AtkDown_50_Jail,
	BlockDispel_Jail,
	DotDamage_DeBuff_Jail,
	DotDamageInc_Jail,
	AtkDown_ShieldDown_Jail,
	ManaMinus_Jail,
	ManaMinus_ReservedDmg_AllInactivate_Ten_Jail,

	AtkUpEquip = 4001,
	AtkDownEquip,
	DotHeal_Equip,
	DotDamage_Equip,
	PoisonJail_Equip,
	AddFlying_AddEquip,
	AddPenetration_AddEquip,
	AddMagicImmune_DotHeal_Equip,
	AddImmortal_AddEquip,
	AddRuin_AddEquip,
}
