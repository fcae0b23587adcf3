/*
 * Drives an opponent's battle HUD. Awake runs SettingObject once to find named child objects, then
 * hides the turn marker and the floating number labels. Callers then push HP, mana, shield and
 * card counts as text, start hit, heal or mana animations, and play float-up number tweens. Each
 * frame Update shakes the portrait first, then polls the running sprite animations and hides each
 * effect once it stops. Completion is reported back: after a shake, EndAvatarShake notifies the
 * stage chosen by Registry._scene, and a one-shot _tutorialCallBack fires from either the shake
 * end or the damage effect.
 */
using UnityEngine;

public class UIEnemy_Battle : MonoBehaviour
{
    /// <summary>
    /// Desired visibility. Show records it here, and it is only applied once Start has run.
    /// </summary>
    private bool _show = true;
    
    private GameObject _hp_Label;
    private GameObject _Sprite_Avatar;
    private GameObject _Sprite_Hero;
    private GameObject _mana_Label;
    private GameObject _shield_Label;
    private GameObject _left_CardCount_Label;
    private GameObject _damage1;
    private GameObject _damage2;
    private GameObject _heal;

    /// <summary>
    /// Set when MagicTypeEffect starts an effect; UpdateCheck polls these flags to hide the effect
    /// object when its animation stops.
    /// </summary>
    private bool _view_damage;
    private bool _view_heal;

    private GameObject _manabuff;
    private bool _view_mana;

    /// <summary>
    /// Cleared in Awake and latched true by the first SetHP or SetShield call.
    /// </summary>
    private bool _first_full_hp;
    private bool _first_full_shield;

    /// <summary>
    /// Becomes true in Start. Before that, Show only records _show, so an early call cannot be
    /// overridden by Start's SetActive.
    /// </summary>
    private bool start;
    
    /// <summary>
    /// One-shot callback, cleared after it runs. EndAvatarShake runs it only in the tutorial scene;
    /// UpdateCheck runs it when the damage2 animation ends in any scene.
    /// </summary>
    public CallBackFun		_tutorialCallBack;

    private GameObject _obj_Turneffect; 

    private GameObject _obj_HPDamage_Label;
    private GameObject _obj_HPRecovery_Label;
    private GameObject _obj_ManaRecovery_Label_1;
    private GameObject _obj_ManaRecovery_Label_2;
    private GameObject _obj_SheldDamage_Label;
    private GameObject _obj_SheldRecovery_Label;

    private GameObject _label_NickName;

    void Awake()
    {
        // Must come first, because every SetActive below dereferences an object found here; each
        // named child has to exist under this object or these calls fail.
        SettingObject();
        _first_full_hp = false;
        _first_full_shield = false;
        _obj_Turneffect.SetActive(false);
        _obj_HPDamage_Label.SetActive(false);
        _obj_HPRecovery_Label.SetActive(false);
        _obj_ManaRecovery_Label_1.SetActive(false);
        _obj_ManaRecovery_Label_2.SetActive(false); 
        _obj_SheldDamage_Label.SetActive(false);
        _obj_SheldRecovery_Label.SetActive(false);

        // Left blank until SetPlayerIcon supplies a nickname.
        _label_NickName.GetComponent<UILabel>().text = string.Empty;
    }

    /// <summary>
    /// Routes to the scene's sound player. Any scene other than tutorial or net game falls through
    /// to InGame. The index values used in this class are 0 for a shake hit, 1 for damage, 2 for
    /// heal and 3 for mana.
    /// </summary>
    void PlaySound( int index )
    {
        if( Registry._scene == GameScene._Scene_Tutorial )
        {
            TutorialScene._gsound.Play( index );
        }
        else if( Registry._scene == GameScene._Scene_NetGame )
        {
            NetGame._gsound.Play( index );
        }
        else
        {
            InGame._gsound.Play( index );
        }
    }

	void Start()
    {
        start = true;
        // Applies any visibility that Show recorded before Start ran.
        gameObject.SetActive(_show);
	}

    void Update()
    {
        // The shake runs before the effect polling, so both happen in the same frame.
        UpdateShake();
        UpdateCheck();
    }

    /// <summary>
    /// Caches child objects by exact name, and for a repeated name the last match in traversal
    /// order wins. GetComponentsInChildren without includeInactive skips inactive children, so this
    /// lookup works best before Awake deactivates the labels. The lazy re-runs from the setters
    /// cannot find hidden ones.
    /// </summary>
    public void SettingObject()
    {
        Transform[] findTrs = gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform findTr in findTrs)
        {
            if (findTr.gameObject.name ==  "HP_Label")
            {
                _hp_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Sprite_Avatar")
            {
                _Sprite_Avatar = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Mana_Label")
            {
                _mana_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "CardLeft_Label")
            {
                _left_CardCount_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Spr_Hero")
            {
                _Sprite_Hero = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "SheldLabel")
            {
                _shield_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Damage1")
            {
                _damage1 = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Damage2")
            {
                _damage2 = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Heal")
            {
                _heal = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "ManaBuff")
            {
                _manabuff = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Spr_HP")
            {
                // Spr_HP and Spr_Shield are matched but not stored.
                continue;
            }
            else if (findTr.gameObject.name == "Spr_Shield")
            {
                continue;
            }
            else if (findTr.gameObject.name == "Turneffect")
            {
                _obj_Turneffect = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "HPDamage_Label")
            {
                _obj_HPDamage_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "HPRecovery_Label")
            {
                _obj_HPRecovery_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "ManaRecovery_Label_1")
            {
                _obj_ManaRecovery_Label_1 = findTr.gameObject; 
            }
            else if (findTr.gameObject.name == "ManaRecovery_Label_2")
            {
                _obj_ManaRecovery_Label_2 = findTr.gameObject; 
            }
            else if (findTr.gameObject.name == "SheldDamage_Label")
            {
                _obj_SheldDamage_Label = findTr.gameObject; 
            }
            else if (findTr.gameObject.name == "SheldRecovery_Label")
            {
                _obj_SheldRecovery_Label = findTr.gameObject; 
            }
            else if (findTr.gameObject.name == "Name_Label")
            {
                _label_NickName = findTr.gameObject;
            }
        }
    }

    /// <summary>
    /// Looks the label up again if the reference is missing, then shows the raw integer, e.g. 25
    /// becomes "25".
    /// </summary>
    public void SetHP( int hp )
    {
        if (_hp_Label == null)
        {
            SettingObject();
        }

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

    /// <summary>
    /// Returns the hero sprite's local position shifted by (+70, +80), e.g. (100, 200, 0) becomes
    /// (170, 280, 0). The result is in the hero's parent space, not world space.
    /// </summary>
    public Vector3 GetAvatarPos()
    {
        if (_Sprite_Avatar == null|| _Sprite_Hero == null)
        {
            SettingObject();
        }

        Vector3 pos = _Sprite_Hero.transform.localPosition;
        pos.x += 70;
        pos.y += 80;
        return pos;
    }

    /// <summary>
    /// sec is stored as the remaining time and intensy as the random radius.
    /// A call of (0.5, 10) shakes for half a second within 10 units.
    /// </summary>
    public void ShakeAvatar(float sec, float intensy)
    {
        if (_Sprite_Avatar == null || _Sprite_Hero == null)
        {
            SettingObject();
        }

        // Rest positions are taken at the start of a shake; calling again mid-shake keeps them.
        if (!_is_shake)
        {
            originPosition = _Sprite_Avatar.transform.localPosition;
            originPosition_hero = _Sprite_Hero.transform.localPosition;
        }
        shake_time_left = sec;
        shake_radius = intensy;
        _is_shake = true;

        // damage1 is restarted here and hidden by EndAvatarShake, not by UpdateCheck.
        _damage1.SetActive(true);
        _damage1.GetComponent<UISpriteAnimation>().Reset();
        PlaySound( 0 );
    }

    /// <summary>
    /// Rest positions of the avatar and hero sprites, restored when the shake ends.
    /// </summary>
    Vector3 originPosition;
    Vector3 originPosition_hero;
    float shake_radius;
    float shake_time_left;
    /// <summary>
    /// Public so other code can tell whether a shake is in progress.
    /// </summary>
    public bool _is_shake = false;
    /// <summary>
    /// Runs every frame from Update. Both sprites jitter inside a sphere of radius shake_radius with
    /// z kept fixed so draw depth does not change; when the time runs out they snap back to rest
    /// and EndAvatarShake runs once.
    /// </summary>
    public void UpdateShake()
    {
        if (_is_shake == true)
        {
            if (_Sprite_Avatar == null || _Sprite_Hero == null)
            {
                SettingObject();
            }

            Vector3 vShakePos = originPosition + Random.insideUnitSphere * shake_radius;
            Vector3 vHeroShakePos = originPosition_hero + Random.insideUnitSphere * shake_radius;

            vShakePos.z = originPosition.z;
            vHeroShakePos.z = originPosition_hero.z;

            _Sprite_Avatar.transform.localPosition = vShakePos;
            _Sprite_Hero.transform.localPosition = vHeroShakePos;

            // Counts down by frame time, so 0.5 s at 60 fps is about 30 jittered frames. A sec of
            // 0 restores the rest position in the same frame it jittered, so nothing visible
            // moves.
            shake_time_left -= Time.deltaTime;
            if (shake_time_left <= 0f)
            {
                _is_shake = false;
                _Sprite_Avatar.transform.localPosition = originPosition;
                _Sprite_Hero.transform.localPosition = originPosition_hero;
                EndAvatarShake();
            }
        }
    }
    /// <summary>
    /// Callbacks depend on the scene. The tutorial notifies TutorialStage and consumes
    /// _tutorialCallBack. Net games cast the current stage component to StageNetBattle, and all
    /// other scenes cast it to StageBattle, so the active component must be that type or the cast
    /// throws.
    /// </summary>
    public void EndAvatarShake()
    {
        if( Registry._scene == GameScene._Scene_Tutorial )
        {
            {
                TutorialStage.getInstance().AvatarUIEffect_End();
            }
            if (_tutorialCallBack != null )
            {
                _tutorialCallBack();
                _tutorialCallBack = null;
            }
        }
        else if (Registry._scene == GameScene._Scene_NetGame)
        {
            StageNetBattle curComp = (StageNetBattle)NetGame._stage.GetCurComponent();
            curComp.AvatarUIEffect_End();
        }
        else
        {
            StageBattle curComp = (StageBattle)InGame._stage.GetCurComponent();
            curComp.AvatarUIEffect_End();
        }
        // Hides the hit animation that ShakeAvatar started.
        _damage1.SetActive(false);
    }

    /// <summary>
    /// Loads HUDAtlas through Resources on every call and picks the sprite named by avatar info for
    /// index. It sets the nickname and then stops any pending effects. Clearing _view_damage also
    /// means UpdateCheck will not fire _tutorialCallBack for an interrupted damage effect.
    /// </summary>
    public void SetPlayerIcon(int index, string name = "")
    {
        if (_Sprite_Hero == null)
        {
            SettingObject();
        }

        string dir = "UI/3/Atlases/HUDAtlas";
        string filename = Registry._avatarinfo.GetFileName( index  );

        _Sprite_Hero.GetComponent<UISprite>().atlas = Resources.Load(dir, typeof(UIAtlas)) as UIAtlas;
        _Sprite_Hero.GetComponent<UISprite>().spriteName = filename;

        _label_NickName.GetComponent<UILabel>().text = name;

        // 몬스터 설정할때 예약된 효과(리절트)를 클리어 함

        _damage1.SetActive(false); 
        _damage2.SetActive(false); 
        _heal.SetActive(false);

        _view_damage = false;
        _view_heal= false;

        _manabuff.SetActive(false);

        _view_mana = false;
    }

    /// <summary>
    /// mapindex 0 to 5 selects one campaign atlas; any other value leaves dir unset. The nickname
    /// is cleared and pending effects are reset as in SetPlayerIcon.
    /// </summary>
    public void SetPlayerIconCampaign(int mapindex, string heroname)
    {
        if (_Sprite_Hero == null)
        {
            SettingObject();
        }

        string dir = string.Empty;
        if (mapindex == 0)
        {
            dir = "UI/3/Atlases/campaign_icelandAtlas";
        }
        else if(mapindex == 1)
        {
            dir = "UI/3/Atlases/campaign_magmaAtlas";
        }
        else if(mapindex == 2)
        {
            dir = "UI/3/Atlases/campaign_darkwoodAtlas";
        }
        else if(mapindex == 3)
        {
            dir = "UI/3/Atlases/campaign_desertAtlas";
        }
        else if(mapindex == 4)
        {
            dir = "UI/3/Atlases/campaign_humaricAtlas";
        }
        else if(mapindex == 5)
        {
            dir = "UI/3/Atlases/campaign_darkwormAtlas";
        }
        _Sprite_Hero.GetComponent<UISprite>().atlas = Resources.Load(dir, typeof(UIAtlas)) as UIAtlas;
        _Sprite_Hero.GetComponent<UISprite>().spriteName = heroname;

        _label_NickName.GetComponent<UILabel>().text = string.Empty;

        // 몬스터 설정할때 예약된 효과(리절트)를 클리어 함

        _damage1.SetActive(false); 
        _damage2.SetActive(false); 
        _heal.SetActive(false);

        _view_damage = false;
        _view_heal= false;

        _manabuff.SetActive(false);

        _view_mana = false;
    }       

    /// <summary>
    /// type 0 plays heal with sound 2, type 1 plays damage2 with sound 1, and type 2 plays the mana
    /// buff with sound 3; other values do nothing. Reset restarts the animation, so a repeated call
    /// replays it from the first frame.
    /// </summary>
    public void MagicTypeEffect( int type )
    {
        if (type == 0)
        {
            _heal.SetActive(true);
            _view_heal = true;
            _heal.GetComponent<UISpriteAnimation>().Reset();

            PlaySound( 2 );
        }
        else if (type == 1)
        {
            _damage2.SetActive(true);
            _view_damage = true;
            _damage2.GetComponent<UISpriteAnimation>().Reset();

            PlaySound( 1 );
        }
        else if (type == 2)
        {
            _manabuff.SetActive(true);
            _view_mana = true;
            _manabuff.GetComponent<UISpriteAnimation>().Reset();

            PlaySound(3);
        }
    }

    /// <summary>
    /// Runs every frame after UpdateShake. Each flagged effect stays visible while its
    /// UISpriteAnimation reports isPlaying. Only the damage2 path runs and clears
    /// _tutorialCallBack.
    /// </summary>
    public void UpdateCheck()
    {
        if (_view_heal == true)
        {
            if (_heal.GetComponent<UISpriteAnimation>().isPlaying == false)
            {
                _view_heal = false;
                _heal.SetActive(false);
            }
        }

        if (_view_damage == true)
        {
            if (_damage2.GetComponent<UISpriteAnimation>().isPlaying == false)
            {
                _view_damage = false;
                _damage2.SetActive(false);
                if (_tutorialCallBack != null)
                {
                    _tutorialCallBack();
                    _tutorialCallBack = null;
                }
            }
        }

        if (_view_mana == true)
        {
            if (_manabuff.GetComponent<UISpriteAnimation>().isPlaying == false)
            {
                _view_mana = false;
                _manabuff.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Before Start only the value is stored. Afterwards the GameObject is toggled at once, and
    /// hiding it also stops Update and therefore the shake and polling.
    /// </summary>
    public void Show(bool bShow)
    {
        _show = bShow;
        if( start )
        {                
            gameObject.SetActive(_show);
        }
    }

    public void SetTurnEffect(bool view)
    {
        // Toggles the turn marker, which Awake hides initially.
        _obj_Turneffect.SetActive(view);
    }

    /// <summary>
    /// Activates the label and adds the two tween components when either is missing. It then writes
    /// the value and calls ResetToBeginning before PlayForward, so a call during a running tween
    /// restarts it with the new number. The label is not deactivated here.
    /// </summary>
    public void HPPlusTween(int val)
    {
        _obj_HPRecovery_Label.SetActive(true);
        if (_obj_HPRecovery_Label.GetComponent<TweenPosition>() == null || _obj_HPRecovery_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_HPRecovery_Label.AddComponent("TweenPosition");
            _obj_HPRecovery_Label.AddComponent("TweenAlpha");
        }
        _obj_HPRecovery_Label.GetComponent<UILabel>().text = val.ToString();
        _obj_HPRecovery_Label.GetComponent<TweenPosition>().ResetToBeginning();
        _obj_HPRecovery_Label.GetComponent<TweenPosition>().PlayForward();
        _obj_HPRecovery_Label.GetComponent<TweenAlpha>().ResetToBeginning();
        _obj_HPRecovery_Label.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// Same pattern as HPPlusTween, applied to the HP damage label.
    /// </summary>
    public void HPDamageTween(int val)
    {
        _obj_HPDamage_Label.SetActive(true);
        if (_obj_HPDamage_Label.GetComponent<TweenPosition>() == null || _obj_HPDamage_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_HPDamage_Label.AddComponent("TweenPosition");
            _obj_HPDamage_Label.AddComponent("TweenAlpha");
        }
        _obj_HPDamage_Label.GetComponent<UILabel>().text = val.ToString();
        _obj_HPDamage_Label.GetComponent<TweenPosition>().ResetToBeginning();
        _obj_HPDamage_Label.GetComponent<TweenPosition>().PlayForward();
        _obj_HPDamage_Label.GetComponent<TweenAlpha>().ResetToBeginning();
        _obj_HPDamage_Label.GetComponent<TweenAlpha>().PlayForward();
    }
    
    /// <summary>
    /// Same pattern as HPPlusTween, applied to the shield recovery label.
    /// </summary>
    public void ShieldPlusTween(int val)
    {
        _obj_SheldRecovery_Label.SetActive(true);
        if (_obj_SheldRecovery_Label.GetComponent<TweenPosition>() == null || _obj_SheldRecovery_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_SheldRecovery_Label.AddComponent("TweenPosition");
            _obj_SheldRecovery_Label.AddComponent("TweenAlpha");
        }
        _obj_SheldRecovery_Label.GetComponent<UILabel>().text = val.ToString();
        _obj_SheldRecovery_Label.GetComponent<TweenPosition>().ResetToBeginning();
        _obj_SheldRecovery_Label.GetComponent<TweenPosition>().PlayForward();
        _obj_SheldRecovery_Label.GetComponent<TweenAlpha>().ResetToBeginning();
        _obj_SheldRecovery_Label.GetComponent<TweenAlpha>().PlayForward();
    }
    
    /// <summary>
    /// Same pattern as HPPlusTween, applied to the shield damage label.
    /// </summary>
    public void ShieldDamageTween(int val)
    {
        _obj_SheldDamage_Label.SetActive(true);
        if (_obj_SheldDamage_Label.GetComponent<TweenPosition>() == null || _obj_SheldDamage_Label.GetComponent<TweenAlpha>() == null)
        {
            _obj_SheldDamage_Label.AddComponent("TweenPosition");
            _obj_SheldDamage_Label.AddComponent("TweenAlpha");
        }
        _obj_SheldDamage_Label.GetComponent<UILabel>().text = val.ToString();
        _obj_SheldDamage_Label.GetComponent<TweenPosition>().ResetToBeginning();
        _obj_SheldDamage_Label.GetComponent<TweenPosition>().PlayForward();
        _obj_SheldDamage_Label.GetComponent<TweenAlpha>().ResetToBeginning();
        _obj_SheldDamage_Label.GetComponent<TweenAlpha>().PlayForward();
    }
    
    public void ManaUpTween(int val)
    {
        _obj_ManaRecovery_Label_1.SetActive(true);
        if (_obj_ManaRecovery_Label_1.GetComponent<TweenPosition>() == null || _obj_ManaRecovery_Label_1.GetComponent<TweenAlpha>() == null)
        {
            _obj_ManaRecovery_Label_1.AddComponent("TweenPosition");
            _obj_ManaRecovery_Label_1.AddComponent("TweenAlpha");
        }

        // Formats the amount with a suffix, e.g. 3 becomes "+3 mana".
        string temp = string.Format("+{0} mana", val);
        _obj_ManaRecovery_Label_1.GetComponent<UILabel>().text = temp;
        _obj_ManaRecovery_Label_1.GetComponent<TweenPosition>().ResetToBeginning();
        _obj_ManaRecovery_Label_1.GetComponent<TweenPosition>().PlayForward();
        _obj_ManaRecovery_Label_1.GetComponent<TweenAlpha>().ResetToBeginning();
        _obj_ManaRecovery_Label_1.GetComponent<TweenAlpha>().PlayForward();
    }
    

}
