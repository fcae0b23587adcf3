using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial's stage on /Tutorial/Stage: it marks the scene as the tutorial, deals the lesson's
/// decks, starts the duel, walks the lesson's TutorialMsg rows (each one a message that waits for
/// a touch, or an action the player is shown), forwards the battle UI calls as StageBattle does,
/// and at the end reports the result to the server and leaves for the lobby.
/// </summary>
public class TutorialStage : MonoBehaviour {

	public bool NextStop;

	private int _stage;
	private int _step;
	private OFF_DEF _offense;
	// A message is shown that waits for a touch; the duel takes no input meanwhile.
	private bool _conversation;
	private int _shownFrame;
	// The step waits for the duel to reach its stop.
	private bool _waiting;
	// The step waits for the Next button.
	private bool _waitNext;
	private bool _cardview;
	private bool _battleEnd;
	private int _winner;

	private UINext _next;
	private GameObject _cardviewObject;
	private GameObject _resultExObject;

	public static TutorialStage getInstance()
	{
		return TutorialScene._t_stage;
	}

	private void Awake()
	{
		// Card, EffectManager and the battle panels branch on the scene from their first frame.
		Registry._scene = GameScene._Scene_Tutorial;
	}

	private void Start()
	{
		_stage = Registry._tutorial_stage;
		_offense = OFF_DEF.PLAYER;
		_next = TutorialScene._t_ui.GetComponentInChildren<UINext>();
		UICamera.genericEventHandler = gameObject;
		// The duel steps on its own from phase to phase only for the side that goes first.
		Registry._battle_First = true;

		Registry._tutoinfodata.InitTutorialMsg(_stage);
		TutorialManager manager = TutorialScene._t_manager;
		manager.LoadCardObject(_stage);
		manager._t_dm.ShuppleLibrary();

		TutorialItem player = Registry._tutoinfo.GetTutoData(Registry._tutoinfodata.GetPlayerDeckIndex(_stage));
		TutorialItem enemy = Registry._tutoinfo.GetTutoData(Registry._tutoinfodata.GetEnemyDeckIndex(_stage));
		manager._t_dm._lib_Player.InitHeroHPShield(player._hp, player._shield);
		manager._t_dm._lib_Opp.InitHeroHPShield(enemy._hp, enemy._shield);

		SettingUIPlayerEnemy();
		StartCoroutine(FirstStep());
	}

	private IEnumerator FirstStep()
	{
		yield return new WaitForSeconds(0.5f);
		_step = 0;
		EnterStep();
	}

	/// <summary>
	/// Every touch of the scene's UI reaches the stage too (UICamera.genericEventHandler); while a
	/// message waits, a touch anywhere first ends its typing, then goes on. The touch that put the
	/// message up does not count.
	/// </summary>
	private void OnClick()
	{
		if (!_conversation || Time.frameCount <= _shownFrame)
		{
			return;
		}
		if (TutorialScene._t_ui_stage.ShowText())
		{
			TutorialScene._t_ui_stage.SkipText();
		}
		else
		{
			ClickConversation();
		}
	}

	private void SettingUIPlayerEnemy()
	{
		NextTurnTextView();
		NextButtonView(false);
		TutorialScene._t_ui.BattlePlayer.SetPlayerIconCampaign(Registry._tutoinfodata.GetPlayerIconName(_stage));
		TutorialScene._t_ui.BattleEnemy.SetPlayerIconCampaign(Registry._battle_Map_Index, Registry._tutoinfodata.GetEnemyIconName(_stage));
	}

	private void NextTurnTextView()
	{
		_next.TurnTextFirstView();
	}

	//============================================
	// The lesson
	//============================================

	private List<TutorialMsgInfo> Messages
	{
		get { return Registry._tutoinfodata._tuto_msg_info; }
	}

	public void NextTutorialStep()
	{
		// The last row (END) is shown when the battle is over.
		if (_step >= Messages.Count - 1 || _battleEnd)
		{
			return;
		}
		HideHints();
		_step++;
		EnterStep();
	}

	/// <summary>
	/// A step either shows at once, or waits for the duel to reach the side and phase it speaks
	/// about; the duel then stops there (TutorialDual.Update) and calls ShowStep.
	/// </summary>
	private void EnterStep()
	{
		TutorialMsgInfo info = Messages[_step];
		TURNPHASE phase = StopPhase(info._type);
		if (phase == TURNPHASE.TP_NONE)
		{
			ShowStep();
			return;
		}
		TutorialDual dual = TutorialScene._t_manager._t_dm;
		_waiting = true;
		_offense = info._offense;
		// A turn ends where the turn change has handed the turn to the other side.
		if (phase == TURNPHASE.TP_CHANGE)
		{
			_offense = (info._offense == OFF_DEF.PLAYER) ? OFF_DEF.OPPONENT : OFF_DEF.PLAYER;
		}
		dual._phase_wait = phase;
		dual._callBackFun = ShowStep;
		NextStop = true;
	}

	private TURNPHASE StopPhase(TutorialType type)
	{
		switch (type)
		{
		case TutorialType.DRAW_CARD:
		case TutorialType.MY_TURN_START_EXPLAIN:
		case TutorialType.CARD_TOUCH:
			return TURNPHASE.TP_RELEASE;
		case TutorialType.ENEMY_TURN_START:
			return TURNPHASE.TP_START;
		case TutorialType.ENEMY_TURN_END:
			return TURNPHASE.TP_CHANGE;
		case TutorialType.ATTACK_EXPLAIN:
			return TURNPHASE.TP_ATTCK;
		case TutorialType.BATTLE_STEP:
			return TURNPHASE.TP_BATTLE;
		}
		return TURNPHASE.TP_NONE;
	}

	private void ShowStep()
	{
		_waiting = false;
		TutorialMsgInfo info = Messages[_step];
		TutorialDual dual = TutorialScene._t_manager._t_dm;
		UITutorialStage ui = TutorialScene._t_ui_stage;
		switch (info._type)
		{
		case TutorialType.RELEASE_CARD:
			ShowMessage(info, false);
			dual._release_card_index = info._card_index;
			StartCoroutine(StopOnField(info._card_index));
			ui.ShowFingerSlide(dual.GetReleaseCardFingerPos(info._card_index));
			Play();
			break;
		case TutorialType.CLICK_NEXT:
			ShowMessage(info, false);
			_waitNext = true;
			Play();
			NextButtonView(true);
			break;
		case TutorialType.ATTACK:
			ShowMessage(info, false);
			dual._attackCount = 1;
			dual._attackCallBackFun = NextTutorialStep;
			ui.ShowFingerSlide(dual.GetFieldActivePos(false), true);
			Play();
			break;
		case TutorialType.CARD_TOUCH:
			// A tap on that card opens its view (TutorialDual.HandToView), which goes on.
			ShowMessage(info, false);
			dual._view_card_index = info._card_index;
			ui.ShowFingerTouch(dual.GetReleaseCardFingerPos(info._card_index), true);
			Play();
			break;
		case TutorialType.CARD_VIEW_CLOSE:
			ShowMessage(info, false);
			if (_cardviewObject != null)
			{
				UIInGameCardView view = _cardviewObject.GetComponentInChildren<UIInGameCardView>();
				view.CloseBtnHighLight();
				ui.ShowArrowWorld(view.GetCloseBtnPos());
			}
			Play();
			break;
		case TutorialType.PLAY:
			// The rest of the battle is played freely; the last row shows at its end.
			ShowMessage(info, false);
			Play();
			StartCoroutine(HideMessage(2f));
			break;
		default:
			ShowMessage(info, true);
			break;
		}
	}

	private IEnumerator HideMessage(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		if (!_conversation)
		{
			TutorialScene._t_ui_stage.HideMsgPopup();
		}
	}

	/// <summary>
	/// The library clears its stop index after the call that may have led here (a card landing for
	/// the step before), so the next card's index is set a frame later.
	/// </summary>
	private IEnumerator StopOnField(int cardIndex)
	{
		yield return null;
		TutorialScene._t_manager._t_dm._lib_Player.fieldCardStopIndex = cardIndex;
	}

	/// <summary>
	/// A message that waits for a touch stops the duel where it is until the touch.
	/// </summary>
	private void ShowMessage(TutorialMsgInfo info, bool conversation)
	{
		TutorialScene._t_ui_stage.ShowMsgPopup(info);
		_conversation = conversation;
		_shownFrame = Time.frameCount;
		if (conversation)
		{
			TutorialDual dual = TutorialScene._t_manager._t_dm;
			_offense = dual.GetOffense();
			dual._phase_wait = dual.GetOldPhase();
			NextStop = true;
		}
	}

	private void Play()
	{
		NextStop = false;
		_conversation = false;
	}

	private void HideHints()
	{
		TutorialScene._t_ui_stage.HideArrow();
		TutorialScene._t_ui_stage.HideFinger();
	}

	private void ClickConversation()
	{
		_conversation = false;
		TutorialMsgInfo info = Messages[_step];
		if (_battleEnd)
		{
			TutorialScene._t_ui_stage.HideMsgPopup();
			BattleEnd(_winner);
			return;
		}
		if (info._type == TutorialType.FIRST_SETTING)
		{
			StartDual();
		}
		TutorialScene._t_ui_stage.HideMsgPopup();
		NextTutorialStep();
	}

	/// <summary>
	/// Deals both hands and starts the player's first turn.
	/// </summary>
	private void StartDual()
	{
		TutorialManager manager = TutorialScene._t_manager;
		manager._play_StartTime = Time.time;
		manager._t_dm.FirstHandSetting(0, OFF_DEF.PLAYER, OFF_DEF.OPPONENT);
		manager._t_dm.EnemyHandSetting(0);
		manager._t_dm.SetPhase(TURNPHASE.TP_START);
	}

	public bool CheckClickConversation()
	{
		return _conversation;
	}

	public OFF_DEF GetOffense()
	{
		return _offense;
	}

	public bool GetAttackCancel()
	{
		// An attack once declared in the lesson's attack step is not taken back.
		return Messages[_step]._type != TutorialType.ATTACK;
	}

	public void ClickNextBtn()
	{
		TutorialScene._t_manager._t_dm.NextState();
		NextButtonView(false);
		// An attack the player passes on ends its step too.
		if (_waitNext || (!_waiting && Messages[_step]._type == TutorialType.ATTACK))
		{
			_waitNext = false;
			TutorialScene._t_ui_stage.HideMsgPopup();
			NextTutorialStep();
		}
	}

	//============================================
	// Battle UI, as StageBattle
	//============================================

	public void NextButtonView(bool view)
	{
		StartCoroutine(InvokeNextFrame(view));
	}

	private IEnumerator InvokeNextFrame(bool view)
	{
		yield return null;
		// While the lesson waits for Next, the button stays.
		_next.ViewButton(view || _waitNext);
		yield break;
	}

	public void TurnPhaseView(int back, int text, int turncount)
	{
		_next.TurnPhaseTextView(back, text, turncount);
	}

	public void TurnTitleView(int type)
	{
		_next.SetViewTurnTitle(type);
		if (type == 0)
		{
			TutorialScene._t_ui.BattlePlayer.SetTurnEffect(true);
			TutorialScene._t_ui.BattleEnemy.SetTurnEffect(false);
		}
		else if (type == 1)
		{
			TutorialScene._t_ui.BattleEnemy.SetTurnEffect(true);
			TutorialScene._t_ui.BattlePlayer.SetTurnEffect(false);
		}
	}

	public void WarnningText(UITextIndex index, bool reset)
	{
		_next.ViewWarnning(index, reset);
	}

	public void ViewSprWarnning(bool view)
	{
		TutorialScene._t_ui.BattlePlayer.SprWarnning(view);
	}

	public void AddTextLog(int log, string message)
	{
		_next.AddTextLog(log, message);
	}

	public void ViewCardMagicDesc(int cardIndex)
	{
		_next.CardMagicDescription(cardIndex);
	}

	public void SetPossibleAttack(bool possible)
	{
		_next.SetAttackInputPossible(possible);
	}

	public void ClickEventAllAttack()
	{
		StartCoroutine(TutorialScene._t_manager._t_dm.AttackAll());
	}

	public void UISetHP(int hp, bool player)
	{
		if (player)
		{
			TutorialScene._t_ui.BattlePlayer.SetHP(hp);
		}
		else
		{
			TutorialScene._t_ui.BattleEnemy.SetHP(hp);
		}
	}

	public void UISetMana(int mana, bool player)
	{
		if (player)
		{
			TutorialScene._t_ui.BattlePlayer.SetLabel_Mana(mana);
		}
		else
		{
			TutorialScene._t_ui.BattleEnemy.SetLabel_Mana(mana);
		}
	}

	public void UISetShield(int shield, bool player)
	{
		if (player)
		{
			TutorialScene._t_ui.BattlePlayer.SetShield(shield);
		}
		else
		{
			TutorialScene._t_ui.BattleEnemy.SetShield(shield);
		}
	}

	public void UIHpDamageTween(int value, bool player)
	{
		if (player)
		{
			TutorialScene._t_ui.BattlePlayer.HPDamageTween(value);
		}
		else
		{
			TutorialScene._t_ui.BattleEnemy.HPDamageTween(value);
		}
	}

	public void UIHpPlusTween(int value, bool player)
	{
		if (player)
		{
			TutorialScene._t_ui.BattlePlayer.HPPlusTween(value);
		}
		else
		{
			TutorialScene._t_ui.BattleEnemy.HPPlusTween(value);
		}
	}

	public void UIShieldDamageTween(int value, bool player)
	{
		if (player)
		{
			TutorialScene._t_ui.BattlePlayer.ShieldDamageTween(value);
		}
		else
		{
			TutorialScene._t_ui.BattleEnemy.ShieldDamageTween(value);
		}
	}

	public void UIShieldPlusTween(int value, bool player)
	{
		if (player)
		{
			TutorialScene._t_ui.BattlePlayer.ShieldPlusTween(value);
		}
		else
		{
			TutorialScene._t_ui.BattleEnemy.ShieldPlusTween(value);
		}
	}

	public void AvatarAbilityEffect(bool player, int effect)
	{
		if (player)
		{
			TutorialScene._t_ui.BattlePlayer.MagicTypeEffect(effect);
		}
		else
		{
			TutorialScene._t_ui.BattleEnemy.MagicTypeEffect(effect);
		}
	}

	public void AvatarUI_effect(bool player)
	{
		if (player)
		{
			TutorialScene._t_ui.BattleEnemy.ShakeAvatar(0.6f, 5.3f);
		}
		else
		{
			TutorialScene._t_ui.BattlePlayer.ShakeAvatar(0.6f, 5.3f);
		}
	}

	public void AvatarUIEffect_End()
	{
		TutorialScene._t_manager._t_dm.AvatarAttackEndNext();
	}

	//============================================
	// Card view
	//============================================

	public void CardViewOn(int cardIndex, int unique, bool able)
	{
		// One card view at a time, as in StageBattle.
		if (_cardview)
		{
			return;
		}
		_cardviewObject = ShowView("UICardViewIngame");
		UIInGameCardView view = _cardviewObject.GetComponentInChildren<UIInGameCardView>();
		view.SetCardInfo(cardIndex, unique);
		view.ViewButtonRelease(able);
		_cardview = true;
	}

	public void ClickCardViewClose()
	{
		HideView(ref _cardviewObject);
		_cardview = false;
		TutorialScene._t_manager._t_dm.CloseCardView();
		if (!_waiting && Messages[_step]._type == TutorialType.CARD_VIEW_CLOSE)
		{
			NextTutorialStep();
		}
	}

	public void CardViewRelease(int cardIndex, int unique)
	{
		HideView(ref _cardviewObject);
		TutorialScene._t_manager._t_dm.ReleaseCardView(cardIndex, unique);
		_cardview = false;
	}

	public void CardViewOfferInit()
	{
		_cardview = false;
		TutorialScene._t_manager._t_dm.CloseCardView();
	}

	/// <summary>
	/// The tutorial scene has no UIManager: its card view and result screens are the battle's
	/// prefabs, put under /UI while they show.
	/// </summary>
	private GameObject ShowView(string name)
	{
		GameObject view = Instantiate(Resources.Load("UI/3/Prefabs/" + name)) as GameObject;
		view.transform.parent = TutorialScene._t_ui.transform;
		view.transform.localPosition = Vector3.zero;
		view.transform.localScale = Vector3.one;
		return view;
	}

	private void HideView(ref GameObject view)
	{
		if (view != null)
		{
			Destroy(view);
			view = null;
		}
	}

	//============================================
	// End of the battle
	//============================================

	public void SendNetwork_Drop(int cardIndex, int unique)
	{
		// A drop has no one to tell in the tutorial; the duel has already applied it.
	}

	/// <summary>
	/// The winner is Registry._uid for a win, -_uid for a loss and 0 for a draw. The server is
	/// told as StageBattle tells it for a campaign (0 win, 1 otherwise), flagged as the tutorial;
	/// a won lesson moves the tutorial stage on. The lesson's last row is shown before the result.
	/// </summary>
	public void SendNetwork_BattleEnd(int winnerUid, int dieCount)
	{
		TutorialManager manager = TutorialScene._t_manager;
		manager._t_dm._battle_End_Loof = true;
		if (_battleEnd)
		{
			return;
		}
		_battleEnd = true;
		int wl = 0;
		if (winnerUid <= 0)
		{
			wl = 1;
		}
		_winner = (wl == 0) ? 1 : ((winnerUid == 0) ? 2 : 0);
		TutorialScene._net.SendCampaignEndResult(wl, 1);
		if (wl == 0)
		{
			Registry._tutorial_stage = _stage + 1;
			if (Registry._tutorial_stage >= 2)
			{
				Registry._tutorial_reawrd = true;
			}
		}

		HideHints();
		NextStop = false;
		_waiting = false;
		_waitNext = false;
		_step = Messages.Count - 1;
		ShowMessage(Messages[_step], true);
	}

	private void BattleEnd(int resulttype)
	{
		TutorialManager manager = TutorialScene._t_manager;
		_next.gameObject.SetActive(false);
		TutorialScene._t_ui.BattlePlayer.gameObject.SetActive(false);
		TutorialScene._t_ui.BattleEnemy.gameObject.SetActive(false);
		Registry._battle_end_result = resulttype;
		TutorialScene._gsound.StopGameBGM();
		if (resulttype == 1)
		{
			TutorialScene._gsound.PlayBGM(BGM.Win);
		}
		else
		{
			TutorialScene._gsound.PlayBGM(BGM.Lose);
		}
		manager._game_DestroyCount = manager._t_dm._lib_Player.GetDieCount();
		manager._playTime = Time.time;

		_resultExObject = ShowView("UIBt_Result");
		_resultExObject.GetComponentInChildren<UIBattleResult_Ex>().BattleResultSettingEX(resulttype);
	}

	public void ClickGoBattleResult()
	{
		HideView(ref _resultExObject);
		UIBattleResult result = ShowView("UIBattle").GetComponentInChildren<UIBattleResult>();
		result.SetBattleResultText(Registry._battle_end_result);
		result.BattleResultSetting(Registry._battle_end_result);
		int heroindex = Registry._playerInfo._select_avatar;
		HeroData herodata = Registry._playerInfo._avatar_level[heroindex];
		result.SetRewardAndHeroInfoTutorial(heroindex, herodata.hero_level, herodata.hero_exp);
	}

	public void ClickGoLobby()
	{
		Registry._scene = GameScene._Scene_OutGame;
		TutorialScene._gsound.StopResultBGM();
		TutorialScene._cam.DelCamComponent();
		Application.LoadLevelAsync("OutGameScene");
		System.GC.Collect();
	}
}
