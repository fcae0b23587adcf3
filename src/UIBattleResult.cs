/*
 * Drives a battle result panel. SettingObject caches its widgets by child name. Callers then fill
 * the panel through SetBattleResultText for the title, BattleResultSetting for the map background,
 * outcome effects and campaign rewards, and SetRewardAndHeroInfo or its tutorial variant for the
 * hero portrait, level, experience gauge and match statistics. Values come from the shared
 * Registry, from the in-game, network or tutorial manager chosen by Registry._scene, and from the
 * campaign, avatar and card tables. Reward text goes into four label slots that are cleared and
 * then filled front to back, and the button handlers return control to the stage object for the
 * current scene.
 */
using UnityEngine;

public class UIBattleResult : MonoBehaviour
{
    //result text
    private GameObject _result_Text_Sprite = null;
    /// <summary>
    /// Background texture that receives the map image in BattleResultSetting.
    /// </summary>
    private GameObject _result_Texture = null;

    //result effect
    private GameObject _effect_win = null;
    private GameObject _effeck_lose_1 = null;
    private GameObject _effeck_lose_2 = null;
    private GameObject _spr_DrawScreen = null;
    private GameObject _spr_LoseScreen = null;

    //play result
    private GameObject _label_Play_Turn = null;
    private GameObject _label_Play_Time = null;
    private GameObject _label_Play_Release = null;
    private GameObject _label_Play_Spent = null;
    private GameObject _label_Play_Destroy = null;
    //reward text
    private GameObject[] _reward = new GameObject[4];

    /// <summary>
    /// Level-up effect, hidden in Awake and shown only when the stored level differs from the level
    /// derived from experience.
    /// </summary>
    private GameObject _effect_LvUp;

    //hero info
    private GameObject _hero_Name = null;
    private GameObject _hero_Lv = null;
    private GameObject _hero_Exp = null;
    private GameObject _hero_Avatar_Spr = null;
    //exp_gauge
    private GameObject _gauge_Exp;
    private GameObject _gauge_ExpLabel;

    /// <summary>
    /// Parts of the OK button found under OKBTN; only the tutorial setup restyles them.
    /// </summary>
    private UIImageButton okbtn;
    private UISprite okbtnSpr;
    private UILabel okbtnLabel;

    /// <summary>
    /// Holds the plain text of each campaign reward line before colour markup is added, indexed in
    /// step with _reward.
    /// </summary>
    string[] rewardString = new string[4];


    void Awake()
    {
        SettingObject();
        // The Effect_Levelup child must be active when Awake scans, because it is hidden right
        // after and would otherwise be null here.
        _effect_LvUp.SetActive(false);
    }

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void ClickGoLobby()
    {
        // Picks the stage for the current scene: the network stage, the tutorial singleton, or the
        // in-game stage for any other scene. The network and in-game casts assume a
        // StageBattleResult is the current component.
        if (Registry._scene == GameScene._Scene_NetGame)
        {
            StageBattleResult st = (StageBattleResult)NetGame._stage.GetCurComponent();
            st.ClickGoLobby();
        }
        else if (Registry._scene == GameScene._Scene_Tutorial)
        {
            TutorialStage st = TutorialStage.getInstance();
            st.ClickGoLobby();
        }
        else
        {
            StageBattleResult st = (StageBattleResult)InGame._stage.GetCurComponent();
            st.ClickGoLobby();
        }
    }
    public void ClickReTryBtn()
    {
        // Calls the stage's ClickGoLobby handler, using the network stage for network games and
        // the in-game stage for every other scene.
        if (Registry._scene == GameScene._Scene_NetGame)
        {
            StageBattleResult st = (StageBattleResult)NetGame._stage.GetCurComponent();
            st.ClickGoLobby();
        }
        else
        {
            StageBattleResult st = (StageBattleResult)InGame._stage.GetCurComponent();
            st.ClickGoLobby();
        }
    }

    public void SetBattleResultText(int type)
    {
        // Rescans if the title reference is missing. type 0 is lose, 1 is win and 2 is draw; any
        // other value leaves the current title sprite as it is.
        if (_result_Text_Sprite == null)
        {
            SettingObject();
        }
        //lose
        if (type == 0)
        {
            _result_Text_Sprite.GetComponent<UISprite>().spriteName = "title_lose";
        }
        //win
        else if (type == 1)
        {
            _result_Text_Sprite.GetComponent<UISprite>().spriteName = "title_win";
        }
        else if (type == 2)
        {
            _result_Text_Sprite.GetComponent<UISprite>().spriteName = "title_draw";
        }
    }

    public void BattleResultSetting(int winlosedraw)
    {
        string path = string.Empty;

        // Map index 0 to 5 selects one background under Textures/MapBackGround; no other index
        // sets a path.
        if (Registry._battle_Map_Index == 0)
        {
            path = "Textures/MapBackGround/bg_iceland";
        }
        else if (Registry._battle_Map_Index == 1)
        {
            path = "Textures/MapBackGround/bg_magma";
        }
        else if (Registry._battle_Map_Index == 2)
        {
            path = "Textures/MapBackGround/bg_darkwoods";
        }
        else if (Registry._battle_Map_Index == 3)
        {
            path = "Textures/MapBackGround/bg_desert";
        }
        else if (Registry._battle_Map_Index == 4)
        {
            path = "Textures/MapBackGround/bg_yeldar";
        }
        else if (Registry._battle_Map_Index == 5)
        {
            path = "Textures/MapBackGround/bg_darkwarm";
        }

        // Resources.Load returns null when nothing is found, and the as-cast gives null for a
        // non-texture asset, so the texture can end up cleared.
        Texture mp = Resources.Load(path) as Texture;
        _result_Texture.GetComponent<UITexture>().mainTexture = mp ;

        // Clearing all four slots first keeps rewards from an earlier display out of a lose or
        // draw result, where nothing new is written.
        _reward[0].GetComponent<UILabel>().text = string.Empty;
        _reward[1].GetComponent<UILabel>().text = string.Empty;
        _reward[2].GetComponent<UILabel>().text = string.Empty;
        _reward[3].GetComponent<UILabel>().text = string.Empty;


        // Each outcome sets all five effect objects, so a panel reused between results shows no
        // stale effect.
        if (winlosedraw == 0)
        {
            _effect_win.SetActive(false);
            _effeck_lose_1.SetActive(true);
            _effeck_lose_2.SetActive(true);
            _spr_DrawScreen.SetActive(false);
            _spr_LoseScreen.SetActive(true);
        }
        else if (winlosedraw == 1)
        {
            _effect_win.SetActive(true);
            _effeck_lose_1.SetActive(false);
            _effeck_lose_2.SetActive(false);
            _spr_DrawScreen.SetActive(false);
            _spr_LoseScreen.SetActive(false);

            // Campaign rewards are listed only for a campaign win that is not a replay; other wins
            // leave the slots empty here.
            if (Registry._playerInfo._isplay_Campaign && !Registry._playerInfo._replay_campaign)
            {
                ShowReward(Registry._playerInfo.GetPlayerSingleStage());
            }

        }
        else if (winlosedraw == 2)
        {
            _effect_win.SetActive(false);
            _effeck_lose_1.SetActive(false);
            _effeck_lose_2.SetActive(false);
            _spr_DrawScreen.SetActive(true);
            _spr_LoseScreen.SetActive(false);
        }

    }

    public void SetRewardAndHeroInfoTutorial(int heroindex, int herolv, int heroexp)
    {
        // The tutorial result shows the campaign hero unlocked by the selected campaign stage,
        // resolved through the campaign table to an avatar row, with a "-" level and a 0 / 0
        // gauge.
        int openhero = Registry._playerInfo._selectStage_Campaign;
        string avatarFile = Registry._campTable.GetUserFile(openhero);
        _hero_Avatar_Spr.GetComponent<UISprite>().spriteName = avatarFile;
        int tableindex = Registry._campTable.GetHeroTableIndex(openhero);
        string avatarName = Registry._avatarinfo.GetName(tableindex);
        _hero_Name.GetComponent<UILabel>().text = avatarName;

        string modifyLabel = string.Empty;
        modifyLabel = "-";
        _hero_Lv.GetComponent<UILabel>().text = modifyLabel;


        int curExp = 0;
        int maxExp = 0;
        string gaugeLabel = string.Format("{0} / {1}", curExp, maxExp);
        _gauge_ExpLabel.GetComponent<UILabel>().text = gaugeLabel;
        float fill_gauge = 0.0f;
        _gauge_Exp.GetComponent<UISprite>().fillAmount = fill_gauge;



        // Shows the experience gained in this battle from the player info.
        _hero_Exp.GetComponent<UILabel>().text = Registry._playerInfo._getExp.ToString();

        //battle info
        float playTime = 0.0f;
        SetLabelPlayTurn(TutorialScene._t_manager._turn_PlayCount);
        SetLabelPlaySpent(TutorialScene._t_manager._spent_Mana);
        SetLabelPlayRelease(TutorialScene._t_manager._game_ReleaseCount);
        SetLabelPlayDestroy(TutorialScene._t_manager._game_DestroyCount);

        // Elapsed seconds are truncated into minutes and seconds with no zero padding; for example
        // 125.7 s gives 2 and 5, so the text is "2:5".
        playTime = TutorialScene._t_manager._playTime - TutorialScene._t_manager._play_StartTime;
        int min = (int)(playTime / 60);
        int sec = (int)(playTime % 60);
        string cntStr = string.Format("{0}:{1}", min, sec);
        SetLabelPlayTime(cntStr);
        
        // Restyles the OK button with the btn_main sprites and resizes its background to the
        // sprite's pixel size. The label uses UI text entry 38 on tutorial stage 3 and entry 37
        // otherwise.
        okbtn.normalSprite = "btn_main";
        okbtn.hoverSprite = "btn_main";
        okbtn.pressedSprite = "btn_main_over";
        okbtnSpr.spriteName = "btn_main";
        okbtnSpr.MakePixelPerfect();
        if (Registry._tutorial_stage == 3) { okbtnLabel.text = Registry._uitext._uitext_info[38]._text; }
        else { okbtnLabel.text = Registry._uitext._uitext_info[37]._text; }
    }

    //hero info and reward
    public void SetRewardAndHeroInfo(int heroindex, int herolv, int heroexp)
    {
        //battle result나올때 psv캠페인은 오픈된 영웅을 출력한다.
        if (Registry._playerInfo._isplay_Campaign)
        {
            // In campaign play the panel shows the hero unlocked by the selected campaign stage
            // with a placeholder level and gauge. No level-up effect or ShowRewardPv lines are set
            // in this branch.
            int openhero = Registry._playerInfo._selectStage_Campaign;
            string avatarFile = Registry._campTable.GetUserFile(openhero);
            _hero_Avatar_Spr.GetComponent<UISprite>().spriteName = avatarFile;
            int tableindex = Registry._campTable.GetHeroTableIndex(openhero);
            string avatarName = Registry._avatarinfo.GetName(tableindex);
            _hero_Name.GetComponent<UILabel>().text = avatarName;

            string modifyLabel = string.Empty;
            modifyLabel = "-";
            _hero_Lv.GetComponent<UILabel>().text = modifyLabel;


            int curExp = 0;
            int maxExp = 0;
            string gaugeLabel = string.Format("{0} / {1}", curExp, maxExp);
            _gauge_ExpLabel.GetComponent<UILabel>().text = gaugeLabel;
            float fill_gauge = 0.0f;
            _gauge_Exp.GetComponent<UISprite>().fillAmount = fill_gauge;
        }
        else
        {
            //hero icon
            string avatarFile = Registry._avatarinfo.GetFileName(heroindex);
            // Icon and name come from the heroindex argument, while the gauge below reads the
            // stored progress of Registry._playerInfo._select_avatar.
            _hero_Avatar_Spr.GetComponent<UISprite>().spriteName = avatarFile;
            //hero name
            string avatarName = Registry._avatarinfo.GetName(heroindex);
            _hero_Name.GetComponent<UILabel>().text = avatarName;
            //hero level
            _hero_Lv.GetComponent<UILabel>().text = herolv.ToString(); ;
            int curLevel = Registry._playerInfo._avatar_level[Registry._playerInfo._select_avatar].hero_level;
            int curExp = Registry._playerInfo._avatar_level[Registry._playerInfo._select_avatar].hero_exp;
            // CompairExpHero turns the stored experience into a level. When that level differs
            // from the stored level, for example stored level 4 with experience that maps to 5,
            // the level-up effect is shown.
            int levelByExp = Registry._avatarinfo.CompairExpHero(curExp);
            int maxExp = Registry._avatarinfo.GetMaxExp(curLevel);
            string gaugeLabel = string.Format("{0} / {1}", curExp, maxExp);
            _gauge_ExpLabel.GetComponent<UILabel>().text = gaugeLabel;
            // Casting to float before dividing keeps the fill fractional: 30 of 120 gives 0.25. A
            // maxExp of 0 yields infinity or NaN from float division instead of an exception.
            float fill_gauge = curExp / (float)maxExp;
            _gauge_Exp.GetComponent<UISprite>().fillAmount = fill_gauge;

            if (curLevel != levelByExp)
            {
                _effect_LvUp.SetActive(true);
            }

            // Non-campaign reward lines are written after the hero info, and their layout depends
            // on whether the opponent was PvE.
            ShowRewardPv();
        }

        _hero_Exp.GetComponent<UILabel>().text = Registry._playerInfo._getExp.ToString();

        //battle info
        float playTime = 0.0f;
        // Statistics come from the network game manager in the network scene and from the in-game
        // manager in every other scene.
        if (Registry._scene == GameScene._Scene_NetGame)
        {
            SetLabelPlayTurn(NetGame._gm._turn_PlayCount);
            SetLabelPlaySpent(NetGame._gm._spent_Mana);
            SetLabelPlayRelease(NetGame._gm._game_ReleaseCount);
            SetLabelPlayDestroy(NetGame._gm._game_DestroyCount);

            playTime = NetGame._gm._playTime - NetGame._gm._play_StartTime;
        }
        else
        {
            SetLabelPlayTurn(InGame._gm._turn_PlayCount);
            SetLabelPlaySpent(InGame._gm._spent_Mana);
            SetLabelPlayRelease(InGame._gm._game_ReleaseCount);
            SetLabelPlayDestroy(InGame._gm._game_DestroyCount);

            playTime = InGame._gm._playTime - InGame._gm._play_StartTime;
        }


        // Uses the same truncating minute:second format as the tutorial variant; for example 59.9
        // s gives "0:59".
        int min = (int)(playTime / 60);
        int sec = (int)(playTime % 60);
        string cntStr = string.Format("{0}:{1}", min, sec);
        SetLabelPlayTime(cntStr);
    }


    /// <summary>
    /// Each SetLabel method writes one statistic into its cached label, so SettingObject must have
    /// found that label first.
    /// </summary>
    public void SetLabelPlayTurn(int turn)
    {
        _label_Play_Turn.GetComponent<UILabel>().text = turn.ToString();
    }

    public void SetLabelPlayTime(string time)
    {
        _label_Play_Time.GetComponent<UILabel>().text = time;
    }

    public void SetLabelPlaySpent(int spent)
    {
        _label_Play_Spent.GetComponent<UILabel>().text = spent.ToString();
    }

    public void SetLabelPlayRelease(int release)
    {
        _label_Play_Release.GetComponent<UILabel>().text = release.ToString();
    }

    public void SetLabelPlayDestroy(int destroy)
    {
        _label_Play_Destroy.GetComponent<UILabel>().text = destroy.ToString();
    }

    public void SettingObject()
    {
        //Setting Init
        Transform[] tp = this.GetComponentsInChildren<Transform>();
        // Walks the root and every active descendant, matching names exactly and ignoring the
        // rest. Inactive children are not returned, so a widget that is already hidden is not
        // re-cached by a later rescan.
        foreach (Transform child in tp)
        {
            if (child.gameObject.name == "ResultTitle")
            {
                _result_Text_Sprite = child.gameObject;
            }
            else if (child.gameObject.name == "Result_Texture")
            {
                _result_Texture = child.gameObject;
            }
            else if (child.gameObject.name == "Effect_Win")
            {
                _effect_win = child.gameObject;
            }
            else if (child.gameObject.name == "Effect_Lose_1")
            {
                _effeck_lose_1 = child.gameObject;
            }
            else if (child.gameObject.name == "Effect_Lose_2")
            {
                _effeck_lose_2 = child.gameObject;
            }
            else if (child.gameObject.name == "Spr_DrawScreen")
            {
                _spr_DrawScreen = child.gameObject;
            }
            else if (child.gameObject.name == "Spr_LoseScreen")
            {
                _spr_LoseScreen = child.gameObject;
            }
            else if (child.gameObject.name == "PlayTurnLabel")
            {
                _label_Play_Turn = child.gameObject;
            }
            else if (child.gameObject.name == "PlayTimeLabel")
            {
                _label_Play_Time = child.gameObject;
            }
            else if (child.gameObject.name == "ReleaseLabel")
            {
                _label_Play_Release = child.gameObject;
            }
            else if (child.gameObject.name == "SpentManaLabel")
            {
                _label_Play_Spent = child.gameObject;
            }
            else if (child.gameObject.name == "DestroyLabel")
            {
                _label_Play_Destroy = child.gameObject;
            }
            
            else if (child.gameObject.name == "Reward1")
            {
                _reward[0] = child.gameObject;
            }
            else if (child.gameObject.name == "Reward2")
            {
                _reward[1] = child.gameObject;
            }
            else if (child.gameObject.name == "Reward3")
            {
                _reward[2] = child.gameObject;
            }
            else if (child.gameObject.name == "Reward4")
            {
                _reward[3] = child.gameObject;
            }

            else if (child.gameObject.name == "Effect_Levelup")
            {
                _effect_LvUp = child.gameObject;
            }
            else if (child.gameObject.name == "AvatarName_Label")
            {
                _hero_Name = child.gameObject;
            }
            else if (child.gameObject.name == "Level_Label")
            {
                _hero_Lv = child.gameObject;
            }
            else if (child.gameObject.name == "Exp_Label")
            {
                _hero_Exp = child.gameObject;
            }
            else if (child.gameObject.name == "Spr_Avatar")
            {
                _hero_Avatar_Spr = child.gameObject;
            }
            else if (child.gameObject.name == "Gauge_Exp")
            {
                _gauge_Exp = child.gameObject;
            }
            else if (child.gameObject.name == "Gauge_Exp_Label")
            {
                _gauge_ExpLabel = child.gameObject;
            }
            else if (child.gameObject.name == "OKBTN")
            {
                okbtn = child.GetComponent<UIImageButton>();
                // The OK button needs direct children named Background and Label; otherwise
                // FindChild returns null and the GetComponent call throws.
                okbtnSpr = child.FindChild("Background").GetComponent<UISprite>();
                okbtnLabel = child.FindChild("Label").GetComponent<UILabel>();
            }
        }
    }

    private void ShowRewardPv()
    {
        // All four slots are cleared so any slot past the last reward stays empty.
        _reward[0].GetComponent<UILabel>().text = string.Empty;
        _reward[1].GetComponent<UILabel>().text = string.Empty;
        _reward[2].GetComponent<UILabel>().text = string.Empty;
        _reward[3].GetComponent<UILabel>().text = string.Empty;

        int SetIndex = 0;
        if (Registry._playerInfo._oneday != 0) { }

        // Against a player opponent, the first slot always holds ranking points, or UI text entry
        // 39 when no points were gained, followed by experience and then gold when each is
        // nonzero. Against PvE only gold, then experience, appear. For example, PvP with 0 points,
        // 50 experience and 0 gold puts entry 39 in slot 0 and the experience line in slot 1.
        if (Registry._enemyInfo._is_PvE == false)
        {
            if (Registry._playerInfo._getPoint != 0)
            {
                string numStr = string.Format("[FFE294]排名积分 {0}[-]", Registry._playerInfo._getPoint.ToString());
                _reward[SetIndex].GetComponent<UILabel>().text = numStr;
                SetIndex++;
            }
            else
            {
                string numStr = Registry._uitext._uitext_info[39]._text;
                _reward[SetIndex].GetComponent<UILabel>().text = numStr;
                SetIndex++;
            }
            
            if (Registry._playerInfo._getExp != 0)
            {
                string numStr = string.Format(" 经验值 {0}", Registry._playerInfo._getExp.ToString());
                _reward[SetIndex].GetComponent<UILabel>().text = numStr;
                SetIndex++;
            }
            if (Registry._playerInfo._getGold != 0)
            {
                string numStr = string.Format("[AAA0FF]{0} 蓝宝石[-]", Registry._playerInfo._getGold.ToString());
                _reward[SetIndex].GetComponent<UILabel>().text = numStr;
                SetIndex++;
            }    
        }
        else
        {
            if (Registry._playerInfo._getGold != 0)
            {
                string numStr = string.Format("[AAA0FF]{0} 蓝宝石[-]", Registry._playerInfo._getGold.ToString());
                _reward[SetIndex].GetComponent<UILabel>().text = numStr;
                SetIndex++;
            }
            if (Registry._playerInfo._getExp != 0)
            {
                string numStr = string.Format(" 经验值 {0}", Registry._playerInfo._getExp.ToString());
                _reward[SetIndex].GetComponent<UILabel>().text = numStr;
                SetIndex++;
            }
        }
    }

    private void ShowReward(int index)
    {
        int campStageNumber = index;
        //캠페인 스테이지 번호가 하나 시프트 되서 나옴 이를 해결하기 위해 인덱스 낮춤
        campStageNumber -= 1;

        // Reads each reward kind for the adjusted stage row; a value of 0 means that reward is
        // absent.
        int rewardMoney = Registry._campTable.GetResultMoney(campStageNumber);
        int rewardCash = Registry._campTable.GetResultCash(campStageNumber);
        //입수한 카드 출력하게
        int rewardCard = Registry._campTable.GetResultCard(campStageNumber);

        int rewardItem = Registry._campTable.GetResultItem(campStageNumber);
        int rewardPack = Registry._campTable.GetResultPack(campStageNumber);
        

        int SetIndex = 0;
        _reward[0].GetComponent<UILabel>().text = string.Empty;
        _reward[1].GetComponent<UILabel>().text = string.Empty;
        _reward[2].GetComponent<UILabel>().text = string.Empty;
        _reward[3].GetComponent<UILabel>().text = string.Empty;

            // Lines are packed in a fixed order (cash, money, item, pack, card), skipping zeros.
            // For example, cash 0, money 200 and card 15 put the money line in slot 0 and the card
            // name in slot 1. Item, pack and card values are ids whose names come from the
            // card-pack and card tables.
            if (rewardCash != 0)
            {
                rewardString[SetIndex] = string.Format("[FF2222]{0} 红宝石[-]", rewardCash.ToString());
                _reward[SetIndex].GetComponent<UILabel>().text = rewardString[SetIndex];
                SetIndex++;
            }
            if (rewardMoney != 0)
            {
                rewardString[SetIndex] = string.Format("[AAA0FF]{0} 蓝宝石[-]", rewardMoney.ToString());
                _reward[SetIndex].GetComponent<UILabel>().text = rewardString[SetIndex];
                SetIndex++;
            }
            if (rewardItem != 0)
            {
                rewardString[SetIndex] = Registry._cardpack.GetItemName(rewardItem);
                _reward[SetIndex].GetComponent<UILabel>().text = string.Format("[FFFFFF]{0}[-]", rewardString[SetIndex]);
                SetIndex++;
            }
            if (rewardPack != 0)
            {
                rewardString[SetIndex] = Registry._cardpack.GetName(rewardPack);
                _reward[SetIndex].GetComponent<UILabel>().text = string.Format("[FFFFFF]{0}[-]", rewardString[SetIndex]);
                SetIndex++;
            }
            if (rewardCard != 0)
            {               
                rewardString[SetIndex] = Registry._cardinfo.GetName(rewardCard);
                _reward[SetIndex].GetComponent<UILabel>().text = string.Format("[FFFFFF]{0}[-]", rewardString[SetIndex]);
                SetIndex++;
            }
    }

    private void SetRewardIconPos(int iconCount)
    {
    }

    public void RewardIconClick(GameObject obj)
    {
    }
}
