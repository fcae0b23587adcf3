using UnityEngine;


/// <summary>
/// Lobby info bar: money, name, avatar and a stamina gauge that refills one point per ten minutes
/// while below max_stamina.
/// </summary>
public class UIInfo : MonoBehaviour
{
    public const short max_stamina = 10; // 스테미너 max값 상수 

    private GameObject _label_Cash = null;
    private GameObject _label_Gold = null;
    private GameObject _label_PlayerName = null;
    private GameObject _icon_Player = null;
    private UISprite _spr_activity_gauge = null;
    private UILabel _label_activity = null;
    private GameObject _activity_effect = null;
    private UILabel _label_activity_time = null;

    /// <summary>
    /// Moment the next point is due: last use time plus ten minutes, reset by every SetStamina
    /// call.
    /// </summary>
    private System.DateTime stamina_charge_time; // 스테미너가 충전되는 시간
    private System.TimeSpan calTime;
    private bool update_charge_time = false; // 충전시간 업데이트 여부

    //====================================================================================
    // MonoBehaviour 함수들
    //====================================================================================
    void Awake()
    {
        // Child references must exist before Start calls SetStamina, which dereferences the
        // stamina widgets without null checks.
        SettingObject();
    }

    // Use this for initialization
    void Start ()
    {
        SetStamina(Registry._playerInfo.stamina, Registry._playerInfo.stamina_use_time);
    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateChargeTime();
    }

    #region public functions
    // 함수명 : SettingObject
	public void SettingObject()
	{
		// Includes this transform and inactive children are skipped; a missing "Info_Activity"
		// child leaves the stamina fields null.
		Transform[] _panes = this.GetComponentsInChildren<Transform>();

		foreach (Transform _pane in _panes)
		{
		    if(_pane.gameObject.name == "Cash_Label")
			{
				_label_Cash = _pane.gameObject;
			}
			else if(_pane.gameObject.name == "Gold_Label")
			{
				_label_Gold = _pane.gameObject;
			}
			else if(_pane.gameObject.name == "Name_Label")
			{
				_label_PlayerName = _pane.gameObject;
			}
            else if (_pane.gameObject.name == "Icon_Avatar")
            {
                _icon_Player = _pane.gameObject;
            }
            else if (_pane.gameObject.name == "Info_Activity")
            {
                _spr_activity_gauge = _pane.FindChild("Activity_Gauge").GetComponent<UISprite>();
                _label_activity = _pane.FindChild("Activity_Label").GetComponent<UILabel>();
                _activity_effect = _pane.FindChild("ActivityEffect").gameObject;
                _label_activity_time = _pane.FindChild("ActivityTime_Label").GetComponent<UILabel>();
            }
		}
	}

    // 함수명 : SetStamina
    // 함수 인자: short stamina,            // 현재 스테미너 값
    //            long stamina_use_time,    // 마지막 사용 시간
    public void SetStamina(short stamina, long stamina_use_time)
    {
        // 마지막 스테미너 사용 시간 & 10분 뒤 시간(충전 시간) 설정
        stamina_charge_time = UIRank.ConvertFromUnixTimestamp(stamina_use_time);
        // Example: last use at 12:00:00 gives a charge time of 12:10:00.
        stamina_charge_time = stamina_charge_time.AddMinutes(10);

        // 최대값 10 이상일 경우 충전하지 않고, 그 외에는 충전 시간을 표시한다.
        if (stamina >= max_stamina)
        {
            // At or above max the countdown stops and the full effect shows; the per-frame update
            // is switched off.
            _activity_effect.SetActive(true);
            _label_activity_time.text = string.Empty;
            update_charge_time = false;
        }
        else
        {
            // Below max the countdown runs every frame until the charge time passes.
            update_charge_time = true;
            _activity_effect.SetActive(false);
            _label_activity_time.text = GetStaminaChargeTime(stamina_charge_time, false);
        }

        // 스테미너 상황 텍스트 & 게이지 갱신
        _spr_activity_gauge.fillAmount = stamina / (float)max_stamina;
        _label_activity.text = string.Format("{0}/{1}", stamina, max_stamina);
    }
    #endregion

    #region private functions
    // 함수명 : GetStaminaChargeTime
    // 함수 설명: 스테미너 충전 시간 체크
    // 함수 인자: DateTime chargetime,  // 충전 시간
    //            bool change,          // 시간 초과자 스테미너 충전 여부
    private string GetStaminaChargeTime(System.DateTime chargetime, bool change = false)
    {
        // 현재 시간 체크
        calTime = stamina_charge_time - System.DateTime.Now;

        if (calTime.Ticks > 0)
        {
            // Minutes and Seconds are components, not totals; a gap over an hour would show only
            // the minute remainder.
            return string.Format("{0:D2}:{1:D2}", calTime.Minutes, calTime.Seconds);
        }
        else
        {
            // 시간이 지났을 때 충전 여부가 true 시 스테미너 갱신
            if (change)
            {
                // Adds exactly one point per elapsed interval, then restarts the ten minutes from
                // now, so time spent offline beyond one interval is not credited here.
                Registry._playerInfo.stamina++;
                Registry._playerInfo.stamina_use_time = UIRank.ConvertToUnixTimestamp(System.DateTime.Now);

                // Recomputes the state; once stamina reaches max_stamina this stops the per-frame
                // update.
                SetStamina(Registry._playerInfo.stamina, Registry._playerInfo.stamina_use_time);
            }
        }
        // Also returned after a recharge, so the label is blanked for one frame until the next
        // Update refills it.
        return string.Empty;
    }

    // 함수명 : UpdateChargeTime
    // 함수 설명: 스테미너 충전 시간 갱신
    private void UpdateChargeTime()
    {
        if (!update_charge_time)
            return;

        // Passing true lets an expired countdown grant a point.
        _label_activity_time.text = GetStaminaChargeTime(stamina_charge_time, true);
    }
    #endregion


    #region click functions
    // 함수명 : ClickInfoPlayer
    // 함수 설명: 플레이어 정보창 팝업
    public void ClickInfoPlayer()
    {
        StageLobby _curStage = (StageLobby)OutGame._stage.GetCurComponent();
        _curStage.InfoClick_Player();
    }

    // 함수명 : ClickGoldPlus
    // 함수 설명: 골드 부족 시 상점창으로 이동 
    public void ClickGoldPlus()
    {
        StageLobby _curStage = (StageLobby)OutGame._stage.GetCurComponent();
        _curStage.InfoClick_GoldPlus();
    }

    // 함수명 : ClickCashPlus
    // 함수 설명: 캐쉬 부족 시 상점창으로 이동
    public void ClickCashPlus()
    {
        StageLobby _curStage = (StageLobby)OutGame._stage.GetCurComponent();
        _curStage.InfoClick_CashPlus();
    }

    // 함수명 : ClickOption
    // 함수 설명: 옵션창 클릭
    public void ClickOption()
    {
        StageLobby _curStage = (StageLobby)OutGame._stage.GetCurComponent();
        _curStage.InfoClick_Option();
    }

    // 함수명 : ClickStaminaPlus
    // 함수 설명: 스테미너 충전
    private void ClickStaminaPlus()
    {
        // At max, buying more shows an error popup; otherwise the stamina purchase UI opens.
        if (Registry._playerInfo.stamina >= max_stamina)
        {
            StageLobby _curStage = (StageLobby)OutGame._stage.GetCurComponent();
            OutGame._ui.VisibleUI("UIPopup", false);
            OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(_curStage.gameObject, PopupKind.PK_None, POPUP_KEY.ER_STAMINA_BUY_FULL, null, new object[0]);
        }
        else
        {
            OutGame._ui.VisibleUI("UIActivity", false);
        }
    }
    #endregion

    #region set functions
    /// <summary>
    /// Setters may run before Awake, so each rebuilds the child references lazily when its field is
    /// still null.
    /// </summary>
    public void SetCash(int cash)
    {
        if(_label_Cash == null)
        {
            SettingObject();
        }

        // "n0" adds group separators and drops decimals: 1234567 becomes 1,234,567.
        string _otuput = string.Format("{0:n0}", cash);
        _label_Cash.GetComponent<UILabel>().text = _otuput;
    }

	public void SetGold(int gold)
	{
		if(_label_Gold == null)
		{
			SettingObject();
		}

        string _otuput = string.Format("{0:n0}", gold);

        _label_Gold.GetComponent<UILabel>().text = _otuput;
	}

    public void SetPlayerName(string name)
    {
        if(_label_PlayerName == null)
        {
            SettingObject();
        }
        _label_PlayerName.GetComponent<UILabel>().text = string.Empty;

        string _otuput = string.Empty;

        _otuput = name;

        _label_PlayerName.GetComponent<UILabel>().text = _otuput;
    }

    public void SetPlayerIcon(int index)
    {
        if (_icon_Player == null)
        {
            SettingObject();
        }

        string pic_name = Registry._avatarinfo.GetFileName(index);

        _icon_Player.GetComponent<UISprite>().spriteName = pic_name;
    }
    #endregion
}
