/*
 * Runs one card battle scene. It starts either a networked match or a campaign match, plays the
 * field opening and the redraw screen, and then passes game-logic calls through to the battle UI
 * panels and the network sender. In a networked match, Start sends a connect request.
 * IsBattleRequest loads the cards and sends a battle-load message. IsBattleLoadComplete then plays
 * the field animation, or retries after a timer, and the redraw screen comes next, followed by the
 * deck exchange. A campaign match skips the connect and load steps and goes straight to the
 * animation. FixedUpdate polls the receive queue every step, and each poll clears its flag before
 * it handles the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StageBattle : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
		// Starting at 0 makes the first ReDrawView list all five cards (5 - 0). ReDrawView then
		// sets this to 1.
		this._count_ReDraw = 0;
		InGame._ui.VisibleUI("UILoading", false);
		InGame._gm.InitResultCount();
		// A campaign match sends no connect request. A networked match goes on only when the
		// server replies, and those replies are polled in FixedUpdate.
		if (!Registry._playerInfo._isplay_Campaign)
		{
			base.StartCoroutine(this.FirstSendBattle());
		}
		else if (Registry._playerInfo._isplay_Campaign)
		{
			base.StartCoroutine(this.CampaignBattleInit());
		}
		// Runs in both modes and hides the image-loading panel one second later.
		base.StartCoroutine(this.DelayImageLoadOut());
	}

	private IEnumerator DelayImageLoadOut()
	{
		yield return new WaitForSeconds(1f);
		InGame._ui.DisableUI("UIImageLoading", true, true);
		yield break;
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
		// Polling order is connect reply, load reply, battle messages, campaign end, then redraw
		// gold reply. Each handler acts only when its queue flag is set. Because of this order, a
		// load reply that is already queued is handled in the same step as the connect reply.
		this.IsBattleRequest();
		this.IsBattleLoadComplete();
		this.NetworkResponse();
		this.CampaignEndResponse();
		this.IsUseRedrawGold();
	}

	private IEnumerator FirstSendBattle()
	{
		// This half-second delay is also reused as the retry path when the server answers the
		// battle load with result 1.
		yield return new WaitForSeconds(0.5f);
		InGame._net.SendBattleConnectRequest(Registry._uid, Registry._battle_Room_Index);
		yield break;
	}

	private IEnumerator CampaignBattleInit()
	{
		// Campaign cards come from LoadCardCampaignObject instead of LoadCardObject. The library
		// is then shuffled before the opening animation starts.
		InGame._gm._bs.LoadCardCampaignObject();
		InGame._gm._dm.ShuppleLibrary();
		yield return new WaitForSeconds(0.5f);
		this.BattleLoadCompleteFieldAniStart();
		yield break;
	}

	/// <summary>
	/// Runs only after a connect result of 0, and before SendBattleLoad, so the cards are loaded
	/// before the server is told.
	/// </summary>
	public void BattleInit()
	{
		InGame._gm._bs.LoadCardObject();
		InGame._gm._dm.ShuppleLibrary();
	}

	public void BattleLoadCompleteFieldAniStart()
	{
		// Hides the loading panel and plays "openingcredit" once on the field, passing this
		// transform.
		InGame._ui.DisableUI("UILoading", false, true);
		InGame._gm._bs._field.PlayAnimation("openingcredit", WrapMode.Once, base.transform);
	}

	/// <summary>
	/// The type argument is ignored. Any call goes straight to BattleStart.
	/// </summary>
	public void FieldAniEndRecv(int type)
	{
		this.BattleStart();
	}

	public void BattleStart()
	{
		// Starting the battle only opens the redraw screen. Hands and HP are set up later, in
		// UIInputReDrawOK.
		this.ReDrawView();
	}

	/// <summary>
	/// Called from UIInputReDrawOK after HP and shield are set. The next button is hidden one frame
	/// later through NextButtonView.
	/// </summary>
	public void SettingUIPlayerEnemy()
	{
		InGame._ui.VisibleUI("UINext", true);
		this.NextTurnTextView();
		this.NextButtonView(false);
		InGame._ui.VisibleUI("UIPlayer", false);
		InGame._ui.VisibleUI("UIEnemy", false);
		if (!Registry._playerInfo._isplay_Campaign)
		{
			// A networked match shows the avatar and name from the registry for each side. A
			// campaign match looks up image files for the selected stage, and the enemy side also
			// receives the map index.
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetPlayerIcon(Registry._playerInfo._select_avatar, Registry._playerInfo._player_Name);
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetPlayerIcon(Registry._enemyInfo._avatar, Registry._enemyInfo.nick_name);
		}
		else if (Registry._playerInfo._isplay_Campaign)
		{
			int selectCampaignStage = Registry._playerInfo._selectStage_Campaign;
			string enemyFile = Registry._campTable.GetEnemyFile(selectCampaignStage);
			string userFile = Registry._campTable.GetUserFile(selectCampaignStage);
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetPlayerIconCampaign(userFile);
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetPlayerIconCampaign(Registry._battle_Map_Index, enemyFile);
		}
	}

	/// <summary>
	/// A resulttype of 1 plays the win music. Every other value, including 2 from
	/// DoNetwork_BattleEnd, plays the lose music. The die count and Time.time are stored before
	/// ChangeStage so the result stage can read them.
	/// </summary>
	public void BattleEnd(int resulttype)
	{
		InGame._ui.DisableUI("UINext", true, true);
		InGame._ui.DisableUI("UIPlayer", true, true);
		InGame._ui.DisableUI("UIEnemy", true, true);
		Registry._battle_end_result = resulttype;
		Registry._is_battle = true;
		InGame._gsound.StopGameBGM();
		if (Registry._battle_end_result == 1)
		{
			InGame._gsound.PlayBGM(BGM.Win);
		}
		else
		{
			InGame._gsound.PlayBGM(BGM.Lose);
		}
		InGame._gm._game_DestroyCount = InGame._gm._dm._lib_Player.GetDieCount();
		// Time.time is the absolute time since startup. It pairs with _play_StartTime, which is
		// set in UIInputReDrawOK.
		InGame._gm._playTime = Time.time;
		InGame._stage.ChangeStage("StageBattleResult");
	}

	public void ClickNextState()
	{
		// The state is advanced first, and then the next button is hidden one frame later.
		InGame._gm._dm.NextState();
		this.NextButtonView(false);
	}

	public void NextTurnTextView()
	{
		InGame._ui.GetBattleNext().GetComponent<UINext>().TurnTextFirstView();
	}

	public void NextButtonView(bool view)
	{
		// Each call starts its own coroutine, so several calls made in one frame all take effect
		// on the following frame.
		base.StartCoroutine(this.InvokeNextFrame(view));
	}

	private IEnumerator InvokeNextFrame(bool view)
	{
		// Waits one frame before toggling the button.
		yield return null;
		InGame._ui.GetBattleNext().GetComponent<UINext>().ViewButton(view);
		yield break;
	}

	public void LeftSecondView(bool view, int sec)
	{
		InGame._ui.GetBattleNext().GetComponent<UINext>().SetLeftSecond(view, sec);
	}

	public void TurnPhaseView(int back, int texval, int turncount)
	{
		InGame._ui.GetBattleNext().GetComponent<UINext>().TurnPhaseTextView(back, texval, turncount);
	}

	/// <summary>
	/// Type 0 highlights the player and type 1 the enemy. Any other value only sets the title and
	/// leaves both turn effects as they were.
	/// </summary>
	public void TurnTitleView(int type)
	{
		InGame._ui.GetBattleNext().GetComponent<UINext>().SetViewTurnTitle(type);
		if (type == 0)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetTurnEffect(true);
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetTurnEffect(false);
		}
		else if (type == 1)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetTurnEffect(true);
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetTurnEffect(false);
		}
	}

	/// <summary>
	/// Must run before the hands are dealt, which UIInputReDrawOK ensures. A networked match reads
	/// HP and shield from the avatar table for each side's selected avatar. A campaign match reads
	/// them from the stage's campaign decks.
	/// </summary>
	public void UIHPShieldFirstSetting()
	{
		if (!Registry._playerInfo._isplay_Campaign)
		{
			int playerhp = Registry._avatarinfo.GetHP(Registry._playerInfo._select_avatar);
			int playershield = Registry._avatarinfo.GetShield(Registry._playerInfo._select_avatar);
			int enemyhp = Registry._avatarinfo.GetHP(Registry._enemyInfo._avatar);
			int enemyshield = Registry._avatarinfo.GetShield(Registry._enemyInfo._avatar);
			InGame._gm._dm._lib_Player.InitHeroHPShield(playerhp, playershield);
			InGame._gm._dm._lib_Opp.InitHeroHPShield(enemyhp, enemyshield);
		}
		else if (Registry._playerInfo._isplay_Campaign)
		{
			int selectStage = Registry._playerInfo._selectStage_Campaign;
			int playerdIndex = Registry._campTable.GetPlayerDeckIndex(selectStage);
			int enemyDeckIndex = Registry._campTable.GetEnemyDeckIndex(selectStage);
			int playerhp2 = 0;
			int playershield2 = 0;
			int enemyhp2 = 0;
			int enemyshield2 = 0;
			// A player deck index of 0 means the stage has no player campaign deck. In that case,
			// if stage 5 has deck index 0, the player's HP and shield come from the avatar stats
			// at GetHeroTableIndex(5).
			if (playerdIndex != 0)
			{
				CampaignDeck campDeck = Registry._campTable.GetDeck(playerdIndex);
				playerhp2 = campDeck._hp;
				playershield2 = campDeck._shield;
			}
			else if (playerdIndex == 0)
			{
				int heroIndex = Registry._campTable.GetHeroTableIndex(selectStage);
				playerhp2 = Registry._avatarinfo.GetHP(heroIndex);
				playershield2 = Registry._avatarinfo.GetShield(heroIndex);
			}
			// The enemy side is always read from a campaign deck, and its index is not checked.
			CampaignDeck campDeck2 = Registry._campTable.GetDeck(enemyDeckIndex);
			enemyhp2 = campDeck2._hp;
			enemyshield2 = campDeck2._shield;
			InGame._gm._dm._lib_Player.InitHeroHPShield(playerhp2, playershield2);
			InGame._gm._dm._lib_Opp.InitHeroHPShield(enemyhp2, enemyshield2);
		}
	}

	public void UISetMana(int mana, bool bplayer = true)
	{
		// All the UISet and Ui...Tween methods route the same way: true goes to the player panel
		// and false to the enemy panel.
		if (bplayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetLabel_Mana(mana);
		}
		else if (!bplayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetLabel_Mana(mana);
		}
	}

	public void UISetLeftCard(int count, bool bplayer = true)
	{
		if (bplayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetLeftCard(count);
		}
		else if (!bplayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetLeftCard(count);
		}
	}

	public void UISetHP(int hp, bool bplayer = true)
	{
		if (bplayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetHP(hp);
		}
		else if (!bplayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetHP(hp);
		}
	}

	public void UISetShield(int shield, bool bplayer = true)
	{
		if (bplayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SetShield(shield);
		}
		else if (!bplayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().SetShield(shield);
		}
	}

	public Vector3 GetUIPos(bool player)
	{
		// The zero vector is only a starting value, because one of the two branches always runs.
		Vector3 vector = Vector3.zero;
		if (player)
		{
			vector = InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().GetAvatarPos();
		}
		else if (!player)
		{
			vector = InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().GetAvatarPos();
		}
		return vector;
	}

	/// <summary>
	/// Stages 0 to 3 show their tutorial while the matching flag is "0". Any other stage, or a flag
	/// that is not "0", opens the redraw view directly. The tutorial path does not open the redraw
	/// view; EndTutorial does that afterwards.
	/// </summary>
	public void TuTorialView()
	{
		int select_stage = Registry._playerInfo._selectStage_Campaign;
		if (select_stage == 0)
		{
			if (Registry._info_tuto1 == "0")
			{
				InGame._ui.VisibleUI("UICampaing1Tutorial", false);
				InGame._ui.GetTutorial1().GetComponent<UITutorial>().InitTutorial();
			}
			else
			{
				this.ReDrawView();
			}
		}
		else if (select_stage == 1)
		{
			if (Registry._info_tuto2 == "0")
			{
				InGame._ui.VisibleUI("UICampaing2Tutorial", false);
				InGame._ui.GetTutorial2().GetComponent<UITutorial>().InitTutorial();
			}
			else
			{
				this.ReDrawView();
			}
		}
		else if (select_stage == 2)
		{
			if (Registry._info_tuto3 == "0")
			{
				InGame._ui.VisibleUI("UICampaing3Tutorial", false);
				InGame._ui.GetTutorial3().GetComponent<UITutorial>().InitTutorial();
			}
			else
			{
				this.ReDrawView();
			}
		}
		else if (select_stage == 3)
		{
			if (Registry._info_tuto4 == "0")
			{
				InGame._ui.VisibleUI("UICampaing4Tutorial", false);
				InGame._ui.GetTutorial4().GetComponent<UITutorial>().InitTutorial();
			}
			else
			{
				this.ReDrawView();
			}
		}
		else
		{
			this.ReDrawView();
		}
	}

	/// <summary>
	/// Finishing the tutorial for stage n marks the flags for stages 0 to n as done. For example,
	/// stage 2 sets tuto1 to tuto3 to "1" and leaves tuto4 alone. Login info is written and the
	/// redraw view opens even for stages outside 0 to 3.
	/// </summary>
	public void EndTutorial()
	{
		int select_stage = Registry._playerInfo._selectStage_Campaign;
		if (select_stage == 0)
		{
			Registry._info_tuto1 = "1";
			InGame._ui.DisableUI("UICampaing1Tutorial", false, true);
		}
		else if (select_stage == 1)
		{
			Registry._info_tuto1 = "1";
			Registry._info_tuto2 = "1";
			InGame._ui.DisableUI("UICampaing2Tutorial", false, true);
		}
		else if (select_stage == 2)
		{
			Registry._info_tuto1 = "1";
			Registry._info_tuto2 = "1";
			Registry._info_tuto3 = "1";
			InGame._ui.DisableUI("UICampaing3Tutorial", false, true);
		}
		else if (select_stage == 3)
		{
			Registry._info_tuto1 = "1";
			Registry._info_tuto2 = "1";
			Registry._info_tuto3 = "1";
			Registry._info_tuto4 = "1";
			InGame._ui.DisableUI("UICampaing4Tutorial", false, true);
		}
		Registry._loginfo.WriteLoginInfo();
		this.ReDrawView();
	}

	public void CardViewOn(int index, int uniq, bool btnview = true)
	{
		// While a card view is open, further calls are ignored. ClickCardViewClose,
		// CardViewRelease and CardViewOfferInit clear the flag.
		if (this._cardview)
		{
			return;
		}
		InGame._ui.VisibleUI("UICardViewIngame", false);
		InGame._ui.GetCardViewIngame().GetComponent<UIInGameCardView>().SetCardInfo(index, uniq);
		InGame._ui.GetCardViewIngame().GetComponent<UIInGameCardView>().ViewButtonRelease(btnview);
		this._cardview = true;
	}

	public void ClickCardViewClose()
	{
		InGame._ui.DisableUI("UICardViewIngame", false, true);
		this._cardview = false;
		// The flag is cleared before _dm is told the view closed.
		InGame._gm._dm.CloseCardView();
	}

	public void CardViewRelease(int index, int uniq)
	{
		InGame._ui.DisableUI("UICardViewIngame", false, true);
		// Passes the shown card's index and unique id on to _dm after hiding the panel.
		InGame._gm._dm.ReleaseCardView(index, uniq);
		this._cardview = false;
	}

	public void CardViewOfferInit()
	{
		// Resets the guard and notifies _dm without hiding the card view panel.
		this._cardview = false;
		InGame._gm._dm.CloseCardView();
	}

	public void ReDrawView()
	{
		InGame._ui.VisibleUI("UIRedraw", false);
		// The first call, with the count at 0, lists entries 0 to 4. Any later call, with the
		// count at 1, lists only entries 0 to 3.
		int deck_Count = 5 - this._count_ReDraw;
		for (int i = 0; i < deck_Count; i++)
		{
			// The shuffled library holds card unique ids. GetCard(val).Index gives the card index
			// that goes with each one.
			int val = InGame._gm._dm.GetShuffleLibrary()[i];
			int idx = InGame._gm._dm._lib_Player.GetCard(val).Index;
			InGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().SetDrawItem(val, idx);
		}
		// A campaign match passes false to SetFirstRedraw and a networked match passes true.
		if (Registry._playerInfo._isplay_Campaign)
		{
			InGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().SetFirstRedraw(false);
		}
		else
		{
			InGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().SetFirstRedraw(true);
		}
		this._count_ReDraw = 1;
	}

	public bool SendRedrawUseGold()
	{
		// A request is already waiting for its reply, so nothing is sent. IsUseRedrawGold clears
		// this flag when the reply arrives.
		if (this.senduseRedrawRecv)
		{
			return false;
		}
		if (Registry._playerInfo._isplay_Campaign)
		{
			// A campaign redraw still goes through the server, with type 0 and cost 0.
			int goldtype = 0;
			int redrawcost = 0;
			InGame._net.SendUseRedrawRequest(goldtype, redrawcost);
			this.senduseRedrawRecv = true;
		}
		else
		{
			int goldtype2 = 0;
			int redrawcost2 = Registry._redraw_Stone;
			// The gold left after paying must stay above zero. With a cost of 100, a gold of 100
			// is refused (0 <= 0) and a gold of 101 is allowed. On refusal the UIRedraw input is
			// re-enabled through _inputRedrawPossible.
			if (Registry._playerInfo.GetPlayerGold() - redrawcost2 <= 0)
			{
				InGame._ui.GetBattleReDraw().GetComponent<UIRedraw>()._inputRedrawPossible = true;
				return false;
			}
			InGame._net.SendUseRedrawRequest(goldtype2, redrawcost2);
			this.senduseRedrawRecv = true;
		}
		return true;
	}

	/// <summary>
	/// Called only after a successful gold reply. It always lists five cards, whatever the value of
	/// _count_ReDraw.
	/// </summary>
	public void UIInputReDraw()
	{
		InGame._gm._dm.ReShuffle();
		for (int i = 0; i < 5; i++)
		{
			int val = InGame._gm._dm.GetShuffleLibrary()[i];
			int idx = InGame._gm._dm._lib_Player.GetCard(val).Index;
			InGame._ui.GetBattleReDraw().GetComponent<UIRedraw>().SetDrawItem(val, idx);
		}
	}

	public void UIInputReDrawOK()
	{
		InGame._ui.DisableUI("UIRedraw", false, true);
		// Records the play start time and sets HP, shield and panels before any hand is dealt.
		InGame._gm._play_StartTime = Time.time;
		this.UIHPShieldFirstSetting();
		this.SettingUIPlayerEnemy();
		// A PvE match deals both hands and moves to TP_START locally. A PvP match shows the
		// loading panel and sends its hand to the server, then waits for the deck-OK reply.
		if (Registry._enemyInfo._is_PvE)
		{
			InGame._gm._dm.FirstHandSetting(this._count_ReDraw - 1);
			InGame._gm._dm.EnemyHandSetting(0);
			InGame._gm._dm.SetPhase(TURNPHASE.TP_START);
		}
		else
		{
			InGame._ui.VisibleUI("UILoading", false);
			CardPack5 tmpPack;
			tmpPack.card_data = new UserCard[5];
			// With _count_ReDraw at 1, all five slots hold shuffled cards (5 - 0). Any slots left
			// over are filled with zeros, which DataBothRecv on the other side skips.
			for (int i = 0; i < 5 - (this._count_ReDraw - 1); i++)
			{
				int val = InGame._gm._dm.GetShuffleLibrary()[i];
				int idx = InGame._gm._dm._lib_Player.GetCard(val).Index;
				tmpPack.card_data[i].card_id = idx;
				tmpPack.card_data[i].card_unique = val;
			}
			for (int j = 5 - (this._count_ReDraw - 1); j < 5; j++)
			{
				tmpPack.card_data[j].card_id = 0;
				tmpPack.card_data[j].card_unique = 0;
			}
			// Sends the remaining shuffle count minus the cards placed in the pack. For example,
			// 20 left with _count_ReDraw at 1 gives 20 - 5 = 15.
			int count = InGame._gm._dm.LeftShuffleCount() - (5 - (this._count_ReDraw - 1));
			InGame._net.SendDeckOKRequest(tmpPack, count);
		}
	}

	public void SetPossibleAttack(bool poss)
	{
		InGame._ui.GetBattleNext().GetComponent<UINext>().SetAttackInputPossible(poss);
	}

	public void ClickEventAllAttack()
	{
		// AttackAll runs as a coroutine on this MonoBehaviour, so it stops if this object is
		// destroyed.
		base.StartCoroutine(InGame._gm._dm.AttackAll());
	}

	public void AddTextLog(int index, string text)
	{
		InGame._ui.GetBattleNext().GetComponent<UINext>().AddTextLog(index, text);
	}

	public void WarnningText(UITextIndex index, bool reset = false)
	{
		InGame._ui.GetBattleNext().GetComponent<UINext>().ViewWarnning(index, reset);
	}

	public void ViewCardMagicDesc(int cardIndex)
	{
		InGame._ui.GetBattleNext().GetComponent<UINext>().CardMagicDescription(cardIndex);
	}

	public void ViewSprWarnning(bool view)
	{
		InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().SprWarnning(view);
	}

	public void AvatarUI_effect(bool player)
	{
		// The sides are swapped here: true shakes the enemy avatar and false shakes the player
		// avatar. Both use 0.6 and 5.3.
		if (player)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().ShakeAvatar(0.6f, 5.3f);
		}
		else if (!player)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().ShakeAvatar(0.6f, 5.3f);
		}
	}

	public void AvatarAbilityEffect(bool bPlayer, int effval)
	{
		if (bPlayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().MagicTypeEffect(effval);
		}
		else if (!bPlayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().MagicTypeEffect(effval);
		}
	}

	public void AvatarUIEffect_End()
	{
		// Passes the end of the avatar UI effect back to _dm so it can continue.
		InGame._gm._dm.AvatarAttackEndNext();
	}

	public void UIHpPlusTween(int val, bool bPlayer = true)
	{
		if (bPlayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().HPPlusTween(val);
		}
		else if (!bPlayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().HPPlusTween(val);
		}
	}

	public void UIHpDamageTween(int val, bool bPlayer = true)
	{
		if (bPlayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().HPDamageTween(val);
		}
		else if (!bPlayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().HPDamageTween(val);
		}
	}

	public void UIShieldPlusTween(int val, bool bPlayer = true)
	{
		if (bPlayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().ShieldPlusTween(val);
		}
		else if (!bPlayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().ShieldPlusTween(val);
		}
	}

	public void UIShieldDamageTween(int val, bool bPlayer = true)
	{
		if (bPlayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().ShieldDamageTween(val);
		}
		else if (!bPlayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().ShieldDamageTween(val);
		}
	}

	public void UIManaUpTween(int val, bool bPlayer = true)
	{
		if (bPlayer)
		{
			InGame._ui.GetBattlePlayer().GetComponent<UIPlayer_Battle>().ManaUpTween(val);
		}
		else if (!bPlayer)
		{
			InGame._ui.GetBattleEnemy().GetComponent<UIEnemy_Battle>().ManaUpTween(val);
		}
	}

	/// <summary>
	/// Both popup handlers only hide the popup. The kind argument is ignored.
	/// </summary>
	public void PopupSubmit(PopupKind kind)
	{
		InGame._ui.DisableUI("UIPopup", false, true);
	}

	public void PopupCancel()
	{
		InGame._ui.DisableUI("UIPopup", false, true);
	}

	public void IsBattleRequest()
	{
		if (InGame._recvq.GetBattleConnectComplete())
		{
			// Clearing the flag first means each reply is handled once. A nonzero result does
			// nothing further, and there is no retry from here.
			InGame._recvq.SetBattleConnectComplete(false);
			if (InGame._recvq.GetBattleConnectResult() == 0)
			{
				this.BattleInit();
				InGame._net.SendBattleLoad();
			}
		}
	}

	public void IsBattleLoadComplete()
	{
		if (InGame._recvq.GetBattleLoadComplete())
		{
			InGame._recvq.SetBattleLoadComplete(false);
			int type = InGame._recvq.GetBattleLoadResult();
			// Result 0 stops the retry timer and starts the field animation. Result 1 arms a
			// 3-second timer. Any other value is only logged.
			if (type == 0)
			{
				this.checktimer = false;
				this.repacksend = 0f;
				this.BattleLoadCompleteFieldAniStart();
			}
			else if (type == 1)
			{
				this.checktimer = true;
				this.repacksend = 3f;
			}
			else
			{
				MonoBehaviour.print(" battle complete 2 ");
			}
		}
		if (this.checktimer)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step. When the timer runs out,
			// FirstSendBattle resends the connect request after another 0.5 s, so the gap between
			// retries is about 3.5 s.
			this.repacksend -= Time.deltaTime;
			if (this.repacksend <= 0f)
			{
				this.checktimer = false;
				base.StartCoroutine(this.FirstSendBattle());
			}
		}
	}

	public void NetworkResponse()
	{
		// Battle end is handled in both modes. Every message after the PvE return is for PvP only.
		if (InGame._recvq.GetBattleEndComplete())
		{
			InGame._recvq.SetBattleEndComplete(false);
			this.DoNetwork_BattleEnd();
		}
		if (Registry._enemyInfo._is_PvE)
		{
			return;
		}
		if (InGame._recvq.GetDeckOKComplete())
		{
			InGame._recvq.SetDeckOKComplete(false);
			this.DoNetwork_DeckOK();
		}
		// DoNetwork_DeckOK always sets both flags together. This check therefore runs DataBothRecv
		// in the same call, right after the deck reply.
		if (this._first_Deck[0] && this._first_Deck[1])
		{
			this._first_Deck[0] = false;
			this._first_Deck[1] = false;
			this.DataBothRecv();
		}
		if (InGame._recvq.GetPlayInfoComplete())
		{
			InGame._recvq.SetPlayInfoComplete(false);
			this.DoNetwork_PlayerInfo();
		}
		if (InGame._recvq.GetTurnPassComplete())
		{
			InGame._recvq.SetTurnPassComplete(false);
			this.DoNetwork_Turn();
		}
		if (InGame._recvq.GetDrawComplete())
		{
			InGame._recvq.SetDrawComplete(false);
			this.DoNetwork_Draw();
		}
		if (InGame._recvq.GetDropComplete())
		{
			InGame._recvq.SetDropComplete(false);
			this.DoNetwork_Drop();
		}
		if (InGame._recvq.GetReleaseComplete())
		{
			InGame._recvq.SetReleaseComplete(false);
			this.DoNetwork_Release();
		}
		if (InGame._recvq.GetAbillityTargetComplete())
		{
			InGame._recvq.SetAbillityTargetComplete(false);
			this.DoNetwork_Abillity();
		}
		if (InGame._recvq.GetAttackComplete())
		{
			InGame._recvq.SetAttackComplete(false);
			this.DoNetwork_Attack();
		}
		if (InGame._recvq.GetDefenseComplete())
		{
			InGame._recvq.SetDefenseComplete(false);
			this.DoNetwork_Defense();
		}
		if (InGame._recvq.GetNotifyOutComplete())
		{
			InGame._recvq.SetNotifyOutComplete(false);
			this.DoNetwork_NotifyOut();
		}
		if (InGame._recvq.GetAllAttackComplete())
		{
			InGame._recvq.SetAllAttackComplete(false);
			this.DoNetwork_AllAttack();
		}
	}

	public void CampaignEndResponse()
	{
		if (InGame._recvq.GetCampaignEndComplete())
		{
			InGame._recvq.SetCampaignEndComplete(false);
			int endtype = 0;
			// The stage index from the reply replaces the stored one. On a win, the change flags
			// are set only if the index moved. For example, 3 to 4 sets them, while 3 to 3 records
			// a win with no flags.
			int pre_stage = Registry._playerInfo.GetPlayerSingleStage();
			Registry._playerInfo.SetPlayerSingleStage(InGame._recvq.GetCampaignEndIndex());
			if (InGame._recvq.GetCampaignEndResult() == 0)
			{
				endtype = 1;
				int new_stage = Registry._playerInfo.GetPlayerSingleStage();
				if (pre_stage != new_stage)
				{
					Registry._playerInfo._change_Single_Stage = true;
					Registry._request_mail = true;
					Registry._camp_win_lose = true;
				}
			}
			else
			{
				// Any result other than 0 counts as a loss, and BattleEnd receives 0.
				endtype = 0;
				Registry._camp_win_lose = false;
			}
			this.BattleEnd(endtype);
		}
	}

	public void IsUseRedrawGold()
	{
		if (InGame._recvq.GetUseGoldComplete())
		{
			InGame._recvq.SetUseGoldComplete(false);
			// Result 0 reshuffles the hand and stores the new gold from the reply. Any other
			// result leaves both the hand and the gold unchanged.
			if (InGame._recvq.GetUseGoldResultType() == 0)
			{
				this.UIInputReDraw();
				Registry._playerInfo.SetPlayerGold(InGame._recvq.GetUseGoldResultGold());
			}
			// When sendTimesUp is set, the hand is confirmed even if the gold request failed.
			if (this.sendTimesUp)
			{
				this.UIInputReDrawOK();
			}
			// Cleared last, so SendRedrawUseGold can send again only after this reply has been
			// fully handled.
			this.senduseRedrawRecv = false;
		}
	}

	public void DoNetwork_DeckOK()
	{
		InGameDeckOK response = InGame._recvq.GetDeckOKResponse();
		// If this client is the guest, the opponent's pack and count come from the host fields. If
		// this client is the host, they come from the guest fields. If neither uid matches, the
		// message is only logged and the earlier _other_Pack and _firstCount are kept.
		if (response._recv_uid != Registry._uid && response._recv_guest_uid == Registry._uid)
		{
			this._other_Pack = response._recv_card;
			for (int i = 0; i < 5; i++)
			{
				MonoBehaviour.print(" recv opp card uniq : " + this._other_Pack.card_data[i].card_unique.ToString());
			}
			this._firstCount = response._recv_count;
			MonoBehaviour.print(" first draw card count : " + this._firstCount.ToString());
		}
		else if (response._recv_guest_uid != Registry._uid && response._recv_uid == Registry._uid)
		{
			this._other_Pack = response._recv_guest_card;
			for (int j = 0; j < 5; j++)
			{
				MonoBehaviour.print(" recv opp card uniq : " + this._other_Pack.card_data[j].card_unique.ToString());
			}
			this._firstCount = response._recv_guest_count;
			MonoBehaviour.print(" first draw card count : " + this._firstCount.ToString());
		}
		else
		{
			MonoBehaviour.print(" draw error ");
		}
		// Both flags are set in every branch, so DataBothRecv runs even after the error branch.
		this._first_Deck[0] = true;
		this._first_Deck[1] = true;
	}

	public void DataBothRecv()
	{
		InGame._ui.DisableUI("UILoading", false, true);
		// Deals the own hand, then gives the opponent the pack cards. Slots whose unique id or
		// card id is 0 are skipped, since those are padding.
		InGame._gm._dm.FirstHandSetting(this._count_ReDraw - 1);
		// For example, an opponent deck count of 30 with _firstCount at 25 gives 5 pack slots to
		// check.
		int lib_count = InGame._gm._dm._lib_Opp._battle_DeckCount - this._firstCount;
		for (int i = 0; i < lib_count; i++)
		{
			if (this._other_Pack.card_data[i].card_unique != 0 && this._other_Pack.card_data[i].card_id != 0)
			{
				InGame._gm._dm.EnemyHandSetting(this._other_Pack.card_data[i].card_unique);
			}
		}
		// Only the client marked as going first sends TP_START to start the turn cycle.
		if (Registry._battle_First)
		{
			InGame._gm._dm.SetPhaseNetwork_Send(TURNPHASE.TP_START);
		}
		InGame._gm._dm._is_Info_Change_Send = false;
	}

	public void DoNetwork_Turn()
	{
		InGameTurn response = InGame._recvq.GetTurnPassResponse();
		// The server value is cast straight to TURNPHASE and applied whoever sent it, including
		// this client.
		TURNPHASE tp = (TURNPHASE)response._recvturn;
		MonoBehaviour.print(string.Concat(new string[]
		{
			" turn change send uid ::::         ",
			response._recvuid.ToString(),
			"              network set turn   : ",
			tp.ToString()
		}));
		InGame._gm._dm.SetPhaseNetwork_Recv(tp);
		InGame._gm._dm._is_Info_Change_Send = false;
	}

	public void DoNetwork_Drop()
	{
		InGameDrop response = InGame._recvq.GetDropResponse();
		// Own actions come back from the server too. Those are ignored here and in the Release,
		// AllAttack, Defense and Abillity handlers.
		if (response._recvuid == Registry._uid)
		{
			return;
		}
		InGame._gm._dm.DropSelectOpp(response._recvcard_unique);
	}

	public void DoNetwork_Draw()
	{
		InGameDraw response = InGame._recvq.GetDrawResponse();
		// The info-change flag is cleared before the sender is checked, so an echo of this
		// client's own draw clears it as well.
		InGame._gm._dm._is_Info_Change_Send = false;
		if (response._recvuid != Registry._uid)
		{
			InGame._gm._dm.DrawOpp(response._recvcard_unique);
		}
	}

	public void DoNetwork_Release()
	{
		InGameRelease response = InGame._recvq.GetReleaseResponse();
		InGame._gm._dm._is_Info_Change_Send = false;
		if (response._recvuid == Registry._uid)
		{
			return;
		}
		int card_uniq = response._recvcard_unique;
		// Looks up the opponent's card object by unique id and moves that transform from hand to
		// field.
		Transform release_transform = InGame._gm._dm._lib_Opp.GetCardObject(card_uniq).transform;
		InGame._gm._dm.HandToFieldOpp(release_transform);
	}

	public void DoNetwork_Attack()
	{
		// Works through the whole list gathered in the receive queue. Entries from this client are
		// skipped, but they are cleared along with the rest.
		for (int i = 0; i < InGame._recvq._recv_Attack_List.Count; i++)
		{
			InGameAttack response = InGame._recvq._recv_Attack_List[i];
			if (response._recvuid != Registry._uid)
			{
				// A target index or unique id of 0 sends the card to attack. Otherwise, a value of
				// 1 in either cancels the attack. Any other target is ignored.
				if (response._recvtarget_card_index == 0 || response._recvtarget_card_unique == 0)
				{
					InGame._gm._dm.FieldToAttack_Opp(response._recvattack_card_unique);
				}
				else if (response._recvtarget_card_index == 1 || response._recvtarget_card_unique == 1)
				{
					InGame._gm._dm.FieldAttack_Cancel_Opp(response._recvattack_card_unique);
				}
			}
		}
		InGame._recvq._recv_Attack_List.Clear();
	}

	public void DoNetwork_AllAttack()
	{
		InGameAllAttack response = InGame._recvq.GetAllAttackStruct();
		if (response._recvuid == Registry._uid)
		{
			return;
		}
		// Clears the attack list before adding the opponent's attackers, so only this message's
		// set remains. Up to seven slots are read and zero ids are skipped.
		InGame._gm._dm.AttackListClear();
		for (int i = 0; i < 7; i++)
		{
			if (response._recv_attack_uniq[i] != 0)
			{
				InGame._gm._dm.FieldToAttack_Opp(response._recv_attack_uniq[i]);
			}
		}
	}

	public void DoNetwork_Defense()
	{
		InGameDefense response = InGame._recvq.GetDefenseResponse();
		if (response._recvuid == Registry._uid)
		{
			return;
		}
		InGame._gm._dm.DefenseSelect_Opp(response._recvdefense_card_unique, response._recvtarget_card_unique);
	}

	public void DoNetwork_BattleEnd()
	{
		int charuid = InGame._recvq.GetBattleEndResponse();
		int endresulttype = 0;
		// If the winner uid is this client's, the result is 1. A uid of 0, -1 or -2 gives 2. Any
		// other uid gives 0, which plays the lose music.
		if (charuid == Registry._uid)
		{
			endresulttype = 1;
		}
		else if (charuid == 0 || charuid == -1 || charuid == -2)
		{
			endresulttype = 2;
		}
		else
		{
			endresulttype = 0;
		}
		// Rewards are added before BattleEnd so the result stage sees the updated totals.
		Registry._playerInfo.SetPlayerGoldPlus(InGame._recvq.GetRewardResponse_Gold());
		Registry._playerInfo.SetBattleScorePlus(InGame._recvq.GetRewardResponse_Point());
		Registry._playerInfo.AddHeroExp(InGame._recvq.GetRewardResponse_Exp());
		this.BattleEnd(endresulttype);
	}

	/// <summary>
	/// Responds by sending a battle end that names this client's own uid, together with its die
	/// count.
	/// </summary>
	public void DoNetwork_NotifyOut()
	{
		InGame._gm._dm._battle_End_Loof = true;
		int playerDieCount = InGame._gm._dm._lib_Player.GetDieCount();
		this.SendNetwork_BattleEnd(Registry._uid, playerDieCount);
	}

	public void DoNetwork_PlayerInfo()
	{
		InGamePlayInfo response = InGame._recvq.GetPlayInfo();
		InGame._gm._dm._is_Info_Change_Send = false;
		// Stats for this client's uid go to the player panel. Any other uid goes to the enemy
		// panel.
		if (response._recvuid == Registry._uid)
		{
			this.UISetHP(response._recvhp, true);
			this.UISetMana(response._recvmana, true);
			this.UISetLeftCard(response._recvcard_count, true);
			this.UISetShield(response._recv_shield, true);
		}
		else
		{
			this.UISetHP(response._recvhp, false);
			this.UISetMana(response._recvmana, false);
			this.UISetLeftCard(response._recvcard_count, false);
			this.UISetShield(response._recv_shield, false);
		}
	}

	public void DoNetwork_Abillity()
	{
		InGameAbillityTarget response = InGame._recvq.GetAbillityTargetResponse();
		if (response._recvuid == Registry._uid)
		{
			return;
		}
		int index = response._recv_abilityindex;
		int cardUniq = response._recv_card_uniq;
		int libType = response._recv_lib_type;
		int selectCount = response._recv_select_count;
		int[] uniqs = new int[7];
		// Copies the seven selected unique ids out of the message before passing the ability to
		// _dm.
		for (int i = 0; i < 7; i++)
		{
			uniqs[i] = response.selectCards[i].card_unique;
		}
		InGame._gm._dm.ActiveSkill_Pvp(index, cardUniq, libType, selectCount, uniqs);
	}

	public void SendNetwork_Release(int index, int uniq)
	{
		InGame._net.SendReleaseCardRequest(index, uniq);
	}

	public void SendNetwork_TurnPass(TURNPHASE tp)
	{
		InGame._net.SendTurnPassRequest(tp);
	}

	public void SendNetwork_Draw(int index, int uniq)
	{
		InGame._net.SendDrawCardRequest(index, uniq);
	}

	public void SendNetwork_Drop(int index, int uniq)
	{
		InGame._net.SendDropCardRequest(index, uniq);
	}

	public void SendNetwork_Abillity(int abilIndex, int relcardIndex, int relCardUniq, int libType, int count, UserCard[] selcards)
	{
		InGame._net.SendAbilityTargetRequest(abilIndex, relcardIndex, relCardUniq, libType, count, selcards);
	}

	public void SendNetwok_Attack(int sindex, int suniq, int isAttack)
	{
		InGame._net.SendSetAttackRequest(sindex, suniq, isAttack);
		// Logged after sending, with the unique id and index of the attacking card.
		MonoBehaviour.print(string.Concat(new string[]
		{
			"send attack uniq : ",
			suniq.ToString(),
			"   attack index : ",
			sindex.ToString()
		}));
	}

	public void SendNetwok_Defense(int sindex, int suniq, int tindex, int tuniq)
	{
		InGame._net.SendSetDefenseRequest(sindex, suniq, tindex, tuniq);
	}

	public void SendNetwork_BattleEnd(int uid, int diecardcount)
	{
		// Set in both modes before anything is sent.
		InGame._gm._dm._battle_End_Loof = true;
		if (!Registry._playerInfo._isplay_Campaign)
		{
			InGame._net.SendSetBattleEndRequest(uid, diecardcount);
		}
		else if (Registry._playerInfo._isplay_Campaign)
		{
			MonoBehaviour.print("send battle end  " + uid.ToString());
			int wl = 0;
			// In a campaign match, a uid of 0 or below gives a wl of 1 and a positive uid gives 0.
			// For example, DoNetwork_NotifyOut passes the own uid and so sends wl 0 when that uid
			// is positive.
			if (uid <= 0)
			{
				wl = 1;
			}
			else
			{
				wl = 0;
			}
			InGame._net.SendCampaignEndResult(wl, 0);
		}
	}

	public void SendNetwork_PlayerInfo(int hp, int mana, int count, int shield)
	{
		InGame._net.SendPlayerInfoRequst(hp, mana, count, shield);
	}

	public void SendNetwork_AllAttack(int uid, int[] attuniq)
	{
		InGame._net.SendAllAttackRequest(uid, attuniq);
	}

	/// <summary>
	/// Holds 0 before the first redraw view and 1 after it. UIInputReDrawOK and DataBothRecv
	/// subtract 1 from it.
	/// </summary>
	private int _count_ReDraw;

	/// <summary>
	/// True while the in-game card view is open. CardViewOn checks it to stop a second view from
	/// opening.
	/// </summary>
	private bool _cardview;

	/// <summary>
	/// True between sending a redraw gold request and handling its reply.
	/// </summary>
	public bool senduseRedrawRecv;

	/// <summary>
	/// Public and not written here. When it is true, a gold reply also confirms the hand.
	/// </summary>
	public bool sendTimesUp;

	/// <summary>
	/// Arms the load-retry countdown that IsBattleLoadComplete runs.
	/// </summary>
	private bool checktimer;

	/// <summary>
	/// Seconds left before the connect request is resent. It is set to 3 on load result 1.
	/// </summary>
	private float repacksend;

	/// <summary>
	/// The opponent's first-draw count from the deck-OK reply. It is subtracted from their deck
	/// count in DataBothRecv.
	/// </summary>
	private int _firstCount;

	/// <summary>
	/// A two-element pair set by DoNetwork_DeckOK and consumed, then cleared, by NetworkResponse.
	/// </summary>
	private bool[] _first_Deck = new bool[2];

	/// <summary>
	/// The opponent's five-card pack from the deck-OK reply. It keeps its last value if a reply
	/// matches neither uid.
	/// </summary>
	private CardPack5 _other_Pack = default(CardPack5);
}
