/*
 * Drives the lobby home panel: it finds its child widgets by name, fills the hero name, level,
 * experience, rank points and rank class from Registry player data, and forwards button presses to
 * the current StageLobby. Awake caches the widgets and booster names, and Start sets the new-mail
 * marker. Each Update ticks two things: the booster countdowns and a notice ticker that pops one
 * queued notice every six seconds. The countdowns only run after InitLabelHome has called
 * SetBoosterTime, because that call fills the shared _boosterDateTime list that UpdateBoosterTime
 * walks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIHome : MonoBehaviour
{
	private void Awake()
	{
		this.SettingObject();
		this._clickexcept = false;
		// A zero timer makes the first Update call ViewNotice straight away.
		this._viewTime = 0f;
		// boosterName index 0 goes with the plunder item time and index 1 with the exp item time.
		// This matches spriteName and the order in which SetBoosterTime builds its array.
		this.boosterName[0] = Registry._cardpack.GetItemName(5);
		this.boosterName[1] = Registry._cardpack.GetItemName(6);
	}

	private void Start()
	{
		this.SetExistMail();
	}

	private void Update()
	{
		this.UpdateBoosterTime();
		this.UpdateCheckNotice();
	}

	public void SettingObject()
	{
		// GetComponentsInChildren returns this object's own Transform and every active descendant.
		// If two objects share a name, the later one in the list wins.
		Transform[] componentsInChildren = base.GetComponentsInChildren<Transform>();
		foreach (Transform transform in componentsInChildren)
		{
			if (transform.gameObject.name == "HeroName_Label")
			{
				this._label_HeroName = transform.gameObject;
			}
			else if (transform.gameObject.name == "RankPoint_Label")
			{
				this._label_RankPoint = transform.gameObject;
			}
			else if (transform.gameObject.name == "Exp_Label")
			{
				this._label_HeroExp = transform.gameObject;
			}
			else if (transform.gameObject.name == "Rank_Class")
			{
				this._spr_RankClass = transform.gameObject;
			}
			else if (transform.gameObject.name == "Level_Label")
			{
				this._label_Level = transform.gameObject;
			}
			else if (transform.gameObject.name == "Spr_BoosterTime0")
			{
				this._spr_BoosterTime[0] = transform.gameObject;
				// FindChild looks only at direct children, so these three names must sit right
				// under each booster slot object.
				this._label_BoosterTime[0] = transform.FindChild("BoosterTime_Label").gameObject;
				this._label_BoosterName[0] = transform.FindChild("BoosterName_Label").gameObject;
				this._spr_BoosterIcon[0] = transform.FindChild("Spr_BoosterIcon").gameObject;
			}
			else if (transform.gameObject.name == "Spr_BoosterTime1")
			{
				this._spr_BoosterTime[1] = transform.gameObject;
				this._label_BoosterTime[1] = transform.FindChild("BoosterTime_Label").gameObject;
				this._label_BoosterName[1] = transform.FindChild("BoosterName_Label").gameObject;
				this._spr_BoosterIcon[1] = transform.FindChild("Spr_BoosterIcon").gameObject;
			}
			else if (transform.gameObject.name == "Notice_Label")
			{
				this._label_Notice = transform.gameObject;
			}
			else if (transform.gameObject.name == "Notice_bg")
			{
				this._noticeGroup = transform.gameObject;
			}
			else if (transform.gameObject.name == "Spr_newicon")
			{
				this._spr_newicon = transform.gameObject;
			}
			else if (transform.gameObject.name == "Mail_Button")
			{
				this._mail_button = transform.gameObject;
			}
			else if (transform.gameObject.name == "NickName_Label")
			{
				this._nickLabel = transform.gameObject.GetComponent<UILabel>();
			}
		}
	}

	public void SetExistMail()
	{
		// The marker shows for any nonzero mail count.
		this._spr_newicon.SetActive(Registry._playerInfo._userMail_Count != 0);
	}

	public void InitLabelHome()
	{
		// The scan reruns only while the name or level reference is still null.
		if (this._label_HeroName == null || this._label_Level == null)
		{
			this.SettingObject();
		}
		string name = Registry._avatarinfo.GetName(Registry._playerInfo._select_avatar);
		this._label_HeroName.GetComponent<UILabel>().text = name;
		// Level and experience are read from the entry for the currently selected avatar.
		int hero_level = Registry._playerInfo._avatar_level[Registry._playerInfo._select_avatar].hero_level;
		this._label_Level.GetComponent<UILabel>().text = "等级 : " + hero_level.ToString();
		int hero_exp = Registry._playerInfo._avatar_level[Registry._playerInfo._select_avatar].hero_exp;
		// Experience is shown against the maximum for the current level as "exp / max".
		int maxExp = Registry._avatarinfo.GetMaxExp(hero_level);
		string text = string.Format("{0} / {1}", hero_exp, maxExp);
		this._label_HeroExp.GetComponent<UILabel>().text = text;
		int playerBattlePoint = Registry._playerInfo.GetPlayerBattlePoint();
		// The n0 format adds the current culture's group separators and no decimals.
		string rank_point_text = string.Format("排名积分 : {0:n0}", playerBattlePoint);
		this._label_RankPoint.GetComponent<UILabel>().text = rank_point_text;
		// The booster slots and the rank sprite are refreshed here, and the rank sprite uses the
		// same point total shown above.
		this.SetBoosterTime();
		this.SprClass(playerBattlePoint);
	}

	public void SetBoosterTime()
	{
		// The list is rebuilt from scratch so that list index i always matches visible slot i.
		// UpdateBoosterTime relies on this pairing.
		this._boosterDateTime.Clear();
		foreach (GameObject gameObject in this._spr_BoosterTime)
		{
			gameObject.SetActive(false);
		}
		DateTime[] array = new DateTime[]
		{
			UIRank.ConvertFromUnixTimestamp(Registry._playerInfo.plunder_item_time),
			UIRank.ConvertFromUnixTimestamp(Registry._playerInfo.exp_item_time)
		};
		int num = 0;
		// j is the booster kind and num is the next free slot, so active boosters are packed from
		// slot 0. For example, an exp booster that runs alone lands in slot 0 with the exp icon
		// and name.
		for (int j = 0; j < 2; j++)
		{
			TimeSpan timeSpan = array[j] - DateTime.Now;
			if (timeSpan.Ticks > 0L)
			{
				this._spr_BoosterTime[num].SetActive(true);
				this._spr_BoosterIcon[num].GetComponent<UISprite>().spriteName = this.spriteName[j];
				// Days are folded into hours, so 1 day 2 h 5 min 3 s reads 26 : 05 : 03.
				this._label_BoosterTime[num].GetComponent<UILabel>().text = string.Format("{0:D2} : {1:D2} : {2:D2}", timeSpan.Hours + timeSpan.Days * 24, timeSpan.Minutes, timeSpan.Seconds);
				this._label_BoosterName[num].GetComponent<UILabel>().text = this.boosterName[j];
				this._boosterDateTime.Add(array[j]);
				num++;
			}
		}
	}

	private void UpdateBoosterTime()
	{
		if (this._boosterDateTime.Count == 0)
		{
			return;
		}
		// num keeps the last slot whose end time has passed; -1 means none has.
		int num = -1;
		for (int i = 0; i < this._boosterDateTime.Count; i++)
		{
			TimeSpan timeSpan = this._boosterDateTime[i] - DateTime.Now;
			if (timeSpan.Ticks > 0L)
			{
				this._label_BoosterTime[i].GetComponent<UILabel>().text = string.Format("{0:D2} : {1:D2} : {2:D2}", timeSpan.Hours + timeSpan.Days * 24, timeSpan.Minutes, timeSpan.Seconds);
			}
			else
			{
				num = i;
			}
		}
		if (num != -1)
		{
			if (this._boosterDateTime.Count == 1)
			{
				this._spr_BoosterTime[num].SetActive(false);
				this._boosterDateTime.Clear();
			}
			else
			{
				// With two slots, an expiry in slot 1 just hides that slot. An expiry in slot 0
				// copies slot 1's icon, time and name into slot 0 and hides slot 1. RemoveAt then
				// keeps list index and slot index aligned.
				if (num == 1)
				{
					this._spr_BoosterTime[num].SetActive(false);
				}
				else
				{
					this._spr_BoosterIcon[0].GetComponent<UISprite>().spriteName = this._spr_BoosterIcon[1].GetComponent<UISprite>().spriteName;
					this._label_BoosterTime[0].GetComponent<UILabel>().text = this._label_BoosterTime[1].GetComponent<UILabel>().text;
					this._label_BoosterName[0].GetComponent<UILabel>().text = this._label_BoosterName[1].GetComponent<UILabel>().text;
					this._spr_BoosterTime[1].SetActive(false);
				}
				this._boosterDateTime.RemoveAt(num);
			}
		}
	}

	public void ClickCampaign()
	{
		// _clickexcept blocks repeated campaign, PvE and PvP presses. In this class only Awake
		// clears it; the field is public.
		if (this._clickexcept)
		{
			return;
		}
		this._clickexcept = true;
		// The explicit cast throws InvalidCastException if the current stage component is not a
		// StageLobby.
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.StartCampaign();
	}

	public void ClickPve()
	{
		if (this._clickexcept)
		{
			return;
		}
		this._clickexcept = true;
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.SearchPvE();
	}

	public void ClickPvp()
	{
		if (this._clickexcept)
		{
			return;
		}
		this._clickexcept = true;
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.SearchPvP();
	}

	public void ClickMail()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.InfoClick_Mail();
	}

	public void ClickEnhantMenu()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.HomeClickEnchant();
	}

	public void ClickCardGuideMenu()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.HomeClickCardGuide();
	}

	public void ClickEventNoticeWeb()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.ClickEventNotice();
	}

	public void ClickUC_Center()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.ClickUC_Center();
	}

	public void SprClass(int score)
	{
		int num = 0;
		// All 23 ranges are checked, and the last one with min <= score < max wins. A score that
		// fits no range keeps index 0, which is Bronze1.
		for (int i = 0; i < 23; i++)
		{
			if (score >= Registry._point_ClassAll[i]._min && score < Registry._point_ClassAll[i]._max)
			{
				num = i;
			}
		}
		// Index ranges map to tiers: 0-2 Bronze1-3, 3-7 Silver1-5, 8-12 Gold1-5, 13-17 Platinum1-5
		// and 18-22 Diamond1-5. For example, index 9 gives Gold plus 9 - 7, which is Gold2.
		string text = "Bronze1";
		if (num >= 0 && num <= 2)
		{
			text = "Bronze";
			text += (num + 1).ToString();
		}
		else if (num >= 3 && num <= 7)
		{
			text = "Silver";
			text += (num - 2).ToString();
		}
		else if (num >= 8 && num <= 12)
		{
			text = "Gold";
			text += (num - 7).ToString();
		}
		else if (num >= 13 && num <= 17)
		{
			text = "Platinum";
			text += (num - 12).ToString();
		}
		else if (num >= 18 && num <= 22)
		{
			text = "Diamond";
			text += (num - 17).ToString();
		}
		this._spr_RankClass.GetComponent<UISprite>().spriteName = text;
	}

	public void UpdateCheckNotice()
	{
		// The timer counts down by frame time, and ViewNotice resets it to 6 seconds, so the
		// notice changes every six seconds.
		this._viewTime -= Time.deltaTime;
		if (this._viewTime <= 0f)
		{
			this.ViewNotice();
		}
	}

	public void ViewNotice()
	{
		this._viewTime = 6f;
		string text = string.Empty;
		string nickname = string.Empty;
		// Each call takes one notice off the queue. Only _text_index 0 is formatted, by inserting
		// the card name into UI text entry 18; any other index shows the group with an empty
		// nickname and message.
		if (Registry._notice.NoticeQueCount() > 0)
		{
			this._noticeGroup.SetActive(true);
			NoticeItem noticeItem = Registry._notice.Pop();
			if (noticeItem._text_index == 0)
			{
				nickname = noticeItem._nickname;
				string name = Registry._cardinfo.GetName(noticeItem._cardvalue);
				string notice_format = Registry._uitext._uitext_info[18]._text;
				text = string.Format(notice_format, name);
			}
		}
		else
		{
			// An empty queue hides the group, and both labels are set to empty.
			this._noticeGroup.SetActive(false);
		}
		this._nickLabel.text = nickname;
		this._label_Notice.GetComponent<UILabel>().text = text;
	}

	public void ShowMailButton(bool show)
	{
		this._mail_button.SetActive(show);
	}

	private void OnDestroy()
	{
		// Destroys each cached widget object and clears its reference. For each booster array,
		// both entries go if either one is non-null.
		if (this._label_HeroName != null)
		{
			UnityEngine.Object.Destroy(this._label_HeroName);
			this._label_HeroName = null;
		}
		if (this._label_Level != null)
		{
			UnityEngine.Object.Destroy(this._label_Level);
			this._label_Level = null;
		}
		if (this._label_RankPoint != null)
		{
			UnityEngine.Object.Destroy(this._label_RankPoint);
			this._label_RankPoint = null;
		}
		if (this._label_HeroExp != null)
		{
			UnityEngine.Object.Destroy(this._label_HeroExp);
			this._label_HeroExp = null;
		}
		if (this._spr_RankClass != null)
		{
			UnityEngine.Object.Destroy(this._spr_RankClass);
			this._spr_RankClass = null;
		}
		if (this._spr_BoosterTime[0] != null || this._spr_BoosterTime[1] != null)
		{
			UnityEngine.Object.Destroy(this._spr_BoosterTime[0]);
			this._spr_BoosterTime[0] = null;
			UnityEngine.Object.Destroy(this._spr_BoosterTime[1]);
			this._spr_BoosterTime[1] = null;
		}
		if (this._label_BoosterTime[0] != null || this._label_BoosterTime[1] != null)
		{
			UnityEngine.Object.Destroy(this._label_BoosterTime[0]);
			this._label_BoosterTime[0] = null;
			UnityEngine.Object.Destroy(this._label_BoosterTime[1]);
			this._label_BoosterTime[1] = null;
		}
		if (this._label_BoosterName[0] != null || this._label_BoosterName[1] != null)
		{
			UnityEngine.Object.Destroy(this._label_BoosterName[0]);
			this._label_BoosterName[0] = null;
			UnityEngine.Object.Destroy(this._label_BoosterName[1]);
			this._label_BoosterName[1] = null;
		}
		if (this._spr_BoosterIcon[0] != null || this._spr_BoosterIcon[1] != null)
		{
			UnityEngine.Object.Destroy(this._spr_BoosterIcon[0]);
			this._spr_BoosterIcon[0] = null;
			UnityEngine.Object.Destroy(this._spr_BoosterIcon[1]);
			this._spr_BoosterIcon[1] = null;
		}
	}

	private GameObject _label_HeroName;

	private GameObject _label_Level;

	private GameObject _label_RankPoint;

	private GameObject _label_HeroExp;

	private GameObject _spr_RankClass;

	/// <summary>
	/// The four booster arrays are indexed by display slot, not by booster kind.
	/// </summary>
	private GameObject[] _spr_BoosterTime = new GameObject[2];

	private GameObject[] _label_BoosterTime = new GameObject[2];

	private GameObject[] _label_BoosterName = new GameObject[2];

	private GameObject[] _spr_BoosterIcon = new GameObject[2];

	/// <summary>
	/// Holds the end times of the boosters shown, in slot order. An empty list makes
	/// UpdateBoosterTime return at once.
	/// </summary>
	private List<DateTime> _boosterDateTime = new List<DateTime>(2);

	/// <summary>
	/// Icon names by booster kind: index 0 for plunder, index 1 for exp.
	/// </summary>
	private string[] spriteName = new string[]
	{
		"icon_reward2",
		"icon_exp2"
	};

	private string[] boosterName = new string[2];

	private GameObject _label_Notice;

	private GameObject _noticeGroup;

	private GameObject _spr_newicon;

	private GameObject _mail_button;

	private UILabel _nickLabel;

	/// <summary>
	/// Seconds left until ViewNotice runs again.
	/// </summary>
	private float _viewTime;

	public bool _clickexcept;
}
