/*
 * Shows the enlarged view of one card in battle or tutorial. Awake caches the child widgets by
 * name. SetCardInfo then fills cost, attack, defense, name, type and description texts from the
 * card table, and calls CardBorderSetting to load the card art, frame texture, type icon and grade
 * marker. Close and release presses go to the tutorial, network battle or local battle stage,
 * chosen by Registry._scene. Release does nothing until ViewButtonRelease(true) has been called.
 */
using UnityEngine;

public class UIInGameCardView : MonoBehaviour
{
	private void Awake()
	{
		this.SettingObject();
		this.SettingLabelObject();
		// Every class marker starts hidden. CardBorderSetting turns on exactly one and hides
		// the others.
		for (int i = 0; i < 7; i++)
		{
			this._obj_class[i].SetActive(false);
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SettingObject()
	{
		Transform[] componentsInChildren = base.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if (transform.gameObject.name == "CardImage")
			{
				this._cardImage = transform.gameObject;
			}
			else if (transform.gameObject.name == "CardBack")
			{
				this._card_Back = transform.gameObject;
			}
			else if (transform.gameObject.name == "ReleaseBTN")
			{
				this._releaseBTN = transform.gameObject;
			}
			else if (transform.gameObject.name == "Spr_Card_Type")
			{
				this._spr_CardType = transform.gameObject;
			}
			else
			{
				for (int j = 0; j < 7; j++)
				{
					// Any other name is tested against Class1 to Class7, which fill _obj_class
					// indices 0 to 6.
					string text = string.Format("Class{0}", j + 1);
					if (transform.gameObject.name == text)
					{
						this._obj_class[j] = transform.gameObject;
						break;
					}
				}
			}
		}
	}

	public void SettingLabelObject()
	{
		Transform[] componentsInChildren = base.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if (transform.gameObject.name == "Mana_Label")
			{
				this._mana_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "Att_Label")
			{
				this._att_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "Def_Label")
			{
				this._def_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "Card_Name")
			{
				this._name_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "Card_Name_Desc")
			{
				this._name_desc_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "Card_Description")
			{
				this._desc_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "Card_Type_Label")
			{
				this.label_Card_Type = transform.gameObject;
			}
			else if (transform.gameObject.name == "description_skillname")
			{
				this.label_Desc_skillname = transform.gameObject;
			}
			else if (transform.gameObject.name == "decription_info_Label")
			{
				this.label_Desc_info_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "decription_skill_Label")
			{
				this.label_Desc_skill_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "decription_story_Label")
			{
				this.label_Desc_story_Label = transform.gameObject;
			}
			else if (transform.gameObject.name == "BlackBack")
			{
				// BlackBack and CloseBtn are kept as UISprite components for CloseBtnHighLight and
				// GetCloseBtnPos.
				this.black_back = transform.GetComponent<UISprite>();
			}
			else if (transform.gameObject.name == "CloseBtn")
			{
				// The stored sprite is the Background child, so the CloseBtn object and its
				// collider are reached again through its parent.
				this.closeBtn = transform.FindChild("Background").GetComponent<UISprite>();
			}
		}
	}

	public void CloseBtnHighLight()
	{
		// Depth 61 draws the close button just above the backdrop at 60. The button's collider is
		// then re-centred and sized to 62 by 62.
		this.black_back.depth = 60;
		this.closeBtn.depth = 61;
		BoxCollider boxCollider = this.closeBtn.transform.parent.collider as BoxCollider;
		boxCollider.center = Vector3.zero;
		boxCollider.size = new Vector3(62f, 62f, 0f);
	}

	public Vector3 GetCloseBtnPos()
	{
		// Shifts the button by +26, -32 in local units to read that point's world position, then
		// restores the local position. The button ends where it started.
		Vector3 localPosition = this.closeBtn.transform.localPosition;
		this.closeBtn.transform.localPosition = new Vector3(localPosition.x + 26f, localPosition.y - 32f, localPosition.z);
		Vector3 position = this.closeBtn.transform.position;
		this.closeBtn.transform.localPosition = localPosition;
		return position;
	}

	public void CloseCardView()
	{
		// Tutorial is checked first. Any scene that is neither the tutorial nor a network game is
		// treated as a local StageBattle.
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			TutorialStage.getInstance().ClickCardViewClose();
		}
		else if (Registry._scene == GameScene._Scene_NetGame)
		{
			StageNetBattle stageNetBattle = (StageNetBattle)NetGame._stage.GetCurComponent();
			stageNetBattle.ClickCardViewClose();
		}
		else
		{
			StageBattle stageBattle = (StageBattle)InGame._stage.GetCurComponent();
			stageBattle.ClickCardViewClose();
		}
	}

	public void ClickReleaseButton()
	{
		// Presses are ignored until ViewButtonRelease(true) has set _releaseView.
		if (!this._releaseView)
		{
			return;
		}
		if (Registry._scene == GameScene._Scene_Tutorial)
		{
			TutorialStage.getInstance().CardViewRelease(this._cardindex, this._carduniq);
		}
		else if (Registry._scene == GameScene._Scene_NetGame)
		{
			StageNetBattle stageNetBattle = (StageNetBattle)NetGame._stage.GetCurComponent();
			stageNetBattle.CardViewRelease(this._cardindex, this._carduniq);
		}
		else
		{
			StageBattle stageBattle = (StageBattle)InGame._stage.GetCurComponent();
			stageBattle.CardViewRelease(this._cardindex, this._carduniq);
		}
	}

	public void SetCardInfo(int index, int uniq)
	{
		// index selects the card in the table. Both index and uniq are kept for
		// ClickReleaseButton.
		this._cardindex = index;
		this._carduniq = uniq;
		if (this._cardImage == null || this._card_Back == null || this._spr_CardType == null)
		{
			this.SettingObject();
		}
		// Label lookups rerun only when one of these references is still null.
		if (this._mana_Label == null || this._att_Label == null || this._def_Label == null || this._name_Label == null || this._desc_Label == null || this._name_desc_Label == null)
		{
			this.SettingLabelObject();
		}
		this.CardBorderSetting(index);
		CardTable cardTable = (Registry._scene != GameScene._Scene_Tutorial) ? Registry._cardinfo : Registry._cardinfo;
		int type = cardTable.GetType(index);
		// Type 4 cards show no cost. Only type 1 shows attack and defense; every other type hides
		// those two labels.
		if (type != 4)
		{
			this._mana_Label.GetComponent<UILabel>().enabled = true;
			int cost = cardTable.GetCost(index);
			this._mana_Label.GetComponent<UILabel>().text = cost.ToString();
		}
		else
		{
			this._mana_Label.GetComponent<UILabel>().enabled = false;
		}
		if (type == 1)
		{
			this._att_Label.GetComponent<UILabel>().enabled = true;
			this._def_Label.GetComponent<UILabel>().enabled = true;
			int att = cardTable.GetAtt(index);
			this._att_Label.GetComponent<UILabel>().text = att.ToString();
			int def = cardTable.GetDef(index);
			this._def_Label.GetComponent<UILabel>().text = def.ToString();
		}
		else
		{
			this._att_Label.GetComponent<UILabel>().enabled = false;
			this._def_Label.GetComponent<UILabel>().enabled = false;
		}
		this._name_Label.GetComponent<UILabel>().text = cardTable.GetName(index);
		this._name_desc_Label.GetComponent<UILabel>().text = cardTable.GetName(index);
		CardData cardData = cardTable.GetCardData(index);
		this._desc_Label.GetComponent<UILabel>().text = string.Empty;
		// The literal "Null" in card data means no text, so the label is left empty.
		if (cardData._descript != "Null")
		{
			this._desc_Label.GetComponent<UILabel>().text = cardData._descript;
		}
		string text = string.Empty;
		// Types 1, 2 and 3 each get their own type word. Any other type, including 4, uses the
		// last word.
		if (type == 1)
		{
			text = "生物";
		}
		else if (type == 2)
		{
			text = "魔法";
		}
		else if (type == 3)
		{
			text = "装备";
		}
		else
		{
			text = "魔法直";
		}
		this.label_Card_Type.GetComponent<UILabel>().text = text;
		this.label_Desc_info_Label.GetComponent<UILabel>().text = cardTable.GetDescInfo(index);
		string descSkillName = cardTable.GetDescSkillName(index);
		this.label_Desc_skillname.GetComponent<UILabel>().text = string.Empty;
		if (descSkillName != "Null")
		{
			this.label_Desc_skillname.GetComponent<UILabel>().text = descSkillName;
		}
		string descSkill = cardTable.GetDescSkill(index);
		this.label_Desc_skill_Label.GetComponent<UILabel>().text = string.Empty;
		if (descSkill != "Null")
		{
			this.label_Desc_skill_Label.GetComponent<UILabel>().text = descSkill;
		}
		string descStory = cardTable.GetDescStory(index);
		this.label_Desc_story_Label.GetComponent<UILabel>().text = string.Empty;
		if (descStory != "Null")
		{
			this.label_Desc_story_Label.GetComponent<UILabel>().text = descStory;
		}
	}

	public void ViewButtonRelease(bool view = false)
	{
		if (this._releaseBTN == null)
		{
			this.SettingObject();
		}
		// The default false hides the button and turns release off.
		this._releaseView = view;
		this._releaseBTN.SetActive(view);
	}

	public void CardBorderSetting(int index)
	{
		CardTable cardTable = (Registry._scene != GameScene._Scene_Tutorial) ? Registry._cardinfo : Registry._cardinfo;
		string text = string.Empty;
		Texture mainTexture = null;
		if (Registry._assetBundleMode)
		{
			text = cardTable.GetImage(index);
			mainTexture = (Registry._CardTexture.Load(text, typeof(Texture)) as Texture);
		}
		else
		{
			text = "Textures/Card/" + cardTable.GetImage(index);
			mainTexture = (Resources.Load(text) as Texture);
		}
		// If a texture fails to load, the previous one is kept, so a reused view keeps the old
		// art.
		if (mainTexture != null)
		{
			this._cardImage.GetComponent<UITexture>().mainTexture = mainTexture;
		}
		int grade = cardTable.GetGrade(index);
		int type = cardTable.GetType(index);
		string empty = string.Empty;
		if (Registry._assetBundleMode)
		{
			empty = string.Empty;
		}
		else
		{
			empty = "BattleField/card/";
		}
		// The frame name comes from grade and type. Grades 0-3 have creature, enchantment and
		// equipment frames and use the mana frame for any other type. Grade 4 uses the hero frame
		// for every type. For example, grade 1 with type 3 gives CardBig_Rare_Equipment, which in
		// Resources mode becomes BattleField/card/CardBig_Rare_Equipment.
		switch (grade)
		{
		case 0:
			if (type == 1)
			{
				empty += "CardBig_Normal_Creature";
			}
			else if (type == 2)
			{
				empty += "CardBig_Normal_Enchantment";
			}
			else if (type == 3)
			{
				empty += "CardBig_Normal_Equipment";
			}
			else
			{
				empty += "CardBig_Mana";
			}
			break;
		case 1:
			if (type == 1)
			{
				empty += "CardBig_Rare_Creature";
			}
			else if (type == 2)
			{
				empty += "CardBig_Rare_Enchantment";
			}
			else if (type == 3)
			{
				empty += "CardBig_Rare_Equipment";
			}
			else
			{
				empty += "CardBig_Mana";
			}
			break;
		case 2:
			if (type == 1)
			{
				empty += "CardBig_Unique_Creature";
			}
			else if (type == 2)
			{
				empty += "CardBig_Unique_Enchantment";
			}
			else if (type == 3)
			{
				empty += "CardBig_Unique_Equipment";
			}
			else
			{
				empty += "CardBig_Mana";
			}
			break;
		default:
			if (grade == 3)
			{
				if (type == 1)
				{
					empty += "CardBig_Legend_Creature";
				}
				else if (type == 2)
				{
					empty += "CardBig_Legend_Enchantment";
				}
				else if (type == 3)
				{
					empty += "CardBig_Legend_Equipment";
				}
				else
				{
					empty += "CardBig_Mana";
				}
			}
			else if (grade == 4)
			{
				empty += "CardBig_Hero";
			}
			break;
		}
		Texture mainTexture2 = null;
		if (Registry._assetBundleMode)
		{
			mainTexture2 = (Registry._BattleRes.Load(empty, typeof(Texture)) as Texture);
		}
		else
		{
			mainTexture2 = (Resources.Load(empty) as Texture);
		}
		if (mainTexture2 != null)
		{
			this._card_Back.GetComponent<UITexture>().mainTexture = mainTexture2;
		}
		if (type == 1)
		{
			this._spr_CardType.GetComponent<UISprite>().spriteName = "Creature";
		}
		else if (type == 2)
		{
			this._spr_CardType.GetComponent<UISprite>().spriteName = "Enchantment";
		}
		else if (type == 3)
		{
			this._spr_CardType.GetComponent<UISprite>().spriteName = "Equipment";
		}
		else
		{
			this._spr_CardType.GetComponent<UISprite>().spriteName = "Mana";
		}
		// Marker index: Normal is 0, Rare 1, Unique 3 and Legend 5, plus 1 when the special string
		// equals "Special". A grade name outside these four keeps index 0.
		string special = Registry._cardinfo.GetSpecial(index);
		CardEnum.CARD_GRAD card_GRAD = (CardEnum.CARD_GRAD)Registry._cardinfo.GetGrade(index);
		int num = 0;
		if (card_GRAD.ToString() == "Normal")
		{
			num = 0;
		}
		else if (card_GRAD.ToString() == "Rare")
		{
			if (special == "Special")
			{
				num = 2;
			}
			else
			{
				num = 1;
			}
		}
		else if (card_GRAD.ToString() == "Unique")
		{
			if (special == "Special")
			{
				num = 4;
			}
			else
			{
				num = 3;
			}
		}
		else if (card_GRAD.ToString() == "Legend")
		{
			if (special == "Special")
			{
				num = 6;
			}
			else
			{
				num = 5;
			}
		}
		// Only the marker at index num is shown and every other one is hidden. Null entries are
		// skipped.
		for (int i = 0; i < 7; i++)
		{
			if (this._obj_class[i] != null)
			{
				this._obj_class[i].SetActive(i == num);
			}
		}
	}

	private GameObject _cardImage;

	private GameObject _card_Back;

	private GameObject _releaseBTN;

	private GameObject _spr_CardType;

	private GameObject _mana_Label;

	private GameObject _att_Label;

	private GameObject _def_Label;

	private GameObject _name_Label;

	private GameObject _name_desc_Label;

	private GameObject _desc_Label;

	/// <summary>
	/// Grade markers Class1 to Class7, at indices 0 to 6.
	/// </summary>
	private GameObject[] _obj_class = new GameObject[7];

	private GameObject label_Card_Type;

	private GameObject label_Desc_skillname;

	private GameObject label_Desc_info_Label;

	private GameObject label_Desc_skill_Label;

	private GameObject label_Desc_story_Label;

	private UISprite closeBtn;

	private UISprite black_back;

	private int _cardindex;

	private int _carduniq;

	/// <summary>
	/// Set only by ViewButtonRelease; it gates ClickReleaseButton.
	/// </summary>
	private bool _releaseView;
}
