/*
 * Runs the match-ready screen between matchmaking and the network battle. Start fills the ready UI
 * with both players' info, and Update polls the receive queue for accept results, deck-change
 * confirmations and enemy deck changes. A deck change goes from SelectDeck to a confirm popup,
 * then PopupSubmit sends the request and IsDeckSelect applies it. An accepted match records room
 * and map, spends stamina and connects to the battle server. When _battle_server_connect turns
 * true, SendInGame loads "NetGameScene".
 */
using UnityEngine;
using System;

public class StageMatch : MonoBehaviour
{
    /// <summary>
    /// A pending deck choice, with -1 meaning none. SelectDeck sets it, PopupSubmit sends it, and
    /// IsDeckSelect applies it and resets it to -1.
    /// </summary>
    int _select_deck_index;
    
    /// <summary>
    /// Read and cleared by IsBattleServerConnect so that SendInGame runs once. Nothing in this
    /// class sets it to true.
    /// </summary>
    public bool _battle_server_connect;

    void Start()
    {
        OutGame._ui.VisibleUI("UIMatch_Ready", false);
        InitMatchUISetting();
        _select_deck_index = -1;
        _battle_server_connect = false;
    }

    void Update()
    {
        IsMatchAccept();
        IsDeckSelect();

        IsBattleServerConnect();
        IsEnemyDeckChange();
    }

    // ready ui info view
    public void InitMatchUISetting()
    {
        int lo_avatar = Registry._playerInfo._select_avatar;
        string lo_name = Registry._playerInfo.GetPlayerName();
        int lo_level = Registry._playerInfo._avatar_level[Registry._playerInfo._select_avatar].hero_level;

        int lo_enemy_avatar = Registry._enemyInfo._avatar;
        string lo_enemy_name = Registry._enemyInfo.nick_name;
        int lo_enemy_level = Registry._enemyInfo._level;
        int lo_enemy_rank = Registry._enemyInfo._rank;
        int lo_enemy_power = Registry._enemyInfo.battle_score;
        int lo_random = 0;

        OutGame._ui.GetMatchReady().GetComponent<UIMatch_Ready>().InitSetMatchUI(lo_avatar, lo_name, lo_level, lo_enemy_avatar, lo_enemy_name, lo_enemy_level, lo_enemy_rank, lo_enemy_power, lo_random);

        // The active deck is reset to slot 0 each time the screen opens, whatever deck was in use
        // before.
        Registry._playerInfo._use_deck = 0;
        InitDeckView(Registry._playerInfo._use_deck);
    }

    public void InitDeckView(int deckIndex)
    {
        OutGame._ui.GetMatchReady().GetComponent<UIMatch_Ready>().DeckButtonView(deckIndex);
        OutGame._ui.GetMatchReady().GetComponent<UIMatch_Ready>().ViewDeckGrade();
        OutGame._ui.GetMatchReady().GetComponent<UIMatch_Ready>().EnemyDeckGrade();
        OutGame._ui.GetMatchReady().GetComponent<UIMatch_Ready>().ViewReward();
    }

    public void ClickMatchAccept()
    {
        OutGame._ui.VisibleUI("UILoading", false);
        // Argument 0 accepts the match and 1 declines it. The loading UI stays up until
        // IsMatchAccept handles the reply.
        OutGame._net.SendMatchAccept(0);
    }

    // cancel
    public void ClickMatchAcceptCancel()
    {
        OutGame._ui.VisibleUI("UILoading", false);

        OutGame._net.SendMatchAccept(1);
    }

    public void RecvCancelMatch()
    {
        OutGame._ui.GetMatchReady().GetComponent<UIMatch_Ready>().InitTweenAll();
        OutGame._ui.DisableUI("UIMatch_Ready", false, true);
        OutGame._stage.ChangeStage("StageLobby");
    }

    // select in deck
    public void SelectDeck(int index)
    {
        // Picking the deck already in use, or -1, returns without showing the popup.
        if (Registry._playerInfo._use_deck == index)
            return;

        _select_deck_index = index;

        if (_select_deck_index == -1)
            return;

        OutGame._ui.VisibleUI("UIPopup", false);
        OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, PopupKind.PK_Deck_Select, POPUP_KEY.SELECT_DECK_ASK);
    }

    public void SendInGame()
    {
        OutGame._gsound.StopLobbyBGM();

        OutGame._cam.DelCamComponent();

        Registry._scene = GameScene._Scene_NetGame;
        Application.LoadLevelAsync("NetGameScene");
        // Runs a collection right after the asynchronous scene load starts.
        GC.Collect();
    }

    public void PopupSubmit(PopupKind kind)
    {
        OutGame._ui.DisableUI("UIPopup", true, true);

        if (kind == PopupKind.PK_Deck_Select)
        {
            if (_select_deck_index == -1)
                return;

            OutGame._net.SendDeckUseRequest(_select_deck_index);
        }
        else if (kind == PopupKind.PK_Battle_Cancel)
        {
            RecvCancelMatch();
        }
    }

    public void PopupCancel()
    {
        OutGame._ui.DisableUI("UIPopup", true, true);
    }

    public void IsMatchAccept()
    {
        if (OutGame._recvq.GetAcceptComplete())
        {
            OutGame._recvq.SetAcceptComplete(false);

            // A room index of -1 means the match was cancelled and shows a popup whose submit
            // returns to the lobby. Values above 0 start the battle, and 0 or other negative
            // values only clear the flag.
            if (OutGame._recvq.GetAcceptRoomIndex() == -1)
            {
                OutGame._ui.DisableUI("UILoading", true, true);

                PopupKind kind = PopupKind.PK_Battle_Cancel;
                OutGame._ui.VisibleUI("UIPopup", false);
                OutGame._ui.GetPopup().GetComponent<UIPopup>().InitPopup(gameObject, kind, POPUP_KEY.ER_BATTLE_CANCEL);
            }
            else if (OutGame._recvq.GetAcceptRoomIndex() > 0)
            {
                Registry._battle_Room_Index = OutGame._recvq.GetAcceptRoomIndex();
                Registry._battle_Map_Index = OutGame._recvq.GetAcceptMapIndex();

                int lo_first = Registry._battle_Room_Index;

                // The player goes first when the room index equals their uid.
                if (lo_first == Registry._uid)
                {
                    Registry._battle_First = true;
                }
                else
                {
                    Registry._battle_First = false;
                }

                print(" battle first ::::::: " + Registry._battle_First);

                // The timestamp is taken before the cost is applied, and only when stamina is at
                // least 10. For example, 10 records a time and becomes 8, while 9 becomes 7 and
                // records none.
                if (Registry._playerInfo.stamina >= 10)
                {
                    Registry._playerInfo.stamina_use_time = UIRank.ConvertToUnixTimestamp(DateTime.Now);
                }

                Registry._playerInfo.stamina -= 2;

                OutGame._net.ConnectBattleServer();
            }
        }
    }

    public void IsDeckSelect()
    {
        if (OutGame._recvq.GetDeckSelectComplete())
        {
            OutGame._recvq.SetDeckSelectComplete(false);
            // The server's confirmation applies the index chosen in SelectDeck, refreshes the deck
            // view and clears the pending choice.
            Registry._playerInfo._use_deck = _select_deck_index;
            print(" use deck " + Registry._playerInfo._use_deck);
            InitDeckView(_select_deck_index);
            _select_deck_index = -1;

            
        }
    }

    public void IsBattleServerConnect()
    {
        if (_battle_server_connect)
        {
            _battle_server_connect = false;
            SendInGame();
        }
    }

    public void IsEnemyDeckChange()
    {
        if (OutGame._recvq.GetEnemyDeckChangeComplete())
        {
            OutGame._recvq.SetEnemyDeckChangeComplete(false);
            // Only the enemy deck grade is redrawn; the player's deck view is left as it is.
            OutGame._ui.GetMatchReady().GetComponent<UIMatch_Ready>().EnemyDeckGrade();
        }
    }
}
