/*
 * Fills a card-detail panel from card data looked up by index, and closes or sells the card
 * through the current scene's stage component. Awake first caches child objects by their exact
 * names (the art texture, frame, type sprite, sell button, text labels and the seven class
 * markers) and hides every class marker. SetCardInfo re-runs that lookup when key references are
 * still null, draws the art and frame, fills the labels only in the out-game scene, and hides the
 * sell button. The cached index and uniq value are what ClickSell later passes to the lobby.
 * OnDestroy destroys each cached child that is still referenced.
 */
using UnityEngine;

public class UICardView : MonoBehaviour {

    /// <summary>
    /// Targets of the card art texture and the frame texture, both set in CardBorderSetting.
    /// </summary>
    private GameObject _cardImage;
    private GameObject _card_Back;
	private GameObject _spr_Type;

    /// <summary>
    /// Found by name in SettingObject; SellButtonView moves it in depth and toggles it.
    /// </summary>
    private GameObject _sell_btn;

    //Label_Object
    private GameObject _mana_Label;
    private GameObject _att_Label;
    private GameObject _def_Label;
    private GameObject _name_Label;
    private GameObject _name_desc_Label;
    private GameObject _desc_Label;
    
    /// <summary>
    /// These five labels are filled only in the out-game branch of SetCardInfo.
    /// </summary>
    private GameObject label_Card_Type;
    private GameObject label_Desc_skillname;
    
    private GameObject label_Desc_info_Label;
    private GameObject label_Desc_skill_Label;
    private GameObject label_Desc_story_Label;

    /// <summary>
    /// Slot i holds the child named "Class" + (i + 1), so "Class1" to "Class7" map to indices 0 to
    /// 6; CardBorderSetting shows exactly one of them.
    /// </summary>
    private GameObject[] _obj_class = new GameObject[7];
    /// <summary>
    /// The values from the last SetCardInfo call, which ClickSell sends on to the lobby.
    /// </summary>
    private int _cardindex;
    private int _carduniq;

    /// <summary>
    /// The lookups must run before the loop, which dereferences every class slot.
    /// </summary>
    void Awake () 
    {
        SettingObject();
        SettingLabelObject();

        for (int i = 0; i < 7; ++i)
        {
            _obj_class[i].SetActive(false);
        }
    }

    void Start () 
    {
    }
    
    void Update () 
    {
    }

    /// <summary>
    /// Walks this object and its descendants, storing matches by exact name; a name that matches
    /// nothing leaves the field unchanged, so a later call never clears an earlier reference.
    /// </summary>
    public void SettingObject()
    {
        // Without the includeInactive flag Unity skips inactive objects, so children already
        // hidden (such as class markers after Awake) are not found again, and their old references
        // stay in place.
        Transform[] child = this.GetComponentsInChildren<Transform>();
        foreach(Transform item in child)
        {
            if(item.gameObject.name == "CardImage")
            {
                _cardImage = item.gameObject;
            }

            else if(item.gameObject.name == "SellButton")
            {
                _sell_btn = item.gameObject;
            }

            else if(item.gameObject.name == "CardBack")
            {
                _card_Back = item.gameObject;
            }
			else if(item.gameObject.name == "TypeSprite")
			{
				_spr_Type = item.gameObject;
			}
			else
			{
                // Any name outside the four above is checked against "Class1".."Class7"; the break
                // stops at the first match.
                for(int i =0; i < 7; ++i)
                {
                    string _temp_Name = string.Format("Class{0}", i + 1);
                    if(item.gameObject.name == _temp_Name)
                    {
                        _obj_class[i] = item.gameObject;
                        break;
                    }
                }
			}

        }
    }

    /// <summary>
    /// Same name-matching walk as SettingObject, for the text labels only; names here are matched
    /// exactly as spelled.
    /// </summary>
    public void SettingLabelObject()
    {
        Transform[] child = this.GetComponentsInChildren<Transform>();
        foreach(Transform item in child)
        {
            //Label mana att def name desc
            if(item.gameObject.name == "Mana_Label")
            {
                _mana_Label = item.gameObject;
            }
            else if(item.gameObject.name == "Att_Label")
            {
                _att_Label = item.gameObject;
            }
            else if(item.gameObject.name == "Def_Label")
            {
                _def_Label = item.gameObject;
            }
            else if(item.gameObject.name == "Card_Name")
            {
                _name_Label = item.gameObject;
            }
            else if(item.gameObject.name == "Card_Description")
            {
                _desc_Label = item.gameObject;
            }          

            else if(item.gameObject.name == "Card_Name_Desc")
            {
                _name_desc_Label = item.gameObject;
            }    
        
            else if(item.gameObject.name == "Card_Type_Label")
            {
                label_Card_Type = item.gameObject;
            }

            else if(item.gameObject.name == "description_skillname")
            {
                label_Desc_skillname = item.gameObject;
            }
            ///  info skill story
            else if(item.gameObject.name == "decription_info_Label")
            {
                label_Desc_info_Label = item.gameObject;
            }
            else if(item.gameObject.name == "decription_skill_Label")
            {
                label_Desc_skill_Label = item.gameObject;
            }          

            else if(item.gameObject.name == "decription_story_Label")
            {
                label_Desc_story_Label = item.gameObject;
            }         

        }
    }

    /// <summary>
    /// Hands the close request to the stage component of the current scene, cast to the lobby or
    /// the battle stage; in any other scene nothing happens.
    /// </summary>
    public void CloseCardView()
    {
        if (Registry._scene == GameScene._Scene_OutGame)
        {
            StageLobby _temp_StageLobby  = (StageLobby)OutGame._stage.GetCurComponent();
            _temp_StageLobby.ClickCardViewClose();
        } 
        else
        if (Registry._scene == GameScene._Scene_InGame)
        {
            StageBattle _sb = (StageBattle)InGame._stage.GetCurComponent();
            _sb.ClickCardViewClose();
        }
    }

    /// <summary>
    /// Stores index and uniq for ClickSell, then draws the card; label text is filled only in the
    /// out-game scene, and in every scene the sell button ends up hidden.
    /// </summary>
    public void SetCardInfo(int index, int uniq)
    {
        _cardindex = index;
        _carduniq = uniq;

        // Lookups rerun only when one of the checked fields is null; the type and
        // description-section labels are not part of either check.
        if(_cardImage == null || _card_Back == null)
            SettingObject();
        //Null Label Check
        if(_mana_Label == null || _att_Label == null || _def_Label == null || _name_Label == null ||
           _desc_Label == null || _name_desc_Label == null)
            SettingLabelObject();

        //The Background Setting
        CardBorderSetting(index);

        if(Registry._scene == GameScene._Scene_OutGame)
        {
            // Type 4 hides the mana label, and only type 1 shows attack and defence; for example,
            // a type 2 card shows its cost with both stat labels disabled.
            int type = Registry._cardinfo.GetType(index);
            //mana
            if(type != 4)
            {
                _mana_Label.GetComponent<UILabel>().enabled = true;
                int mana_Data = Registry._cardinfo.GetCost(index);
                _mana_Label.GetComponent<UILabel>().text = mana_Data.ToString();
            }
            else
            {
                _mana_Label.GetComponent<UILabel>().enabled = false;
            }

            //att def
            if(type == 1)
            {
                _att_Label.GetComponent<UILabel>().enabled = true;
                _def_Label.GetComponent<UILabel>().enabled = true;

                int att_Data = Registry._cardinfo.GetAtt(index);
                _att_Label.GetComponent<UILabel>().text = att_Data.ToString();

                int def_Data = Registry._cardinfo.GetDef(index);
                _def_Label.GetComponent<UILabel>().text = def_Data.ToString();
            }
            else
            {
                _att_Label.GetComponent<UILabel>().enabled = false;
                _def_Label.GetComponent<UILabel>().enabled = false;
            }

            _name_Label.GetComponent<UILabel>().text = Registry._cardinfo.GetName(index);
            _name_desc_Label.GetComponent<UILabel>().text = Registry._cardinfo.GetName(index);
            CardData _cdata = Registry._cardinfo.GetCardData(index);
      
            // The text "Null" in the data marks an absent entry, so each such field is cleared
            // first and set only when the data holds something else; the same pattern repeats for
            // skill name, skill and story.
            _desc_Label.GetComponent<UILabel>().text = string.Empty;
            if(_cdata._descript != "Null")
                _desc_Label.GetComponent<UILabel>().text = _cdata._descript;
            
            // Types 1, 2 and 3 get their own fixed label text, and any other type falls to the
            // last label.
            string _card_type = string.Empty;

            if(type == 1)
                _card_type = "生物";
            else if(type == 2)
                _card_type = "魔法";
            else if(type == 3)
                _card_type = "装备";
            else
                _card_type = "魔法直";

            label_Card_Type.GetComponent<UILabel>().text = _card_type;

            label_Desc_info_Label.GetComponent<UILabel>().text = Registry._cardinfo.GetDescInfo(index);
            string _sk_name =Registry._cardinfo.GetDescSkillName(index);

            label_Desc_skillname.GetComponent<UILabel>().text = string.Empty;
            if(_sk_name != "Null")
                label_Desc_skillname.GetComponent<UILabel>().text = _sk_name;

            string _sk = Registry._cardinfo.GetDescSkill(index);

            label_Desc_skill_Label.GetComponent<UILabel>().text = string.Empty;
            if(_sk != "Null")
                label_Desc_skill_Label.GetComponent<UILabel>().text = _sk;
  
            string _st = Registry._cardinfo.GetDescStory(index);

            label_Desc_story_Label.GetComponent<UILabel>().text = string.Empty;
            if(_st != "Null")
                label_Desc_story_Label.GetComponent<UILabel>().text = _st;

        }

        // Showing the card always hides the sell button; a caller that wants it visible must call
        // SellButtonView(true) afterwards.
        SellButtonView(false);

    }

    /// <summary>
    /// Loads the card art and a frame chosen by grade and type, sets the type sprite, and activates
    /// one class marker chosen by grade and the special flag.
    /// </summary>
    public void CardBorderSetting(int index)
    {
        //texture
        string path = string.Empty;
        Texture img = null;
         // In asset-bundle mode the raw image name is loaded from Registry._CardTexture; otherwise
         // it is prefixed with "Textures/Card/" and loaded through Resources.
         if(Registry._assetBundleMode)
         {
            path = Registry._cardinfo.GetImage (index);
            img = Registry._CardTexture.Load (path,  typeof(Texture)) as Texture;
         }
         else
         {
            path = "Textures/Card/" + Registry._cardinfo.GetImage (index);
            img = Resources.Load(path) as Texture;
         }

        // A failed load leaves the texture from the previous card in place.
        if(img != null)
            _cardImage.GetComponent<UITexture>().mainTexture = img;

        int grade = Registry._cardinfo.GetGrade(index);
        int type = Registry._cardinfo.GetType(index);
        //Tex Num..
        string frame_path = string.Empty;
        // The frame path has no folder prefix in bundle mode; for example, grade 1 and type 2
        // outside bundle mode build "BattleField/card/CardBig_Rare_Enchantment".
        if(Registry._assetBundleMode)
            frame_path = string.Empty;
        else
            frame_path = "BattleField/card/";

        switch (grade)                  
        {
            // Grades 0 to 3 choose the frame by rarity and type, with every non-1/2/3 type using
            // the mana frame. Grade 4 always uses the hero frame, and any other grade leaves frame_path
            // as the bare prefix, so the load finds nothing and the old frame stays.
            case 0:
                if(type == 1)
                    frame_path += "CardBig_Normal_Creature";
                else if(type == 2)
                    frame_path += "CardBig_Normal_Enchantment";
                else if(type == 3)
                    frame_path += "CardBig_Normal_Equipment";
                else
                    frame_path += "CardBig_Mana";
                break;
            case 1:
                if(type == 1)
                    frame_path += "CardBig_Rare_Creature";
                else if(type == 2)
                    frame_path += "CardBig_Rare_Enchantment";
                else if(type == 3)
                    frame_path += "CardBig_Rare_Equipment";
                else
                    frame_path += "CardBig_Mana";
                break;
            case 2:
                if(type == 1)
                    frame_path += "CardBig_Unique_Creature";
                else if(type == 2)
                    frame_path += "CardBig_Unique_Enchantment";
                else if(type == 3)
                    frame_path += "CardBig_Unique_Equipment";
                else
                    frame_path += "CardBig_Mana";
                break;
            case 3:
                if(type == 1)
                    frame_path += "CardBig_Legend_Creature";
                else if(type == 2)
                    frame_path += "CardBig_Legend_Enchantment";
                else if(type == 3)
                    frame_path += "CardBig_Legend_Equipment";
                else
                    frame_path += "CardBig_Mana";
                break;
            case 4:
                frame_path += "CardBig_Hero";
                break;
            default : 
                break;
        }

        Texture img_card = null;

        // Frames come from Registry._BattleRes in bundle mode, which is a different source from
        // the one used for the card art.
        if(Registry._assetBundleMode)
            img_card= Registry._BattleRes.Load (frame_path, typeof(Texture)) as Texture;
        else
            img_card = Resources.Load(frame_path) as Texture;

        if(img_card != null)
            _card_Back.GetComponent<UITexture>().mainTexture = img_card;
        
        //타입.
        if(type == 1)
            _spr_Type.GetComponent<UISprite>().spriteName = "Creature";
        else if(type == 2)
            _spr_Type.GetComponent<UISprite>().spriteName = "Enchantment";
        else if(type == 3)
            _spr_Type.GetComponent<UISprite>().spriteName = "Equipment";
        else
            _spr_Type.GetComponent<UISprite>().spriteName = "Mana";   

        //class
        string special = Registry._cardinfo.GetSpecial(index);

        //color border
        CardEnum.CARD_GRAD color_grade = (CardEnum.CARD_GRAD )Registry._cardinfo.GetGrade(index);

        // The marker index comes from the grade enum's name: Normal gives 0; Rare, Unique and
        // Legend give 1, 3 and 5, or 2, 4 and 6 when GetSpecial returns "Special". Any other name,
        // including the text of a value outside the enum, keeps 0; for example, a special Unique
        // card shows marker 4 ("Class5").
        int grad = 0;
        if(color_grade.ToString() == "Normal")
            grad = 0;
        else if(color_grade.ToString() == "Rare")
        {
            if(special == "Special")
                grad = 2;
            else
                grad = 1;
        }
        else if(color_grade.ToString() == "Unique")
        {
            if(special == "Special")
                grad = 4;
            else
                grad = 3;
        }
        else if(color_grade.ToString() == "Legend")
        {
            if(special == "Special")
                grad = 6;
            else
                grad = 5;
        }


        //class
        for (int i = 0; i < 7; ++i)
        {
            // Clearing every marker first guarantees that only the one chosen below stays active
            // after a view is reused for another card.
            if(_obj_class[i] != null)
                _obj_class[i].SetActive(false);
        }
        // grad is always between 0 and 6, so the index stays inside the seven-slot array.
        if(_obj_class[grad] != null)
            _obj_class[grad].SetActive(true);
    }

    /// <summary>
    /// Uses the lobby's current stage component and the index and uniq from the last SetCardInfo.
    /// </summary>
    public void ClickSell()
    {
        StageLobby _temp_StageLobby  = (StageLobby)OutGame._stage.GetCurComponent();

        _temp_StageLobby.CardSellButton(_cardindex, _carduniq);
    }

    /// <summary>
    /// Moves the button forward (z = -0.3) when shown and back (z = 0.5) when hidden, keeping x and
    /// y, then sets its active state both directly and through NGUITools.
    /// </summary>
    public void SellButtonView(bool view)
    {
        if(_sell_btn == null)
            SettingObject();

        // localPosition returns a copy of the vector, so the edited value must be assigned back,
        // as the later line does.
        Vector3 pos = _sell_btn.transform.localPosition;

        if(!view)
            pos.z = 0.5f;

        if(view)
            pos.z = -0.3f;

        _sell_btn.transform.localPosition = pos;

        // Both calls receive the same flag, so the button's final active state equals view.
        _sell_btn.SetActive(view);

        NGUITools.SetActive(_sell_btn, view);
    }

    /// <summary>
    /// Destroys each cached child that is still referenced and nulls the field, so later null
    /// checks in this component see it as gone.
    /// </summary>
    void OnDestroy()
    {
        if(_cardImage != null)
        {
            Destroy (_cardImage);
            _cardImage = null;
        }
    
        if(_card_Back != null)
        {
            Destroy (_card_Back);
            _card_Back = null;
        }

        if(_spr_Type != null)
        {
            Destroy (_spr_Type);
            _spr_Type = null;
        }
    
        if(_sell_btn != null)
        {
            Destroy (_sell_btn);
            _sell_btn = null;
        }
    
        if(_mana_Label != null)
        {
            Destroy (_mana_Label);
            _mana_Label = null;
        }

        if(_att_Label != null)
        {
            Destroy (_att_Label);
            _att_Label = null;
        }
    
        if(_def_Label != null)
        {
            Destroy (_def_Label);
            _def_Label = null;
        }
    
        if(_name_Label != null)
        {
            Destroy (_name_Label);
            _name_Label = null;
        }
    
        if(_name_desc_Label != null)
        {
            Destroy (_name_desc_Label);
            _name_desc_Label = null;
        }

        if(_desc_Label != null)
        {
            Destroy (_desc_Label);
            _desc_Label = null;
        }
    
        if(label_Card_Type != null)
        {
            Destroy (label_Card_Type);
            label_Card_Type = null;
        }
    
        if(label_Desc_skillname != null)
        {
            Destroy (label_Desc_skillname);
            label_Desc_skillname = null;
        }
    
        if(label_Desc_info_Label != null)
        {
            Destroy (label_Desc_info_Label);
            label_Desc_info_Label = null;
        }
    
        if(label_Desc_skill_Label != null)
        {
            Destroy (label_Desc_skill_Label);
            label_Desc_skill_Label = null;
        }

        if(label_Desc_story_Label != null)
        {
            Destroy (label_Desc_story_Label);
            label_Desc_story_Label = null;
        }

        for (int i = 0; i < 7; ++i)
        {
            if(_obj_class[i] != null)
            {
                Destroy (_obj_class[i]);
                _obj_class[i] = null;
            }
        }

    }
}
