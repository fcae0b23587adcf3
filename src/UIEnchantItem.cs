/*
 * Fills one card widget from a card index and animates its flip. SettingObject and
 * SettingLabelObject find child objects by exact name and cache them in fields, and the display
 * methods run them again when a cached reference is null. EnchantItem clears the grade badges and
 * ability slots, CardBackSetting loads the art, back sprite, type icon, badge and ability names,
 * and EnchantItem then fills the cost, attack, defence and name labels from Registry._cardinfo.
 * The flip uses the TweenRotation component: TweenStart enables it, HalfTween fills the face and
 * sets up the 90° to 0° return rotation, and EndTween marks the item closable and hands control to
 * the lobby stage.
 */
using UnityEngine;

public class UIEnchantItem : MonoBehaviour {

    GameObject _card_Image;	
	GameObject _mana_Label;
	GameObject _att_Label;
	GameObject _def_Label;
	GameObject _name_Label;
	GameObject _cardBack;
	GameObject _cardType;
	GameObject _front;

    TweenRotation tweenRotation;
    /// <summary>
    /// Card index that HalfTween passes to EnchantItem; UIEnchantResult.PlayEnchantResult sets it,
    /// and it must be set before HalfTween runs.
    /// </summary>
    public int _index;
    /// <summary>
    /// Depth step per stacking level: each widget's depth is raised by maxDepth * depth, so with
    /// depth 2 a widget gains 16. The raise is added to the current depth, so repeated calls on the
    /// same item keep accumulating it.
    /// </summary>
    private int maxDepth = 8;
    /// <summary>
    /// Seven grade badge objects, named Class1 to Class7, held in slots 0 to 6; CardBackSetting
    /// activates one of them, chosen by grade and the special flag.
    /// </summary>
    GameObject[] _obj_class = new GameObject[7];
    /// <summary>
    /// Three ability backgrounds and three labels, matched slot for slot with the first three
    /// entries returned by GetAbilityName.
    /// </summary>
    GameObject[] _abilityBG = new GameObject[3];
    GameObject[] _label_ability = new GameObject[3];
    /// <summary>
    /// Set by EndTween once the flip has finished; UIEnchantResult checks it before a click may
    /// close the result view.
    /// </summary>
    public bool _close_ui;
    /// <summary>
    /// Set by TweenStart, so the next click in UIEnchantResult takes the close branch instead of
    /// starting the flip again.
    /// </summary>
    public bool _tween_start;
	
	void Awake()
	{
       // All seven badge slots and three ability labels are used straight after this lookup, so
       // the prefab must contain every named child or the loops below throw a
       // NullReferenceException.
       SettingObject();
	   SettingLabelObject();
       for(int i =0; i <7; ++i){
		_obj_class[i].SetActive(false);
	   }

	   for(int i =0; i <3; ++i){
		_label_ability[i].GetComponent<UILabel>().text = string.Empty;
	   }
	}
	// Use this for initialization
	void Start () 
	{	
    }
	
	// Update is called once per frame
	void Update ()
	{	
	}

    /// <summary>
    /// Registered by HalfTween as the finish callback of the second half-turn. Marks the item
    /// closable, resets the source cards through UIEnchantResult.InitEnchantCard, then asks the
    /// current stage to show the result view; the cast requires the current stage component to be a
    /// StageLobby.
    /// </summary>
    public void EndTween()
    {
        _close_ui = true;
        OutGame._ui.GetEnchantResult().GetComponent<UIEnchantResult>().InitEnchantCard();
        StageLobby o_stage = (StageLobby)OutGame._stage.GetCurComponent();
        o_stage.EnchantResultView();
    }

    public void HalfTween()
    {
        // The face is filled while the card is edge-on at 90°, and the same TweenRotation is then
        // restarted from 90° to 0° so the filled face turns into view. onFinished must already
        // hold an entry, since index 0 is written directly.
        EnchantItem(_index);

        tweenRotation.enabled = true;
        tweenRotation.from = new Vector3(0f, 90f, 0f);
        tweenRotation.to = new Vector3(0f, 0f, 0f);
        tweenRotation.onFinished[0].methodName = "EndTween";
        tweenRotation.ResetToBeginning();
    }
    public void TweenStart()
    {
        // The rotation starts with whatever from and to values the component already holds.
        _tween_start = true;
        tweenRotation.enabled = true;
    }

    /// <summary>
    /// Hides the face and shows the plain back sprite; PlayEnchantResult calls this so the result
    /// card waits face-down until HalfTween fills it in.
    /// </summary>
    public void ShowCardBack()
    {
        if (_card_Image == null || _cardBack == null || _cardType == null)
        {
            SettingObject();
        }
        _front.SetActive(false);
        _cardBack.GetComponent<UISprite>().spriteName = "cardbackground";
    }

    public void EnchantItem(int index, int depth = 0)
    {
        // Badges and ability slots are reset first so nothing from a previously shown card stays
        // visible. A depth of 0 leaves every widget depth unchanged.
        for (int i = 0; i < 7; ++i) {
            _obj_class[i].SetActive(false);
        }
        for (int i = 0; i < 3; ++i) {
            _label_ability[i].GetComponent<UILabel>().text = string.Empty;
            _abilityBG[i].SetActive(false);
        }

        if (_card_Image == null || _cardBack == null || _cardType == null)
		{
            SettingObject();
		}
        _front.SetActive(true);
        CardBackSetting(index, depth);

		if(_mana_Label == null || _att_Label == null || _def_Label == null || _name_Label == null)
		{
			SettingLabelObject();
		}

        // Mana cards hide the cost label, and only Creature cards show attack and defence; every
        // other type hides both.
        CardEnum.CARD_TYPE card_type = (CardEnum.CARD_TYPE)Registry._cardinfo.GetType(index);
        if (card_type == CardEnum.CARD_TYPE.Mana)
        {
            _mana_Label.GetComponent<UILabel>().enabled = false;
        }
        else
        {
            _mana_Label.GetComponent<UILabel>().enabled = true;
            _mana_Label.GetComponent<UILabel>().depth += maxDepth * depth;

            int mana = Registry._cardinfo.GetCost(index);
            _mana_Label.GetComponent<UILabel>().text = mana.ToString();
        }


        if (card_type == CardEnum.CARD_TYPE.Creature)
        {
            _att_Label.GetComponent<UILabel>().enabled = true;
            _def_Label.GetComponent<UILabel>().enabled = true;
            _att_Label.GetComponent<UILabel>().depth += maxDepth * depth;
            _def_Label.GetComponent<UILabel>().depth += maxDepth * depth;
            int att = Registry._cardinfo.GetAtt(index);
            _att_Label.GetComponent<UILabel>().text = att.ToString();
            int def = Registry._cardinfo.GetDef(index);
            _def_Label.GetComponent<UILabel>().text =def.ToString();
        }
        else
        {
            _att_Label.GetComponent<UILabel>().enabled = false;
            _def_Label.GetComponent<UILabel>().enabled = false;
        }

        string cardName = Registry._cardinfo.GetName(index);
        // Names of seven or more characters are cut to the first six plus "...", so a
        // nine-character name becomes nine characters in all; a name of six characters is left
        // whole.
        if (cardName.Length >= 7)
        {
            cardName = cardName.Substring(0, 6);
            cardName += "...";
        }
        _name_Label.GetComponent<UILabel>().text = cardName;
		_name_Label.GetComponent<UILabel>().depth += maxDepth * depth;
    }
	

    public void CardBackSetting(int index, int depth)
    {
        //카드 이미지
        string abimgpath = string.Empty;
        Texture tex = null;


        // In asset bundle mode the bare image name is the key, otherwise the name is looked up in
        // Resources under Textures/Card/. If loading returns null, the previous texture stays on
        // the widget.
        if (Registry._assetBundleMode == true)
        {
            abimgpath = Registry._cardinfo.GetImage(index);
            tex = Registry._CardTexture.Load(abimgpath, typeof(Texture)) as Texture;
        }
        else
        {
            abimgpath = "Textures/Card/" + Registry._cardinfo.GetImage(index);
            tex = Resources.Load(abimgpath) as Texture;
        }

        if (tex != null)
        {
            _card_Image.GetComponent<UITexture>().mainTexture = tex;
        }

        _card_Image.GetComponent<UITexture>().depth += maxDepth * depth;

        string special = Registry._cardinfo.GetSpecial(index);
        CardEnum.CARD_GRAD cardGrad = (CardEnum.CARD_GRAD)Registry._cardinfo.GetGrade(index);
        CardEnum.CARD_TYPE cardType = (CardEnum.CARD_TYPE)Registry._cardinfo.GetType(index);


        // The back sprite name joins the grade and type enum names, so grade Rare with type
        // Creature gives CardSmall_Rare_Creature.
        _cardBack.GetComponent<UISprite>().spriteName = string.Format("CardSmall_{0}_{1}", cardGrad.ToString(), cardType.ToString());
        _cardType.GetComponent<UISprite>().spriteName = cardType.ToString();

        _cardBack.GetComponent<UISprite>().depth += maxDepth * depth;
        _cardType.GetComponent<UISprite>().depth += maxDepth * depth;


        // Badge slot: Normal is 0, Rare is 1, Unique is 3 and Legend is 5, each one higher when
        // special equals "Special". Any other grade name falls back to slot 0.
        int badgeIndex = 0;
        if (cardGrad.ToString() == "Normal")
        {
            badgeIndex = 0;
        }
        else if (cardGrad.ToString() == "Rare")
        {
            if (special == "Special")
            {
                badgeIndex = 2;
            }
            else
            {
                badgeIndex = 1;
            }
        }
		else if(cardGrad.ToString() == "Unique")
		{
            if (special == "Special")
            {
                badgeIndex = 4;
            }
            else
            {
                badgeIndex = 3;
            }
			
		}
		else if(cardGrad.ToString() == "Legend")
		{
            if (special == "Special")
            {
                badgeIndex = 6;
            }
            else
            {
                badgeIndex = 5;
            }
		}

        if (_obj_class[badgeIndex] != null)
        {
            _obj_class[badgeIndex].SetActive(true);
        }

        string[] abilityName = Registry._cardinfo.GetAbilityName(index);
        for (int i = 0; i < 3; ++i)
        {
            // An entry equal to the string "Null" leaves its slot hidden. The array is read at
            // indices 0 to 2, so it must hold at least three entries.
            if (abilityName[i] != "Null")
            {
                _abilityBG[i].SetActive(true);
                _label_ability[i].SetActive(true);
                _label_ability[i].GetComponent<UILabel>().text = abilityName[i];
            }
        }
    }

    public void SettingObject()
	{
        // Descendants are matched by exact name, and if a name repeats, the last match wins. The
        // ability backgrounds and labels are hidden as soon as they are found.
        tweenRotation = GetComponent<TweenRotation>();

		Transform[] transforms = GetComponentsInChildren<Transform>();
		
		foreach (Transform t in transforms)
		{
			if(t.gameObject.name == "CardImage")
			{
				_card_Image = t.gameObject;
			}
			else if(t.gameObject.name == "CardBack")
			{
				_cardBack = t.gameObject;
			}
			else if(t.gameObject.name == "Card_Type")
			{
				_cardType = t.gameObject;
			}
			else if(t.gameObject.name == "Front")
			{
				_front = t.gameObject;
			}
            else if (t.gameObject.name == "Spr_AbilityBG1")
            {
                _abilityBG[0] = t.gameObject;
                _abilityBG[0].SetActive(false);
            }
            else if (t.gameObject.name == "Spr_AbilityBG2")
            {
                _abilityBG[1] = t.gameObject;
                _abilityBG[1].SetActive(false);
            }
            else if (t.gameObject.name == "Spr_AbilityBG3")
            {
                _abilityBG[2] = t.gameObject;
                _abilityBG[2].SetActive(false);
            }
            else if (t.gameObject.name == "Ability1_Label")
            {
                _label_ability[0] = t.gameObject;
                _label_ability[0].SetActive(false);
            }
            else if (t.gameObject.name == "Ability2_Label")
            {
                _label_ability[1] = t.gameObject;
                _label_ability[1].SetActive(false);
            }
            else if (t.gameObject.name == "Ability3_Label")
            {
                _label_ability[2] = t.gameObject;
                _label_ability[2].SetActive(false);
            }
			else
			{
				// Any other name is compared against Class1 to Class7, which map to slots 0 to 6.
				for(int i =0; i < 7; ++i)
				{
					string classname = string.Format("Class{0}", i + 1);
					if(t.gameObject.name == classname)
					{
						_obj_class[i] = t.gameObject;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// The same name lookup for the four value labels alone, so EnchantItem can refresh just these
	/// when one of them is null.
	/// </summary>
	public void SettingLabelObject()
	{
        Transform[] transforms = GetComponentsInChildren<Transform>();

        foreach (Transform t in transforms)
        {
            if (t.gameObject.name == "ManaValue_Label")
            {
                _mana_Label = t.gameObject;
            }
            else if (t.gameObject.name == "AttValue_Label")
            {
                _att_Label = t.gameObject;
            }
            else if (t.gameObject.name == "DefValue_Label")
            {
                _def_Label = t.gameObject;
            }
            else if (t.gameObject.name == "Name_Label")
            {
                _name_Label = t.gameObject;
            }
        }
	}


}
