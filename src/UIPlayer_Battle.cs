/*
 * Drives one player's battle HUD panel: it finds its child widgets by name, writes HP, mana,
 * shield, card count and nickname text, and plays hit, heal, mana and floating-number effects.
 * Awake runs SettingObject to cache the children, then hides the floating labels, turn effect and
 * warning sprite; the setters repeat the lookup if their field is still null. Each frame, Update
 * first advances the avatar shake. The shake jitters the avatar and hero sprites around saved
 * positions and, when time runs out, restores them and notifies the current scene's stage through
 * EndAvatarShake. Update then runs UpdateCheck, which hides effect sprites whose animation has
 * finished.
 */
using UnityEngine;

public class UIPlayer_Battle : MonoBehaviour
{
    GameObject _hp_Label;
    GameObject _Sprite_Avatar;
    GameObject _Sprite_Hero;
    GameObject _mana_Label;
    GameObject _shield_Label;
    GameObject _left_CardCount_Label;

    GameObject _damage1;
    GameObject _damage2;
    GameObject _heal;
    /// <summary>
    /// Each _view flag is true while its effect sprite is shown and playing; UpdateCheck clears the
    /// flag and hides the object once that animation stops.
    /// </summary>
    bool _view_damage = false;
    bool _view_heal = false;
    GameObject _manabuff;
    bool _view_mana = false;

    bool _first_full_hp;
    bool _first_full_shield;

    GameObject _warnning_Spr;

    /// <summary>
    /// _show holds the wanted visibility. start becomes true in Start, and Show applies _show to
    /// the GameObject only after that, so a Show call made earlier takes effect in Start.
    /// </summary>
    bool _show = true;
    bool start;

    GameObject _obj_Turneffect;
    GameObject _obj_HPDamage_Label;
    GameObject _obj_HPRecovery_Label;
    GameObject _obj_ManaRecovery_Label;
    GameObject _obj_SheldDamage_Label;
    GameObject _obj_SheldRecovery_Label;
    
    GameObject _label_NickName;

    void Awake()
    {        
        // The lookup has to run before the SetActive(false) calls below, because
        // GetComponentsInChildren<Transform>() without includeInactive skips inactive children;
        // later lookups cannot find these hidden labels, but the cached fields keep them.
        SettingObject();

        _first_full_hp = false;
        _first_full_shield = false;

        _obj_Turneffect.SetActive(false);
        _obj_HPDamage_Label.SetActive(false);
        _obj_HPRecovery_Label.SetActive(false);
        _obj_ManaRecovery_Label.SetActive(false);
        _obj_SheldDamage_Label.SetActive(false);
        _obj_SheldRecovery_Label.SetActive(false);

        _warnning_Spr.SetActive(false);
        // The nickname stays blank until SetPlayerIcon or SetPlayerIconCampaign fills it.
        _label_NickName.GetComponent<UILabel>().text = string.Empty;
    }

    // Use this for initialization
    void Start()
    {
        start = true;
        this.gameObject.SetActive(_show);
    }

    // Update is called once per frame
    void Update()
    {
        // Shake runs before the effect check, so a shake that ends this frame hides _damage1
        // through EndAvatarShake before the other effects are polled.
        UpdateShake();
        UpdateCheck();
    }

    public void SettingObject()
    {
        // The result includes this object's own Transform and only active descendants. Names must
        // match exactly; if two children share a name the last one visited wins, and a name never
        // found leaves its field null.
        Transform[] arr = this.GetComponentsInChildren<Transform>();
        foreach (Transform tr in arr)
        {
            if (tr.gameObject.name == "HP_Label")
            {
                _hp_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Sprite_Avatar")
            {
                _Sprite_Avatar = tr.gameObject;
            }
            else if (tr.gameObject.name == "Mana_Label")
            {
                _mana_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "LeftCard_Label")
            {
                _left_CardCount_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Spr_Hero")
            {
                _Sprite_Hero = tr.gameObject;
            }

            //1.1 방어도
            else if (tr.gameObject.name == "SheldLabel")
            {
                _shield_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Damage1")
            {
                _damage1 = tr.gameObject;
            }
            else if (tr.gameObject.name == "Damage2")
            {
                _damage2 = tr.gameObject;
            }
            else if (tr.gameObject.name == "Heal")
            {
                _heal = tr.gameObject;
            }
            else if (tr.gameObject.name == "ManaBuff")
            {
                _manabuff = tr.gameObject;
            }
            else if (tr.gameObject.name == "Spr_waring")
            {
                _warnning_Spr = tr.gameObject;
            }
            else if (tr.gameObject.name == "Turneffect")
            {
                _obj_Turneffect = tr.gameObject;
            }
            else if (tr.gameObject.name == "HPDamage_Label")
            {
                _obj_HPDamage_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "HPRecovery_Label")
            {
                _obj_HPRecovery_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "ManaRecovery_Label")
            {
                _obj_ManaRecovery_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "SheldDamage_Label")
            {
                _obj_SheldDamage_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "SheldRecovery_Label")
            {
                _obj_SheldRecovery_Label = tr.gameObject;
            }
            else if (tr.gameObject.name == "Name_Label")
            {
                _label_NickName = tr.gameObject;
            }
        }
    }

    public void SetHP(int hp)
    {
        // The lazy lookup covers a call that arrives before Awake has run, which happens when the
        // panel has not yet been activated.
        if (_hp_Label == null)
        {
            SettingObject();
        }
        // The raw number is shown as given, so -3 displays as "-3".
        _hp_Label.GetComponent<UILabel>().text = hp.ToString();

        if (!_first_full_hp)
        {
            _first_full_hp = true;
        }
    }

    public void SetLabel_Mana(int val)
    {
        if (_mana_Label == null)
        {
            SettingObject();
        }
        _mana_Label.GetComponent<UILabel>().text = val.ToString();
    }



    public void SetLeftCard(int val)
    {
        if (_left_CardCount_Label == null)
        {
            SettingObject();
        }
        _left_CardCount_Label.GetComponent<UILabel>().text = val.ToString();
    }

    public void SetShield(int val)
    {
        if (_shield_Label == null)
        {
            SettingObject();
        }
        _shield_Label.GetComponent<UILabel>().text = val.ToString();

        if (!_first_full_shield)
        {
            _first_full_shield = true;
        }
    }

    public Vector3 GetAvatarPos()
    {
        if (_Sprite_Avatar == null || _Sprite_Hero == null)
        {
            SettingObject();
        }

        // The hero sprite's local position is shifted by (70, 80), so a hero at (10, 20, 0) gives
        // (80, 100, 0). During a shake this reads the jittered position, not the saved resting
        // one.
        Vector3 pos = _Sprite_Hero.transform.localPosition;
        pos.x += 70;
        pos.y += 80;
        return pos;
    }

    /// <summary>
    /// Shake state. shake_time_left counts down the remaining seconds, and shake_radius is the
    /// jitter radius.
    /// </summary>
    float shake_radius;
    float shake_time_left;
    public bool _is_shake = false;
    Vector3 originPosition;
    Vector3 originPosition_hero;

    /// <summary>
    /// sec becomes the remaining time and intensy becomes
    /// the radius. The resting positions are saved here so the shake can put the sprites back.
    /// Calling again during a shake keeps the resting point saved by the first call.
    /// </summary>
    public void ShakeAvatar(float sec, float intensy)
    {
        if (_Sprite_Avatar == null || _Sprite_Hero == null)
        {
            SettingObject();
        }

        if (!_is_shake)
        {
            originPosition = _Sprite_Avatar.transform.localPosition;
            originPosition_hero = _Sprite_Hero.transform.localPosition;
        }
        shake_time_left = sec;
        shake_radius = intensy;
        _is_shake = true;
        // _damage1 is shown and its animation restarted here; it is hidden by EndAvatarShake when
        // the shake ends, not by UpdateCheck.
        _damage1.SetActive(true);
        _damage1.GetComponent<UISpriteAnimation>().Reset();

        // Sound index 0 is played on the active scene's sound object; any scene other than
        // tutorial or net game falls through to InGame.
        if (Registry._scene == GameScene._Scene_Tutorial)
        {
            TutorialScene._gsound.Play(0);
        }
        else if (Registry._scene == GameScene._Scene_NetGame)
        {
            NetGame._gsound.Play(0);
        }
        else
        {
            InGame._gsound.Play(0);
        }
    }

    public void UpdateShake()
    {
        if (_is_shake == true)
        {
            if (_Sprite_Avatar == null || _Sprite_Hero == null)
            {
                SettingObject();
            }

            // insideUnitSphere scaled by the radius gives an offset at most shake_radius long, and
            // the avatar and hero each get their own. z is reset, so only x and y move: with
            // radius 5, a sphere point (0.4, -0.6, 0.2) becomes (2, -3, 0).
            Vector3 pos = originPosition + UnityEngine.Random.insideUnitSphere * shake_radius;
            Vector3 pos_hero = originPosition_hero + UnityEngine.Random.insideUnitSphere * shake_radius;
            pos.z = originPosition.z;
            pos_hero.z = originPosition_hero.z;
            _Sprite_Avatar.transform.localPosition = pos;
            _Sprite_Hero.transform.localPosition = pos_hero;

            // The countdown is in real seconds: with sec 0.5 at 60 frames per second the shake
            // lasts about 30 frames. A sec of zero or less ends on the first Update, which
            // restores the positions within that same call.
            shake_time_left -= Time.deltaTime;
            if (shake_time_left <= 0.0f)
            {
                // Clearing the flag lets the next ShakeAvatar capture fresh resting positions.
                _is_shake = false;
                _Sprite_Avatar.transform.localPosition = originPosition;
                _Sprite_Hero.transform.localPosition = originPosition_hero;
                EndAvatarShake();
            }
        }
    }

    public void EndAvatarShake()
    {
        // The end is reported to the current scene's stage. The net and offline branches cast the
        // current component to StageNetBattle or StageBattle, which throws InvalidCastException if
        // a different component is current.
        if (Registry._scene == GameScene._Scene_Tutorial)
        {
            TutorialStage.getInstance().AvatarUIEffect_End();
        }
        else if (Registry._scene == GameScene._Scene_NetGame)
        {
            StageNetBattle _stage = (StageNetBattle)NetGame._stage.GetCurComponent();
            _stage.AvatarUIEffect_End();
        }
        else
        {
            StageBattle _stage = (StageBattle)InGame._stage.GetCurComponent();
            _stage.AvatarUIEffect_End();
        }

        _damage1.SetActive(false);
    }

    public void SetPlayerIcon(int index, string name = "") 
    {
        if (_Sprite_Hero == null)
        {
            SettingObject();
        }

        // The avatar index is turned into a sprite name through Registry._avatarinfo.
        string file_name = Registry._avatarinfo.GetFileName(index);
        _Sprite_Hero.GetComponent<UISprite>().spriteName = file_name; 

        // The default name of "" clears the nickname label.
        _label_NickName.GetComponent<UILabel>().text = name;

        // Every effect sprite and its _view flag are reset, so a newly assigned player starts with
        // nothing playing; _damage1 has no flag because the shake controls it.
        _damage1.SetActive(false);
        _damage2.SetActive(false);
        _heal.SetActive(false);
        _view_damage = false;
        _view_heal = false;
        _manabuff.SetActive(false);
        _view_mana = false;

        _warnning_Spr.SetActive(false);
    }

    public void SetPlayerIconCampaign(string heroname) 
    {
        if (_Sprite_Hero == null)
        {
            SettingObject();
        }

        // This uses the same reset as SetPlayerIcon, but heroname is used directly as the sprite
        // name and the nickname comes from Registry._playerInfo.
        _Sprite_Hero.GetComponent<UISprite>().spriteName = heroname;
        _label_NickName.GetComponent<UILabel>().text = Registry._playerInfo._player_Name;     

        _damage1.SetActive(false);
        _damage2.SetActive(false);
        _heal.SetActive(false);
        _view_damage = false;
        _view_heal = false;
        _manabuff.SetActive(false);
        _view_mana = false;

        _warnning_Spr.SetActive(false);
    }

    // 0 : 회복 1 : 데미지 2 Mana
    public void MagicTypeEffect(int type)
    {
        // Each type shows its sprite, sets the flag UpdateCheck watches and restarts the
        // animation. Sound plays only in the net or offline game scenes, so the tutorial is silent
        // here, and types other than 0, 1 or 2 do nothing.
        if (type == 0)
        {
            _heal.SetActive(true);
            _view_heal = true;
            _heal.GetComponent<UISpriteAnimation>().Reset();
            if (Registry._scene == GameScene._Scene_NetGame)
            {
                NetGame._gsound.Play(2);
            }
            else if (Registry._scene == GameScene._Scene_InGame)
            {
                InGame._gsound.Play(2);
            }
        }
        else if (type == 1)
        {
            _damage2.SetActive(true);
            _view_damage = true;
            _damage2.GetComponent<UISpriteAnimation>().Reset();

            if (Registry._scene == GameScene._Scene_NetGame)
            {
                NetGame._gsound.Play(1);
            }
            else if (Registry._scene == GameScene._Scene_InGame)
            {
                InGame._gsound.Play(1);
            }
        }
        else if (type == 2)
        {
            _manabuff.SetActive(true);
            _view_mana = true;
            _manabuff.GetComponent<UISpriteAnimation>().Reset();

            if (Registry._scene == GameScene._Scene_NetGame)
            {
                NetGame._gsound.Play(3);
            }
            else if (Registry._scene == GameScene._Scene_InGame)
            {
                InGame._gsound.Play(3);
            }
        }
    }

    public void UpdateCheck()
    {
        // The flag keeps hidden objects from being polled; each effect is hidden on the first
        // frame its animation reports it is not playing.
        if (_view_heal && !_heal.GetComponent<UISpriteAnimation>().isPlaying)
        {
            _view_heal = false;
            _heal.SetActive(false);
        }
        if (_view_damage && !_damage2.GetComponent<UISpriteAnimation>().isPlaying)
        {
            _view_damage = false;
            _damage2.SetActive(false);
        }
        if (_view_mana && !_manabuff.GetComponent<UISpriteAnimation>().isPlaying)
        {
            _view_mana = false;
            _manabuff.SetActive(false);
        }
    }

    public void SprWarnning(bool view)
    {
        // This uses the cached sprite directly, with no lazy lookup, so Awake must already have
        // run.
        _warnning_Spr.SetActive(view);
    }

    public void ShowCardNumberEffect(int minCount, int maxCount, CallBackFun callBack = null)
    {
        if (_left_CardCount_Label == null)
        {
            SettingObject();
        }
        // Each call adds another NumberEffect component to the card-count label and hands it
        // minCount, maxCount and callBack with a ShowTime of 1 second.
        NumberEffect e = _left_CardCount_Label.AddComponent<NumberEffect>();
        e.ShowTime = 1.0f;
        e.ShowEffect(minCount, maxCount, callBack);
    }

    public void Show(bool bShow)
    {
        _show = bShow;

        // Hiding deactivates the whole panel, which also stops Update, so a shake in progress
        // freezes until the panel is shown again.
        if (start)
        {
            this.gameObject.SetActive(_show);
        }
    }

    public Vector3 GetManaObjectPos()
    {
        // This reads the cached label without a lookup and relies on SettingObject having already
        // run in Awake.
        return _mana_Label.transform.localPosition;
    }

    public void SetTurnEffect(bool view)
    {
        _obj_Turneffect.SetActive(view);
    }


    public void HPPlusTween(int val)
    {
        _obj_HPRecovery_Label.SetActive(true);

        // TweenPosition and TweenAlpha are added by type name only when one of them is missing;
        // their from, to and duration settings are not set here.
        if (_obj_HPRecovery_Label.GetComponent<TweenPosition>() == null ||
            _obj_HPRecovery_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_HPRecovery_Label.AddComponent("TweenPosition");
            _obj_HPRecovery_Label.AddComponent("TweenAlpha");
        }

        _obj_HPRecovery_Label.GetComponent<UILabel>().text = val.ToString();
        TweenPosition tpos = _obj_HPRecovery_Label.GetComponent<TweenPosition>();
        // Resetting both tweens before playing forward replays the float-and-fade on every call,
        // even if the previous one is still running.
        tpos.ResetToBeginning();
        tpos.PlayForward();

        TweenAlpha talpa = _obj_HPRecovery_Label.GetComponent<TweenAlpha>();
        talpa.ResetToBeginning();
        talpa.PlayForward();
    }

    public void HPDamageTween(int val)
    {
        _obj_HPDamage_Label.SetActive(true);

        if (_obj_HPDamage_Label.GetComponent<TweenPosition>() == null ||
            _obj_HPDamage_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_HPDamage_Label.AddComponent("TweenPosition");
            _obj_HPDamage_Label.AddComponent("TweenAlpha");
        }

        // This follows the same pattern as HPPlusTween on the HP damage label; val is shown as
        // given, so 7 displays as "7" with no sign.
        _obj_HPDamage_Label.GetComponent<UILabel>().text = val.ToString();
        TweenPosition tpos = _obj_HPDamage_Label.GetComponent<TweenPosition>();
        tpos.ResetToBeginning();
        tpos.PlayForward();

        TweenAlpha talpa = _obj_HPDamage_Label.GetComponent<TweenAlpha>();
        talpa.ResetToBeginning();
        talpa.PlayForward();
    }

    public void ShieldPlusTween(int val)
    {
        _obj_SheldRecovery_Label.SetActive(true);

        if (_obj_SheldRecovery_Label.GetComponent<TweenPosition>() == null ||
            _obj_SheldRecovery_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_SheldRecovery_Label.AddComponent("TweenPosition");
            _obj_SheldRecovery_Label.AddComponent("TweenAlpha");
        }

        // This follows the same pattern as HPPlusTween on the shield recovery label.
        _obj_SheldRecovery_Label.GetComponent<UILabel>().text = val.ToString();
        TweenPosition tpos = _obj_SheldRecovery_Label.GetComponent<TweenPosition>();
        tpos.ResetToBeginning();
        tpos.PlayForward();

        TweenAlpha talpa = _obj_SheldRecovery_Label.GetComponent<TweenAlpha>();
        talpa.ResetToBeginning();
        talpa.PlayForward();
    }

    public void ShieldDamageTween(int val)
    {
        _obj_SheldDamage_Label.SetActive(true);

        if (_obj_SheldDamage_Label.GetComponent<TweenPosition>() == null ||
            _obj_SheldDamage_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_SheldDamage_Label.AddComponent("TweenPosition");
            _obj_SheldDamage_Label.AddComponent("TweenAlpha");
        }

        // This follows the same pattern as HPPlusTween on the shield damage label.
        _obj_SheldDamage_Label.GetComponent<UILabel>().text = val.ToString();
        TweenPosition tpos = _obj_SheldDamage_Label.GetComponent<TweenPosition>();
        tpos.ResetToBeginning();
        tpos.PlayForward();

        TweenAlpha talpa = _obj_SheldDamage_Label.GetComponent<TweenAlpha>();
        talpa.ResetToBeginning();
        talpa.PlayForward();
    }

    public void ManaUpTween(int val)
    {
        _obj_ManaRecovery_Label.SetActive(true);

        if (_obj_ManaRecovery_Label.GetComponent<TweenPosition>() == null ||
            _obj_ManaRecovery_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_ManaRecovery_Label.AddComponent("TweenPosition");
            _obj_ManaRecovery_Label.AddComponent("TweenAlpha");
        }

        string szParam;
        // Unlike the other tweens, the mana label gets a sign and a word, so a val of 3 displays
        // as "+3 mana".
        szParam = string.Format("+{0} mana",val);
        _obj_ManaRecovery_Label.GetComponent<UILabel>().text = szParam;
        TweenPosition tpos = _obj_ManaRecovery_Label.GetComponent<TweenPosition>();
        tpos.ResetToBeginning();
        tpos.PlayForward();

        TweenAlpha talpa = _obj_ManaRecovery_Label.GetComponent<TweenAlpha>();
        talpa.ResetToBeginning();
        talpa.PlayForward();
    }
}
