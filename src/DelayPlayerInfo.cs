/*
 * Pending hp, mana, shield and left-count values with a change flag.
 */
using UnityEngine;

public struct DelayPlayerInfo
{
	public bool _change_info;
	public int _delay_hp;
	public int _delay_mana;
	public int _delay_shield;
	public int _delay_leftcount;
};
