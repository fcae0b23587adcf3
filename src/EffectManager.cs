/*
 * Spawns animated effect prefabs under this object, choosing the loader and sound source from the
 * current scene in Registry. PlayEffect adds one-shot effects to a map keyed by a rising counter.
 * Every frame, Update runs CheckEffectEnd. When an effect's animation has stopped, CheckEffectEnd
 * sends "EffectRecv" with the stored mode to the target, destroys the object and drops the entry.
 * PlayLoop effects stay out of the map, so the caller owns them. Start runs InitEffect so the map
 * exists before the first Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {
    /// <summary>
    /// Live one-shot effects keyed by _eff_index; PlayEffect adds entries and CheckEffectEnd
    /// removes them.
    /// </summary>
    private Dictionary<int, EffectStruct> _play_effect_map;
    public Transform _effect_target;
    /// <summary>
    /// Key for the next effect; it rises by one after each added effect, so keys run 0, 1, 2 and a
    /// repeated Add cannot occur.
    /// </summary>
    public int _effect_play_count;

    void Start() {
        this.InitEffect();
    }

    void Update() {
        this.CheckEffectEnd();
    }

    /// <summary>
    /// Also used to restart keys at 0 and forget the current target.
    /// </summary>
    public void InitEffect() {
        this._effect_target = null;
        this._play_effect_map = new Dictionary<int, EffectStruct>();
        this._play_effect_map.Clear();
        this._effect_play_count = 0;
    }

    public void PlayEffect(Transform target, string type, EFFECT_CARD mode, Vector3 pos, Vector3 angle) {
        if (type == string.Empty) { return; }

        string _pname = "Effect/Prefabs/";
        // EffectName also plays the type's sound, so the sound starts before the prefab loads and
        // plays even when loading then fails.
        string _ename = this.EffectName(type);
        _pname = _pname + _ename;

        var _gob = (GameObject)null;
        if (Registry._scene == GameScene._Scene_NetGame) {
            _gob = NetGame._gm.Load(_pname);
        } else if (Registry._scene == GameScene._Scene_Tutorial) {
            _gob = TutorialScene._t_manager.Load(_pname, true);
        } else {
            _gob = InGame._gm.Load(_pname);
        }
        if (_gob == null) {
            print (" effect null : " + type);
            return;
        }
        _gob = Instantiate(_gob) as GameObject;
        _gob.transform.parent = transform;
        _gob.SetActive(true);
        _gob.transform.position = pos;
        _gob.transform.eulerAngles = angle;

        var _anim = _gob.transform.animation;
        // Once lets the clip stop, so IsPlaying turns false and CheckEffectEnd can finish the
        // effect.
        _anim.wrapMode = WrapMode.Once;

        EffectStruct _data;
        _data._effect_obj = _gob;
        _data._eff_ani = _anim;
        _data._eff_index = this._effect_play_count;
        _data._eff_name = _ename;
        _data._end_target = target;
        _data._mode = mode;

        // The clip shares the prefab's name, so "destroy" plays clip "die_explosion" from
        // Effect/Prefabs/die_explosion.
        _data._eff_ani.Play(_ename);
        this._play_effect_map.Add(_data._eff_index, _data);
        this._effect_play_count += 1;
    }

    /// <summary>
    /// Maps a type to its prefab and clip name and plays that type's sound index. Most types map to
    /// themselves. "destroy" maps to "die_explosion", and "card_drag" plays no sound. Any other
    /// string returns empty with no sound.
    /// </summary>
    public string EffectName(string type) {
        SoundManager _sound = null;
        if (Registry._scene == GameScene._Scene_NetGame) {
            _sound = NetGame._gsound;
        } else if (Registry._scene == GameScene._Scene_Tutorial) {
            _sound = TutorialScene._gsound;
        } else {
            _sound = InGame._gsound;
        }
        var _ename = string.Empty;
        if (type == "explosion") {
            _ename = "explosion";
            _sound.Play(7);
        } else if (type == "lightning") {
            _ename = "lightning";
            _sound.Play(9);
        } else if (type == "rake") {
            _ename = "rake";
            _sound.Play(8);
        } else if (type == "disappear") {
            _ename = "disappear";
            _sound.Play(3);
        } else if (type == "destroy") {
            _ename = "die_explosion";
            _sound.Play(7);
        } else if (type == "curse") {
            _ename = "curse";
            _sound.Play(11);
        } else if (type == "heal") {
            _ename = "heal";
            _sound.Play(5);
        } else if (type == "drop") {
            _ename = "drop";
            _sound.Play(12);
        } else if (type == "card_drag") {
            _ename = "card_drag";
        }
        return _ename;
    }

    public void CheckEffectEnd() {
        // Keys are collected first and removed after the loop, because removing from a Dictionary
        // while enumerating it throws.
        var _del_list = new List<int>();
        if (this._play_effect_map.Count > 0) {
            foreach (var _data in _play_effect_map) {
                var _cname = _data.Value._eff_name;
                if (_data.Value._eff_ani.IsPlaying(_cname) == false) {
                    // DontRequireReceiver keeps this silent when the target has no EffectRecv
                    // method.
                    _data.Value._end_target.SendMessage("EffectRecv", _data.Value._mode, SendMessageOptions.DontRequireReceiver);
                    Destroy(_data.Value._effect_obj);
                    _del_list.Add(_data.Key);
                }
            }
            foreach (var _key in _del_list) {
                this._play_effect_map.Remove(_key);
            }
            _del_list.Clear();
        }
    }

    public void EndEffect(EffectStruct data) {
    }

    /// <summary>
    /// Uses the type directly as prefab and clip name without EffectName's mapping. Only the two
    /// ability loop types play a sound. Returns null for an empty type or a failed load.
    /// </summary>
    public GameObject PlayLoop(string type, Vector3 pos) {
        if (type == string.Empty) { return null; }

        string _pname = "Effect/Prefabs/";
        string _cname = type;
        _pname = _pname + _cname;

        SoundManager _sound = null;
        if (Registry._scene == GameScene._Scene_NetGame) {
            _sound = NetGame._gsound;
        } else if (Registry._scene == GameScene._Scene_Tutorial) {
            _sound = TutorialScene._gsound;
        } else {
            _sound = InGame._gsound;
        }
        if (type == "abilitydown_loop") {
            _sound.Play(11);
        } else if (type == "abilityup_loop") {
            _sound.Play(10);
        }

        var _gob = (GameObject)null;
        if (Registry._scene == GameScene._Scene_NetGame) {
            _gob = NetGame._gm.Load(_pname);
        } else if (Registry._scene == GameScene._Scene_Tutorial) {
            _gob = TutorialScene._t_manager.Load(_pname, true);
        } else {
            _gob = InGame._gm.Load(_pname);
        }
        if (_gob == null) {
            print (" loop effect null : " + type);
            return null;
        }
        _gob = Instantiate(_gob) as GameObject;
        _gob.transform.parent = transform;
        _gob.SetActive(true);
        _gob.transform.position = pos;

        var _anim = _gob.transform.animation;
        // Loop keeps the clip playing until the caller destroys the returned object.
        _anim.wrapMode = WrapMode.Loop;
        _anim.Play(_cname);

        return _gob;
    }
}
