/*
 * Shows one small card: it finds its child objects by name, then fills image, frame, type icon,
 * grade marker, mana, attack, defence, name and up to three ability labels from Registry._cardinfo
 * for a card index. Awake binds the children and hides the grade markers and ability text.
 * InitItemInfo is the entry point and resets the item before CardBackSetting and the label logic
 * run. A click opens the card view in the current battle stage, using the index and uniq stored by
 * InitItemInfo.
 */
using UnityEngine;

public class UIDrawItem : MonoBehaviour {

    int _item_index;
    int _item_uniq;

    GameObject _cardImage;
    GameObject _cardBack;
    GameObject _spr_CardType;

    GameObject _mana_Label;
    GameObject _att_Label;
    GameObject _def_Label;
    GameObject _name_Label;

    /// <summary>
    /// Grade markers "Class1" to "Class7" map to slots 0 to 6; the ability arrays hold three slots
    /// each.
    /// </summary>
    GameObject[] _obj_class = new GameObject[7];
    GameObject[] _abilityBG = new GameObject[3];
    GameObject[] _label_ability = new GameObject[3];

    /// <summary>
    /// Binds children and clears grade markers and ability text; a missing marker or label child
    /// makes these loops throw.
    /// </summary>
    void Awake()
    {
        this.SettingObject();
        this.SettingLabelObject();

        for (int i = 0; i < 7; i++)
        {
            _obj_class[i].SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            _label_ability[i].GetComponent<UILabel>().text = string.Empty;
        }
    }

    void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Looks children up by exact name over the object's own hierarchy. GetComponentsInChildren
    /// without includeInactive skips inactive objects, so only active children are bound. Ability
    /// backgrounds and labels are deactivated as they are found.
    /// </summary>
    public void SettingObject()
    {
        Transform[] _childrenTrans = GetComponentsInChildren<Transform>();
        foreach (Transform trans in _childrenTrans)
        {
            if (trans.gameObject.name == "CardImage")
            {
                _cardImage = trans.gameObject;
            }
            else if (trans.gameObject.name == "CardBack")
            {
                _cardBack = trans.gameObject;
            }
            else if (trans.gameObject.name == "Card_Type")
            {
                _spr_CardType = trans.gameObject;
            }
            else if (trans.gameObject.name == "Spr_AbilityBG1")
            {
                _abilityBG[0] = trans.gameObject;
                _abilityBG[0].SetActive(false);
            }
            else if (trans.gameObject.name == "Spr_AbilityBG2")
            {
                _abilityBG[1] = trans.gameObject;
                _abilityBG[1].SetActive(false);
            }
            else if (trans.gameObject.name == "Spr_AbilityBG3")
            {
                _abilityBG[2] = trans.gameObject;
                _abilityBG[2].SetActive(false);
            }
            else if (trans.gameObject.name == "Ability1_Label")
            {
                _label_ability[0] = trans.gameObject;
                _label_ability[0].SetActive(false);
            }
            else if (trans.gameObject.name == "Ability2_Label")
            {
                _label_ability[1] = trans.gameObject;
                _label_ability[1].SetActive(false);
            }
            else if (trans.gameObject.name == "Ability3_Label")
            {
                _label_ability[2] = trans.gameObject;
                _label_ability[2].SetActive(false);
            }
            else
            {
                // Any other name is tested against "Class1" to "Class7" and stored at the matching
                // slot.
                for (int i = 0; i < 7; i++)
                {
                    string className = string.Format("Class{0}", i + 1);
                    if (trans.gameObject.name == className)
                    {
                        _obj_class[i] = trans.gameObject;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Binds the four value labels by exact name, using the same active-only search.
    /// </summary>
    public void SettingLabelObject()
    {
        Transform[] _childrenTrans = GetComponentsInChildren<Transform>();
        foreach (Transform trans in _childrenTrans)
        {
            if (trans.gameObject.name == "ManaValue_Label")
            {
                _mana_Label = trans.gameObject;
            }
            else if (trans.gameObject.name == "AttValue_Label")
            {
                _att_Label = trans.gameObject;
            }
            else if (trans.gameObject.name == "DefValue_Label")
            {
                _def_Label = trans.gameObject;
            }
            else if (trans.gameObject.name == "Name_Label")
            {
                _name_Label = trans.gameObject;
            }
        }
    }

    //--------------------------------------------
    // NGUI ViewCard 배치.
    //--------------------------------------------
    public void OnClick()
    {
        // Network battles, single-player battles and tutorial differ only in which stage receives
        // the card view; the tutorial ignores clicks.
        if (Registry._scene == GameScene._Scene_NetGame)
        {
            StageNetBattle _stage = (StageNetBattle)NetGame._stage.GetCurComponent();
            _stage.CardViewOn(_item_index, _item_uniq, false);
        }
        else if (Registry._scene == GameScene._Scene_Tutorial)
        {
        }
        else
        {
            StageBattle _stage = (StageBattle)InGame._stage.GetCurComponent();
            _stage.CardViewOn(_item_index, _item_uniq, false);
        }
    }

    /// <summary>
    /// Entry point for showing a card: hides all grade markers and ability slots first, so nothing
    /// from a previous card stays. It rebinds children only when a reference is missing.
    /// </summary>
    public void InitItemInfo(int index, int uniq)
    {
        for (int i = 0; i < 7; i++)
        {
            _obj_class[i].SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            _label_ability[i].GetComponent<UILabel>().text = string.Empty;
            _abilityBG[i].SetActive(false);
        }

        _item_index = index;
        _item_uniq = uniq;
        if (_cardImage == null || _cardBack == null)
        {
            SettingObject();
        }

        if (_mana_Label == null || _att_Label == null ||
            _def_Label == null || _name_Label == null)
        {
            SettingLabelObject();
        }

        CardBackSetting(index);

        CardEnum.CARD_TYPE type =
            (CardEnum.CARD_TYPE)Registry._cardinfo.GetType(index);
        // Mana cards hide the cost label; all other types show their cost.
        if (type != CardEnum.CARD_TYPE.Mana)
        {
            _mana_Label.GetComponent<UILabel>().enabled = true;
            int mana_value = Registry._cardinfo.GetCost(index);
            _mana_Label.GetComponent<UILabel>().text = mana_value.ToString();
        }
        else
        {
            _mana_Label.GetComponent<UILabel>().enabled = false;
        }

        // Attack and defence appear only on creatures.
        if (type == CardEnum.CARD_TYPE.Creature)
        {
            _att_Label.GetComponent<UILabel>().enabled = true;
            _def_Label.GetComponent<UILabel>().enabled = true;

            int att_value = Registry._cardinfo.GetAtt(index);
            _att_Label.GetComponent<UILabel>().text = att_value.ToString();
            int def_value = Registry._cardinfo.GetDef(index);
            _def_Label.GetComponent<UILabel>().text = def_value.ToString();
        }
        else
        {
            _att_Label.GetComponent<UILabel>().enabled = false;
            _def_Label.GetComponent<UILabel>().enabled = false;
        }

        string name = Registry._cardinfo.GetName(index);
        // Names of seven characters or more keep six and get "..."; example: "Fireball" shows as
        // "Fireba...", while a six-character name is unchanged.
        if (name.Length >= 7)
        {
            name = name.Substring(0, 6);
            name += "...";
        }

        _name_Label.GetComponent<UILabel>().text = name;
    }

    /// <summary>
    /// Sets the art, frame, type icon, grade marker and ability slots for a card index. It only
    /// turns things on, so callers rely on InitItemInfo to hide them first.
    /// </summary>
    public void CardBackSetting(int index)
    {
        string _texPath;
        Texture _tex;

        // Asset-bundle mode loads the image name from Registry._CardTexture; otherwise it comes
        // from Resources under "Textures/Card/".
        if (Registry._assetBundleMode)
        {
            _texPath = Registry._cardinfo.GetImage(index);
            _tex = Registry._CardTexture.Load(_texPath, typeof(Texture)) as Texture;
        }
        else
        {
            _texPath = "Textures/Card/" + Registry._cardinfo.GetImage(index);
            _tex = Resources.Load(_texPath) as Texture;
        }
        
        // If loading fails the previous texture stays.
        if (_tex != null)
        {
            _cardImage.GetComponent<UITexture>().mainTexture = _tex;
        }

        //--------------------------------------------
        // 카드뒷면 관련
        //--------------------------------------------
        string special = Registry._cardinfo.GetSpecial(index);

        CardEnum.CARD_GRAD grad =
            (CardEnum.CARD_GRAD)Registry._cardinfo.GetGrade(index);
        CardEnum.CARD_TYPE type =
            (CardEnum.CARD_TYPE)Registry._cardinfo.GetType(index);
        // Frame sprite name is built from the grade and type enum names, e.g.
        // "CardSmall_Rare_Creature".
        _cardBack.GetComponent<UISprite>().spriteName =
            string.Format("CardSmall_{0}_{1}", grad.ToString(), type.ToString());

        int cartType = Registry._cardinfo.GetType(index);
        // Type codes 1, 2 and 3 map to their icons; every other code shows the mana icon.
        if (cartType == 1)
            _spr_CardType.GetComponent<UISprite>().spriteName = "Creature";
        else if (cartType == 2)
            _spr_CardType.GetComponent<UISprite>().spriteName = "Enchantment";
        else if (cartType == 3)
            _spr_CardType.GetComponent<UISprite>().spriteName = "Equipment";
        else
            _spr_CardType.GetComponent<UISprite>().spriteName = "Mana";

        // Normal uses slot 0; Rare, Unique and Legend use 1, 3 and 5, or 2, 4 and 6 when special
        // is "Special". Any other grade falls back to 0.
        int _classIdx = 0;
        if (grad.ToString() == "Normal") _classIdx = 0;
        else if (grad.ToString() == "Rare")
        {
            if (special == "Special")
                _classIdx = 2;
            else
                _classIdx = 1;
        }
        else if (grad.ToString() == "Unique")
        {
            if (special == "Special")
                _classIdx = 4;
            else
                _classIdx = 3;
        }
        else if (grad.ToString() == "Legend")
        {
            if (special == "Special")
                _classIdx = 6;
            else
                _classIdx = 5;
        }

        if (_obj_class[_classIdx] != null)
        {
            _obj_class[_classIdx].SetActive(true);
        }

        // Each of the three slots is shown only when its ability name is not the text "Null".
        string[] ability_name = Registry._cardinfo.GetAbilityName(index);
        for (int i = 0; i < 3; i++)
        {
            if (ability_name[i] != "Null")
            {
                _abilityBG[i].SetActive(true);
                _label_ability[i].SetActive(true);
                _label_ability[i].GetComponent<UILabel>().text = ability_name[i];
            }
        }
    }
}
