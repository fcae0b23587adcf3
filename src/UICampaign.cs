/*
 * Drives the campaign area map. Six area buttons each forward a click to the current
 * StageCampaign, but only when their area is unlocked. SetCampaignButton turns a campaign progress
 * number into a set of unlocked areas, then OpenButtonImage swaps each button's sprites between
 * its area art and a lock image. A compass sprite spins every frame. Awake resolves the child
 * objects by name and clears every unlock flag, so all areas stay locked until SetCampaignButton
 * runs.
 */
using UnityEngine;

public class UICampaign : MonoBehaviour {

    /// <summary>
    /// Area buttons, each paired below with a background sprite. SettingObject finds all of them by
    /// name.
    /// </summary>
    GameObject _btn_Humeric;
    GameObject _btn_IceLand;
    GameObject _btn_Darkwood;
    GameObject _btn_Desert;
    GameObject _btn_Magma;
    GameObject _btn_Darkworm;

    GameObject _btn_Humeric_bg;
    GameObject _btn_IceLand_bg;
    GameObject _btn_Darkwood_bg;
    GameObject _btn_Desert_bg;
    GameObject _btn_Magma_bg;
    GameObject _btn_Darkworm_bg;


    /// <summary>
    /// Unlock flags read by the Click methods and by OpenButtonImage. Only InitVar clears them;
    /// SetCampaignButton only ever sets them.
    /// </summary>
    bool _open_Area_Humeric;
    bool _open_Area_Ice;
    bool _open_Area_Desert;
    bool _open_Area_Darkwood;
    bool _open_Area_Magma;
    bool _open_Area_Darkworm;

    GameObject _spr_Comp;

    /// <summary>
    /// Compass spin rates in degrees per second, before the doubling in RotateCompass. Only Z is
    /// nonzero by default.
    /// </summary>
    float rotateX;
    float rotateY;
    float rotateZ = 90.0f;

    /// <summary>
    /// Objects are resolved before the flags are cleared. InitVar does not touch the objects, but
    /// OpenButtonImage, run later through SetCampaignButton, needs them all.
    /// </summary>
    void Awake()
    {
        SettingObject();
        InitVar();
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Spins the compass every frame while this component is enabled.
        RotateCompass();
	}

    /// <summary>
    /// Rotates the compass by the rate vector times the frame time times 2. With the defaults that
    /// is (0, 0, -90) × 2, or -180 degrees a second about Z, which is a half turn each second. If
    /// the compass reference is missing, the children are searched again first.
    /// </summary>
    public void RotateCompass()
    {
        if (_spr_Comp == null)
        {
            SettingObject();
        }

        _spr_Comp.transform.Rotate(new Vector3(rotateX, rotateY, -rotateZ) * Time.deltaTime * 2f);
    }


    /// <summary>
    /// Forwards the back button to the current stage. The cast expects that stage to be a
    /// StageCampaign.
    /// </summary>
    public void ClickBackCampaign()
    {
        StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
        _stage.ClickBackCampaign();
    }

    /// <summary>
    /// Clicks on a locked area return without reaching the stage. The other five area handlers
    /// below follow the same pattern with their own flag and stage method.
    /// </summary>
    public void ClickHumeric()
    {
        if (_open_Area_Humeric == false)
        {
            return;
        }

        StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
        _stage.ClickHumeric();
    }

    public void ClickIceLand()
    {
        if (_open_Area_Ice == false)
        {
            return;
        }

        StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
        _stage.ClickIceLand();
    }

    public void ClickDarkwood()
    {
        if (_open_Area_Darkwood == false)
        {
            return;
        }

        StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
        _stage.ClickDarkwood();
    }

    public void ClickDesert()
    {
        if (_open_Area_Desert == false)
        {
            return;
        }

        StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
        _stage.ClickDesert();
    }

    public void ClickMagma()
    {
        if (_open_Area_Magma == false)
        {
            return;
        }

        StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
        _stage.ClickMagma();
    }

    public void ClickDarkworm()
    {
        if (_open_Area_Darkworm == false)
        {
            return;
        }

        StageCampaign _stage = (StageCampaign)OutGame._stage.GetCurComponent();
        _stage.ClickDarkworm();
    }

    /// <summary>
    /// Unlocks areas cumulatively from a campaign progress value. 0–5 opens the first area, 6–13
    /// adds the second, 14–21 the third, 22–30 the fourth, 31–39 the fifth, and 40–45 opens all
    /// six. For example, 17 falls in 14–21 and opens Humeric, IceLand and Darkwood. Values below 0
    /// or above 45 match no range and leave the flags as they were. Set flags are never cleared
    /// here, so a smaller value after a larger one keeps the earlier areas open.
    /// </summary>
    public void SetCampaignButton(int campaign)
    {
        if (campaign >= 0 && campaign <= 5)
        {
            _open_Area_Humeric = true;
        }
        else if (campaign >= 6 && campaign <= 13)
        {
            _open_Area_Humeric = true;
            _open_Area_Ice = true;
        }
        else if (campaign >= 14 && campaign <= 21)
        {
            _open_Area_Humeric = true;
            _open_Area_Ice = true;
            _open_Area_Darkwood = true;
        }
        else if (campaign >= 22 && campaign <= 30)
        {
            _open_Area_Humeric = true;
            _open_Area_Ice = true;
            _open_Area_Darkwood = true;
            _open_Area_Desert = true;
        }
        else if (campaign >= 31 && campaign <= 39)
        {
            _open_Area_Humeric = true;
            _open_Area_Ice = true;
            _open_Area_Darkwood = true;
            _open_Area_Desert = true;
            _open_Area_Magma = true;
        }
        else if (campaign >= 40 && campaign <= 45)
        {
            _open_Area_Humeric = true;
            _open_Area_Ice = true;
            _open_Area_Darkwood = true;
            _open_Area_Desert = true;
            _open_Area_Magma = true;
            _open_Area_Darkworm = true;
        }

        // Refreshes every button's art from the flags, whether or not any range matched.
        OpenButtonImage();
    }

    /// <summary>
    /// Sets each area button's normal, hover and pressed sprites, plus its background sprite, from
    /// that area's flag. An open area shows its own art, using the _over variant when pressed. A
    /// locked area shows btn_map_lock in all four places. Each button needs a UIImageButton and
    /// each background a UISprite.
    /// </summary>
    public void OpenButtonImage()
    {
        if (_open_Area_Humeric == true)
        {
            _btn_Humeric.GetComponent<UIImageButton>().normalSprite = "btn_yeldar";
            _btn_Humeric.GetComponent<UIImageButton>().hoverSprite = "btn_yeldar";
            _btn_Humeric.GetComponent<UIImageButton>().pressedSprite = "btn_yeldar_over";
            _btn_Humeric_bg.GetComponent<UISprite>().spriteName = "btn_yeldar";
        }
        else
        {
            _btn_Humeric.GetComponent<UIImageButton>().normalSprite = "btn_map_lock";
            _btn_Humeric.GetComponent<UIImageButton>().hoverSprite = "btn_map_lock";
            _btn_Humeric.GetComponent<UIImageButton>().pressedSprite = "btn_map_lock";
            _btn_Humeric_bg.GetComponent<UISprite>().spriteName = "btn_map_lock";
        }

        if (_open_Area_Ice == true)
        {
            _btn_IceLand.GetComponent<UIImageButton>().normalSprite = "btn_iceland";
            _btn_IceLand.GetComponent<UIImageButton>().hoverSprite = "btn_iceland";
            _btn_IceLand.GetComponent<UIImageButton>().pressedSprite = "btn_iceland_over";
            _btn_IceLand_bg.GetComponent<UISprite>().spriteName = "btn_iceland";
        }
        else
        {
            _btn_IceLand.GetComponent<UIImageButton>().normalSprite = "btn_map_lock";
            _btn_IceLand.GetComponent<UIImageButton>().hoverSprite = "btn_map_lock";
            _btn_IceLand.GetComponent<UIImageButton>().pressedSprite = "btn_map_lock";
            _btn_IceLand_bg.GetComponent<UISprite>().spriteName = "btn_map_lock";
        }

        if (_open_Area_Darkwood == true)
        {
            _btn_Darkwood.GetComponent<UIImageButton>().normalSprite = "btn_darkwood";
            _btn_Darkwood.GetComponent<UIImageButton>().hoverSprite = "btn_darkwood";
            _btn_Darkwood.GetComponent<UIImageButton>().pressedSprite = "btn_darkwood_over";
            _btn_Darkwood_bg.GetComponent<UISprite>().spriteName = "btn_darkwood";
        }
        else
        {
            _btn_Darkwood.GetComponent<UIImageButton>().normalSprite = "btn_map_lock";
            _btn_Darkwood.GetComponent<UIImageButton>().hoverSprite = "btn_map_lock";
            _btn_Darkwood.GetComponent<UIImageButton>().pressedSprite = "btn_map_lock";
            _btn_Darkwood_bg.GetComponent<UISprite>().spriteName = "btn_map_lock";
        }

        if (_open_Area_Desert == true)
        {
            _btn_Desert.GetComponent<UIImageButton>().normalSprite = "btn_desert";
            _btn_Desert.GetComponent<UIImageButton>().hoverSprite = "btn_desert";
            _btn_Desert.GetComponent<UIImageButton>().pressedSprite = "btn_desert_over";
            _btn_Desert_bg.GetComponent<UISprite>().spriteName = "btn_desert";
        }
        else
        {
            _btn_Desert.GetComponent<UIImageButton>().normalSprite = "btn_map_lock";
            _btn_Desert.GetComponent<UIImageButton>().hoverSprite = "btn_map_lock";
            _btn_Desert.GetComponent<UIImageButton>().pressedSprite = "btn_map_lock";
            _btn_Desert_bg.GetComponent<UISprite>().spriteName = "btn_map_lock";
        }

        if (_open_Area_Magma == true)
        {
            _btn_Magma.GetComponent<UIImageButton>().normalSprite = "btn_magma";
            _btn_Magma.GetComponent<UIImageButton>().hoverSprite = "btn_magma";
            _btn_Magma.GetComponent<UIImageButton>().pressedSprite = "btn_magma_over";
            _btn_Magma_bg.GetComponent<UISprite>().spriteName = "btn_magma";
        }
        else
        {
            _btn_Magma.GetComponent<UIImageButton>().normalSprite = "btn_map_lock";
            _btn_Magma.GetComponent<UIImageButton>().hoverSprite = "btn_map_lock";
            _btn_Magma.GetComponent<UIImageButton>().pressedSprite = "btn_map_lock";
            _btn_Magma_bg.GetComponent<UISprite>().spriteName = "btn_map_lock";
        }

        if (_open_Area_Darkworm == true)
        {
            _btn_Darkworm.GetComponent<UIImageButton>().normalSprite = "btn_darkworm";
            _btn_Darkworm.GetComponent<UIImageButton>().hoverSprite = "btn_darkworm";
            _btn_Darkworm.GetComponent<UIImageButton>().pressedSprite = "btn_darkworm_over";
            _btn_Darkworm_bg.GetComponent<UISprite>().spriteName = "btn_darkworm";
        }
        else
        {
            _btn_Darkworm.GetComponent<UIImageButton>().normalSprite = "btn_map_lock";
            _btn_Darkworm.GetComponent<UIImageButton>().hoverSprite = "btn_map_lock";
            _btn_Darkworm.GetComponent<UIImageButton>().pressedSprite = "btn_map_lock";
            _btn_Darkworm_bg.GetComponent<UISprite>().spriteName = "btn_map_lock";
        }
    }


    /// <summary>
    /// Locks every area. This is called from Awake; calling it later does not change the button
    /// images until OpenButtonImage runs.
    /// </summary>
    public void InitVar()
    {
        _open_Area_Humeric = false;
        _open_Area_Ice = false;
        _open_Area_Desert = false;
        _open_Area_Darkwood = false;
        _open_Area_Magma = false;
        _open_Area_Darkworm = false;
    }


    /// <summary>
    /// Collects the buttons, their backgrounds and the compass from this object and its children by
    /// exact name. Any name not found leaves its field null. RotateCompass calls this again on each
    /// frame while the compass is still missing.
    /// </summary>
    public void SettingObject()
    {
        Transform[] arrTransform = GetComponentsInChildren<Transform>();

        foreach (Transform _trans in arrTransform)
        {
            if (_trans.gameObject.name == "ButtonHumeric")
            {
                _btn_Humeric = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "hm_Back")
            {
                _btn_Humeric_bg = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "ButtonIceLand")
            {
                _btn_IceLand = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "ic_Back")
            {
                _btn_IceLand_bg = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "ButtonDarkWood")
            {
                _btn_Darkwood = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "dwood_Back")
            {
                _btn_Darkwood_bg = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "ButtonDesert")
            {
                _btn_Desert = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "ds_Back")
            {
                _btn_Desert_bg = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "ButtonMagma")
            {
                _btn_Magma = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "mg_Back")
            {
                _btn_Magma_bg = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "ButtonDarkWorm")
            {
                _btn_Darkworm = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "dworm_Back")
            {
                _btn_Darkworm_bg = _trans.gameObject;
            }
            else if (_trans.gameObject.name == "Spr_Comp")
            {
                _spr_Comp = _trans.gameObject;
            }
        }
    }
}
