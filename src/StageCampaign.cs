/*
 * Runs campaign stage selection in the out-game scene and the hand-off into and back out of a
 * campaign battle. Start checks _isplay_Campaign. A fresh entry shows the campaign map, while a
 * return from a campaign battle plays the outro. To start a stage, ClickStartCampaign sends a
 * request to the server, and Update polls RecvCampaignStart. The reply leads to PlayStageIntro and
 * then, after the intro or when there is none, to ClickIntroSkip, which builds both campaign decks
 * in Registry and loads the in-game scene. On return, PlayStageOutro or ClickIntroSkip resets the
 * campaign flags, and OutroEndContentOpen reopens the area that holds the relevant stage. State is
 * shared through the static Registry and OutGame objects.
 */
using UnityEngine;
using System.Collections;
using System;

public class StageCampaign : MonoBehaviour {

    /// <summary>
    /// The player's single-stage progress from GetPlayerSingleStage. The area handlers and the
    /// insert-cut lookup read it, so it has to be refreshed before they run. On the campaign-return
    /// path it stays 0 until PlayStageOutro sets it after its delay.
    /// </summary>
    int singlestage;
    /// <summary>
    /// Set only in PlayStageIntro, so the battle-setup branch of ClickIntroSkip depends on
    /// PlayStageIntro having run first.
    /// </summary>
    int _selectStage;

    void Awake()
    {
        
    }

    void Start()
    {
       
        // Entering normally shows the map and clears the PvE flag and map index, so these start
        // from a non-campaign state.
        if(Registry._playerInfo._isplay_Campaign == false)
        {
            OutGame._ui.VisibleUI("UICampaign",true);
            singlestage = Registry._playerInfo.GetPlayerSingleStage();
            StartCoroutine(FirstCampaignSet(singlestage));
            Registry._playerInfo._isplay_Campaign = false;
            Registry._enemyInfo._is_PvE = false;
            Registry._battle_Map_Index = 0;
            
        }
        else if(Registry._playerInfo._isplay_Campaign == true)
        {
            // A true flag here means the scene was loaded back from a campaign battle.
            StartCoroutine(PlayStageOutro());
        }

        Registry._is_battle = false;
        // On both paths the loading image is removed after a one-second delay.
        StartCoroutine(DelayImageLoadOut());
    }

    IEnumerator DelayImageLoadOut()
    {
        yield return new WaitForSeconds(1.0f);
        
        OutGame._ui.DisableUI("UIImageLoading", true , true);
    }


    void Update()
    {
        RecvCampaignStart();
    }

    /// <summary>
    /// Waits one frame before setting the buttons. It reads the field singlestage rather than the
    /// parameter, but Start passes the same value.
    /// </summary>
    IEnumerator FirstCampaignSet(int single)
    {
        yield return null;

        OutGame._ui.GetCampaign().GetComponent<UICampaign>().SetCampaignButton(singlestage);
    }

    public void ClickBackCampaign()
    {
        OutGame._ui.DisableUI("UICampaign", true, true);
        OutGame._stage.ChangeStage("StageLobby");
    }

    public void InCampaignContent()
    {
        OutGame._ui.DisableUI("UICampaign", true, true);
    }


    /// <summary>
    /// Chooses which stage to highlight: the last selected campaign stage, or singlestage when the
    /// selection is 0 or exactly one below it. For example, with singlestage 7, a selection of 6
    /// gives 7, 3 gives 3 and 0 gives 7.
    /// </summary>
    public void ClickHumeric()
    {
        int selindex = 0;
        selindex = Registry._playerInfo._selectStage_Campaign;

        if (selindex == 0 || singlestage - 1 == selindex)
            selindex = singlestage;

        OutGame._ui.VisibleUI("UICampContent", false);
        OutGame._ui.GetCampaignContent().GetComponent<UICampaignContent>().ViewArea(0, singlestage , selindex);
    }

    /// <summary>
    /// Same rule as ClickHumeric. The six area handlers differ only in the area index passed to
    /// ViewArea, from 0 to 5.
    /// </summary>
    public void ClickIceLand()
    {
        int selindex = 0;
        selindex = Registry._playerInfo._selectStage_Campaign;

        if (selindex == 0 || singlestage - 1 == selindex)
            selindex = singlestage;

        OutGame._ui.VisibleUI("UICampContent", false);
        OutGame._ui.GetCampaignContent().GetComponent<UICampaignContent>().ViewArea(1, singlestage, selindex);
    }

    public void ClickDarkwood()
    {
        int selindex = 0;
        selindex = Registry._playerInfo._selectStage_Campaign;

        if (selindex == 0 || singlestage - 1 == selindex)
            selindex = singlestage;

        OutGame._ui.VisibleUI("UICampContent", false);
        OutGame._ui.GetCampaignContent().GetComponent<UICampaignContent>().ViewArea(2, singlestage, selindex);
    }

    public void ClickDesert()
    {
        int selindex = 0;
        selindex = Registry._playerInfo._selectStage_Campaign;

        if (selindex == 0 || singlestage - 1 == selindex)
            selindex = singlestage;

        OutGame._ui.VisibleUI("UICampContent", false);
        OutGame._ui.GetCampaignContent().GetComponent<UICampaignContent>().ViewArea(3, singlestage, selindex);
    }

    public void ClickMagma()
    {
        int selindex = 0;
        selindex = Registry._playerInfo._selectStage_Campaign;

        if (selindex == 0 || singlestage - 1 == selindex)
            selindex = singlestage;

        OutGame._ui.VisibleUI("UICampContent", false);
        OutGame._ui.GetCampaignContent().GetComponent<UICampaignContent>().ViewArea(4, singlestage, selindex);
    }

    public void ClickDarkworm()
    {
        int selindex = 0;
        selindex = Registry._playerInfo._selectStage_Campaign;

        if (selindex == 0 || singlestage - 1 == selindex)
            selindex = singlestage;

        OutGame._ui.VisibleUI("UICampContent", false);
        OutGame._ui.GetCampaignContent().GetComponent<UICampaignContent>().ViewArea(5, singlestage, selindex);
    }

    public void ClickContentBack()
    {
        OutGame._ui.DisableUI("UICampContent", false, true);
        OutGame._ui.VisibleUI("UICampaign", true);

        // Progress is read again before the buttons are rebuilt, so they reflect the current stage
        // count.
        singlestage = Registry._playerInfo.GetPlayerSingleStage();
        OutGame._ui.GetCampaign().GetComponent<UICampaign>().SetCampaignButton(singlestage);
    }


    /// <summary>
    /// The server's answer is handled later by RecvCampaignStart, which Update polls and which
    /// hides this loading screen.
    /// </summary>
    public void ClickStartCampaign(int selectindex)
    {
        OutGame._ui.VisibleUI("UILoading", true);
        SendCampaignStart(selectindex);
    }

    public void PlayStageIntro(int selectindex)
    {
        _selectStage = selectindex;
        // The stage is also stored in Registry, a static field that keeps its value across the
        // scene load, so PlayStageOutro can read it after the battle.
        Registry._playerInfo._selectStage_Campaign = selectindex;

        print(" index : " + selectindex.ToString());
        // An intro index of 0 means the stage has no intro, so the intro is skipped and the battle
        // setup runs at once.
        if (Registry._campTable.GetIntroIndex(selectindex) != 0)
        {
            print(" intro : " + Registry._campTable.GetIntroIndex(selectindex).ToString());

            OutGame._ui.DisableUI("UICampContent", false, true);
            OutGame._ui.VisibleUI("UIIntro", false);
            OutGame._ui.GetCampaignTalk().GetComponent<UICampIntro>().InitIntro(selectindex);
        }
        else
        {   
            print(" intro don " );
            ClickIntroSkip();
        }
    }

    IEnumerator PlayStageOutro()
    {
        // A half-second wait comes before the outro is chosen.
        yield return new WaitForSeconds(0.5f);

        int selectindex = Registry._playerInfo._selectStage_Campaign;

        if (Registry._campTable.GetOutroIndex(selectindex) != 0)
        {
			// A stage with an outro plays it only when _camp_win_lose is true. The flags then stay
			// set until ClickIntroSkip resets them after the dialogue.
			if(Registry._camp_win_lose)
			{
	            OutGame._ui.VisibleUI("UIIntro", false);
	            OutGame._ui.GetCampaignTalk().GetComponent<UICampIntro>().InitOutro(selectindex);
			}
			else
			{

	        	OutGame._ui.VisibleUI("UICampaign", true);
	            singlestage = Registry._playerInfo.GetPlayerSingleStage();

                //	무조건 DO 스테이지의 영웅 대사가 나오도록 조정하기.
                int dosinglestage = Registry._playerInfo._selectStage_Campaign;

	        	OutGame._ui.GetCampaign().GetComponent<UICampaign>().SetCampaignButton(singlestage);

	        	print(" single camp : " + singlestage.ToString() );
                print(" Do single camp : " + dosinglestage.ToString());

	        	OutroEndContentOpen(singlestage, dosinglestage);

                // Clearing these makes the next Start take the normal path and keeps the next
                // battle from being set up as PvE.
                Registry._playerInfo._isplay_Campaign = false;
                Registry._enemyInfo._is_PvE = false;
                Registry._battle_First = false;
	        	Registry._battle_Map_Index = 0;

			}
        }
        else
        {
            OutGame._ui.VisibleUI("UICampaign", true);
            singlestage = Registry._playerInfo.GetPlayerSingleStage();

            //	무조건 DO 스테이지의 영웅 대사가 나오도록 조정하기.
            int dosinglestage = Registry._playerInfo._selectStage_Campaign;

            OutGame._ui.GetCampaign().GetComponent<UICampaign>().SetCampaignButton(singlestage);

            print(" single camp : " + singlestage.ToString());
            print(" Do single camp : " + dosinglestage.ToString());
        
	        OutroEndContentOpen(singlestage, dosinglestage);

	        Registry._playerInfo._isplay_Campaign = false;
	        Registry._enemyInfo._is_PvE = false;
	        Registry._battle_First = false;
	        Registry._battle_Map_Index = 0;
        }
    }

    void EndInsertCut()
    {
        OutGame._ui.DisableUI("UIInsertCut", false, true);
    }

    /// <summary>
    /// Has two roles, decided by _isplay_Campaign. When true it closes the outro and reopens the
    /// map. When false it sets up and starts the selected battle.
    /// </summary>
    public void ClickIntroSkip()
    {
        OutGame._ui.DisableUI("UIIntro", false, true);

        if (Registry._playerInfo._isplay_Campaign == true)
        {
            OutGame._ui.VisibleUI("UICampaign", true);
            singlestage = Registry._playerInfo.GetPlayerSingleStage();

            int dosinglestage = Registry._playerInfo._selectStage_Campaign;

            OutGame._ui.GetCampaign().GetComponent<UICampaign>().SetCampaignButton(singlestage);
            OutroEndContentOpen(singlestage, dosinglestage);
            Registry._playerInfo._isplay_Campaign = false;
            Registry._enemyInfo._is_PvE = false;
            Registry._battle_First = false;
            Registry._battle_Map_Index = 0;
        }
        else
        {
            OutGame._ui.VisibleUI("UILoading", true);
            // These flags are set before SendInGame. StageBattleResult reads _isplay_Campaign to
            // leave a campaign battle directly, and Start reads it on return.
            Registry._playerInfo._isplay_Campaign = true;
            Registry._enemyInfo._is_PvE = true;
            Registry._battle_First = true;
            Registry._battle_Map_Index = Registry._campTable.GetMapIndex(_selectStage);

            int playerdeck = Registry._campTable.GetPlayerDeckIndex(_selectStage);
            int enemydeck = Registry._campTable.GetEnemyDeckIndex(_selectStage);

            // Both campaign decks are cleared, so no cards from an earlier stage remain.
            Registry._playerInfo._campdeck_Player.Clear();
            Registry._playerInfo._campdeck_Enemy.Clear();

            // A nonzero player deck index works only as a switch here. The player's cards are
            // always copied from _deck_1, and this branch adds no hero card.
            if (playerdeck != 0)
            {
                foreach(System.Collections.Generic.KeyValuePair<int,UserCard> de1 in Registry._playerInfo._deck_1)
                {
                    // UserCard is declared without new and its fields are set one by one, so it is
                    // a struct. Each copy added here is independent of the entry in _deck_1.
                    UserCard card;
                    card.card_id = de1.Value.card_id;
                    card.card_unique = de1.Value.card_unique;
                    Registry._playerInfo._campdeck_Player.Add(card.card_unique, card);
                }

                // Enemy cards get sequential keys starting at 1, and zero ids are skipped. For
                // example, cards {101, 0, 205} become keys 1 and 2.
                int uniqueIndex = 1;
                CampaignDeck eneDeck = Registry._campTable.GetDeck(enemydeck);
                ArrayList cards = eneDeck._cards;

                foreach(int card_id in cards)
                {
                    if (card_id != 0)
                    {
                        UserCard card;
                        card.card_id = card_id;
                        card.card_unique = uniqueIndex;
                        Registry._playerInfo._campdeck_Enemy.Add(card.card_unique, card);
                        ++uniqueIndex;
                    }
                }
            }
            else
            {
                int playerHeroCard = Registry._campTable.GetHeroIndex(_selectStage);

                foreach (System.Collections.Generic.KeyValuePair<int, UserCard> de1 in Registry._playerInfo._deck_1)
                {
                    UserCard card;
                    card.card_id = de1.Value.card_id;
                    card.card_unique = de1.Value.card_unique;
                    Registry._playerInfo._campdeck_Player.Add(card.card_unique, card);
                }

                // When the stage table names a hero card, it is added to the player deck under the
                // fixed key 2.
                if (playerHeroCard != 0)
                {
                    UserCard herocard;
                    herocard.card_id = playerHeroCard;
                    herocard.card_unique = 2;
                    Registry._playerInfo._campdeck_Player.Add(herocard.card_unique, herocard);    
                }

                int uniqueIndex = 1;
                CampaignDeck eneDeck = Registry._campTable.GetDeck(enemydeck);
                ArrayList cards = eneDeck._cards;

                foreach (int card_id in cards)
                {
                    if (card_id != 0)
                    {
                        UserCard card;
                        card.card_id = card_id;
                        card.card_unique = uniqueIndex;
                        Registry._playerInfo._campdeck_Enemy.Add(card.card_unique, card);
                        ++uniqueIndex;
                    }

                }
            }

            SendInGame();
        }
    }

    public void SendInGame()
    {
        // The scene is marked InGame before the load, so in-game code that checks Registry._scene
        // takes its InGame branches.
        Registry._scene = GameScene._Scene_InGame;
        OutGame._gsound.StopLobbyBGM();
        OutGame._cam.DelCamComponent();
        Application.LoadLevelAsync("InGameScene");
        System.GC.Collect();
    }

    public void OutroEndContentOpen(int stage , int dostage)
    {

        int viewer = 0;
        // Uses the same rule as the area handlers. For example, stage 15 with dostage 14 gives
        // viewer 15, and stage 15 with dostage 9 gives 9.
        if (stage - 1 == dostage || dostage == 0)
            viewer = stage;
        else
            viewer = dostage;

        // The ranges 0–5, 6–13, 14–21, 22–30, 31–39 and 40–45 map to the six areas. A viewer
        // outside 0–45 opens no area.
        if (viewer >= 0 && viewer <= 5)
        {
            ClickHumeric();
        }
        else if (viewer >= 6 && viewer <= 13)
        {
            ClickIceLand();  
        }
        else if (viewer >= 14 && viewer <= 21)
        {
            ClickDarkwood(); 
        }
        else if (viewer >= 22 && viewer <= 30)
        {
            ClickDesert(); 
        }
        else if (viewer >= 31 && viewer <= 39)
        {
            ClickMagma(); 
        }
        else if (viewer >= 40 && viewer <= 45)
        {
            ClickDarkworm(); 
        }



        if (Registry._playerInfo._change_Single_Stage == true)
        {
            // The lookup uses the field singlestage. Every caller refreshes it just before the
            // call, so it equals the stage argument.
            int index = Registry.insertCutTable.GetIndexByStartStage(singlestage);

            if (index != -1)
            {
                OutGame._ui.VisibleUI("UIInsertCut", false);
                OutGame._ui.GetInsertCut().ShowInsertCut(index, new UIInsertCut.EndInsertCutMethod(EndInsertCut));
            }

            // The flag is cleared whether or not a cut exists, so each progress change can trigger
            // at most one cut.
            Registry._playerInfo._change_Single_Stage = false;
        }
    }

    // 캠페인 재도전 Click OK
    public void PopupSubmit(PopupKind kind)
    {
        OutGame._ui.DisableUI("UIPopup", true, true);
        // Only the start-campaign popup does more than close. It marks the run as a replay and
        // starts the stage currently selected in the content panel.
        if (kind == PopupKind.PK_START_CAMPAIGN)
        {
            Registry._playerInfo._replay_campaign = true;
            ClickStartCampaign(OutGame._ui.GetCampaignContent().GetComponent<UICampaignContent>().SelectButton);
        }

    }

    // 캠페인 재도전 Click Cancel
    public void PopupCancel()
    {
        OutGame._ui.DisableUI("UIPopup", true, true);
    }

    public void SendCampaignStart(int selectindex)
    {
        OutGame._net.SendCampaignStart(selectindex,0);
    }

    public void RecvCampaignStart()
    {
        if (OutGame._recvq.GetCampaignStartComplete())
        {
            // The complete flag is cleared first, so each server reply is handled once. The
            // loading screen is hidden for every reply, but the intro starts only when the reply
            // is not a tutorial and the result is 0.
            OutGame._recvq.SetCampaignStartComplete(false);
            OutGame._ui.DisableUI("UILoading", true, true);
            if (OutGame._recvq.GetCampaignIsTutorial() == 0 && OutGame._recvq.GetCampaignStartResult() == 0)
            {
                PlayStageIntro(OutGame._recvq.GetCampaignStartIndex());
            }
            else
            {
            }
        }
    }
}
