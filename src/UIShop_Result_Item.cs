/*
 * Shows one card in a shop result list: its art, card back, grade badge, type, cost, attack,
 * defence, name and up to three ability labels, all read from Registry._cardinfo by card index.
 * Awake resolves the child widgets by name and hides the badges and ability labels. SetCardInfo
 * then resets that state and repaints for a given card, so the same item can be refilled.
 * CardBackSetting handles the art, back, badge and abilities, while SetCardInfo handles the stat
 * labels and the type sprite. A click forwards the stored index and unique id to the lobby's card
 * view.
 */
using UnityEngine;

public class UIShop_Result_Item : MonoBehaviour 
{
    GameObject      _cardImage;
    GameObject      _mana_Label;
    GameObject      _att_Label;
    GameObject      _def_Label;
    GameObject      _name_Label;

    GameObject      _cardBack;
    GameObject      _cardType;

    /// <summary>
    /// Set by SetCardInfo together with _card_index, and passed with it to CardViewOn on click.
    /// </summary>
    public int      _carduniq;

    /// <summary>
    /// Slot j holds the child named Class{j+1}. For each card, only the slot chosen by its grade
    /// and special value is shown.
    /// </summary>
    GameObject[]    _obj_class = new GameObject[7];
    GameObject[]    _abilityBG = new GameObject[3];
    GameObject[]    _label_ability = new GameObject[3];


    int             _card_index;

	// Use this for initialization
	void Awake()
    {
	    // Both lookups must run before the loops below, because those loops dereference the class
	    // and ability arrays.
	    SettingObject();	
        SettingLabelObject();

        for (int i = 0; i < 7; ++i)
        {
            _obj_class[i].SetActive(false);
        }

        for (int i = 0; i < 3; ++i)
        {
            _label_ability[i].GetComponent<UILabel>().text = string.Empty;
        }

	}

	void Start()
	{

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    /// <summary>
    /// Matches each Transform below this object by exact name. Ability backgrounds and labels are
    /// hidden as soon as they are found. Any other name is tested against Class1 to Class7, which
    /// fill _obj_class[0] to [6]. A name that matches none of these is ignored.
    /// </summary>
    public void SettingObject()
    {
        Transform[] childObjArray = gameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childObjArray.Length; i++)
        {
            if (childObjArray[i].gameObject.name == "CardImage")
            {
                _cardImage = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "CardBack")
            {
                _cardBack = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Card_Type")
            {
                _cardType = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Spr_AbilityBG1")
            {
                _abilityBG[0] = childObjArray[i].gameObject;
                _abilityBG[0].SetActive(false);
            }
            else if (childObjArray[i].gameObject.name == "Spr_AbilityBG2")
            {
                _abilityBG[1] = childObjArray[i].gameObject;
                _abilityBG[1].SetActive(false);
            }
            else if (childObjArray[i].gameObject.name == "Spr_AbilityBG3")
            {
                _abilityBG[2] = childObjArray[i].gameObject;
                _abilityBG[2].SetActive(false);
            }
            else if (childObjArray[i].gameObject.name == "Ability1_Label")
            {
                _label_ability[0] = childObjArray[i].gameObject;
                _label_ability[0].SetActive(false);
            }
            else if (childObjArray[i].gameObject.name == "Ability2_Label")
            {
                _label_ability[1] = childObjArray[i].gameObject;
                _label_ability[1].SetActive(false);
            }
            else if (childObjArray[i].gameObject.name == "Ability3_Label")
            {
                _label_ability[2] = childObjArray[i].gameObject;
                _label_ability[2].SetActive(false);
            }
            else
            {
                for (int j = 0; j < 7; ++j)
                {
                    string name = string.Format("Class{0}", j + 1);
                    if(childObjArray[i].gameObject.name == name)
                    {
                        _obj_class[j] = childObjArray[i].gameObject;
                        break;
                    }
                }
            }
        }       
    }

    public void SettingLabelObject()
    {
        Transform[] childObjArray = gameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childObjArray.Length; i++)
        {
            if (childObjArray[i].gameObject.name == "ManaValue_Label")
            {
                _mana_Label = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "AttValue_Label")
            {
                _att_Label = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "DefValue_Label")
            {
                _def_Label = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Name_Label")
            {
                _name_Label = childObjArray[i].gameObject;
            }
        }
    }

    public void SetCardInfo(int index, int uniq)
    {
        // Clears the badge and abilities of any previously shown card before the new one is drawn,
        // because CardBackSetting only switches on the parts the new card has.
        for (int i = 0; i < 7; ++i)
        {
            _obj_class[i].SetActive(false);
        }

        for (int i = 0; i < 3; ++i)
        {
            _label_ability[i].GetComponent<UILabel>().text = string.Empty;
            _abilityBG[i].SetActive(false);
        }

        if (_cardImage == null ||
            _cardBack == null ||
            _cardType == null)
        {
            SettingObject();
        }

        _carduniq = uniq;
        _card_index = index;

        CardBackSetting(index);


        if (_mana_Label == null ||
            _att_Label == null ||
            _def_Label == null ||
            _name_Label == null)
        {
            SettingLabelObject();
        }



        // The card type decides which labels show. Mana cards hide the cost label, and creatures
        // show attack and defence. A Mana card also takes the else branch below, which hides
        // attack and defence while its type sprite stays "Mana". A type that matches none of the
        // four named values keeps whatever type sprite was set before.
        CardEnum.CARD_TYPE type = (CardEnum.CARD_TYPE)Registry._cardinfo.GetType(index);
        if (type == CardEnum.CARD_TYPE.Mana)
        {
            _mana_Label.GetComponent<UILabel>().enabled = false;
			_cardType.GetComponent<UISprite>().spriteName = "Mana";
        }
        else
        {
            _mana_Label.GetComponent<UILabel>().enabled = true;

            int mana = Registry._cardinfo.GetCost(index);
            _mana_Label.GetComponent<UILabel>().text = mana.ToString();
        }
        if (type == CardEnum.CARD_TYPE.Creature)
        {
            _att_Label.GetComponent<UILabel>().enabled = true;
            _def_Label.GetComponent<UILabel>().enabled = true;

            int att = Registry._cardinfo.GetAtt(index);
            _att_Label.GetComponent<UILabel>().text = att.ToString();
            int def = Registry._cardinfo.GetDef(index);
            _def_Label.GetComponent<UILabel>().text = def.ToString();
			_cardType.GetComponent<UISprite>().spriteName = "Creature";
        }
        else
        {
            _att_Label.GetComponent<UILabel>().enabled = false;
            _def_Label.GetComponent<UILabel>().enabled = false;
			if(type == CardEnum.CARD_TYPE.Equipment)
			{
				_cardType.GetComponent<UISprite>().spriteName = "Equipment";
			}
			else if(type == CardEnum.CARD_TYPE.Enchantment)
			{
				_cardType.GetComponent<UISprite>().spriteName = "Enchantment";
			}
        }

        _name_Label.GetComponent<UILabel>().text = Registry._cardinfo.GetName(index);
    }
    
    public void CardBackSetting(int index)
    {
        string image = string.Empty;
        Texture texture = null;
        // In asset bundle mode the image name is loaded from the bundle as it is. Otherwise it is
        // prefixed with Textures/Card/ and loaded from Resources. A null result leaves the
        // previous texture in place.
        if(Registry._assetBundleMode == true)
		{
			image = Registry._cardinfo.GetImage(index);
			texture = Registry._CardTexture.Load(image, typeof(Texture)) as Texture;
		}
		else
		{
			image = "Textures/Card/" + Registry._cardinfo.GetImage(index);
			texture = Resources.Load(image) as Texture;
		}
        if (texture != null)
        {
            _cardImage.GetComponent<UITexture>().mainTexture = texture;
        }

        string special = Registry._cardinfo.GetSpecial(index);
        CardEnum.CARD_GRAD grade = (CardEnum.CARD_GRAD)Registry._cardinfo.GetGrade(index);
        CardEnum.CARD_TYPE type = (CardEnum.CARD_TYPE)Registry._cardinfo.GetType(index);
					
        // The back sprite name is built from the enum names; for example, grade Rare and type
        // Creature give "CardSmall_Rare_Creature".
        _cardBack.GetComponent<UISprite>().spriteName = string.Format("CardSmall_{0}_{1}", grade.ToString(), type.ToString());


        // Grade and special together pick the badge slot: Normal gets 0, Rare 1 or 2, Unique 3 or
        // 4 and Legend 5 or 6, taking the higher number when special equals "Special". For
        // example, a Rare card with special "Special" gets slot 2, which is the Class3 child. Any
        // other grade keeps slot 0.
        int clsIndex = 0;
        if (grade.ToString() == "Normal")
        {
            clsIndex = 0;
        }
        else if (grade.ToString() == "Rare")
        {
            if (special == "Special")
                clsIndex = 2;
            else
                clsIndex = 1;
        }
        else if (grade.ToString() == "Unique")
        {
            if (special == "Special")
                clsIndex = 4;
            else
                clsIndex = 3;
        }
        else if (grade.ToString() == "Legend")
        {
            if (special == "Special")
                clsIndex = 6;
            else
                clsIndex = 5;
        }

        if (_obj_class[clsIndex] != null)
        {
            _obj_class[clsIndex].SetActive(true);
        }


        // The string "Null" marks an empty ability slot. The loop reads exactly three entries, and
        // any slot skipped here stays hidden from the reset in SetCardInfo or SettingObject.
        string[] abilityName = Registry._cardinfo.GetAbilityName(index);
        for (int i = 0; i < 3; ++i)
        {
            if (abilityName[i] != "Null")
            {
                _abilityBG[i].SetActive(true);
                _label_ability[i].SetActive(true);
                _label_ability[i].GetComponent<UILabel>().text = abilityName[i];
            }
        }
    }

    /// <summary>
    /// Opens the lobby card view with this item's index and unique id.
    /// </summary>
    public void OnClick()
    {
        StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
        stageLobby.CardViewOn(_card_index, _carduniq, 1);
    }
    
}
