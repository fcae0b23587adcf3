/*
 * Drives a campaign stage-select panel with forty-six stage buttons in six area groups, a preview
 * texture and title for the selected stage, and four reward slots with one caption line. Awake
 * first caches child objects by their exact names. After that, an outside caller uses ViewArea to
 * show one group and to set, from its willstage argument, which buttons are unlocked and which is
 * highlighted. ViewArea then loads the preview and rewards for that selection from
 * Registry._campTable and starts a fade whose end calls StageCampaign.InCampaignContent. Clicking
 * an unlocked stage button moves the highlight and refreshes the preview through ChangeContent;
 * the start and back handlers pass control to the current StageCampaign. Every path reads or
 * writes the same shared state: _selectButton, a zero-based stage index, and the _isButtonN flags
 * that decide which buttons respond and which are drawn locked.
 */
using UnityEngine;

/// <summary>
/// Each group has three kinds of method working on the same button and flag fields.
/// ViewContentsButton_* sets every sprite and flag of the group from one stage index. ChangeButton*
/// moves only the highlight and keeps the flags. CommonButtonN redraws one non-selected button as
/// plain or locked from its flag. Button field N always pairs with flag N and with the
/// _selectButton value N - 1.
/// </summary>
public class UICampaignContent : MonoBehaviour
{
	/// <summary>
	/// Roots of the six area groups, found by exact child name in SettingObject. ViewArea activates
	/// the one that matches its index argument (0 Humeric through 5 Darkworm) and deactivates the
	/// other five. OnDestroy destroys whichever are still set.
	/// </summary>
	private GameObject _humeric							= null;
	private GameObject _iceland							= null;
	private GameObject _darkwood						= null;
	private GameObject _desert							= null;
	private GameObject _magma							= null;
	private GameObject _darkworm						= null;

	/// <summary>
	/// _spr_bg and _spr_continue are always toggled as a pair with opposite states. ViewArea shows
	/// the background and hides the other, and DarkwormLocked does the reverse while also hiding
	/// the avatar texture. Both are looked up in SettingObjectButton rather than SettingObject.
	/// </summary>
	private GameObject _spr_bg							= null;
	private GameObject _spr_continue					= null;

	/// <summary>
	/// Stage buttons for the Humeric group, stage indices 0 to 5. Each field holds the child named
	/// "N_Back", whose UISprite spriteName is switched between the plain, "_activated" and "_lock"
	/// variants. Its parent's local position is where the selection effect is placed.
	/// </summary>
	private GameObject _button_1						= null;
	private GameObject _button_2						= null;
	private GameObject _button_3						= null;
	private GameObject _button_4						= null;
	private GameObject _button_5						= null;
	private GameObject _button_6						= null;

	/// <summary>
	/// IceLand group: eight buttons for stage indices 6 to 13, driven by
	/// ViewContentsButton_IceLand, ChangeButtonIceLand and CommonButton7 to CommonButton14.
	/// </summary>
	private GameObject _button_7						= null;
	private GameObject _button_8						= null;
	private GameObject _button_9						= null;
	private GameObject _button_10						= null;
	private GameObject _button_11						= null;
	private GameObject _button_12						= null;
	private GameObject _button_13						= null;
	private GameObject _button_14						= null;

	/// <summary>
	/// Darkwood group: eight buttons for stage indices 14 to 21, driven by the Darkwood methods and
	/// CommonButton15 to CommonButton22.
	/// </summary>
	private GameObject _button_15						= null;
	private GameObject _button_16						= null;
	private GameObject _button_17						= null;
	private GameObject _button_18						= null;
	private GameObject _button_19						= null;
	private GameObject _button_20						= null;
	private GameObject _button_21						= null;
	private GameObject _button_22						= null;

	/// <summary>
	/// Desert group: nine buttons for stage indices 22 to 30. Besides Magma, it is the only group
	/// with a ninth icon.
	/// </summary>
	private GameObject _button_23						= null;
	private GameObject _button_24						= null;
	private GameObject _button_25						= null;
	private GameObject _button_26						= null;
	private GameObject _button_27						= null;
	private GameObject _button_28						= null;
	private GameObject _button_29						= null;
	private GameObject _button_30						= null;
	private GameObject _button_31						= null;

	/// <summary>
	/// Magma group: nine buttons for stage indices 31 to 39, driven by the Magma methods and
	/// CommonButton32 to CommonButton40.
	/// </summary>
	private GameObject _button_32						= null;
	private GameObject _button_33						= null;
	private GameObject _button_34						= null;
	private GameObject _button_35						= null;
	private GameObject _button_36						= null;
	private GameObject _button_37						= null;
	private GameObject _button_38						= null;
	private GameObject _button_39						= null;
	private GameObject _button_40						= null;

	/// <summary>
	/// Darkworm group: six buttons for stage indices 40 to 45. Unlike the other groups, this one
	/// can be shown fully locked by DarkwormLocked.
	/// </summary>
	private GameObject _button_41						= null;
	private GameObject _button_42						= null;
	private GameObject _button_43						= null;
	private GameObject _button_44						= null;
	private GameObject _button_45						= null;
	private GameObject _button_46						= null;

	/// <summary>
	/// Unlock flags, one per button. A true flag lets ClickButtonN act and makes CommonButtonN draw
	/// the plain sprite instead of the "_lock" one. The flags start false, so every stage click is
	/// ignored until ViewArea has run ViewContentsButton_* for that group. Only those methods and
	/// DarkwormLocked write them.
	/// </summary>
	private bool	_isButton1							= false;
	private bool	_isButton2							= false;
	private bool	_isButton3							= false;
	private bool	_isButton4							= false;
	private bool	_isButton5							= false;
	private bool	_isButton6							= false;

	/// <summary>
	/// Flags for IceLand buttons 7 to 14; every ViewContentsButton_IceLand call writes all eight.
	/// </summary>
	private bool	_isButton7							= false;
	private bool	_isButton8							= false;
	private bool	_isButton9							= false;
	private bool	_isButton10							= false;
	private bool	_isButton11							= false;
	private bool	_isButton12							= false;
	private bool	_isButton13							= false;
	private bool	_isButton14							= false;

	/// <summary>
	/// Flags for Darkwood buttons 15 to 22; every ViewContentsButton_Darkwood call writes all
	/// eight.
	/// </summary>
	private bool	_isButton15							= false;
	private bool	_isButton16							= false;
	private bool	_isButton17							= false;
	private bool	_isButton18							= false;
	private bool	_isButton19							= false;
	private bool	_isButton20							= false;
	private bool	_isButton21							= false;
	private bool	_isButton22							= false;

	/// <summary>
	/// Flags for Desert buttons 23 to 31; every ViewContentsButton_Desert call writes all nine.
	/// </summary>
	private bool	_isButton23							= false;
	private bool	_isButton24							= false;
	private bool	_isButton25							= false;
	private bool	_isButton26							= false;
	private bool	_isButton27							= false;
	private bool	_isButton28							= false;
	private bool	_isButton29							= false;
	private bool	_isButton30							= false;
	private bool	_isButton31							= false;

	/// <summary>
	/// Flags for Magma buttons 32 to 40; every ViewContentsButton_Magma call writes all nine.
	/// </summary>
	private bool	_isButton32							= false;
	private bool	_isButton33							= false;
	private bool	_isButton34							= false;
	private bool	_isButton35							= false;
	private bool	_isButton36							= false;
	private bool	_isButton37							= false;
	private bool	_isButton38							= false;
	private bool	_isButton39							= false;
	private bool	_isButton40							= false;
	
	/// <summary>
	/// Flags for Darkworm buttons 41 to 46, written by ViewContentsButton_Darkworm and cleared
	/// together by DarkwormLocked.
	/// </summary>
	private bool	_isButton41							= false;
	private bool	_isButton42							= false;
	private bool	_isButton43							= false;
	private bool	_isButton44							= false;
	private bool	_isButton45							= false;
	private bool	_isButton46							= false;

	/// <summary>
	/// Holds the UITexture that shows the stage preview loaded in ViewArea and ChangeContent.
	/// DarkwormLocked hides it, and ViewArea shows it again on its normal path.
	/// </summary>
	private GameObject	_avatar_Texture 				= null;
	/// <summary>
	/// UILabel whose text is set to Registry._campTable.GetCampName for the current _selectButton.
	/// </summary>
	private GameObject	_campaign_Label 				= null;

	/// <summary>
	/// Zero-based stage index shared by every method here, running from 0 to 45 across all groups.
	/// Button N maps to index N - 1, so _button_7 is index 6 and _button_41 is index 40. It is the
	/// key passed to every Registry._campTable lookup and to StageCampaign.ClickStartCampaign, and
	/// it is exposed read-only through SelectButton.
	/// </summary>
	private int		_selectButton						= 0;
	/// <summary>
	/// Selection marker found under the name "BtnIconani". SetEffectBtn shows it and moves it to
	/// the highlighted button; DarkwormLocked hides it.
	/// </summary>
	private GameObject	_campaign_btnEffect				= null;

	/// <summary>
	/// UILabel that shows one reward caption at a time, chosen by SetRewardContent or by a
	/// ClickRewardN handler.
	/// </summary>
	private GameObject	_label_Reward					= null;

	/// <summary>
	/// Local positions for the visible reward buttons, chosen by how many rewards the selection
	/// has. All share y = -98. A single button sits at x = 228, and the larger sets step by about
	/// 96 units, for example two at 181 and 277, so the row stays roughly centred on 228.
	/// </summary>
	private Vector3	oneBtnPos							= new Vector3(228, -98, 0);
	private Vector3[] twoBtnPos							= new Vector3[] {
		new Vector3(181, -98, 0), new Vector3(277, -98, 0)
	};
	private Vector3[] threeBtnPos						= new Vector3[] {
		new Vector3(130, -98, 0), new Vector3(228, -98, 0), new Vector3(325, -98, 0)
	};
	private Vector3[] fourBtnPos						= new Vector3[] {
		new Vector3(85, -98, 0), new Vector3(181, -98, 0), new Vector3(277, -98, 0), new Vector3(373, -98, 0)
	};

	/// <summary>
	/// Four reward slots held as parallel arrays: slot i's button, its backing sprite and its
	/// caption string always share index i. Awake resets them, and SettingObject fills the two
	/// object arrays from children named "RewardItemNBtn" and "rewardNBack".
	/// </summary>
	private GameObject[] _btn_Reward						= new GameObject[4];
	private GameObject[] _btn_Reward_Back					= new GameObject[4];
	private string[]	_reward_string						= new string[4];

	/// <summary>
	/// Current stage index for callers outside this class. There is no setter, so the selection
	/// only changes through the view and click methods below.
	/// </summary>
	public int SelectButton 
	{
		get { return _selectButton; }
	}

	/// <summary>
	/// Latches after the first forwarded back click, so ClickBackButton passes the back action to
	/// the stage only once per instance.
	/// </summary>
	private bool _click_back_btn							= false;

	/// <summary>
	/// Runs the lookups that every other method depends on. The area, button, label and reward
	/// fields are dereferenced without null checks, so they must be filled here before ViewArea or
	/// any click handler runs.
	/// </summary>
	void Awake()
	{
		// Clears the captions and slot references before the name search, so a slot whose child is
		// not found stays null.
		for (int i=0; i<4; ++i)
		{
			_reward_string[i]				= string.Empty;
			_btn_Reward[i]					= null;
			_btn_Reward_Back[i]				= null;
		}
		// SettingObject and SettingObjectButton each walk the full child list once. They set
		// disjoint fields, so their relative order does not matter.
		SettingObject();
		SettingObjectButton();
	}

	void Start () {

	}	

	void Update () {

	}

	/// <summary>
	/// Forwards the back action to the StageCampaign component currently held by OutGame._stage.
	/// </summary>
	public void ClickBackButton(){
		if (_click_back_btn) {
			return;
		}

		// The explicit cast throws InvalidCastException if the current component is not a
		// StageCampaign.
		StageCampaign _stage_campaign = (StageCampaign)(OutGame._stage.GetCurComponent ());
		_stage_campaign.ClickContentBack ();
		// The flag is set after the hand-off and cleared nowhere in this class, so later back
		// clicks on this instance return at the guard above.
		_click_back_btn = true;
	}

	/// <summary>
	/// Starts the highlighted stage. When its index is below the player's _single_Stage value, it
	/// goes through a confirmation popup instead.
	/// </summary>
	public void ClickStartCampaign()
	{

		StageCampaign _stage_campaign = (StageCampaign)(OutGame._stage.GetCurComponent ());

		// Worked case: with _single_Stage 5, selecting index 3 opens the popup, while selecting
		// index 5 or higher starts directly.
		if (_selectButton < Registry._playerInfo._single_Stage) {

			// Calls VisibleUI for "UIPopup" with false, then initialises the popup with the stage
			// object as owner, the PK_START_CAMPAIGN kind and the CAMPAIGN_REPLAY key. The stage
			// index itself is not passed in this call.
			OutGame._ui.VisibleUI("UIPopup", false);
			OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(_stage_campaign.gameObject, PopupKind.PK_START_CAMPAIGN, POPUP_KEY.CAMPAIGN_REPLAY);
		}
		else {
			// On the direct path, the replay flag is cleared before the stage is told to start
			// with _selectButton.
			Registry._playerInfo._replay_campaign	= false;
			_stage_campaign.ClickStartCampaign (_selectButton);	
		}
	}

	/// <summary>
	/// Every ClickButtonN handler follows the same pattern. It ignores the click while flag N is
	/// false; otherwise it moves the highlight to index N - 1 with the group's ChangeButton method
	/// and refreshes the preview.
	/// </summary>
	public void ClickButton1()
	{
		if (_isButton1 == false)
		{
			return;
		}

		// ChangeButtonHumeric must run first because it stores the new index in _selectButton,
		// which ChangeContent then reads for the texture, title and rewards.
		ChangeButtonHumeric(0);
		ChangeContent();
	}
	
	/// <summary>
	/// Button 2 becomes clickable only after ViewContentsButton_Humeric ran with a stagenum of 1 to
	/// 5 or a value outside 0 to 5. With stagenum 0 its flag is false and this handler returns.
	/// </summary>
	public void ClickButton2()
	{
		if (_isButton2 == false)
		{
			return;
		}
		
		ChangeButtonHumeric(1);
		ChangeContent();
	}
	
	public void ClickButton3()
	{
		if (_isButton3 == false)
		{
			return;
		}
		
		ChangeButtonHumeric(2);
		ChangeContent();
	}
	
	public void ClickButton4()
	{
		if (_isButton4 == false)
		{
			return;
		}
		
		ChangeButtonHumeric(3);
		ChangeContent();
	}
	
	public void ClickButton5()
	{
		if (_isButton5 == false)
		{
			return;
		}
		
		ChangeButtonHumeric(4);
		ChangeContent();
	}
	
	public void ClickButton6()
	{
		if (_isButton6 == false)
		{
			return;
		}
		
		ChangeButtonHumeric(5);
		ChangeContent();
	}
	
	/// <summary>
	/// First IceLand handler. Index 6 goes to ChangeButtonIceLand, whose cases run from 6 to 13
	/// rather than from 0 to 7.
	/// </summary>
	public void ClickButton7()
	{
		if (_isButton7 == false)
		{
			return;
		}
		
		ChangeButtonIceLand(6);
		ChangeContent();
	}
	
	public void ClickButton8()
	{
		if (_isButton8 == false)
		{
			return;
		}
		
		ChangeButtonIceLand(7);
		ChangeContent();
	}
	
	public void ClickButton9()
	{
		if (_isButton9 == false)
		{
			return;
		}
		
		ChangeButtonIceLand(8);
		ChangeContent();
	}
	
	public void ClickButton10()
	{
		if (_isButton10 == false)
		{
			return;
		}
		
		ChangeButtonIceLand(9);
		ChangeContent();
	}
	
	public void ClickButton11()
	{
		if (_isButton11 == false)
		{
			return;
		}
		
		ChangeButtonIceLand(10);
		ChangeContent();
	}
	
	public void ClickButton12()
	{
		if (_isButton12 == false)
		{
			return;
		}
		
		ChangeButtonIceLand(11);
		ChangeContent();
	}
	
	public void ClickButton13()
	{
		if (_isButton13 == false)
		{
			return;
		}
		
		ChangeButtonIceLand(12);
		ChangeContent();
	}
	
	/// <summary>
	/// Last IceLand handler: button 14 is index 13, and index 14 already belongs to the Darkwood
	/// group.
	/// </summary>
	public void ClickButton14()
	{
		if (_isButton14 == false)
		{
			return;
		}
		
		ChangeButtonIceLand(13);
		ChangeContent();
	}
	
	/// <summary>
	/// First Darkwood handler; indices 14 to 21 go to ChangeButtonDarkwood.
	/// </summary>
	public void ClickButton15()
	{
		if (_isButton15 == false)
		{
			return;
		}
		
		ChangeButtonDarkwood(14);
		ChangeContent();
	}
	
	public void ClickButton16()
	{
		if (_isButton16 == false)
		{
			return;
		}
		
		ChangeButtonDarkwood(15);
		ChangeContent();
	}
	
	public void ClickButton17()
	{
		if (_isButton17 == false)
		{
			return;
		}
		
		ChangeButtonDarkwood(16);
		ChangeContent();
	}
	
	public void ClickButton18()
	{
		if (_isButton18 == false)
		{
			return;
		}
		
		ChangeButtonDarkwood(17);
		ChangeContent();
	}
	
	public void ClickButton19()
	{
		if (_isButton19 == false)
		{
			return;
		}
		
		ChangeButtonDarkwood(18);
		ChangeContent();
	}
	
	public void ClickButton20()
	{
		if (_isButton20 == false)
		{
			return;
		}
		
		ChangeButtonDarkwood(19);
		ChangeContent();
	}
	
	public void ClickButton21()
	{
		if (_isButton21 == false)
		{
			return;
		}
		
		ChangeButtonDarkwood(20);
		ChangeContent();
	}
	
	/// <summary>
	/// Last Darkwood handler: button 22 maps to index 21.
	/// </summary>
	public void ClickButton22()
	{
		if (_isButton22 == false)
		{
			return;
		}
		
		ChangeButtonDarkwood(21);
		ChangeContent();
	}
	
	/// <summary>
	/// First Desert handler; indices 22 to 30 go to ChangeButtonDesert.
	/// </summary>
	public void ClickButton23()
	{
		if (_isButton23 == false)
		{
			return;
		}
		
		ChangeButtonDesert(22);
		ChangeContent();
	}
	
	public void ClickButton24()
	{
		if (_isButton24 == false)
		{
			return;
		}
		
		ChangeButtonDesert(23);
		ChangeContent();
	}
	
	public void ClickButton25()
	{
		if (_isButton25 == false)
		{
			return;
		}
		
		ChangeButtonDesert(24);
		ChangeContent();
	}
	
	public void ClickButton26()
	{
		if (_isButton26 == false)
		{
			return;
		}
		
		ChangeButtonDesert(25);
		ChangeContent();
	}
	
	public void ClickButton27()
	{
		if (_isButton27 == false)
		{
			return;
		}
		
		ChangeButtonDesert(26);
		ChangeContent();
	}
	
	public void ClickButton28()
	{
		if (_isButton28 == false)
		{
			return;
		}
		
		ChangeButtonDesert(27);
		ChangeContent();
	}
	
	public void ClickButton29()
	{
		if (_isButton29 == false)
		{
			return;
		}
		
		ChangeButtonDesert(28);
		ChangeContent();
	}
	
	public void ClickButton30()
	{
		if (_isButton30 == false)
		{
			return;
		}
		
		ChangeButtonDesert(29);
		ChangeContent();
	}
	
	/// <summary>
	/// Last Desert handler: button 31 maps to index 30, the ninth Desert stage.
	/// </summary>
	public void ClickButton31()
	{
		if (_isButton31 == false)
		{
			return;
		}
		
		ChangeButtonDesert(30);
		ChangeContent();
	}
	
	/// <summary>
	/// First Magma handler; indices 31 to 39 go to ChangeButtonMagma.
	/// </summary>
	public void ClickButton32()
	{
		if (_isButton32 == false)
		{
			return;
		}
		
		ChangeButtonMagma(31);
		ChangeContent();
	}
	
	public void ClickButton33()
	{
		if (_isButton33 == false)
		{
			return;
		}
		
		ChangeButtonMagma(32);
		ChangeContent();
	}
	
	public void ClickButton34()
	{
		if (_isButton34 == false)
		{
			return;
		}
		
		ChangeButtonMagma(33);
		ChangeContent();
	}
	
	public void ClickButton35()
	{
		if (_isButton35 == false)
		{
			return;
		}
		
		ChangeButtonMagma(34);
		ChangeContent();
	}
	
	public void ClickButton36()
	{
		if (_isButton36 == false)
		{
			return;
		}
		
		ChangeButtonMagma(35);
		ChangeContent();
	}
	
	public void ClickButton37()
	{
		if (_isButton37 == false)
		{
			return;
		}
		
		ChangeButtonMagma(36);
		ChangeContent();
	}
	
	public void ClickButton38()
	{
		if (_isButton38 == false)
		{
			return;
		}
		
		ChangeButtonMagma(37);
		ChangeContent();
	}
	
	public void ClickButton39()
	{
		if (_isButton39 == false)
		{
			return;
		}
		
		ChangeButtonMagma(38);
		ChangeContent();
	}
	
	/// <summary>
	/// Last Magma handler: button 40 maps to index 39.
	/// </summary>
	public void ClickButton40()
	{
		if (_isButton40 == false)
		{
			return;
		}
		
		ChangeButtonMagma(39);
		ChangeContent();
	}
	
	/// <summary>
	/// First Darkworm handler. After DarkwormLocked has cleared flags 41 to 46, this and the other
	/// Darkworm handlers return at once, so no selection can be made in a locked group.
	/// </summary>
	public void ClickButton41()
	{
		if (_isButton41 == false)
		{
			return;
		}
		
		ChangeButtonDarkworm(40);
		ChangeContent();
	}
	
	public void ClickButton42()
	{
		if (_isButton42 == false)
		{
			return;
		}
		
		ChangeButtonDarkworm(41);
		ChangeContent();
	}
	
	public void ClickButton43()
	{
		if (_isButton43 == false)
		{
			return;
		}
		
		ChangeButtonDarkworm(42);
		ChangeContent();
	}
	
	public void ClickButton44()
	{
		if (_isButton44 == false)
		{
			return;
		}
		
		ChangeButtonDarkworm(43);
		ChangeContent();
	}
	
	public void ClickButton45()
	{
		if (_isButton45 == false)
		{
			return;
		}
		
		ChangeButtonDarkworm(44);
		ChangeContent();
	}
	
	/// <summary>
	/// Last handler: index 45 is the highest stage index any button maps to.
	/// </summary>
	public void ClickButton46()
	{
		if (_isButton46 == false)
		{
			return;
		}
		
		ChangeButtonDarkworm(45);
		ChangeContent();
	}
		
	/// <summary>
	/// Shows one area group and sets up its buttons and preview. index picks the group (0 Humeric,
	/// 1 IceLand, 2 Darkwood, 3 Desert, 4 Magma, 5 Darkworm). willstage decides the unlocked
	/// buttons and the highlight through ViewContentsButton_*. dostageindex goes to ChangeButton*
	/// and, for Darkworm, to the open check.
	/// </summary>
	public void ViewArea(int index, int willstage, int dostageindex)
	{
		// An index outside 0 to 5 matches no branch, so no group is toggled and no button state
		// changes. The tail below still reloads the preview, rewards and fade for the existing
		// _selectButton.
		if (index == 0)
		{
			_humeric.SetActive(true);
			_iceland.SetActive(false);
			_darkwood.SetActive(false);
			_desert.SetActive(false);
			_magma.SetActive(false);
			_darkworm.SetActive(false);
			// ChangeButtonHumeric runs before ViewContentsButton_Humeric, which then rewrites all
			// six sprites, the flags, the effect position and _selectButton, so the
			// willstage-based state is what remains. For example, dostageindex 2 with willstage 4
			// ends with index 4 highlighted and buttons 1 to 5 unlocked.
			ChangeButtonHumeric(dostageindex);
			ViewContentsButton_Humeric(willstage);
		}
		else if (index == 1)
		{
			_humeric.SetActive(false);
			_iceland.SetActive(true);
			_darkwood.SetActive(false);
			_desert.SetActive(false);
			_magma.SetActive(false);
			_darkworm.SetActive(false);
			ChangeButtonIceLand(dostageindex);
			ViewContentsButton_IceLand(willstage);
		}
		else if (index == 2)
		{
			_humeric.SetActive(false);
			_iceland.SetActive(false);
			_darkwood.SetActive(true);
			_desert.SetActive(false);
			_magma.SetActive(false);
			_darkworm.SetActive(false);
			ChangeButtonDarkwood(dostageindex);
			ViewContentsButton_Darkwood(willstage);
		}
		else if (index == 3)
		{
			_humeric.SetActive(false);
			_iceland.SetActive(false);
			_darkwood.SetActive(false);
			_desert.SetActive(true);
			_magma.SetActive(false);
			_darkworm.SetActive(false);
			ChangeButtonDesert(dostageindex);
			ViewContentsButton_Desert(willstage);
		}
		else if (index == 4)
		{
			_humeric.SetActive(false);
			_iceland.SetActive(false);
			_darkwood.SetActive(false);
			_desert.SetActive(false);
			_magma.SetActive(true);
			_darkworm.SetActive(false);
			ChangeButtonMagma(dostageindex);
			ViewContentsButton_Magma(willstage);
		}
		else if (index == 5)
		{
			_humeric.SetActive(false);
			_iceland.SetActive(false);
			_darkwood.SetActive(false);
			_desert.SetActive(false);
			_magma.SetActive(false);
			_darkworm.SetActive(true);

			// GetOpenIndex is asked about dostageindex, and a result of zero locks the whole
			// Darkworm group.
			int open_index		= Registry._campTable.GetOpenIndex(dostageindex);
			if (open_index == 0)
			{
				// Returning here skips the whole tail. The avatar stays hidden, no preview or
				// rewards are loaded, and TweenReset is not started, so EndTweenAlpha is not
				// called for this view.
				DarkwormLocked();
				return;
			}
			
			// Reached only when the group is open, in the same order as the other groups, so the
			// willstage-based state again wins.
			ChangeButtonDarkworm(dostageindex);
			ViewContentsButton_Darkworm(willstage);
		}

		// Common tail for every group that was shown normally. It undoes the visibility state
		// DarkwormLocked may have left from an earlier call.
		_avatar_Texture.SetActive(true);
		_spr_bg.SetActive(true);
		_spr_continue.SetActive(false);

		// The resource path is the fixed folder plus the enemy file name for the selected index; a
		// file name "Stage01" gives "Textures/Scenario/Stage01". Resources.Load returns null for a
		// path it cannot find, and the as cast yields null for a non-texture asset, so the
		// UITexture then gets a null mainTexture.
		string str_res		= "Textures/Scenario/";
		string res_file		= Registry._campTable.GetEnemyFile(_selectButton);
		str_res				+= res_file;

		Texture tex			= Resources.Load(str_res) as Texture;
		_avatar_Texture.GetComponent<UITexture>().mainTexture	= tex;

		string title		= Registry._campTable.GetCampName(_selectButton);
		_campaign_Label.GetComponent<UILabel>().text			= title;	

		// The rewards are rebuilt before the fade starts, so the panel fades in with its final
		// content.
		SetRewardContent();

		TweenReset();
	}

	/// <summary>
	/// Refreshes the preview for the current _selectButton without touching group visibility,
	/// button sprites or the fade. The click handlers call it after moving the highlight, and its
	/// steps match the tail of ViewArea.
	/// </summary>
	public void ChangeContent()
	{
		
		string str_res		= "Textures/Scenario/";
		string res_file		= Registry._campTable.GetEnemyFile(_selectButton);
		str_res				+= res_file;

		Texture tex			= Resources.Load(str_res) as Texture;
		_avatar_Texture.GetComponent<UITexture>().mainTexture	= tex;
		
		string title		= Registry._campTable.GetCampName(_selectButton);
		_campaign_Label.GetComponent<UILabel>().text			= title;	

		SetRewardContent();
	}

	/// <summary>
	/// Restarts a 0.7 second fade of this object from alpha 0 to 1 and arranges for EndTweenAlpha
	/// to run when it finishes.
	/// </summary>
	public void TweenReset(){
		
		TweenAlpha tweenalpha;
		// An existing TweenAlpha is reused, so repeated ViewArea calls keep a single tween
		// component on this object instead of adding a new one each time.
		if(this.transform.gameObject.GetComponent<TweenAlpha>() != null){
			tweenalpha = this.transform.gameObject.GetComponent<TweenAlpha>();
		}else{
			tweenalpha = this.transform.gameObject.AddComponent<TweenAlpha>();
		}
		
		tweenalpha.from	            = 0;
		tweenalpha.to                 = 1;
		tweenalpha.duration                 = 0.7f;
		// eventReceiver and callWhenFinished name the object and the method invoked when the tween
		// completes, so renaming EndTweenAlpha requires changing this string as well.
		tweenalpha.eventReceiver                 = this.transform.gameObject;
		tweenalpha.callWhenFinished                 = "EndTweenAlpha";
		
		// ResetToBeginning before PlayForward makes every call start from alpha 0, whether a
		// previous fade had finished or was still running.
		tweenalpha.ResetToBeginning();
		tweenalpha.PlayForward();
	}
	
	
	
	/// <summary>
	/// Tween completion callback. It tells the current StageCampaign, through InCampaignContent,
	/// that the fade started by TweenReset has ended.
	/// </summary>
	public void EndTweenAlpha(){

		StageCampaign _stage_campaign = (StageCampaign)(OutGame._stage.GetCurComponent ());
		_stage_campaign.InCampaignContent ();
	}

	/// <summary>
	/// Rebuilds the reward row for _selectButton. Each nonzero reward amount or id from
	/// Registry._campTable claims the next free slot in the fixed order money, cash, card, item,
	/// pack, and sets that slot's icon sprites and caption.
	/// </summary>
	public void SetRewardContent()
	{
		// Next free slot. After the checks below it equals the number of rewards shown, which
		// SetRewardBtnPos uses for the layout.
		int index		= 0;

		// Every slot is hidden and its caption cleared first, so rewards from the previously
		// selected stage never stay visible.
		for (int i=0; i<4; ++i)
		{
			_reward_string[i]				= string.Empty;
			_btn_Reward_Back[i].SetActive(false);
			_btn_Reward[i].SetActive(false);
		}

		// Worked case: money 0, cash 30 and card 12, with no item or pack, leaves money out. Cash
		// goes to slot 0, the card goes to slot 1, and index ends at 2.
		int reward_money	= Registry._campTable.GetResultMoney(_selectButton);
		if (reward_money != 0)
		{
			// The slot's button and backing sprite are both made visible before their sprite names
			// are set.
			_btn_Reward[index].SetActive(true);
			_btn_Reward_Back[index].SetActive(true);
			// All three UIImageButton states and the backing UISprite get the same sprite name, so
			// the icon does not change on hover or press.
			_btn_Reward[index].GetComponent<UIImageButton>().normalSprite		= "icon_stone";
			_btn_Reward[index].GetComponent<UIImageButton>().hoverSprite		= "icon_stone";
			_btn_Reward[index].GetComponent<UIImageButton>().pressedSprite		= "icon_stone";
			_btn_Reward_Back[index].GetComponent<UISprite>().spriteName			= "icon_stone";

			// The caption joins UI text entry 64, the amount and UI text entry 19 with single
			// spaces. The cash caption below ends with entry 20 instead; the card, item and pack
			// captions put a name after entry 64 and have no amount.
			_reward_string[index]				= string.Format("{0} {1} {2}", 
			                                                    Registry._uitext._uitext_info[64]._text,
			                                                    reward_money,
			                                                    Registry._uitext._uitext_info[19]._text);
			++index;
		}

		int reward_cash		= Registry._campTable.GetResultCash(_selectButton);
		if (reward_cash != 0)
		{
			_btn_Reward[index].SetActive(true);
			_btn_Reward_Back[index].SetActive(true);
			_btn_Reward[index].GetComponent<UIImageButton>().normalSprite		= "icon_cash";
			_btn_Reward[index].GetComponent<UIImageButton>().hoverSprite		= "icon_cash";
			_btn_Reward[index].GetComponent<UIImageButton>().pressedSprite		= "icon_cash";
			_btn_Reward_Back[index].GetComponent<UISprite>().spriteName			= "icon_cash";
			
			_reward_string[index]				= string.Format("{0} {1} {2}", 
			                                                    Registry._uitext._uitext_info[64]._text,
			                                                    reward_cash,
			                                                    Registry._uitext._uitext_info[20]._text);
			++index;
		}

		// reward_card is an id here, not an amount. Its caption uses Registry._cardinfo.GetName,
		// and the icon is the fixed card sprite.
		int reward_card		= Registry._campTable.GetResultCard(_selectButton);
		if (reward_card != 0)
		{
			_btn_Reward[index].SetActive(true);
			_btn_Reward_Back[index].SetActive(true);
			_btn_Reward[index].GetComponent<UIImageButton>().normalSprite		= "icon_card";
			_btn_Reward[index].GetComponent<UIImageButton>().hoverSprite		= "icon_card";
			_btn_Reward[index].GetComponent<UIImageButton>().pressedSprite		= "icon_card";
			_btn_Reward_Back[index].GetComponent<UISprite>().spriteName			= "icon_card";

			_reward_string[index]				= string.Format("{0} {1}", 
			                                                    Registry._uitext._uitext_info[64]._text,
			                                                    Registry._cardinfo.GetName(reward_card));
			++index;
		}

		int reward_item		= Registry._campTable.GetResultItem(_selectButton);
		if (reward_item != 0)
		{
			_btn_Reward[index].SetActive(true);
			_btn_Reward_Back[index].SetActive(true);
			// Item rewards are the only kind whose icon comes from data: GetItemSmallIcon supplies
			// the sprite name used for all four sprite fields.
			string icon			= Registry._cardpack.GetItemSmallIcon(reward_item);
			_btn_Reward[index].GetComponent<UIImageButton>().normalSprite		= icon;
			_btn_Reward[index].GetComponent<UIImageButton>().hoverSprite		= icon;
			_btn_Reward[index].GetComponent<UIImageButton>().pressedSprite		= icon;
			_btn_Reward_Back[index].GetComponent<UISprite>().spriteName			= icon;
			
			_reward_string[index]				= string.Format("{0} {1}", 
			                                                    Registry._uitext._uitext_info[64]._text,
			                                                    Registry._cardpack.GetItemName(reward_item));
			++index;
		}

		// Pack rewards are checked last. Their caption name comes from Registry._cardpack.GetName,
		// and they use the fixed cardpack sprite.
		int reward_pack		= Registry._campTable.GetResultPack(_selectButton);
		if (reward_pack != 0)
		{
			_btn_Reward[index].SetActive(true);
			_btn_Reward_Back[index].SetActive(true);
			_btn_Reward[index].GetComponent<UIImageButton>().normalSprite		= "icon_cardpack";
			_btn_Reward[index].GetComponent<UIImageButton>().hoverSprite		= "icon_cardpack";
			_btn_Reward[index].GetComponent<UIImageButton>().pressedSprite		= "icon_cardpack";
			_btn_Reward_Back[index].GetComponent<UISprite>().spriteName			= "icon_cardpack";
			
			_reward_string[index]				= string.Format("{0} {1}", 
			                                                    Registry._uitext._uitext_info[64]._text,
			                                                    Registry._cardpack.GetName(reward_pack));
			++index;
		}

		// Only the first index buttons are placed; hidden slots keep whatever position they had
		// before.
		SetRewardBtnPos(index);

		// The caption starts on slot 0, which is the empty string when the stage has no rewards.
		_label_Reward.GetComponent<UILabel>().text								= _reward_string[0];
	}	

	/// <summary>
	/// Lays out the first rewardcount reward buttons from the position tables. A count of 2 puts
	/// slot 0 at (181, -98) and slot 1 at (277, -98).
	/// </summary>
	private void SetRewardBtnPos(int rewardcount)
	{
		switch (rewardcount)
		{
		case 1:
		{
			_btn_Reward[0].transform.localPosition		= oneBtnPos;
		}
			break;
		case 2:
		{
			for (int i=0; i<2; ++i)
			{
				_btn_Reward[i].transform.localPosition		= twoBtnPos[i];
			}
		}
			break;
		case 3:
		{
			for (int i=0; i<3; ++i)
			{
				_btn_Reward[i].transform.localPosition		= threeBtnPos[i];
			}
		}
			break;
		case 4:
		{
			for (int i=0; i<4; ++i)
			{
				_btn_Reward[i].transform.localPosition		= fourBtnPos[i];
			}
		}
			break;
		// A count of 0, or any count above 4, moves nothing.
		default:
			break;
		}
	}

	/// <summary>
	/// Shows the caption stored for slot 0; ClickReward2 to ClickReward4 do the same for slots 1 to
	/// 3. A slot without a reward holds an empty string, and its button is hidden as well.
	/// </summary>
	public void ClickReward1()
	{
		_label_Reward.GetComponent<UILabel>().text								= _reward_string[0];
	}	
	
	public void ClickReward2()
	{
		_label_Reward.GetComponent<UILabel>().text								= _reward_string[1];
	}	
	
	public void ClickReward3()
	{
		_label_Reward.GetComponent<UILabel>().text								= _reward_string[2];
	}	
	
	public void ClickReward4()
	{
		_label_Reward.GetComponent<UILabel>().text								= _reward_string[3];
	}

	/// <summary>
	/// Shows the selection effect and moves it to pos. Callers pass the local position of the
	/// button's parent object, not of the N_Back object itself.
	/// </summary>
	public void SetEffectBtn(Vector3 pos)
	{
		_campaign_btnEffect.SetActive(true);
		_campaign_btnEffect.transform.localPosition					= pos;
	}

	#region humeric
	/// <summary>
	/// Sets the whole Humeric group from one stage index from 0 to 5. Buttons before that index are
	/// plain, the one at the index is activated, the rest are locked, and the flags match that
	/// state. _selectButton and the effect move to the activated button.
	/// </summary>
	public void ViewContentsButton_Humeric(int stagenum)
	{
		switch (stagenum)
		{
		case 0:
		{
			// Case 0 is the starting state: only button 1 responds and is drawn activated, and
			// buttons 2 to 6 show their lock sprites.
			_button_1.GetComponent<UISprite>().spriteName = "btn_humelicicon_1_activated";
			_button_2.GetComponent<UISprite>().spriteName = "btn_humelicicon_2_lock";
			_button_3.GetComponent<UISprite>().spriteName = "btn_humelicicon_3_lock";
			_button_4.GetComponent<UISprite>().spriteName = "btn_humelicicon_4_lock";
			_button_5.GetComponent<UISprite>().spriteName = "btn_humelicicon_5_lock";
			_button_6.GetComponent<UISprite>().spriteName = "btn_humelicicon_6_lock";
			
			_selectButton		= 0;
			// The effect goes to the parent of the activated N_Back object, the same position
			// ChangeButtonHumeric uses for index 0.
			SetEffectBtn(_button_1.transform.parent.localPosition);
			_isButton1			= true;
			_isButton2			= false;
			_isButton3			= false;
			_isButton4			= false;
			_isButton5			= false;
			_isButton6			= false;
		}
			break;
		// Worked case stagenum 1: button 1 is plain, button 2 is activated and buttons 3 to 6 are
		// locked. Flags 1 and 2 are true, the rest false, and _selectButton is 1.
		case 1:
		{
			_button_1.GetComponent<UISprite>().spriteName = "btn_humelicicon_1";
			_button_2.GetComponent<UISprite>().spriteName = "btn_humelicicon_2_activated";
			_button_3.GetComponent<UISprite>().spriteName = "btn_humelicicon_3_lock";
			_button_4.GetComponent<UISprite>().spriteName = "btn_humelicicon_4_lock";
			_button_5.GetComponent<UISprite>().spriteName = "btn_humelicicon_5_lock";
			_button_6.GetComponent<UISprite>().spriteName = "btn_humelicicon_6_lock";	

			_selectButton		= 1;
			SetEffectBtn(_button_2.transform.parent.localPosition);
			_isButton1			= true;
			_isButton2			= true;
			_isButton3			= false;
			_isButton4			= false;
			_isButton5			= false;
			_isButton6			= false;
		}
			break;
		case 2:
		{
			_button_1.GetComponent<UISprite>().spriteName = "btn_humelicicon_1";
			_button_2.GetComponent<UISprite>().spriteName = "btn_humelicicon_2";
			_button_3.GetComponent<UISprite>().spriteName = "btn_humelicicon_3_activated";
			_button_4.GetComponent<UISprite>().spriteName = "btn_humelicicon_4_lock";
			_button_5.GetComponent<UISprite>().spriteName = "btn_humelicicon_5_lock";
			_button_6.GetComponent<UISprite>().spriteName = "btn_humelicicon_6_lock";	

			_selectButton		= 2;
			SetEffectBtn(_button_3.transform.parent.localPosition);
			_isButton1			= true;
			_isButton2			= true;
			_isButton3			= true;
			_isButton4			= false;
			_isButton5			= false;
			_isButton6			= false;
		}
			break;
		case 3:
		{
			_button_1.GetComponent<UISprite>().spriteName = "btn_humelicicon_1";
			_button_2.GetComponent<UISprite>().spriteName = "btn_humelicicon_2";
			_button_3.GetComponent<UISprite>().spriteName = "btn_humelicicon_3";
			_button_4.GetComponent<UISprite>().spriteName = "btn_humelicicon_4_activated";
			_button_5.GetComponent<UISprite>().spriteName = "btn_humelicicon_5_lock";
			_button_6.GetComponent<UISprite>().spriteName = "btn_humelicicon_6_lock";	

			_selectButton		= 3;
			SetEffectBtn(_button_4.transform.parent.localPosition);
			_isButton1			= true;
			_isButton2			= true;
			_isButton3			= true;
			_isButton4			= true;
			_isButton5			= false;
			_isButton6			= false;
		}
			break;
		case 4:
		{
			_button_1.GetComponent<UISprite>().spriteName = "btn_humelicicon_1";
			_button_2.GetComponent<UISprite>().spriteName = "btn_humelicicon_2";
			_button_3.GetComponent<UISprite>().spriteName = "btn_humelicicon_3";
			_button_4.GetComponent<UISprite>().spriteName = "btn_humelicicon_4";
			_button_5.GetComponent<UISprite>().spriteName = "btn_humelicicon_5_activated";
			_button_6.GetComponent<UISprite>().spriteName = "btn_humelicicon_6_lock";	

			_selectButton		= 4;
			SetEffectBtn(_button_5.transform.parent.localPosition);
			_isButton1			= true;
			_isButton2			= true;
			_isButton3			= true;
			_isButton4			= true;
			_isButton5			= true;
			_isButton6			= false;
		}
			break;
		// Stage index 5 unlocks every Humeric button, as the default branch does, but keeps button
		// 6 activated rather than button 1.
		case 5:
		{
			_button_1.GetComponent<UISprite>().spriteName = "btn_humelicicon_1";
			_button_2.GetComponent<UISprite>().spriteName = "btn_humelicicon_2";
			_button_3.GetComponent<UISprite>().spriteName = "btn_humelicicon_3";
			_button_4.GetComponent<UISprite>().spriteName = "btn_humelicicon_4";
			_button_5.GetComponent<UISprite>().spriteName = "btn_humelicicon_5";
			_button_6.GetComponent<UISprite>().spriteName = "btn_humelicicon_6_activated";	

			_selectButton		= 5;
			SetEffectBtn(_button_6.transform.parent.localPosition);
			_isButton1			= true;
			_isButton2			= true;
			_isButton3			= true;
			_isButton4			= true;
			_isButton5			= true;
			_isButton6			= true;
		}
			break;
		// Any stagenum outside 0 to 5, for example 6 or -1, unlocks all six buttons with plain
		// sprites and highlights the first, index 0.
		default:
		{
			_button_1.GetComponent<UISprite>().spriteName = "btn_humelicicon_1_activated";
			_button_2.GetComponent<UISprite>().spriteName = "btn_humelicicon_2";
			_button_3.GetComponent<UISprite>().spriteName = "btn_humelicicon_3";
			_button_4.GetComponent<UISprite>().spriteName = "btn_humelicicon_4";
			_button_5.GetComponent<UISprite>().spriteName = "btn_humelicicon_5";
			_button_6.GetComponent<UISprite>().spriteName = "btn_humelicicon_6";	

			_selectButton		= 0;
			SetEffectBtn(_button_1.transform.parent.localPosition);
			_isButton1			= true;
			_isButton2			= true;
			_isButton3			= true;
			_isButton4			= true;
			_isButton5			= true;
			_isButton6			= true;
		}
			break;
		}
	}

	/// <summary>
	/// Moves the highlight within the Humeric group without changing any flag. The chosen button
	/// gets its activated sprite, and every other button is redrawn by its CommonButton method from
	/// its current flag.
	/// </summary>
	public void ChangeButtonHumeric(int selectindex)
	{
		// Only indices 0 to 5 match a case; any other value changes no sprite and does not move
		// the effect.
		switch(selectindex)
		{
		case 0:
		{
			_button_1.GetComponent<UISprite>().spriteName	= "btn_humelicicon_1_activated";
			// Worked case: after ViewContentsButton_Humeric(2), choosing index 0 here draws button
			// 1 activated, buttons 2 and 3 plain because their flags are true, and buttons 4 to 6
			// locked.
			CommonButton2 ();
			CommonButton3 ();
			CommonButton4 ();
			CommonButton5 ();
			CommonButton6 ();

			SetEffectBtn(_button_1.transform.parent.localPosition);
		}
			break;
		case 1:
		{
			_button_2.GetComponent<UISprite>().spriteName	= "btn_humelicicon_2_activated";
			CommonButton1 ();
			CommonButton3 ();
			CommonButton4 ();
			CommonButton5 ();
			CommonButton6 ();

			SetEffectBtn(_button_2.transform.parent.localPosition);
		}
			break;
		case 2:
		{
			_button_3.GetComponent<UISprite>().spriteName	= "btn_humelicicon_3_activated";
			CommonButton1 ();
			CommonButton2 ();
			CommonButton4 ();
			CommonButton5 ();
			CommonButton6 ();

			SetEffectBtn(_button_3.transform.parent.localPosition);
		}
			break;
		case 3:
		{
			_button_4.GetComponent<UISprite>().spriteName	= "btn_humelicicon_4_activated";
			CommonButton1 ();
			CommonButton2 ();
			CommonButton3 ();
			CommonButton5 ();
			CommonButton6 ();

			SetEffectBtn(_button_4.transform.parent.localPosition);
		}
			break;
		case 4:
		{
			_button_5.GetComponent<UISprite>().spriteName	= "btn_humelicicon_5_activated";
			CommonButton1 ();
			CommonButton2 ();
			CommonButton3 ();
			CommonButton4 ();
			CommonButton6 ();

			SetEffectBtn(_button_5.transform.parent.localPosition);
		}
			break;
		case 5:
		{
			_button_6.GetComponent<UISprite>().spriteName	= "btn_humelicicon_6_activated";
			CommonButton1 ();
			CommonButton2 ();
			CommonButton3 ();
			CommonButton4 ();
			CommonButton5 ();

			SetEffectBtn(_button_6.transform.parent.localPosition);
		}
			break;
		}

		// Stored after the switch for every value, including one that matched no case, so
		// _selectButton can end up pointing outside this group.
		_selectButton		= selectindex;
	}
	
	/// <summary>
	/// Button 1 is always drawn plain without checking its flag, because every
	/// ViewContentsButton_Humeric branch sets _isButton1 true.
	/// </summary>
	public void CommonButton1()
	{
		_button_1.GetComponent<UISprite>().spriteName	= "btn_humelicicon_1";
	}
	
	/// <summary>
	/// Redraws a non-selected button 2 from its flag. CommonButton3 to CommonButton6 repeat this
	/// for their own buttons and sprites.
	/// </summary>
	public void CommonButton2()
	{
		if (_isButton2 == true)
		{
			_button_2.GetComponent<UISprite>().spriteName	= "btn_humelicicon_2";
		}
		else
		{
			_button_2.GetComponent<UISprite>().spriteName	= "btn_humelicicon_2_lock";
		}
	}
	
	/// <summary>
	/// Same plain-or-lock choice for button 3, read from _isButton3 as last written by
	/// ViewContentsButton_Humeric.
	/// </summary>
	public void CommonButton3()
	{
		if (_isButton3 == true)
		{
			_button_3.GetComponent<UISprite>().spriteName	= "btn_humelicicon_3";
		}
		else
		{
			_button_3.GetComponent<UISprite>().spriteName	= "btn_humelicicon_3_lock";
		}
	}
	
	public void CommonButton4()
	{
		if (_isButton4 == true)
		{
			_button_4.GetComponent<UISprite>().spriteName	= "btn_humelicicon_4";
		}
		else
		{
			_button_4.GetComponent<UISprite>().spriteName	= "btn_humelicicon_4_lock";
		}
	}
	
	public void CommonButton5()
	{
		if (_isButton5 == true)
		{
			_button_5.GetComponent<UISprite>().spriteName	= "btn_humelicicon_5";
		}
		else
		{
			_button_5.GetComponent<UISprite>().spriteName	= "btn_humelicicon_5_lock";
		}
	}
	
	public void CommonButton6()
	{
		if (_isButton6 == true)
		{
			_button_6.GetComponent<UISprite>().spriteName	= "btn_humelicicon_6";
		}
		else
		{
			_button_6.GetComponent<UISprite>().spriteName	= "btn_humelicicon_6_lock";
		}
	}
	
	#endregion
	
	#region ICELAND
	
	/// <summary>
	/// IceLand counterpart of ViewContentsButton_Humeric, with stagenum 6 to 13 mapping to buttons
	/// 7 to 14. The sprite names count from 1 within the group, so index 6 uses btn_icelandicon_1.
	/// </summary>
	public void ViewContentsButton_IceLand(int stagenum)
	{
		switch (stagenum)
		{
		// Index 6 is the first IceLand stage: only button 7 is unlocked, and it is drawn
		// activated.
		case 6:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1_activated";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2_lock";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3_lock";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4_lock";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5_lock";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6_lock";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7_lock";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8_lock";
			
			_selectButton		= 6;
			SetEffectBtn(_button_7.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= false;
			_isButton9			= false;
			_isButton10			= false;
			_isButton11			= false;
			_isButton12			= false;
			_isButton13			= false;
			_isButton14			= false;
		}
			break;
		case 7:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2_activated";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3_lock";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4_lock";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5_lock";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6_lock";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7_lock";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8_lock";
			
			_selectButton		= 7;
			SetEffectBtn(_button_8.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= true;
			_isButton9			= false;
			_isButton10			= false;
			_isButton11			= false;
			_isButton12			= false;
			_isButton13			= false;
			_isButton14			= false;
		}
			break;
		case 8:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3_activated";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4_lock";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5_lock";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6_lock";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7_lock";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8_lock";
			
			_selectButton		= 8;
			SetEffectBtn(_button_9.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= true;
			_isButton9			= true;
			_isButton10			= false;
			_isButton11			= false;
			_isButton12			= false;
			_isButton13			= false;
			_isButton14			= false;
		}
			break;
		// Worked case stagenum 9: button 10, the fourth icon, is activated, buttons 7 to 9 are
		// plain and 11 to 14 are locked. Flags 7 to 10 are true.
		case 9:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4_activated";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5_lock";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6_lock";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7_lock";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8_lock";
			
			_selectButton		= 9;
			SetEffectBtn(_button_10.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= true;
			_isButton9			= true;
			_isButton10			= true;
			_isButton11			= false;
			_isButton12			= false;
			_isButton13			= false;
			_isButton14			= false;
		}
			break;
		case 10:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5_activated";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6_lock";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7_lock";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8_lock";
			
			_selectButton		= 10;
			SetEffectBtn(_button_11.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= true;
			_isButton9			= true;
			_isButton10			= true;
			_isButton11			= true;
			_isButton12			= false;
			_isButton13			= false;
			_isButton14			= false;
		}
			break;
		case 11:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6_activated";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7_lock";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8_lock";
			
			_selectButton		= 11;
			SetEffectBtn(_button_12.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= true;
			_isButton9			= true;
			_isButton10			= true;
			_isButton11			= true;
			_isButton12			= true;
			_isButton13			= false;
			_isButton14			= false;
		}
			break;
		case 12:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7_activated";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8_lock";
			
			_selectButton		= 12;
			SetEffectBtn(_button_13.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= true;
			_isButton9			= true;
			_isButton10			= true;
			_isButton11			= true;
			_isButton12			= true;
			_isButton13			= true;
			_isButton14			= false;
		}
			break;
		case 13:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8_activated";
			
			_selectButton		= 13;
			SetEffectBtn(_button_14.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= true;
			_isButton9			= true;
			_isButton10			= true;
			_isButton11			= true;
			_isButton12			= true;
			_isButton13			= true;
			_isButton14			= true;
		}
			break;
		// Values outside 6 to 13, including Humeric indices such as 0, unlock all eight buttons
		// and select index 6.
		default:
		{
			_button_7.GetComponent<UISprite>().spriteName = "btn_icelandicon_1_activated";
			_button_8.GetComponent<UISprite>().spriteName = "btn_icelandicon_2";
			_button_9.GetComponent<UISprite>().spriteName = "btn_icelandicon_3";
			_button_10.GetComponent<UISprite>().spriteName = "btn_icelandicon_4";
			_button_11.GetComponent<UISprite>().spriteName = "btn_icelandicon_5";
			_button_12.GetComponent<UISprite>().spriteName = "btn_icelandicon_6";
			_button_13.GetComponent<UISprite>().spriteName = "btn_icelandicon_7";
			_button_14.GetComponent<UISprite>().spriteName = "btn_icelandicon_8";
			
			_selectButton		= 6;
			SetEffectBtn(_button_7.transform.parent.localPosition);
			_isButton7			= true;
			_isButton8			= true;
			_isButton9			= true;
			_isButton10			= true;
			_isButton11			= true;
			_isButton12			= true;
			_isButton13			= true;
			_isButton14			= true;
		}
			break;
		}
	}
	
	/// <summary>
	/// Moves the highlight among the IceLand buttons for indices 6 to 13; any other value only
	/// reaches the assignment at the end.
	/// </summary>
	public void ChangeButtonIceLand(int selectindex)
	{
		switch(selectindex)
		{
		case 6:
		{
			_button_7.GetComponent<UISprite>().spriteName	= "btn_icelandicon_1_activated";
			CommonButton8 ();
			CommonButton9 ();
			CommonButton10 ();
			CommonButton11 ();
			CommonButton12 ();
			CommonButton13 ();
			CommonButton14 ();

			SetEffectBtn(_button_7.transform.parent.localPosition);
		}
			break;
		case 7:
		{
			// Worked case: with flags 7 to 9 true, selecting index 7 activates button 8, draws
			// buttons 7 and 9 plain, and draws buttons 10 to 14 locked.
			_button_8.GetComponent<UISprite>().spriteName	= "btn_icelandicon_2_activated";
			CommonButton7 ();
			CommonButton9 ();
			CommonButton10 ();
			CommonButton11 ();
			CommonButton12 ();
			CommonButton13 ();
			CommonButton14 ();

			SetEffectBtn(_button_8.transform.parent.localPosition);
		}
			break;
		case 8:
		{
			_button_9.GetComponent<UISprite>().spriteName	= "btn_icelandicon_3_activated";
			CommonButton7 ();
			CommonButton8 ();
			CommonButton10 ();
			CommonButton11 ();
			CommonButton12 ();
			CommonButton13 ();
			CommonButton14 ();

			SetEffectBtn(_button_9.transform.parent.localPosition);
		}
			break;
		case 9:
		{
			_button_10.GetComponent<UISprite>().spriteName	= "btn_icelandicon_4_activated";
			CommonButton7 ();
			CommonButton8 ();
			CommonButton9 ();
			CommonButton11 ();
			CommonButton12 ();
			CommonButton13 ();
			CommonButton14 ();

			SetEffectBtn(_button_10.transform.parent.localPosition);
		}
			break;
		case 10:
		{
			_button_11.GetComponent<UISprite>().spriteName	= "btn_icelandicon_5_activated";
			CommonButton7 ();
			CommonButton8 ();
			CommonButton9 ();
			CommonButton10 ();
			CommonButton12 ();
			CommonButton13 ();
			CommonButton14 ();

			SetEffectBtn(_button_11.transform.parent.localPosition);
		}
			break;
		case 11:
		{
			_button_12.GetComponent<UISprite>().spriteName	= "btn_icelandicon_6_activated";
			CommonButton7 ();
			CommonButton8 ();
			CommonButton9 ();
			CommonButton10 ();
			CommonButton11 ();
			CommonButton13 ();
			CommonButton14 ();

			SetEffectBtn(_button_12.transform.parent.localPosition);
		}
			break;
		case 12:
		{
			_button_13.GetComponent<UISprite>().spriteName	= "btn_icelandicon_7_activated";
			CommonButton7 ();
			CommonButton8 ();
			CommonButton9 ();
			CommonButton10 ();
			CommonButton11 ();
			CommonButton12 ();
			CommonButton14 ();

			SetEffectBtn(_button_13.transform.parent.localPosition);
		}
			break;
		case 13:
		{
			_button_14.GetComponent<UISprite>().spriteName	= "btn_icelandicon_8_activated";
			CommonButton7 ();
			CommonButton8 ();
			CommonButton9 ();
			CommonButton10 ();
			CommonButton11 ();
			CommonButton12 ();
			CommonButton13 ();

			SetEffectBtn(_button_14.transform.parent.localPosition);
		}
			break;
		}
		// Assigned even when no IceLand case matched.
		_selectButton		= selectindex;
	}
	
	/// <summary>
	/// Button 7 is drawn plain unconditionally, because every ViewContentsButton_IceLand branch
	/// sets its flag.
	/// </summary>
	public void CommonButton7()
	{
		_button_7.GetComponent<UISprite>().spriteName	= "btn_icelandicon_1";
	}
	
	/// <summary>
	/// CommonButton8 to CommonButton14 choose the plain or "_lock" IceLand sprite from their flag.
	/// </summary>
	public void CommonButton8()
	{
		if (_isButton8 == true)
		{
			_button_8.GetComponent<UISprite>().spriteName	= "btn_icelandicon_2";
		}
		else
		{
			_button_8.GetComponent<UISprite>().spriteName	= "btn_icelandicon_2_lock";
		}
	}
	
	public void CommonButton9()
	{
		if (_isButton9 == true)
		{
			_button_9.GetComponent<UISprite>().spriteName	= "btn_icelandicon_3";
		}
		else
		{
			_button_9.GetComponent<UISprite>().spriteName	= "btn_icelandicon_3_lock";
		}
	}
	
	public void CommonButton10()
	{
		if (_isButton10 == true)
		{
			_button_10.GetComponent<UISprite>().spriteName	= "btn_icelandicon_4";
		}
		else
		{
			_button_10.GetComponent<UISprite>().spriteName	= "btn_icelandicon_4_lock";
		}
	}
	
	public void CommonButton11()
	{
		if (_isButton11 == true)
		{
			_button_11.GetComponent<UISprite>().spriteName	= "btn_icelandicon_5";
		}
		else
		{
			_button_11.GetComponent<UISprite>().spriteName	= "btn_icelandicon_5_lock";
		}
	}
	
	public void CommonButton12()
	{
		if (_isButton12 == true)
		{
			_button_12.GetComponent<UISprite>().spriteName	= "btn_icelandicon_6";
		}
		else
		{
			_button_12.GetComponent<UISprite>().spriteName	= "btn_icelandicon_6_lock";
		}
	}
	
	public void CommonButton13()
	{
		if (_isButton13 == true)
		{
			_button_13.GetComponent<UISprite>().spriteName	= "btn_icelandicon_7";
		}
		else
		{
			_button_13.GetComponent<UISprite>().spriteName	= "btn_icelandicon_7_lock";
		}
	}
	
	public void CommonButton14()
	{
		if (_isButton14 == true)
		{
			_button_14.GetComponent<UISprite>().spriteName	= "btn_icelandicon_8";
		}
		else
		{
			_button_14.GetComponent<UISprite>().spriteName	= "btn_icelandicon_8_lock";
		}
	}
	
	
	#endregion
	
	#region DARKWOOD
	
	/// <summary>
	/// Darkwood counterpart for stage indices 14 to 21 and buttons 15 to 22, with icon numbers 1 to
	/// 8 inside the group.
	/// </summary>
	public void ViewContentsButton_Darkwood(int stagenum)
	{
		switch (stagenum)
		{
		// Index 14 is the first Darkwood stage: only button 15 responds.
		case 14:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1_activated";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2_lock";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3_lock";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4_lock";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5_lock";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6_lock";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7_lock";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8_lock";
			
			_selectButton		= 14;
			SetEffectBtn(_button_15.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= false;
			_isButton17			= false;
			_isButton18			= false;
			_isButton19			= false;
			_isButton20			= false;
			_isButton21			= false;
			_isButton22			= false;
		}
			break;
		case 15:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2_activated";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3_lock";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4_lock";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5_lock";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6_lock";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7_lock";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8_lock";
			
			_selectButton		= 15;
			SetEffectBtn(_button_16.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= true;
			_isButton17			= false;
			_isButton18			= false;
			_isButton19			= false;
			_isButton20			= false;
			_isButton21			= false;
			_isButton22			= false;
		}
			break;
		case 16:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3_activated";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4_lock";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5_lock";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6_lock";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7_lock";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8_lock";
			
			_selectButton		= 16;
			SetEffectBtn(_button_17.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= true;
			_isButton17			= true;
			_isButton18			= false;
			_isButton19			= false;
			_isButton20			= false;
			_isButton21			= false;
			_isButton22			= false;
		}
			break;
		case 17:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4_activated";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5_lock";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6_lock";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7_lock";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8_lock";
			
			_selectButton		= 17;
			SetEffectBtn(_button_18.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= true;
			_isButton17			= true;
			_isButton18			= true;
			_isButton19			= false;
			_isButton20			= false;
			_isButton21			= false;
			_isButton22			= false;
		}
			break;
		case 18:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5_activated";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6_lock";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7_lock";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8_lock";
			
			_selectButton		= 18;
			SetEffectBtn(_button_19.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= true;
			_isButton17			= true;
			_isButton18			= true;
			_isButton19			= true;
			_isButton20			= false;
			_isButton21			= false;
			_isButton22			= false;
		}
			break;
		case 19:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6_activated";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7_lock";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8_lock";
			
			_selectButton		= 19;
			SetEffectBtn(_button_20.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= true;
			_isButton17			= true;
			_isButton18			= true;
			_isButton19			= true;
			_isButton20			= true;
			_isButton21			= false;
			_isButton22			= false;
		}
			break;
		// Worked case stagenum 20: button 21 is activated, buttons 15 to 20 are plain and button
		// 22 is locked. Flags 15 to 21 are true.
		case 20:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7_activated";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8_lock";
			
			_selectButton		= 20;
			SetEffectBtn(_button_21.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= true;
			_isButton17			= true;
			_isButton18			= true;
			_isButton19			= true;
			_isButton20			= true;
			_isButton21			= true;
			_isButton22			= false;
		}
			break;
		case 21:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8_activated";
			
			_selectButton		= 21;
			SetEffectBtn(_button_22.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= true;
			_isButton17			= true;
			_isButton18			= true;
			_isButton19			= true;
			_isButton20			= true;
			_isButton21			= true;
			_isButton22			= true;
		}
			break;
		// Outside 14 to 21, all eight Darkwood buttons unlock and index 14 is selected.
		default:
		{
			_button_15.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_1_activated";
			_button_16.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_2";
			_button_17.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_3";
			_button_18.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_4";
			_button_19.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_5";
			_button_20.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_6";
			_button_21.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_7";
			_button_22.GetComponent<UISprite>().spriteName = "btn_darkwoodicon_8";
			
			_selectButton		= 14;
			SetEffectBtn(_button_15.transform.parent.localPosition);
			_isButton15			= true;
			_isButton16			= true;
			_isButton17			= true;
			_isButton18			= true;
			_isButton19			= true;
			_isButton20			= true;
			_isButton21			= true;
			_isButton22			= true;
		}
			break;
		}
	}
	
	
	/// <summary>
	/// Highlight move for Darkwood indices 14 to 21; the flags stay as ViewContentsButton_Darkwood
	/// left them.
	/// </summary>
	public void ChangeButtonDarkwood(int selectindex)
	{
		switch(selectindex)
		{
		case 14:
		{
			_button_15.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_1_activated";
			CommonButton16 ();
			CommonButton17 ();
			CommonButton18 ();
			CommonButton19 ();
			CommonButton20 ();
			CommonButton21 ();
			CommonButton22 ();

			SetEffectBtn(_button_15.transform.parent.localPosition);
		}
			break;
		case 15:
		{
			// Worked case: with flags 15 to 17 true, index 15 activates button 16, draws 15 and 17
			// plain, and locks 18 to 22.
			_button_16.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_2_activated";
			CommonButton15 ();
			CommonButton17 ();
			CommonButton18 ();
			CommonButton19 ();
			CommonButton20 ();
			CommonButton21 ();
			CommonButton22 ();

			SetEffectBtn(_button_16.transform.parent.localPosition);
		}
			break;
		case 16:
		{
			_button_17.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_3_activated";
			CommonButton15 ();
			CommonButton16 ();
			CommonButton18 ();
			CommonButton19 ();
			CommonButton20 ();
			CommonButton21 ();
			CommonButton22 ();

			SetEffectBtn(_button_17.transform.parent.localPosition);
		}
			break;
		case 17:
		{
			_button_18.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_4_activated";
			CommonButton15 ();
			CommonButton16 ();
			CommonButton17 ();
			CommonButton19 ();
			CommonButton20 ();
			CommonButton21 ();
			CommonButton22 ();

			SetEffectBtn(_button_18.transform.parent.localPosition);
		}
			break;
		case 18:
		{
			_button_19.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_5_activated";
			CommonButton15 ();
			CommonButton16 ();
			CommonButton17 ();
			CommonButton18 ();
			CommonButton20 ();
			CommonButton21 ();
			CommonButton22 ();

			SetEffectBtn(_button_19.transform.parent.localPosition);
		}
			break;
		case 19:
		{
			_button_20.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_6_activated";
			CommonButton15 ();
			CommonButton16 ();
			CommonButton17 ();
			CommonButton18 ();
			CommonButton19 ();
			CommonButton21 ();
			CommonButton22 ();

			SetEffectBtn(_button_20.transform.parent.localPosition);
		}
			break;
		case 20:
		{
			_button_21.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_7_activated";
			CommonButton15 ();
			CommonButton16 ();
			CommonButton17 ();
			CommonButton18 ();
			CommonButton19 ();
			CommonButton20 ();
			CommonButton22 ();

			SetEffectBtn(_button_21.transform.parent.localPosition);
		}
			break;
		case 21:
		{
			_button_22.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_8_activated";
			CommonButton15 ();
			CommonButton16 ();
			CommonButton17 ();
			CommonButton18 ();
			CommonButton19 ();
			CommonButton20 ();
			CommonButton21 ();

			SetEffectBtn(_button_22.transform.parent.localPosition);
		}
			break;
		}
		
		// Stored even when selectindex matched no case above.
		_selectButton		= selectindex;
	}
	
	/// <summary>
	/// Button 15 is always drawn plain when it is not selected.
	/// </summary>
	public void CommonButton15()
	{
		_button_15.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_1";
	}
	
	/// <summary>
	/// Buttons 16 to 22 choose their sprite from their flag, like the IceLand helpers.
	/// </summary>
	public void CommonButton16()
	{
		if (_isButton16 == true)
		{
			_button_16.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_2";
		}
		else
		{
			_button_16.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_2_lock";
		}
	}
	
	public void CommonButton17()
	{
		if (_isButton17 == true)
		{
			_button_17.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_3";
		}
		else
		{
			_button_17.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_3_lock";
		}
	}
	
	public void CommonButton18()
	{
		if (_isButton18 == true)
		{
			_button_18.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_4";
		}
		else
		{
			_button_18.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_4_lock";
		}
	}
	
	public void CommonButton19()
	{
		if (_isButton19 == true)
		{
			_button_19.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_5";
		}
		else
		{
			_button_19.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_5_lock";
		}
	}
	
	public void CommonButton20()
	{
		if (_isButton20 == true)
		{
			_button_20.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_6";
		}
		else
		{
			_button_20.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_6_lock";
		}
	}
	
	public void CommonButton21()
	{
		if (_isButton21 == true)
		{
			_button_21.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_7";
		}
		else
		{
			_button_21.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_7_lock";
		}
	}
	
	public void CommonButton22()
	{
		if (_isButton22 == true)
		{
			_button_22.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_8";
		}
		else
		{
			_button_22.GetComponent<UISprite>().spriteName	= "btn_darkwoodicon_8_lock";
		}
	}
	
	#endregion
	
	#region DESERT
	
	/// <summary>
	/// Desert counterpart for stage indices 22 to 30 and its nine buttons 23 to 31.
	/// </summary>
	public void ViewContentsButton_Desert(int stagenum)
	{
		switch (stagenum)
		{
		// Index 22 is the first Desert stage: only button 23 responds, and buttons 24 to 31 show
		// lock sprites.
		case 22:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1_activated";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2_lock";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3_lock";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4_lock";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5_lock";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6_lock";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7_lock";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8_lock";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_lock";
			
			_selectButton		= 22;
			SetEffectBtn(_button_23.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= false;
			_isButton25			= false;
			_isButton26			= false;
			_isButton27			= false;
			_isButton28			= false;
			_isButton29			= false;
			_isButton30			= false;
			_isButton31			= false;
		}
			break;
		case 23:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2_activated";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3_lock";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4_lock";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5_lock";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6_lock";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7_lock";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8_lock";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_lock";
			
			_selectButton		= 23;
			SetEffectBtn(_button_24.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= false;
			_isButton26			= false;
			_isButton27			= false;
			_isButton28			= false;
			_isButton29			= false;
			_isButton30			= false;
			_isButton31			= false;
		}
			break;
		case 24:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3_activated";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4_lock";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5_lock";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6_lock";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7_lock";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8_lock";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_lock";
			
			_selectButton		= 24;
			SetEffectBtn(_button_25.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= true;
			_isButton26			= false;
			_isButton27			= false;
			_isButton28			= false;
			_isButton29			= false;
			_isButton30			= false;
			_isButton31			= false;
		}
			break;
		case 25:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4_activated";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5_lock";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6_lock";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7_lock";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8_lock";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_lock";
			
			_selectButton		= 25;
			SetEffectBtn(_button_26.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= true;
			_isButton26			= true;
			_isButton27			= false;
			_isButton28			= false;
			_isButton29			= false;
			_isButton30			= false;
			_isButton31			= false;
		}
			break;
		case 26:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5_activated";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6_lock";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7_lock";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8_lock";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_lock";
			
			_selectButton		= 26;
			SetEffectBtn(_button_27.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= true;
			_isButton26			= true;
			_isButton27			= true;
			_isButton28			= false;
			_isButton29			= false;
			_isButton30			= false;
			_isButton31			= false;
		}
			break;
		case 27:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6_activated";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7_lock";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8_lock";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_lock";
			
			_selectButton		= 27;
			SetEffectBtn(_button_28.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= true;
			_isButton26			= true;
			_isButton27			= true;
			_isButton28			= true;
			_isButton29			= false;
			_isButton30			= false;
			_isButton31			= false;
		}
			break;
		case 28:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7_activated";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8_lock";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_lock";
			
			_selectButton		= 28;
			SetEffectBtn(_button_29.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= true;
			_isButton26			= true;
			_isButton27			= true;
			_isButton28			= true;
			_isButton29			= true;
			_isButton30			= false;
			_isButton31			= false;
		}
			break;
		case 29:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8_activated";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_lock";
			
			_selectButton		= 29;
			SetEffectBtn(_button_30.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= true;
			_isButton26			= true;
			_isButton27			= true;
			_isButton28			= true;
			_isButton29			= true;
			_isButton30			= true;
			_isButton31			= false;
		}
			break;
		// Index 30 is the last Desert case. It leaves all nine flags true, like the default
		// branch, but with the ninth icon activated instead of the first.
		case 30:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9_activated";
			
			_selectButton		= 30;
			SetEffectBtn(_button_31.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= true;
			_isButton26			= true;
			_isButton27			= true;
			_isButton28			= true;
			_isButton29			= true;
			_isButton30			= true;
			_isButton31			= true;
		}
			break;
		// Values outside 22 to 30 select index 22 with every Desert button unlocked.
		default:
		{
			_button_23.GetComponent<UISprite>().spriteName = "btn_deserticon_1_activated";
			_button_24.GetComponent<UISprite>().spriteName = "btn_deserticon_2";
			_button_25.GetComponent<UISprite>().spriteName = "btn_deserticon_3";
			_button_26.GetComponent<UISprite>().spriteName = "btn_deserticon_4";
			_button_27.GetComponent<UISprite>().spriteName = "btn_deserticon_5";
			_button_28.GetComponent<UISprite>().spriteName = "btn_deserticon_6";
			_button_29.GetComponent<UISprite>().spriteName = "btn_deserticon_7";
			_button_30.GetComponent<UISprite>().spriteName = "btn_deserticon_8";
			_button_31.GetComponent<UISprite>().spriteName = "btn_deserticon_9";
			
			_selectButton		= 22;
			SetEffectBtn(_button_23.transform.parent.localPosition);
			_isButton23			= true;
			_isButton24			= true;
			_isButton25			= true;
			_isButton26			= true;
			_isButton27			= true;
			_isButton28			= true;
			_isButton29			= true;
			_isButton30			= true;
			_isButton31			= true;
		}
			break;
		}
	}
	
	
	/// <summary>
	/// Desert highlight move for indices 22 to 30. The non-selected buttons are redrawn through
	/// CommonButton23 to CommonButton31.
	/// </summary>
	public void ChangeButtonDesert(int selectindex)
	{
		switch(selectindex)
		{
		case 22:
		{
			_button_23.GetComponent<UISprite>().spriteName	= "btn_deserticon_1_activated";
			CommonButton24 ();
			CommonButton25 ();
			CommonButton26 ();
			CommonButton27 ();
			CommonButton28 ();
			CommonButton29 ();
			CommonButton30 ();
			CommonButton31 ();

			SetEffectBtn(_button_23.transform.parent.localPosition);
		}
			break;
		case 23:
		{
			// Worked case: with flags 23 to 26 true, index 23 activates button 24, draws 23, 25
			// and 26 plain, and locks 27 to 31.
			_button_24.GetComponent<UISprite>().spriteName	= "btn_deserticon_2_activated";
			CommonButton23 ();
			CommonButton25 ();
			CommonButton26 ();
			CommonButton27 ();
			CommonButton28 ();
			CommonButton29 ();
			CommonButton30 ();
			CommonButton31 ();

			SetEffectBtn(_button_24.transform.parent.localPosition);
		}
			break;
		case 24:
		{
			_button_25.GetComponent<UISprite>().spriteName	= "btn_deserticon_3_activated";
			CommonButton23 ();
			CommonButton24 ();
			CommonButton26 ();
			CommonButton27 ();
			CommonButton28 ();
			CommonButton29 ();
			CommonButton30 ();
			CommonButton31 ();

			SetEffectBtn(_button_25.transform.parent.localPosition);
		}
			break;
		case 25:
		{
			_button_26.GetComponent<UISprite>().spriteName	= "btn_deserticon_4_activated";
			CommonButton23 ();
			CommonButton24 ();
			CommonButton25 ();
			CommonButton27 ();
			CommonButton28 ();
			CommonButton29 ();
			CommonButton30 ();
			CommonButton31 ();

			SetEffectBtn(_button_26.transform.parent.localPosition);
		}
			break;
		case 26:
		{
			_button_27.GetComponent<UISprite>().spriteName	= "btn_deserticon_5_activated";
			CommonButton23 ();
			CommonButton24 ();
			CommonButton25 ();
			CommonButton26 ();
			CommonButton28 ();
			CommonButton29 ();
			CommonButton30 ();
			CommonButton31 ();

			SetEffectBtn(_button_27.transform.parent.localPosition);
		}
			break;
		case 27:
		{
			_button_28.GetComponent<UISprite>().spriteName	= "btn_deserticon_6_activated";
			CommonButton23 ();
			CommonButton24 ();
			CommonButton25 ();
			CommonButton26 ();
			CommonButton27 ();
			CommonButton29 ();
			CommonButton30 ();
			CommonButton31 ();

			SetEffectBtn(_button_28.transform.parent.localPosition);
		}
			break;
		case 28:
		{
			_button_29.GetComponent<UISprite>().spriteName	= "btn_deserticon_7_activated";
			CommonButton23 ();
			CommonButton24 ();
			CommonButton25 ();
			CommonButton26 ();
			CommonButton27 ();
			CommonButton28 ();
			CommonButton30 ();
			CommonButton31 ();

			SetEffectBtn(_button_29.transform.parent.localPosition);
		}
			break;
		case 29:
		{
			_button_30.GetComponent<UISprite>().spriteName	= "btn_deserticon_8_activated";
			CommonButton23 ();
			CommonButton24 ();
			CommonButton25 ();
			CommonButton26 ();
			CommonButton27 ();
			CommonButton28 ();
			CommonButton29 ();
			CommonButton31 ();

			SetEffectBtn(_button_30.transform.parent.localPosition);
		}
			break;
		case 30:
		{
			_button_31.GetComponent<UISprite>().spriteName	= "btn_deserticon_9_activated";
			CommonButton23 ();
			CommonButton24 ();
			CommonButton25 ();
			CommonButton26 ();
			CommonButton27 ();
			CommonButton28 ();
			CommonButton29 ();
			CommonButton30 ();

			SetEffectBtn(_button_31.transform.parent.localPosition);
		}
			break;
		}
		
		// Stored for any value, matched or not.
		_selectButton		= selectindex;
	}
	
	/// <summary>
	/// Button 23 is always drawn plain when it is not selected.
	/// </summary>
	public void CommonButton23()
	{
		_button_23.GetComponent<UISprite>().spriteName	= "btn_deserticon_1";
	}
	
	/// <summary>
	/// Buttons 24 to 31 choose their sprite from their flag.
	/// </summary>
	public void CommonButton24()
	{
		if (_isButton24 == true)
		{
			_button_24.GetComponent<UISprite>().spriteName	= "btn_deserticon_2";
		}
		else
		{
			_button_24.GetComponent<UISprite>().spriteName	= "btn_deserticon_2_lock";
		}
	}
	
	public void CommonButton25()
	{
		if (_isButton25 == true)
		{
			_button_25.GetComponent<UISprite>().spriteName	= "btn_deserticon_3";
		}
		else
		{
			_button_25.GetComponent<UISprite>().spriteName	= "btn_deserticon_3_lock";
		}
	}
	
	public void CommonButton26()
	{
		if (_isButton26 == true)
		{
			_button_26.GetComponent<UISprite>().spriteName	= "btn_deserticon_4";
		}
		else
		{
			_button_26.GetComponent<UISprite>().spriteName	= "btn_deserticon_4_lock";
		}
	}
	
	public void CommonButton27()
	{
		if (_isButton27 == true)
		{
			_button_27.GetComponent<UISprite>().spriteName	= "btn_deserticon_5";
		}
		else
		{
			_button_27.GetComponent<UISprite>().spriteName	= "btn_deserticon_5_lock";
		}
	}
	
	public void CommonButton28()
	{
		if (_isButton28 == true)
		{
			_button_28.GetComponent<UISprite>().spriteName	= "btn_deserticon_6";
		}
		else
		{
			_button_28.GetComponent<UISprite>().spriteName	= "btn_deserticon_6_lock";
		}
	}
	
	public void CommonButton29()
	{
		if (_isButton29 == true)
		{
			_button_29.GetComponent<UISprite>().spriteName	= "btn_deserticon_7";
		}
		else
		{
			_button_29.GetComponent<UISprite>().spriteName	= "btn_deserticon_7_lock";
		}
	}
	
	public void CommonButton30()
	{
		if (_isButton30 == true)
		{
			_button_30.GetComponent<UISprite>().spriteName	= "btn_deserticon_8";
		}
		else
		{
			_button_30.GetComponent<UISprite>().spriteName	= "btn_deserticon_8_lock";
		}
	}
	
	public void CommonButton31()
	{
		if (_isButton31 == true)
		{
			_button_31.GetComponent<UISprite>().spriteName	= "btn_deserticon_9";
		}
		else
		{
			_button_31.GetComponent<UISprite>().spriteName	= "btn_deserticon_9_lock";
		}
	}
	
	#endregion
	
	#region MAGMA
	
	/// <summary>
	/// Magma counterpart for stage indices 31 to 39 and buttons 32 to 40.
	/// </summary>
	public void ViewContentsButton_Magma(int stagenum)
	{
		switch (stagenum)
		{
		// Index 31 is the first Magma stage: only button 32 is unlocked, and it is drawn
		// activated.
		case 31:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1_activated";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2_lock";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3_lock";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4_lock";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5_lock";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6_lock";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7_lock";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8_lock";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_lock";
			
			_selectButton		= 31;
			SetEffectBtn(_button_32.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= false;
			_isButton34			= false;
			_isButton35			= false;
			_isButton36			= false;
			_isButton37			= false;
			_isButton38			= false;
			_isButton39			= false;
			_isButton40			= false;
		}
			break;
		case 32:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2_activated";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3_lock";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4_lock";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5_lock";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6_lock";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7_lock";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8_lock";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_lock";
			
			_selectButton		= 32;
			SetEffectBtn(_button_33.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= false;
			_isButton35			= false;
			_isButton36			= false;
			_isButton37			= false;
			_isButton38			= false;
			_isButton39			= false;
			_isButton40			= false;
		}
			break;
		case 33:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3_activated";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4_lock";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5_lock";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6_lock";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7_lock";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8_lock";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_lock";
			
			_selectButton		= 33;
			SetEffectBtn(_button_34.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= true;
			_isButton35			= false;
			_isButton36			= false;
			_isButton37			= false;
			_isButton38			= false;
			_isButton39			= false;
			_isButton40			= false;
		}
			break;
		case 34:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4_activated";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5_lock";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6_lock";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7_lock";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8_lock";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_lock";
			
			_selectButton		= 34;
			SetEffectBtn(_button_35.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= true;
			_isButton35			= true;
			_isButton36			= false;
			_isButton37			= false;
			_isButton38			= false;
			_isButton39			= false;
			_isButton40			= false;
		}
			break;
		case 35:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5_activated";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6_lock";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7_lock";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8_lock";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_lock";
			
			_selectButton		= 35;
			SetEffectBtn(_button_36.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= true;
			_isButton35			= true;
			_isButton36			= true;
			_isButton37			= false;
			_isButton38			= false;
			_isButton39			= false;
			_isButton40			= false;
		}
			break;
		case 36:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6_activated";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7_lock";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8_lock";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_lock";
			
			_selectButton		= 36;
			SetEffectBtn(_button_37.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= true;
			_isButton35			= true;
			_isButton36			= true;
			_isButton37			= true;
			_isButton38			= false;
			_isButton39			= false;
			_isButton40			= false;
		}
			break;
		case 37:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7_activated";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8_lock";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_lock";
			
			_selectButton		= 37;
			SetEffectBtn(_button_38.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= true;
			_isButton35			= true;
			_isButton36			= true;
			_isButton37			= true;
			_isButton38			= true;
			_isButton39			= false;
			_isButton40			= false;
		}
			break;
		case 38:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8_activated";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_lock";
			
			_selectButton		= 38;
			SetEffectBtn(_button_39.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= true;
			_isButton35			= true;
			_isButton36			= true;
			_isButton37			= true;
			_isButton38			= true;
			_isButton39			= true;
			_isButton40			= false;
		}
			break;
		case 39:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9_activated";
			
			_selectButton		= 39;
			SetEffectBtn(_button_40.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= true;
			_isButton35			= true;
			_isButton36			= true;
			_isButton37			= true;
			_isButton38			= true;
			_isButton39			= true;
			_isButton40			= true;
		}
			break;
		// Values outside 31 to 39 select index 31 with every Magma button unlocked.
		default:
		{
			_button_32.GetComponent<UISprite>().spriteName = "btn_magmaicon_1_activated";
			_button_33.GetComponent<UISprite>().spriteName = "btn_magmaicon_2";
			_button_34.GetComponent<UISprite>().spriteName = "btn_magmaicon_3";
			_button_35.GetComponent<UISprite>().spriteName = "btn_magmaicon_4";
			_button_36.GetComponent<UISprite>().spriteName = "btn_magmaicon_5";
			_button_37.GetComponent<UISprite>().spriteName = "btn_magmaicon_6";
			_button_38.GetComponent<UISprite>().spriteName = "btn_magmaicon_7";
			_button_39.GetComponent<UISprite>().spriteName = "btn_magmaicon_8";
			_button_40.GetComponent<UISprite>().spriteName = "btn_magmaicon_9";
			
			_selectButton		= 31;
			SetEffectBtn(_button_32.transform.parent.localPosition);
			_isButton32			= true;
			_isButton33			= true;
			_isButton34			= true;
			_isButton35			= true;
			_isButton36			= true;
			_isButton37			= true;
			_isButton38			= true;
			_isButton39			= true;
			_isButton40			= true;
		}
			break;
		}
	}
	
	
	/// <summary>
	/// Magma highlight move for indices 31 to 39; the flags are read, never written.
	/// </summary>
	public void ChangeButtonMagma(int selectindex)
	{
		switch(selectindex)
		{
		case 31:
		{
			_button_32.GetComponent<UISprite>().spriteName	= "btn_magmaicon_1_activated";
			CommonButton33 ();
			CommonButton34 ();
			CommonButton35 ();
			CommonButton36 ();
			CommonButton37 ();
			CommonButton38 ();
			CommonButton39 ();
			CommonButton40 ();

			SetEffectBtn(_button_32.transform.parent.localPosition);
		}
			break;
		case 32:
		{
			// Worked case: with flags 32 to 34 true, index 32 activates button 33, draws 32 and 34
			// plain, and locks 35 to 40.
			_button_33.GetComponent<UISprite>().spriteName	= "btn_magmaicon_2_activated";
			CommonButton32 ();
			CommonButton34 ();
			CommonButton35 ();
			CommonButton36 ();
			CommonButton37 ();
			CommonButton38 ();
			CommonButton39 ();
			CommonButton40 ();

			SetEffectBtn(_button_33.transform.parent.localPosition);
		}
			break;
		case 33:
		{
			_button_34.GetComponent<UISprite>().spriteName	= "btn_magmaicon_3_activated";
			CommonButton32 ();
			CommonButton33 ();
			CommonButton35 ();
			CommonButton36 ();
			CommonButton37 ();
			CommonButton38 ();
			CommonButton39 ();
			CommonButton40 ();

			SetEffectBtn(_button_34.transform.parent.localPosition);
		}
			break;
		case 34:
		{
			_button_35.GetComponent<UISprite>().spriteName	= "btn_magmaicon_4_activated";
			CommonButton32 ();
			CommonButton33 ();
			CommonButton34 ();
			CommonButton36 ();
			CommonButton37 ();
			CommonButton38 ();
			CommonButton39 ();
			CommonButton40 ();

			SetEffectBtn(_button_35.transform.parent.localPosition);
		}
			break;
		case 35:
		{
			_button_36.GetComponent<UISprite>().spriteName	= "btn_magmaicon_5_activated";
			CommonButton32 ();
			CommonButton33 ();
			CommonButton34 ();
			CommonButton35 ();
			CommonButton37 ();
			CommonButton38 ();
			CommonButton39 ();
			CommonButton40 ();

			SetEffectBtn(_button_36.transform.parent.localPosition);
		}
			break;
		case 36:
		{
			_button_37.GetComponent<UISprite>().spriteName	= "btn_magmaicon_6_activated";
			CommonButton32 ();
			CommonButton33 ();
			CommonButton34 ();
			CommonButton35 ();
			CommonButton36 ();
			CommonButton38 ();
			CommonButton39 ();
			CommonButton40 ();

			SetEffectBtn(_button_37.transform.parent.localPosition);
		}
			break;
		case 37:
		{
			_button_38.GetComponent<UISprite>().spriteName	= "btn_magmaicon_7_activated";
			CommonButton32 ();
			CommonButton33 ();
			CommonButton34 ();
			CommonButton35 ();
			CommonButton36 ();
			CommonButton37 ();
			CommonButton39 ();
			CommonButton40 ();

			SetEffectBtn(_button_38.transform.parent.localPosition);
		}
			break;
		case 38:
		{
			_button_39.GetComponent<UISprite>().spriteName	= "btn_magmaicon_8_activated";
			CommonButton32 ();
			CommonButton33 ();
			CommonButton34 ();
			CommonButton35 ();
			CommonButton36 ();
			CommonButton37 ();
			CommonButton38 ();
			CommonButton40 ();

			SetEffectBtn(_button_39.transform.parent.localPosition);
		}
			break;
		case 39:
		{
			_button_40.GetComponent<UISprite>().spriteName	= "btn_magmaicon_9_activated";
			CommonButton32 ();
			CommonButton33 ();
			CommonButton34 ();
			CommonButton35 ();
			CommonButton36 ();
			CommonButton37 ();
			CommonButton38 ();
			CommonButton39 ();

			SetEffectBtn(_button_40.transform.parent.localPosition);
		}
			break;
		}
		
		// Stored for any value, matched or not.
		_selectButton		= selectindex;
	}
	
	/// <summary>
	/// Button 32 is always drawn plain when it is not selected.
	/// </summary>
	public void CommonButton32()
	{
		_button_32.GetComponent<UISprite>().spriteName	= "btn_magmaicon_1";
	}
	
	/// <summary>
	/// Buttons 33 to 40 choose their sprite from their flag.
	/// </summary>
	public void CommonButton33()
	{
		if (_isButton33 == true)
		{
			_button_33.GetComponent<UISprite>().spriteName	= "btn_magmaicon_2";
		}
		else
		{
			_button_33.GetComponent<UISprite>().spriteName	= "btn_magmaicon_2_lock";
		}
	}
	
	public void CommonButton34()
	{
		if (_isButton34 == true)
		{
			_button_34.GetComponent<UISprite>().spriteName	= "btn_magmaicon_3";
		}
		else
		{
			_button_34.GetComponent<UISprite>().spriteName	= "btn_magmaicon_3_lock";
		}
	}
	
	public void CommonButton35()
	{
		if (_isButton35 == true)
		{
			_button_35.GetComponent<UISprite>().spriteName	= "btn_magmaicon_4";
		}
		else
		{
			_button_35.GetComponent<UISprite>().spriteName	= "btn_magmaicon_4_lock";
		}
	}
	
	public void CommonButton36()
	{
		if (_isButton36 == true)
		{
			_button_36.GetComponent<UISprite>().spriteName	= "btn_magmaicon_5";
		}
		else
		{
			_button_36.GetComponent<UISprite>().spriteName	= "btn_magmaicon_5_lock";
		}
	}
	
	public void CommonButton37()
	{
		if (_isButton37 == true)
		{
			_button_37.GetComponent<UISprite>().spriteName	= "btn_magmaicon_6";
		}
		else
		{
			_button_37.GetComponent<UISprite>().spriteName	= "btn_magmaicon_6_lock";
		}
	}
	
	public void CommonButton38()
	{
		if (_isButton38 == true)
		{
			_button_38.GetComponent<UISprite>().spriteName	= "btn_magmaicon_7";
		}
		else
		{
			_button_38.GetComponent<UISprite>().spriteName	= "btn_magmaicon_7_lock";
		}
	}
	
	public void CommonButton39()
	{
		if (_isButton39 == true)
		{
			_button_39.GetComponent<UISprite>().spriteName	= "btn_magmaicon_8";
		}
		else
		{
			_button_39.GetComponent<UISprite>().spriteName	= "btn_magmaicon_8_lock";
		}
	}
	
	public void CommonButton40()
	{
		if (_isButton40 == true)
		{
			_button_40.GetComponent<UISprite>().spriteName	= "btn_magmaicon_9";
		}
		else
		{
			_button_40.GetComponent<UISprite>().spriteName	= "btn_magmaicon_9_lock";
		}
	}
	
	#endregion
	
	#region DARK WORM

	/// <summary>
	/// Darkworm counterpart for stage indices 40 to 45 and buttons 41 to 46. ViewArea calls it only
	/// after the open check has passed.
	/// </summary>
	public void ViewContentsButton_Darkworm(int stagenum)
	{
		switch (stagenum)
		{
		// Index 40 is the first Darkworm stage: only button 41 responds.
		case 40:
		{
			_button_41.GetComponent<UISprite>().spriteName = "btn_darkwormicon_1_activated";
			_button_42.GetComponent<UISprite>().spriteName = "btn_darkwormicon_2_lock";
			_button_43.GetComponent<UISprite>().spriteName = "btn_darkwormicon_3_lock";
			_button_44.GetComponent<UISprite>().spriteName = "btn_darkwormicon_4_lock";
			_button_45.GetComponent<UISprite>().spriteName = "btn_darkwormicon_5_lock";
			_button_46.GetComponent<UISprite>().spriteName = "btn_darkwormicon_6_lock";
			
			_selectButton		= 40;
			SetEffectBtn(_button_41.transform.parent.localPosition);
			_isButton41			= true;
			_isButton42			= false;
			_isButton43			= false;
			_isButton44			= false;
			_isButton45			= false;
			_isButton46			= false;
		}
			break;
		case 41:
		{
			_button_41.GetComponent<UISprite>().spriteName = "btn_darkwormicon_1";
			_button_42.GetComponent<UISprite>().spriteName = "btn_darkwormicon_2_activated";
			_button_43.GetComponent<UISprite>().spriteName = "btn_darkwormicon_3_lock";
			_button_44.GetComponent<UISprite>().spriteName = "btn_darkwormicon_4_lock";
			_button_45.GetComponent<UISprite>().spriteName = "btn_darkwormicon_5_lock";
			_button_46.GetComponent<UISprite>().spriteName = "btn_darkwormicon_6_lock";
			
			_selectButton		= 41;
			SetEffectBtn(_button_42.transform.parent.localPosition);
			_isButton41			= true;
			_isButton42			= true;
			_isButton43			= false;
			_isButton44			= false;
			_isButton45			= false;
			_isButton46			= false;
		}
			break;
		case 42:
		{
			_button_41.GetComponent<UISprite>().spriteName = "btn_darkwormicon_1";
			_button_42.GetComponent<UISprite>().spriteName = "btn_darkwormicon_2";
			_button_43.GetComponent<UISprite>().spriteName = "btn_darkwormicon_3_activated";
			_button_44.GetComponent<UISprite>().spriteName = "btn_darkwormicon_4_lock";
			_button_45.GetComponent<UISprite>().spriteName = "btn_darkwormicon_5_lock";
			_button_46.GetComponent<UISprite>().spriteName = "btn_darkwormicon_6_lock";
			
			_selectButton		= 42;
			SetEffectBtn(_button_43.transform.parent.localPosition);
			_isButton41			= true;
			_isButton42			= true;
			_isButton43			= true;
			_isButton44			= false;
			_isButton45			= false;
			_isButton46			= false;
		}
			break;
		case 43:
		{
			_button_41.GetComponent<UISprite>().spriteName = "btn_darkwormicon_1";
			_button_42.GetComponent<UISprite>().spriteName = "btn_darkwormicon_2";
			_button_43.GetComponent<UISprite>().spriteName = "btn_darkwormicon_3";
			_button_44.GetComponent<UISprite>().spriteName = "btn_darkwormicon_4_activated";
			_button_45.GetComponent<UISprite>().spriteName = "btn_darkwormicon_5_lock";
			_button_46.GetComponent<UISprite>().spriteName = "btn_darkwormicon_6_lock";
			
			_selectButton		= 43;
			SetEffectBtn(_button_44.transform.parent.localPosition);
			_isButton41			= true;
			_isButton42			= true;
			_isButton43			= true;
			_isButton44			= true;
			_isButton45			= false;
			_isButton46			= false;
		}
			break;
		case 44:
		{
			_button_41.GetComponent<UISprite>().spriteName = "btn_darkwormicon_1";
			_button_42.GetComponent<UISprite>().spriteName = "btn_darkwormicon_2";
			_button_43.GetComponent<UISprite>().spriteName = "btn_darkwormicon_3";
			_button_44.GetComponent<UISprite>().spriteName = "btn_darkwormicon_4";
			_button_45.GetComponent<UISprite>().spriteName = "btn_darkwormicon_5_activated";
			_button_46.GetComponent<UISprite>().spriteName = "btn_darkwormicon_6_lock";
			
			_selectButton		= 44;
			SetEffectBtn(_button_45.transform.parent.localPosition);
			_isButton41			= true;
			_isButton42			= true;
			_isButton43			= true;
			_isButton44			= true;
			_isButton45			= true;
			_isButton46			= false;
		}
			break;
		case 45:
		{
			_button_41.GetComponent<UISprite>().spriteName = "btn_darkwormicon_1";
			_button_42.GetComponent<UISprite>().spriteName = "btn_darkwormicon_2";
			_button_43.GetComponent<UISprite>().spriteName = "btn_darkwormicon_3";
			_button_44.GetComponent<UISprite>().spriteName = "btn_darkwormicon_4";
			_button_45.GetComponent<UISprite>().spriteName = "btn_darkwormicon_5";
			_button_46.GetComponent<UISprite>().spriteName = "btn_darkwormicon_6_activated";
			
			_selectButton		= 45;
			SetEffectBtn(_button_46.transform.parent.localPosition);
			_isButton41			= true;
			_isButton42			= true;
			_isButton43			= true;
			_isButton44			= true;
			_isButton45			= true;
			_isButton46			= true;
		}
			break;
		// Values outside 40 to 45 select index 40 with all six buttons unlocked.
		default:
		{
			_button_41.GetComponent<UISprite>().spriteName = "btn_darkwormicon_1_activated";
			_button_42.GetComponent<UISprite>().spriteName = "btn_darkwormicon_2";
			_button_43.GetComponent<UISprite>().spriteName = "btn_darkwormicon_3";
			_button_44.GetComponent<UISprite>().spriteName = "btn_darkwormicon_4";
			_button_45.GetComponent<UISprite>().spriteName = "btn_darkwormicon_5";
			_button_46.GetComponent<UISprite>().spriteName = "btn_darkwormicon_6";
			
			_selectButton		= 40;
			SetEffectBtn(_button_41.transform.parent.localPosition);
			_isButton41			= true;
			_isButton42			= true;
			_isButton43			= true;
			_isButton44			= true;
			_isButton45			= true;
			_isButton46			= true;
		}
			break;
		}
	}
	
	/// <summary>
	/// Puts the Darkworm group in a fully locked state. The preview is replaced by the continue
	/// sprite, every button gets its "_lock" sprite, the effect is hidden, and all six flags are
	/// cleared so the Darkworm click handlers ignore input.
	/// </summary>
	public void DarkwormLocked()
	{
		_avatar_Texture.SetActive(false);
		_spr_bg.SetActive(false);
		_spr_continue.SetActive(true);

		// The first Darkworm button also gets its lock sprite here; no ViewContentsButton branch
		// does this for the first button of a group.
		_button_41.GetComponent<UISprite>().spriteName = "btn_darkwormicon_1_lock";
		_button_42.GetComponent<UISprite>().spriteName = "btn_darkwormicon_2_lock";
		_button_43.GetComponent<UISprite>().spriteName = "btn_darkwormicon_3_lock";
		_button_44.GetComponent<UISprite>().spriteName = "btn_darkwormicon_4_lock";
		_button_45.GetComponent<UISprite>().spriteName = "btn_darkwormicon_5_lock";
		_button_46.GetComponent<UISprite>().spriteName = "btn_darkwormicon_6_lock";
		
		// _selectButton still moves to 40, the first Darkworm index, so SelectButton and
		// ClickStartCampaign see that index while the group is locked.
		_selectButton		= 40;
		// Once hidden, the effect reappears only when SetEffectBtn runs again through ViewArea or
		// a highlight move.
		_campaign_btnEffect.SetActive(false);
		_isButton41			= false;
		_isButton42			= false;
		_isButton43			= false;
		_isButton44			= false;
		_isButton45			= false;
		_isButton46			= false;
	}
	
	/// <summary>
	/// Darkworm highlight move for indices 40 to 45.
	/// </summary>
	public void ChangeButtonDarkworm(int selectindex)
	{
		switch(selectindex)
		{
		case 40:
		{
			// Worked case: with flags 41 to 43 true, index 40 activates button 41, draws 42 and 43
			// plain, and locks 44 to 46.
			_button_41.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_1_activated";
			CommonButton42 ();
			CommonButton43 ();
			CommonButton44 ();
			CommonButton45 ();
			CommonButton46 ();

			SetEffectBtn(_button_41.transform.parent.localPosition);
		}
			break;
		case 41:
		{
			_button_42.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_2_activated";
			CommonButton41 ();
			CommonButton43 ();
			CommonButton44 ();
			CommonButton45 ();
			CommonButton46 ();

			SetEffectBtn(_button_42.transform.parent.localPosition);
		}
			break;
		case 42:
		{
			_button_43.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_3_activated";
			CommonButton41 ();
			CommonButton42 ();
			CommonButton44 ();
			CommonButton45 ();
			CommonButton46 ();

			SetEffectBtn(_button_43.transform.parent.localPosition);
		}
			break;
		case 43:
		{
			_button_44.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_4_activated";
			CommonButton41 ();
			CommonButton42 ();
			CommonButton43 ();
			CommonButton45 ();
			CommonButton46 ();

			SetEffectBtn(_button_44.transform.parent.localPosition);
		}
			break;
		case 44:
		{
			_button_45.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_5_activated";
			CommonButton41 ();
			CommonButton42 ();
			CommonButton43 ();
			CommonButton44 ();
			CommonButton46 ();

			SetEffectBtn(_button_45.transform.parent.localPosition);
		}
			break;
		case 45:
		{
			_button_46.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_6_activated";
			CommonButton41 ();
			CommonButton42 ();
			CommonButton43 ();
			CommonButton44 ();
			CommonButton45 ();

			SetEffectBtn(_button_46.transform.parent.localPosition);
		}
			break;
		}
		
		// Stored for any value, matched or not.
		_selectButton		= selectindex;
	}
	
	/// <summary>
	/// Button 41 is drawn plain without checking its flag. The handlers in this class that lead
	/// here run only while the group is unlocked.
	/// </summary>
	public void CommonButton41()
	{
		_button_41.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_1";
	}
	
	/// <summary>
	/// Buttons 42 to 46 choose their sprite from their flag.
	/// </summary>
	public void CommonButton42()
	{
		if (_isButton42 == true)
		{
			_button_42.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_2";
		}
		else
		{
			_button_42.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_2_lock";
		}
	}
	
	public void CommonButton43()
	{
		if (_isButton43 == true)
		{
			_button_43.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_3";
		}
		else
		{
			_button_43.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_3_lock";
		}
	}
	
	public void CommonButton44()
	{
		if (_isButton44 == true)
		{
			_button_44.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_4";
		}
		else
		{
			_button_44.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_4_lock";
		}
	}
	
	public void CommonButton45()
	{
		if (_isButton45 == true)
		{
			_button_45.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_5";
		}
		else
		{
			_button_45.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_5_lock";
		}
	}
	
	public void CommonButton46()
	{
		if (_isButton46 == true)
		{
			_button_46.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_6";
		}
		else
		{
			_button_46.GetComponent<UISprite>().spriteName	= "btn_darkwormicon_6_lock";
		}
	}
	
	#endregion
	
	
	/// <summary>
	/// Caches the area roots, the preview objects, the reward slots, the caption label and the
	/// effect by exact GameObject name.
	/// </summary>
	public void SettingObject()
	{
		// This overload skips inactive objects, so each named child must be active when Awake
		// runs. The list also includes this object's own transform.
		Transform[] obj		= GetComponentsInChildren<Transform>();
		// Each match overwrites its field, so if two children share a name, the one later in the
		// traversal wins. A name that never appears leaves its field null.
		foreach (Transform objitem in obj)
		{
			if (objitem.gameObject.name == "Humeric")
			{
				_humeric			= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "IceLand")
			{
				_iceland			= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "Darkwood")
			{
				_darkwood			= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "Desert")
			{
				_desert				= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "Magma")
			{
				_magma				= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "Darkworm")
			{
				_darkworm			= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "AvatarTexture")
			{
				_avatar_Texture		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "CampLabel")
			{
				_campaign_Label		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "RewardItem1Btn")
			{
				// Slot numbers in the child names start at 1, while the array slots start at 0.
				_btn_Reward[0]		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "RewardItem2Btn")
			{
				_btn_Reward[1]		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "RewardItem3Btn")
			{
				_btn_Reward[2]	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "RewardItem4Btn")
			{
				_btn_Reward[3]	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "reward1Back")
			{
				_btn_Reward_Back[0]	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "reward2Back")
			{
				_btn_Reward_Back[1]	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "reward3Back")
			{
				_btn_Reward_Back[2]	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "reward4Back")
			{
				_btn_Reward_Back[3]	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "RewardItem_Label")
			{
				_label_Reward		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "BtnIconani")
			{
				_campaign_btnEffect	= objitem.gameObject;
			}
		}
	}
	
	/// <summary>
	/// Caches the 46 stage buttons from children named "1_Back" to "46_Back", plus the two sprites
	/// that ViewArea and DarkwormLocked toggle.
	/// </summary>
	public void SettingObjectButton()
	{
		Transform[] obj	= GetComponentsInChildren<Transform>();
		foreach (Transform objitem in obj)
		{
			// The name N_Back goes to _button_N, which the rest of the class treats as stage index
			// N - 1.
			if (objitem.gameObject.name == "1_Back")
			{
				_button_1	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "2_Back")
			{
				_button_2	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "3_Back")
			{
				_button_3	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "4_Back")
			{
				_button_4	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "5_Back")
			{
				_button_5	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "6_Back")
			{
				_button_6	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "7_Back")
			{
				_button_7	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "8_Back")
			{
				_button_8	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "9_Back")
			{
				_button_9	= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "10_Back")
			{
				_button_10		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "11_Back")
			{
				_button_11		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "12_Back")
			{
				_button_12		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "13_Back")
			{
				_button_13		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "14_Back")
			{
				_button_14		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "15_Back")
			{
				_button_15		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "16_Back")
			{
				_button_16		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "17_Back")
			{
				_button_17		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "18_Back")
			{
				_button_18		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "19_Back")
			{
				_button_19		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "20_Back")
			{
				_button_20		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "21_Back")
			{
				_button_21		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "22_Back")
			{
				_button_22		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "23_Back")
			{
				_button_23		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "24_Back")
			{
				_button_24		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "25_Back")
			{
				_button_25		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "26_Back")
			{
				_button_26		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "27_Back")
			{
				_button_27		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "28_Back")
			{
				_button_28		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "29_Back")
			{
				_button_29		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "30_Back")
			{
				_button_30		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "31_Back")
			{
				_button_31		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "32_Back")
			{
				_button_32		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "33_Back")
			{
				_button_33		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "34_Back")
			{
				_button_34		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "35_Back")
			{
				_button_35		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "36_Back")
			{
				_button_36		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "37_Back")
			{
				_button_37		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "38_Back")
			{
				_button_38		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "39_Back")
			{
				_button_39		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "40_Back")
			{
				_button_40		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "41_Back")
			{
				_button_41		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "42_Back")
			{
				_button_42		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "43_Back")
			{
				_button_43		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "44_Back")
			{
				_button_44		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "45_Back")
			{
				_button_45		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "46_Back")
			{
				_button_46		= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "Spr_BG")
			{
				_spr_bg			= objitem.gameObject;
			}
			else if (objitem.gameObject.name == "Spr_Continue ")
				{
				_spr_continue	= objitem.gameObject;
			}
		}
	}
	
	/// <summary>
	/// Destroys the six area roots and every stage button object that is still set, clearing each
	/// field after its Destroy call.
	/// </summary>
	void OnDestroy()
	{	
		// The null test uses Unity's object comparison, so fields never found in Awake are
		// skipped.
		if (_humeric != null)
		{
			Destroy (_humeric);
			_humeric	= null;
		}
		
		if (_iceland != null)
		{
			Destroy (_iceland);
			_iceland	= null;
		}
		
		if (_darkwood != null)
		{
			Destroy (_darkwood);
			_darkwood	= null;
		}
		
		if (_desert != null)
		{
			Destroy (_desert);
			_desert	= null;
		}
		
		if (_magma != null)
		{
			Destroy (_magma);
			_magma	= null;
		}
		
		if (_darkworm != null)
		{
			Destroy (_darkworm);
			_darkworm	= null;
		}

		// The stage buttons follow the same test, destroy and clear pattern in index order, from 1
		// to 46.
		if (_button_1 != null)
		{
			Destroy (_button_1);
			_button_1	= null;
		}

		if (_button_2 != null)
		{
			Destroy (_button_2);
			_button_2	= null;
		}
		
		if (_button_3 != null)
		{
			Destroy (_button_3);
			_button_3	= null;
		}
		
		if (_button_4 != null)
		{
			Destroy (_button_4);
			_button_4	= null;
		}
		
		if (_button_5 != null)
		{
			Destroy (_button_5);
			_button_5	= null;
		}
		
		if (_button_6 != null)
		{
			Destroy (_button_6);
			_button_6	= null;
		}

		if (_button_7 != null)
		{
			Destroy (_button_7);
			_button_7	= null;
		}
		
		if (_button_8 != null)
		{
			Destroy (_button_8);
			_button_8	= null;
		}
		
		if (_button_9 != null)
		{
			Destroy (_button_9);
			_button_9	= null;
		}
		
		if (_button_10 != null)
		{
			Destroy (_button_10);
			_button_10	= null;
		}
		
		if (_button_11 != null)
		{
			Destroy (_button_11);
			_button_11	= null;
		}
		
		if (_button_12 != null)
		{
			Destroy (_button_12);
			_button_12	= null;
		}

		if (_button_13 != null)
		{
			Destroy (_button_13);
			_button_13	= null;
		}
		
		if (_button_14 != null)
		{
			Destroy (_button_14);
			_button_14	= null;
		}
		
		if (_button_15 != null)
		{
			Destroy (_button_15);
			_button_15	= null;
		}
		
		if (_button_16 != null)
		{
			Destroy (_button_16);
			_button_16	= null;
		}
		
		if (_button_17 != null)
		{
			Destroy (_button_17);
			_button_17	= null;
		}
		
		if (_button_18 != null)
		{
			Destroy (_button_18);
			_button_18	= null;
		}

		if (_button_19 != null)
		{
			Destroy (_button_19);
			_button_19	= null;
		}
		
		if (_button_20 != null)
		{
			Destroy (_button_20);
			_button_20	= null;
		}
		
		if (_button_21 != null)
		{
			Destroy (_button_21);
			_button_21	= null;
		}
		
		if (_button_22 != null)
		{
			Destroy (_button_22);
			_button_22	= null;
		}
		
		if (_button_23 != null)
		{
			Destroy (_button_23);
			_button_23	= null;
		}
		
		if (_button_24 != null)
		{
			Destroy (_button_24);
			_button_24	= null;
		}

		if (_button_25 != null)
		{
			Destroy (_button_25);
			_button_25	= null;
		}
		
		if (_button_26 != null)
		{
			Destroy (_button_26);
			_button_26	= null;
		}
		
		if (_button_27 != null)
		{
			Destroy (_button_27);
			_button_27	= null;
		}
		
		if (_button_28 != null)
		{
			Destroy (_button_28);
			_button_28	= null;
		}
		
		if (_button_29 != null)
		{
			Destroy (_button_29);
			_button_29	= null;
		}
		
		if (_button_30 != null)
		{
			Destroy (_button_30);
			_button_30	= null;
		}
		
		if (_button_31 != null)
		{
			Destroy (_button_31);
			_button_31	= null;
		}

		if (_button_32 != null)
		{
			Destroy (_button_32);
			_button_32	= null;
		}
		
		if (_button_33 != null)
		{
			Destroy (_button_33);
			_button_33	= null;
		}
		
		if (_button_34 != null)
		{
			Destroy (_button_34);
			_button_34	= null;
		}
		
		if (_button_35 != null)
		{
			Destroy (_button_35);
			_button_35	= null;
		}
		
		if (_button_36 != null)
		{
			Destroy (_button_36);
			_button_36	= null;
		}
		
		if (_button_37 != null)
		{
			Destroy (_button_37);
			_button_37	= null;
		}
		
		if (_button_38 != null)
		{
			Destroy (_button_38);
			_button_38	= null;
		}

		if (_button_39 != null)
		{
			Destroy (_button_39);
			_button_39	= null;
		}
		
		if (_button_40 != null)
		{
			Destroy (_button_40);
			_button_40	= null;
		}
		
		if (_button_41 != null)
		{
			Destroy (_button_41);
			_button_41	= null;
		}
		
		if (_button_42 != null)
		{
			Destroy (_button_42);
			_button_42	= null;
		}
		
		if (_button_43 != null)
		{
			Destroy (_button_43);
			_button_43	= null;
		}
		
		if (_button_44 != null)
		{
			Destroy (_button_44);
			_button_44	= null;
		}
		
		if (_button_45 != null)
		{
			Destroy (_button_45);
			_button_45	= null;
		}

		if (_button_46 != null)
		{
			Destroy (_button_46);
			_button_46	= null;
		}
	}
}
