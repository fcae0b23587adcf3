/*
 * Buffers received protocol packets and later hands each one, chosen by its packet_id, to the
 * stage component that is current when it is processed. Push stores a PacketHeader, and each
 * UpdateQue call takes out at most one packet, casts it to its concrete response type and passes
 * its fields to a method on NetGame._stage.GetCurComponent(). The queue is the only state, so
 * packets are handled strictly in the order they were pushed, one per call. Most ids expect a
 * StageNetBattle component; id 4006 expects StageBattleResult.
 */
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using GlobalProtocol;
using UnityEngine;

public class NetRecvQueue
{
    /// <summary>
    /// FIFO buffer shared by Push and UpdateQue. Queue&lt;T&gt; does no locking of its own, so Push
    /// and UpdateQue must not run at the same time on different threads.
    /// </summary>
    Queue<PacketHeader> _pack_que = new Queue<PacketHeader>();

    public NetRecvQueue()
    {

    }
    /// <summary>
    /// Appends without looking at packet_id, so ids with no case below are accepted here and only
    /// dropped later, when UpdateQue reaches them.
    /// </summary>
    public void Push(PacketHeader pack)
    {
        _pack_que.Enqueue(pack);
    }
    /// <summary>
    /// Handles one packet per call: with three packets queued, three calls are needed to empty the
    /// queue. On an empty queue the call does nothing.
    /// </summary>
    public void UpdateQue()
    {
        if (_pack_que.Count > 0)
        {
            // The packet leaves the queue before it is dispatched, so if a cast below throws, that
            // packet is not retried on the next call.
            PacketHeader pack = _pack_que.Dequeue();
            // Each case downcasts pack to the response type for its id, and the cast throws
            // InvalidCastException if the object's real type differs. Each case also casts the
            // current stage component, so the matching stage must already be active when the
            // packet comes out of the queue. An id with no case is dequeued and discarded with no
            // log.
            switch (pack.packet_id)
            {
                // Reads nothing from the packet. BattleInit runs on the stage first and
                // SendBattleLoad only afterwards, so the outgoing message follows local setup.
                case 4002:
                    StageNetBattle stage_battle_load = (StageNetBattle)NetGame._stage.GetCurComponent();
                    stage_battle_load.BattleInit();

                    Debug.Log(" battle load complete send ");
                    NetGame._net.SendBattleLoad();
                    break;
                case 4004:
                    // hand_card is passed to the stage as it arrived.
                    BattleLoadingCompleteResponseBC loadres = (BattleLoadingCompleteResponseBC)pack;

                    StageNetBattle stage_battle_loadcomp = (StageNetBattle)NetGame._stage.GetCurComponent();
                    stage_battle_loadcomp.Recv_BattleLoadComplete(loadres.hand_card);
                    break;
                case 3058:
                    UseGoldResponseLC usegoldres = (UseGoldResponseLC)pack;

                    // Both the result code and the resulting gold total are forwarded unchanged to
                    // the stage's redraw-gold handler.
                    int use_result = usegoldres.use_result;
                    int result_gold = usegoldres.result_gold;

                    StageNetBattle stage_usegold = (StageNetBattle)NetGame._stage.GetCurComponent();
                    stage_usegold.Recv_UseRedrawGold(use_result, result_gold);

                    break;
                case 4031:
                    RedrawCardResponseBC redraw_respose = (RedrawCardResponseBC)pack;

                    StageNetBattle stage_redraw = (StageNetBattle)NetGame._stage.GetCurComponent();
                    stage_redraw.Recv_RedrawRecv(redraw_respose.hand_card);
                    break;
                case 4008:
                    DeckOkResponseBC deck_res = (DeckOkResponseBC)pack;

                    // InGameDeckOK is a value type filled field by field without a constructor. C#
                    // requires every field to be assigned before ok is passed on, so any field
                    // added to that type also needs an assignment here. The six values pair the
                    // player's uid, hand and library count with the guest's.
                    InGameDeckOK ok;
                    ok._recv_uid = deck_res.uid;
                    ok._recv_card = deck_res.hand_card;
                    ok._recv_count = deck_res.library_count;
                    ok._recv_guest_uid = deck_res.guest_uid;
                    ok._recv_guest_card = deck_res.guest_hand_card;
                    ok._recv_guest_count = deck_res.guest_library_count;

                    StageNetBattle stage_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    stage_battle.Recv_DoNetwork_DeckOK(ok);

                    break;

                case 4010:
                    PlayerInfoResponseBC player_info = (PlayerInfoResponseBC)pack;

                    int player_info_uid = player_info.uid;
                    int player_info_hp = player_info.hp;
                    int player_info_mana = player_info.mana;
                    int player_info_card_count = player_info.card_count;
                    int player_info_shield = player_info.shield;

                    StageNetBattle stage_battle_playerinfo = (StageNetBattle)NetGame._stage.GetCurComponent();
                    // The argument order differs from the read order above: shield is passed
                    // before card_count.
                    stage_battle_playerinfo.Recv_DoNetwork_PlayerInfo(player_info_uid, player_info_hp, player_info_mana, player_info_shield,player_info_card_count);
                    break;

                case 4012:
                    TurnPassResponseBC turn = (TurnPassResponseBC)pack;

                    int status_battle_turn = turn.turn;
                    int status_battle_uid = turn.uid;
                    // turn is cast to TURNPHASE only to make the log readable; the stage receives
                    // the raw int.
                    Debug.Log(" turn next    " + ((TURNPHASE)status_battle_turn).ToString());

                    StageNetBattle status_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    status_battle.Recv_DoNetwork_Turn(status_battle_uid, status_battle_turn);

                    break;
                case 4014:
                    DrawCardResponseBC draw = (DrawCardResponseBC)pack;

                    // The draw, drop and release cases share one shape: uid, the card's index and
                    // its unique value are logged and then passed to the stage in that order.
                    int draw_uid = draw.uid;
                    int draw_card_index = draw.card_index;
                    int draw_card_unique = draw.card_unique;
                    Debug.Log(" draw    uid : " + draw_uid.ToString() + "    index : " + draw_card_index.ToString() + "    card uniq : " + draw_card_unique.ToString());

                    StageNetBattle draw_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    draw_battle.Recv_DoNetwork_Draw(draw_uid, draw_card_index, draw_card_unique);
                    break;

                case 4016:
                    DropCardResponseBC drop = (DropCardResponseBC)pack;

                    int drop_uid = drop.uid;
                    int drop_card_index = drop.card_index;
                    int drop_card_unique = drop.card_unique;
                    Debug.Log(" drop    uid : " + drop_uid.ToString() + "    index : " + drop_card_index.ToString() + "    card uniq : " + drop_card_unique.ToString());

                    StageNetBattle drop_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    drop_battle.Recv_DoNetwork_Drop(drop_uid, drop_card_index, drop_card_unique);
                    break;

                case 4018:
                    ReleaseCardResponseBC release_card = (ReleaseCardResponseBC)pack;

                    int release_uid = release_card.uid;
                    int release_card_index = release_card.card_index;
                    int release_card_unique = release_card.card_unique;
                    Debug.Log(" Release    uid : " + release_uid.ToString() + "    index : " + release_card_index.ToString() + "    card uniq : " + release_card_unique.ToString());

                    StageNetBattle release_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    release_battle.DoNetwork_Release(release_uid, release_card_index, release_card_unique);
                    break;
                case 4022:
                    SetAttackResponseBC attack = (SetAttackResponseBC)pack;

                    // The first index/unique pair is the attacking card and the second is its
                    // target. Recv_DoNetwork_Attack receives them in that order after the uid.
                    int attack_uid = attack.uid;
                    int attack_index_1 = attack.attack_card_index;
                    int attack_unique_1 = attack.attack_card_unique;

                    int attack_index_2 = attack.target_card_index;
                    int attack_unique_2 = attack.target_card_unique;
                    Debug.Log(" ATTACK 1    uid : " + attack_uid.ToString() + "    index 1 : " + attack_index_1.ToString() + "    card uniq 1 : " + attack_unique_1.ToString());
                    Debug.Log(" ATTACK 2       index  2  : " + attack_index_2.ToString() + "    card uniq  2  : " + attack_unique_2.ToString());

                    StageNetBattle attack_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    attack_battle.Recv_DoNetwork_Attack(attack_uid, attack_index_1, attack_unique_1, attack_index_2, attack_unique_2);
                    break;
                case 4029:

                    AllAttackResponseBC allattack = (AllAttackResponseBC)pack;
                    int allattack_uid = allattack.uid;
                    // The stage receives the packet's attackuniq array itself along with the uid;
                    // its contents are neither logged nor checked here.
                    int[] attackuniq = allattack.attackuniq;
                    Debug.Log(" all attack packet uid : " + allattack_uid.ToString());

                    StageNetBattle allattack_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    allattack_battle.Recv_DoNetwork_AllAttack(allattack_uid, attackuniq);
                    break;
                case 4024:
                    SetDefenseResponseBC defense = (SetDefenseResponseBC)pack;

                    // Same layout as the attack case: the defending card's pair comes first, then
                    // the target's pair.
                    int defense_uid = defense.uid;
                    int defense_index_1 = defense.defense_card_index;
                    int defense_unique_1 = defense.defense_card_unique;

                    int defense_index_2 = defense.target_card_index;
                    int defense_unique_2 = defense.target_card_unique;
                    Debug.Log(" DEFENSE 1    uid : " + defense_uid.ToString() + "    index 1 : " + defense_index_1.ToString() + "    card uniq 1 : " + defense_unique_1.ToString());
                    Debug.Log(" DEFENSE 2       index  2  : " + defense_index_2.ToString() + "    card uniq  2  : " + defense_unique_2.ToString());

                    StageNetBattle defense_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    defense_battle.Recv_DoNetwork_Defense(defense_uid, defense_index_1, defense_unique_1, defense_index_2, defense_unique_2);
                    break;
                case 4006:

                    // This case alone casts the current component to StageBattleResult, so that
                    // stage must already be active. over_result is only written to the log, and
                    // RecvBattleOver takes no arguments.
                    BattleOverResponseBC overres = (BattleOverResponseBC)pack;

                    int over_resurlt = overres.over_result;

                    Debug.Log(" ingame over .... result : " + over_resurlt.ToString());

                    StageBattleResult stage_result = (StageBattleResult)NetGame._stage.GetCurComponent();
                    stage_result.RecvBattleOver();
                    break;
                case 4020:

                    AbilityTargetResponseBC aires = (AbilityTargetResponseBC)pack;
                    int airesuid = aires.uid;
                    int abilitynum = aires.ability_index;
                    int releaseindex = aires.release_card_index;
                    int releaseuniq = aires.release_card_uniq;
                    int libType = aires.libType;
                    // targetcard_count is passed separately from the targetcard array, and this
                    // method does not check that the two agree.
                    int target_count = aires.targetcard_count;
                    UserCard[] targetcard = aires.targetcard;
                    Debug.Log(" AbilityTarget 1    uid : " + airesuid.ToString() + "    index 1 : " + releaseindex.ToString() + "    card uniq 1 : " + releaseuniq.ToString());
                    Debug.Log(" AbilityTarget        libtype  : " + libType.ToString() + "    card count  : " + target_count.ToString() + "  ability index : " + abilitynum.ToString());
                    StageNetBattle aires_battle = (StageNetBattle)NetGame._stage.GetCurComponent();
                    aires_battle.Recv_DoNetwork_Abillity(airesuid, abilitynum, releaseindex, releaseuniq, libType, target_count, targetcard);
                    break;
                case 4025:

                    OpponentOutNotifyBC outnotify = (OpponentOutNotifyBC)pack;
                    Debug.Log(" notify out other user !!!!!!!! ");
                    // No field of this packet is read; its arrival alone triggers
                    // Recv_DoNetwork_NotifyOut, although the cast above still throws if the packet
                    // has another type.
                    StageNetBattle battle_out = (StageNetBattle)NetGame._stage.GetCurComponent();
                    battle_out.Recv_DoNetwork_NotifyOut();
                    break;
                case 4027:
                    BattleEndResponseBC endbattle = (BattleEndResponseBC)pack;

                    int winner = endbattle.winner_uid;
                    int reward = endbattle.reward_point;
                    int goldreward = endbattle.reward_gold;
                    int expreward = endbattle.reward_exp;
                    // is_one_day_event stays an int flag and is forwarded as received. Reward
                    // points, gold and experience are likewise passed on without any checks, and
                    // only the winner uid is logged.
                    int bIsOneDayEvent = endbattle.is_one_day_event;
                    Debug.Log(" winner uid : " + winner.ToString());
                    StageNetBattle battle_end = (StageNetBattle)NetGame._stage.GetCurComponent();
                    battle_end.Recv_DoNetwork_BattleEnd(winner, reward, goldreward, expreward, bIsOneDayEvent);
                    break;

            }
        }
    }




}
