/*
 * Shows the summary stage of a battle result: the map background plus a win, lose or draw banner.
 * The OK button then hands control to the current stage's ClickGoBattleResult. SettingObject
 * caches four child widgets by name; Awake runs it first, and BattleResultSettingEX reruns it if
 * any reference is still missing.
 */
using UnityEngine;

public class UIBattleResult_Ex : MonoBehaviour
{
    private GameObject _result_Texture = null;
    private GameObject _result_Spr_LoseDraw = null;
    private GameObject _result_Spr_Win = null;
    private GameObject _result_SprText = null;

	void Awake ()
    {
        SettingObject();
	}
	
	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public void ClickOKBtn()
    {
        // Picks the stage for the current scene: the network stage, the tutorial singleton, or the
        // in-game stage otherwise. The network and in-game casts assume a StageBattleResult is the
        // current component.
        if (Registry._scene == GameScene._Scene_NetGame)
        {
            StageBattleResult st = (StageBattleResult)NetGame._stage.GetCurComponent();
            st.ClickGoBattleResult();
        }
        else if (Registry._scene == GameScene._Scene_Tutorial)
        {
            TutorialStage st = TutorialStage.getInstance();
            st.ClickGoBattleResult();
        }
        else
        {
            StageBattleResult st = (StageBattleResult)InGame._stage.GetCurComponent();
            st.ClickGoBattleResult();
        }
    }

    public void BattleResultSettingEX(int winlosedraw)
    {
        // Any missing reference triggers a full rescan, which covers calls made before Awake has
        // run.
        if (_result_Texture == null || _result_Spr_LoseDraw == null || _result_Spr_Win == null || _result_SprText == null)
        {
            SettingObject();
        }

        string path = string.Empty;

        // Uses the same index-to-background mapping as UIBattleResult: 0 to 5 each pick one
        // texture under Textures/MapBackGround.
        if (Registry._battle_Map_Index == 0) {
            path = "Textures/MapBackGround/bg_iceland";
        }
        else if (Registry._battle_Map_Index == 1) {
            path = "Textures/MapBackGround/bg_magma";
        }
        else if (Registry._battle_Map_Index == 2) {
            path = "Textures/MapBackGround/bg_darkwoods";
        }
        else if (Registry._battle_Map_Index == 3) {
            path = "Textures/MapBackGround/bg_desert";
        }
        else if (Registry._battle_Map_Index == 4) {
            path = "Textures/MapBackGround/bg_yeldar";
        }
        else if (Registry._battle_Map_Index == 5) {
            path = "Textures/MapBackGround/bg_darkwarm";
        }

        Texture mp = Resources.Load(path) as Texture;
        _result_Texture.GetComponent<UITexture>().mainTexture = mp;


        // Lose and draw share the Spr_LoseDraw object and differ only in its sprite and the banner
        // text; win hides it and shows Spr_Win instead. A value outside 0 to 2 changes neither the
        // visibility nor the banner.
        if (winlosedraw == 0) // LOSE
        {
            _result_Spr_LoseDraw.SetActive(true);
            _result_Spr_Win.SetActive(false);
            _result_Spr_LoseDraw.GetComponent<UISprite>().spriteName = "back_lose";
            _result_SprText.GetComponent<UISprite>().spriteName = "text_youlose";
        }
        else if (winlosedraw == 1) // WIN
        {
            _result_Spr_LoseDraw.SetActive(false);
            _result_Spr_Win.SetActive(true);
            _result_SprText.GetComponent<UISprite>().spriteName = "text_youwin";
        }
        else if (winlosedraw == 2) // DRAW
        {
            _result_Spr_LoseDraw.SetActive(true);
            _result_Spr_Win.SetActive(false);
            _result_Spr_LoseDraw.GetComponent<UISprite>().spriteName = "back_draw";
            _result_SprText.GetComponent<UISprite>().spriteName = "text_drawgame";
        }
    }


    public void SettingObject()
    {
        // Passing true includes inactive descendants, so Spr_Win and Spr_LoseDraw are found again
        // even after an earlier result hid one of them.
        Transform[] tp = this.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in tp)
        {
            if (child.gameObject.name == "Result_Texture")
            {
                _result_Texture = child.gameObject;
            }
            else if (child.gameObject.name == "Spr_LoseDraw")
            {
                _result_Spr_LoseDraw = child.gameObject;
            }
            else if (child.gameObject.name == "Spr_Win")
            {
                _result_Spr_Win = child.gameObject;
            }
            else if (child.gameObject.name == "SprText")
            {
                _result_SprText = child.gameObject;
            }
        }
    }
}
