/*
 * Lobby panel showing one hero's details. Awake finds named child widgets. SetInitHeroView then
 * fills them from Registry for a hero index: name, a grade letter from the level, the card image
 * and stats for that level's card, hero HP and shield, story text, passive names joined with "/",
 * and an experience gauge. ClickClose asks the lobby stage to close the panel, and OnDestroy
 * destroys the widgets that were found.
 */
using UnityEngine;
using System.Collections;

public class UIHeroView : MonoBehaviour
{
    /// <summary>
    /// Hero shown by the last SetInitHeroView call.
    /// </summary>
    int _heroindex;

    private GameObject _hero_Image;
    private GameObject _hero_LV_Label;
    private GameObject _hero_Name_Label;
    private GameObject _hero_Att_Label;
    private GameObject _hero_Hp_Label;
    private GameObject _hero_Mana_Label;
    private GameObject _hero_Story_Label;

    private GameObject _hero_Abt_HP;
    private GameObject _hero_Abt_Shield;
    private GameObject _hero_SkillLabel;

    private GameObject _hero_guageExp;
    private GameObject _hero_guageExp_Label;

    void Awake()
    {
        SettingObject();
    }

	void Start () 
    {
	}
	
	void Update () 
    {
	}

    public void ClickClose()
    {
        // The current OutGame stage component must be a StageLobby or the cast throws.
        StageLobby stage = (StageLobby)OutGame._stage.GetCurComponent();
        stage.CloseHeroView();
    }

    /// <summary>
    /// Needs the widgets found in Awake. heroindex must be a valid index into
    /// Registry._playerInfo._avatar_level.
    /// </summary>
    public void SetInitHeroView(int heroindex)
    {
        _heroindex = heroindex;

        string _name = Registry._avatarinfo.GetName(_heroindex);
        
        _hero_Name_Label.GetComponent<UILabel>().text = _name;

        int lv = Registry._playerInfo._avatar_level[_heroindex].hero_level;
        SetHeroLevelMark(lv);

        // The displayed card depends on the hero's current level, so a level-up changes the image
        // and stats shown.
        int heroCardindex = Registry._avatarinfo.GetLevelByCardIndex(_heroindex, lv);

        string Cardpath = string.Empty;

        Texture tex = null;
        // In asset-bundle mode the bare image name is loaded from Registry._CardTexture. Otherwise
        // it is prefixed with "Textures/Card/" and loaded through Resources.
        if( Registry._assetBundleMode )
        {
            Cardpath = Registry._cardinfo.GetImage(heroCardindex);
            tex = Registry._CardTexture.Load( Cardpath, typeof(Texture)) as Texture;
        }
        else
        {
            Cardpath = "Textures/Card/" + Registry._cardinfo.GetImage(heroCardindex);
            tex = Resources.Load(Cardpath) as Texture;
        }
        _hero_Image.GetComponent<UITexture>().mainTexture = tex;

        int cost = Registry._cardinfo.GetCost(heroCardindex);
        int att = Registry._cardinfo.GetAtt(heroCardindex);
        int hp = Registry._cardinfo.GetDef(heroCardindex);

        _hero_Att_Label.GetComponent<UILabel>().text = att.ToString();
        _hero_Hp_Label.GetComponent<UILabel>().text = hp.ToString();
        _hero_Mana_Label.GetComponent<UILabel>().text = cost.ToString();

        int _hero_hp = Registry._avatarinfo.GetHP(_heroindex);
        int _hero_shld = Registry._avatarinfo.GetShield( _heroindex );

        _hero_Abt_HP.GetComponent<UILabel>().text = _hero_hp.ToString();
        _hero_Abt_Shield.GetComponent<UILabel>().text = _hero_shld.ToString();

        string story = Registry._avatarinfo.GetStoryDesc(_heroindex);

        _hero_Story_Label.GetComponent<UILabel>().text = story;

        System.Collections.ArrayList list = Registry._cardinfo.GetAbility(heroCardindex);

        string skilltext = string.Empty;

        int _skillcount = 0;
        // Unboxes each ArrayList entry as an int and adds "/" after every name but the last.
        // Abilities A, B and C give "A/B/C"; an empty list leaves the label empty.
        foreach( int index in list )
        {
            PassiveItem info = Registry._abilityinfo.GetPassiveData( index );
            skilltext += info._passivename;
            _skillcount++;
            if( _skillcount < list.Count )
            {
                skilltext += "/";
            }
        }
        _hero_SkillLabel.GetComponent<UILabel>().text = skilltext;

        int exp = Registry._playerInfo._avatar_level[_heroindex].hero_exp;
        int tot_exp = Registry._avatarinfo.GetMaxExp( lv );
        string strexp = string.Format("{0} / {1}", exp, tot_exp);
        _hero_guageExp_Label.GetComponent<UILabel>().text = strexp;
        // Float division, so 30 of 120 gives a fill of 0.25. A tot_exp of 0 yields Infinity or NaN
        // instead of an exception.
        float expdegree = exp / (float)tot_exp;
        _hero_guageExp.GetComponent<UISprite>().fillAmount = expdegree;
    }

    /// <summary>
    /// Maps level to a grade: 0 to 2 is D, 3 to 4 is C, 5 to 6 is B, 7 to 8 is A, and 9 or higher
    /// is S. A level of 6 shows "B", and negative levels keep the default "D".
    /// </summary>
    public void SetHeroLevelMark( int lv )
    {
        string marklv = "D";
        if (lv >= 0 && lv < 3)
        {
            marklv = "D";
        }
        else if (lv >= 3 && lv < 5)
        {
            marklv = "C";
        }
        else if (lv >= 5 && lv < 7)
        {
            marklv = "B";
        }
        else if (lv >= 7 && lv < 9)
        {
            marklv = "A";
        }
        else if (lv >= 9)
        {
            marklv = "S";
        }
        _hero_LV_Label.GetComponent<UILabel>().text = marklv.ToString();
    }

    /// <summary>
    /// Same name-based child search as the battle HUD, so widget names must match these strings
    /// exactly.
    /// </summary>
    public void SettingObject()
    {
        Transform[] findTrs = gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform findTr in findTrs)
        {
            if (findTr.gameObject.name == "HeroImage")
            {
                _hero_Image = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Leve_Label")
            {
                _hero_LV_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "HeroName_Label")
            {
                _hero_Name_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Attac_Label")
            {
                _hero_Att_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Hp_Label")
            {
                _hero_Hp_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Mana_Label")
            {
                _hero_Mana_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Story_Label")
            {
                _hero_Story_Label = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "HeroHp_Label")
            {
                _hero_Abt_HP = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "HeroDefens_Label")
            {
                _hero_Abt_Shield = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Skill_Label")
            {
                _hero_SkillLabel = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Gauge_Exp")
            {
                _hero_guageExp = findTr.gameObject;
            }
            else if (findTr.gameObject.name == "Gauge_Exp_Label")
            {
                _hero_guageExp_Label = findTr.gameObject;
            }
        }
    }

    /// <summary>
    /// Destroys each cached child widget and clears its reference; the null checks skip any widget
    /// that SettingObject did not find.
    /// </summary>
    void OnDestroy()
    {
        if (_hero_Image != null)
        {
            Destroy(_hero_Image);
            _hero_Image = null;
        }

        if (_hero_LV_Label != null)
        {
            Destroy(_hero_LV_Label);
            _hero_LV_Label = null;
        }

        if (_hero_Name_Label != null)
        {
            Destroy(_hero_Name_Label);
            _hero_Name_Label = null;
        }

        if (_hero_Att_Label != null)
        {
            Destroy(_hero_Att_Label);
            _hero_Att_Label = null;
        }

        if (_hero_Hp_Label != null)
        {
            Destroy(_hero_Hp_Label);
            _hero_Hp_Label = null;
        }

        if (_hero_Mana_Label != null)
        {
            Destroy(_hero_Mana_Label);
            _hero_Mana_Label = null;
        }

        if (_hero_Story_Label != null)
        {
            Destroy(_hero_Story_Label);
            _hero_Story_Label = null;
        }

        if (_hero_Abt_HP != null)
        {
            Destroy(_hero_Abt_HP);
            _hero_Abt_HP = null;
        }

        if (_hero_Abt_Shield != null)
        {
            Destroy(_hero_Abt_Shield);
            _hero_Abt_Shield = null;
        }

        if (_hero_SkillLabel != null)
        {
            Destroy(_hero_SkillLabel);
            _hero_SkillLabel = null;
        }

        if (_hero_guageExp != null)
        {
            Destroy(_hero_guageExp);
            _hero_guageExp = null;
        }

        if (_hero_guageExp_Label != null)
        {
            Destroy(_hero_guageExp_Label);
            _hero_guageExp_Label = null;
        }
    }
}
