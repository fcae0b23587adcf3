/*
 * Runs the options popup: Awake binds child widgets by name, shows the sound panel, sets the two
 * toggles from the stored Registry settings and writes the version text. A toggle click stores "1"
 * or "0" in Registry, starts or stops music for the music toggle, then saves through
 * WriteLoginInfo. Each panel method activates one of the four panels and deactivates the other
 * three.
 */
using UnityEngine;

// ################################################################################
// ##### UIOption 설정
// ################################################################################
public class UIOption : MonoBehaviour 
{
	private UIToggle _toggleBGM;
	private UIToggle _toggleEffect;
	
	private UILabel _versionLabel;

	private GameObject _panelOption_Sound;
	private GameObject _panelOption_Credit;
	private GameObject _panelOption_Coupon;
	private GameObject _panelOption_Manual;

	/// <summary>
	/// SettingObject has to run first, since the panel and toggle calls after it dereference its
	/// fields.
	/// </summary>
	void Awake () 
	{
		SettingObject();

		ToggleSoundPanel();
		
		ToggleSetting();

		// Joins the three Registry version parts with dots after a fixed prefix, so 1, 2 and 5
		// give 1.2.5.
		string version = string.Format("版本 {0}.{1}.{2}", Registry._Ver_M, Registry._Ver_N, Registry._Ver_L);
		_versionLabel.text = version;
	}
		
	void Start()
	{


	}

	void Update () 
	{	
	}

	/// <summary>
	/// Reads the toggle's new value: off stores 0 and stops all music, on stores 1 and plays track
	/// 0; either way the setting is saved.
	/// </summary>
	public void ClickToggleBGM()
	{
		if( _toggleBGM.value == false )
		{
			Registry._info_bgm = "0";
			OutGame._gsound.StopAllBGM();
		}
		else if( _toggleBGM.value == true )
		{
			Registry._info_bgm = "1";
			OutGame._gsound.PlayBGM(0);
		}
		
		Registry._loginfo.WriteLoginInfo();
	}

	public void ClickToggleEffect()
	{
		if( _toggleEffect.value == false )
		{
			Registry._info_effect = "0";
		}
		else if( _toggleEffect.value == true )
		{
			Registry._info_effect = "1";
		}

		Registry._loginfo.WriteLoginInfo();
	}
	
	public void ClickExitOption()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.InfoClick_OptionExit();
	}

	/// <summary>
	/// Only the exact string 1 counts as on; any other stored value, empty included, turns the
	/// toggle off.
	/// </summary>
	public void ToggleSetting()
	{
		if( Registry._info_bgm == "1" )
		{
			_toggleBGM.value = true;
		}
		else
		{
			_toggleBGM.value = false;
		}

		if( Registry._info_effect == "1" )
		{
			_toggleEffect.value = true;
		}
		else
		{
			_toggleEffect.value = false;
		}
	}

	public void ToggleSoundPanel()
	{
		_panelOption_Sound.SetActive(true);
		_panelOption_Credit.SetActive(false);
		_panelOption_Coupon.SetActive(false);
		_panelOption_Manual.SetActive(false);
	}

	public void ToggleCreditPanel()
	{
		_panelOption_Sound.SetActive(false);
		_panelOption_Credit.SetActive(true);
		_panelOption_Coupon.SetActive(false);
		_panelOption_Manual.SetActive(false);
	}

	public void ToggleCouponPanel()
	{
		_panelOption_Sound.SetActive(false);
		_panelOption_Credit.SetActive(false);
		_panelOption_Coupon.SetActive(true);
		_panelOption_Manual.SetActive(false);
	}

	public void ToggleManualPanel()
	{
		_panelOption_Sound.SetActive(false);
		_panelOption_Credit.SetActive(false);
		_panelOption_Coupon.SetActive(false);
		_panelOption_Manual.SetActive(true);
	}

	/// <summary>
	/// Scans this object and its active descendants; a name that is never found leaves its field
	/// null.
	/// </summary>
	public void SettingObject()
	{
		Transform[] arr = GetComponentsInChildren<Transform>();
	
		foreach (Transform var in arr)
		{
			if (var.gameObject.name == "Toggle_BGM")
			{
				_toggleBGM = var.gameObject.GetComponent<UIToggle>();
			}
			else if (var.gameObject.name == "Toggle_EffectSound")
			{
				_toggleEffect = var.gameObject.GetComponent<UIToggle>();
			}
			else if (var.gameObject.name == "Version_Label")
			{
				_versionLabel = var.gameObject.GetComponent<UILabel>();
			}
			else if (var.gameObject.name == "SoundPanel")
			{
				_panelOption_Sound = var.gameObject;
			}
			else if (var.gameObject.name == "CreditPanel")
			{
				_panelOption_Credit = var.gameObject;
			}
			else if (var.gameObject.name == "CouponPanel")
			{
				_panelOption_Coupon = var.gameObject;
			}
			else if (var.gameObject.name == "ManualPanel")
			{
				_panelOption_Manual = var.gameObject;
			}
		}
	}
}
