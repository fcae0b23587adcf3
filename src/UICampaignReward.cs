/*
 * Drives a reward popup. Awake caches child labels, sprites and TweenScale components by their
 * hierarchy names. The Show methods fill in the hero icon, title and reward icons, and
 * TweenScaleChange plays the scale-in animation group by group: hero, line background, reward,
 * then mail box. Each Show call sets curRewardType, which later decides which letter animation
 * appears when the mail-box group plays. Awake must run before anything else, since every field it
 * fills is used without null checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class UICampaignReward : MonoBehaviour {

	public enum REWARD_TYPE
	{
		TUTORIAL = 0,
		LEVEL_UP,
		CAMPAIGN,

		MAX
	}

	public enum TWEEN_SCALE_TYPE
	{
		HERO = 0,
		LINE_BG,
		REWARD,
		MAIL_BOX,

		MAX
	}

	private GameObject campaignRewardGroup;
	private GameObject tutorialRewardGroup;
	private UILabel rewardLabel;
	private GameObject tutorialLetterAni;
	private GameObject campaignLetterAni;

	/// <summary>
	/// Starts at HERO, the enum's zero value, so the first TweenScaleChange call animates the hero
	/// group.
	/// </summary>
	private TWEEN_SCALE_TYPE curTweenScaleType;
	private UILabel campaginTitle;
	private UILabel rewardExplain;
	private UILabel rewardSednMailBoxLabel;
	private UISprite sprHeroIcon;

	public const int maxRewardCount = 4;
	/// <summary>
	/// X positions per icon count. The last entry of each array is the x for campaignLetterAni, and
	/// the entries before it are for reward icons 0, 1 and so on. For three icons the icons sit at
	/// -100, 0 and 100 and the letter at 220.
	/// </summary>
	private float[] icon1 = { 0f,  220f };
	private float[] icon2 = { -50f,  50f,   178f };
	private float[] icon3 = { -100f, 0f,    100f,   220f };
	private float[] icon4 = { -200f, -100f, 0f,     200f,   228f};
	private UISprite[] rewardIcons = new UISprite[maxRewardCount];
	/// <summary>
	/// Text shown in rewardLabel for the icon with the same index; RewardIconClick reads it back.
	/// </summary>
	private string[] rewardString = new string[maxRewardCount];
	private Dictionary<TWEEN_SCALE_TYPE, TweenScale[]> dicTweenScales = new Dictionary<TWEEN_SCALE_TYPE, TweenScale[]>();
	/// <summary>
	/// MAX means no reward has been shown yet, so the mail-box stage activates no letter animation.
	/// </summary>
	private REWARD_TYPE curRewardType = REWARD_TYPE.MAX;

	void Awake()
	{
		campaignRewardGroup = transform.FindChild("CampaignReward").gameObject;
		rewardLabel = campaignRewardGroup.transform.FindChild("Label").GetComponent<UILabel>();
		campaignLetterAni = campaignRewardGroup.transform.FindChild("Letterani").gameObject;

		// Six slots: 0 to 3 are the reward icons, 4 is the TutorialReward "Reward" child and 5 is
		// the Dec1_Label text, so all of them scale in together as one stage.
		dicTweenScales.Add(TWEEN_SCALE_TYPE.REWARD, new TweenScale[maxRewardCount + 2]);

		for(int i = 0; i < maxRewardCount; ++i)
		{
			// Icon children are named "0" to "3", which RewardIconClick relies on to map a clicked
			// object back to its index.
			rewardIcons[i] = campaignRewardGroup.transform.FindChild(string.Format("{0}", i)).GetComponent<UISprite>();
			dicTweenScales[TWEEN_SCALE_TYPE.REWARD][i] = rewardIcons[i].GetComponent<TweenScale>();
		}

		tutorialRewardGroup = transform.FindChild("TutorialReward").gameObject;

		dicTweenScales.Add(TWEEN_SCALE_TYPE.HERO, new TweenScale[1]);
		Transform heroGrt = transform.FindChild("Hero_Group");
		sprHeroIcon = heroGrt.FindChild("Hero").GetComponent<UISprite>();
		dicTweenScales[TWEEN_SCALE_TYPE.HERO][0] = heroGrt.GetComponent<TweenScale>();
		campaginTitle = heroGrt.FindChild("Label").GetComponent<UILabel>();

		dicTweenScales.Add(TWEEN_SCALE_TYPE.LINE_BG, new TweenScale[1]);
		dicTweenScales[TWEEN_SCALE_TYPE.LINE_BG][0] = transform.FindChild("LineBG").GetComponent<TweenScale>();

		GameObject go = transform.FindChild("TutorialReward").gameObject;
		tutorialLetterAni = go.transform.FindChild("Letterani").gameObject;
		dicTweenScales[TWEEN_SCALE_TYPE.REWARD][maxRewardCount] = go.transform.FindChild("Reward").GetComponent<TweenScale>();

		Transform textTF = transform.FindChild("Dec1_Label");
		dicTweenScales[TWEEN_SCALE_TYPE.REWARD][maxRewardCount+1] = textTF.GetComponent<TweenScale>();
		rewardExplain = textTF.GetComponent<UILabel>();

		dicTweenScales.Add(TWEEN_SCALE_TYPE.MAIL_BOX, new TweenScale[1]);
		textTF = transform.FindChild("Dec2_Label");
		dicTweenScales[TWEEN_SCALE_TYPE.MAIL_BOX][0] = textTF.GetComponent<TweenScale>();
		rewardSednMailBoxLabel = textTF.GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Fixed stage order HERO, LINE_BG, REWARD, MAIL_BOX. MAIL_BOX and MAX both fall through to
	/// MAX, which has no dictionary entry, so later TweenScaleChange calls return at once.
	/// </summary>
	TWEEN_SCALE_TYPE GetNextTweenScaleType(TWEEN_SCALE_TYPE curTweenScaleType)
	{
		switch(curTweenScaleType)
		{
		case TWEEN_SCALE_TYPE.HERO:
			return TWEEN_SCALE_TYPE.LINE_BG;
		case TWEEN_SCALE_TYPE.LINE_BG:
			return TWEEN_SCALE_TYPE.REWARD;
		case TWEEN_SCALE_TYPE.REWARD:
			return TWEEN_SCALE_TYPE.MAIL_BOX;
		}

		return TWEEN_SCALE_TYPE.MAX;
	}

	public void RewardIconClick(GameObject obj)
	{
		// The object's name must be a digit from 0 to 3. A non-numeric name makes int.Parse throw
		// a FormatException.
		int iconType = int.Parse(obj.name);
		rewardLabel.text = rewardString[iconType];
	}

	/// <summary>
	/// 보상아이콘들의 트위닝을 준물한다.
	/// </summary>
	public void TweenScaleChange()
	{
		TweenScale[] tweenScales;
		// Once the stage has reached MAX this lookup fails and nothing more animates.
		if(dicTweenScales.TryGetValue(curTweenScaleType, out tweenScales) == false) return;

		foreach(TweenScale tween in tweenScales)
		{
			tween.enabled = true;
			tween.from = new Vector3(1.2f, 1.2f, 1f);
			tween.to = Vector3.one;
			tween.duration = 0.2f;
			// Blanks the method name of the first finish callback before the tween restarts.
			if(tween.onFinished.Count > 0) tween.onFinished[0].methodName = "";

			tween.ResetToBeginning();
		}

		// 메일박스가 나타나기전에 에니메이션을 한다.
		if(curTweenScaleType == TWEEN_SCALE_TYPE.MAIL_BOX)
		{
			// A LEVEL_UP reward shows neither letter animation.
			if(curRewardType == REWARD_TYPE.TUTORIAL) tutorialLetterAni.SetActive(true);
			else if(curRewardType == REWARD_TYPE.CAMPAIGN) campaignLetterAni.SetActive(true);
		}

		curTweenScaleType = GetNextTweenScaleType(curTweenScaleType);
		// The next group is only enabled, without resetting its from, to or duration.
		if(dicTweenScales.TryGetValue(curTweenScaleType, out tweenScales) == false) return;

		foreach(TweenScale tween in tweenScales)
		{
			tween.enabled = true;
		}
	}

	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// 레벨업 보상후 show
	/// 
	/// </summary>
	public bool ShowLevelUp(int level, int heroIndex)
	{
		SetHeroIcon(heroIndex);
		// Title is UI text 17 followed by the level, so level 5 gives "<text> 5".
		campaginTitle.text = string.Format("{0} {1}", Registry._uitext._uitext_info[17]._text, level);
		rewardExplain.text = Registry._uitext._uitext_info[16]._text;

		campaignRewardGroup.SetActive(true);
		tutorialRewardGroup.SetActive(false);

		curRewardType = REWARD_TYPE.LEVEL_UP;

		// Level-up always shows one reward, the gem amount for this hero and level, so icons 1 to
		// 3 are hidden below.
		SetRewardIconPos(1);
		rewardIcons[0].spriteName = "icon_cash";

		rewardString[0] = Registry._avatarinfo.GetLevelByGem(heroIndex, level).ToString();
		rewardLabel.text = rewardString[0];
		rewardSednMailBoxLabel.text = Registry._uitext._uitext_info[13]._text;
		
		for(int i = 1; i < UICampaignReward.maxRewardCount; ++i)
		{
			rewardIcons[i].gameObject.SetActive(false);
		}

		// Returns true on every path.
		return true;
	}

	void SetHeroIcon(int index)
	{
		sprHeroIcon.spriteName = Registry._avatarinfo.GetFileName(index);
	}

	/// <summary>
	/// 스토리 튜토리얼 끝나고 보여주는 화면
	/// 로비에 들어가기전
	/// </summary>
	public void ShowTutorialReward(int heroIndex)
	{
		SetHeroIcon(heroIndex);
		// Index of the next free icon slot. After the card pack is placed it becomes 1, which is
		// both the icon count for positioning and the first slot to hide.
		int iconType = 0;
		campaginTitle.text = Registry._uitext._uitext_info[14]._text;

		curRewardType = REWARD_TYPE.TUTORIAL;

		campaignRewardGroup.SetActive(true);
		tutorialRewardGroup.SetActive(false);
		rewardSednMailBoxLabel.text = Registry._uitext._uitext_info[13]._text;

		rewardIcons[iconType].spriteName = "icon_cardpack";

		// Shows the name of card pack 2 as the tutorial reward.
		rewardString[iconType] = Registry._cardpack.GetName(2);
		if(iconType == 0) rewardLabel.text = rewardString[iconType];
		iconType++;
		SetRewardIconPos(iconType);

		for(; iconType < UICampaignReward.maxRewardCount; ++iconType)
		{
			rewardIcons[iconType].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// 보상 아이콘들을 등분으로 갯수별로 배치한다. 
	/// 캠페인일 경우 맨 뒤의 메일을 보상 아이콘과 붙여서 이동시킨다.
	/// </summary>
	/// <param name="iconCount">Icon count.</param>
	void SetRewardIconPos(int iconCount)
	{
		// Only the x coordinate changes and y and z are kept. A count outside 1 to 4 leaves every
		// position unchanged.
		switch(iconCount)
		{
		case 1: 
			rewardIcons[0].transform.localPosition  = new Vector3(icon1[0], rewardIcons[0].transform.localPosition.y, rewardIcons[0].transform.localPosition.z);
			campaignLetterAni.transform.localPosition    = new Vector3(icon1[1], campaignLetterAni.transform.localPosition.y, campaignLetterAni.transform.localPosition.z);
			break;
		case 2:
			rewardIcons[0].transform.localPosition  = new Vector3(icon2[0], rewardIcons[0].transform.localPosition.y, rewardIcons[0].transform.localPosition.z);
			rewardIcons[1].transform.localPosition  = new Vector3(icon2[1], rewardIcons[1].transform.localPosition.y, rewardIcons[1].transform.localPosition.z);
			campaignLetterAni.transform.localPosition    = new Vector3(icon2[2], campaignLetterAni.transform.localPosition.y, campaignLetterAni.transform.localPosition.z);
			break;
		case 3:
			rewardIcons[0].transform.localPosition  = new Vector3(icon3[0], rewardIcons[0].transform.localPosition.y, rewardIcons[0].transform.localPosition.z);
			rewardIcons[1].transform.localPosition  = new Vector3(icon3[1], rewardIcons[1].transform.localPosition.y, rewardIcons[1].transform.localPosition.z);
			rewardIcons[2].transform.localPosition  = new Vector3(icon3[2], rewardIcons[2].transform.localPosition.y, rewardIcons[2].transform.localPosition.z);
			campaignLetterAni.transform.localPosition    = new Vector3(icon3[3], campaignLetterAni.transform.localPosition.y, campaignLetterAni.transform.localPosition.z);
			break;
		case 4:
			rewardIcons[0].transform.localPosition  = new Vector3(icon4[0], rewardIcons[0].transform.localPosition.y, rewardIcons[0].transform.localPosition.z);
			rewardIcons[1].transform.localPosition  = new Vector3(icon4[1], rewardIcons[1].transform.localPosition.y, rewardIcons[1].transform.localPosition.z);
			rewardIcons[2].transform.localPosition  = new Vector3(icon4[2], rewardIcons[2].transform.localPosition.y, rewardIcons[2].transform.localPosition.z);
			rewardIcons[3].transform.localPosition  = new Vector3(icon4[3], rewardIcons[3].transform.localPosition.y, rewardIcons[3].transform.localPosition.z);
			campaignLetterAni.transform.localPosition    = new Vector3(icon4[4], campaignLetterAni.transform.localPosition.y, campaignLetterAni.transform.localPosition.z);
			break;
		}
	}

	void ClickOK()
	{
		// Closes this popup through the shared UI manager under the name "UIcampaignreward".
		OutGame._ui.DisableUI ("UIcampaignreward", false, true);
	}
}
