/*
 * Bundles an effect's object, animation, name, end target transform and EFFECT_CARD mode.
 */
using UnityEngine;

public struct EffectStruct
{
    public int _eff_index;
    public GameObject _effect_obj;
    public Animation _eff_ani;
    public string _eff_name;
    public Transform _end_target;
    public EFFECT_CARD _mode;
}
