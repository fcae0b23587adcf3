using UnityEngine;

/// <summary>
/// The tutorial's state machine on /Tutorial/Stage: it steps through the TutorialMsg rows, shows the
/// battle UI of the tutorial and leaves for the lobby at the end. Declared here with the members the
/// game calls; the bodies are written by issue 8.
/// </summary>
public class TutorialStage : MonoBehaviour {

	public bool NextStop;

	public static TutorialStage getInstance()
	{
		// Written by issue 8.
		return null;
	}

	public void NextTutorialStep()
	{
		// Written by issue 8.
	}

	public bool CheckClickConversation()
	{
		// Written by issue 8.
		return false;
	}

	public void ClickNextBtn()
	{
		// Written by issue 8.
	}

	public void NextButtonView(bool view)
	{
		// Written by issue 8.
	}

	public void TurnPhaseView(int back, int text, int turncount)
	{
		// Written by issue 8.
	}

	public void TurnTitleView(int type)
	{
		// Written by issue 8.
	}

	public void WarnningText(UITextIndex index, bool view)
	{
		// Written by issue 8.
	}

	public void ViewSprWarnning(bool view)
	{
		// Written by issue 8.
	}

	public void AddTextLog(int log, string message)
	{
		// Written by issue 8.
	}

	public OFF_DEF GetOffense()
	{
		// Written by issue 8.
		return OFF_DEF.PLAYER;
	}

	public void SetPossibleAttack(bool possible)
	{
		// Written by issue 8.
	}

	public bool GetAttackCancel()
	{
		// Written by issue 8.
		return false;
	}

	public void ClickEventAllAttack()
	{
		// Written by issue 8.
	}

	public void UISetHP(int hp, bool player)
	{
		// Written by issue 8.
	}

	public void UISetMana(int mana, bool player)
	{
		// Written by issue 8.
	}

	public void UISetShield(int shield, bool player)
	{
		// Written by issue 8.
	}

	public void UIHpDamageTween(int value, bool player)
	{
		// Written by issue 8.
	}

	public void UIHpPlusTween(int value, bool player)
	{
		// Written by issue 8.
	}

	public void UIShieldDamageTween(int value, bool player)
	{
		// Written by issue 8.
	}

	public void UIShieldPlusTween(int value, bool player)
	{
		// Written by issue 8.
	}

	public void AvatarAbilityEffect(bool player, int effect)
	{
		// Written by issue 8.
	}

	public void AvatarUI_effect(bool player)
	{
		// Written by issue 8.
	}

	public void AvatarUIEffect_End()
	{
		// Written by issue 8.
	}

	public void CardViewOfferInit()
	{
		// Written by issue 8.
	}

	public void CardViewOn(int cardIndex, int unique, bool able)
	{
		// Written by issue 8.
	}

	public void CardViewRelease(int cardIndex, int unique)
	{
		// Written by issue 8.
	}

	public void ClickCardViewClose()
	{
		// Written by issue 8.
	}

	public void ViewCardMagicDesc(int cardIndex)
	{
		// Written by issue 8.
	}

	public void SendNetwork_Drop(int cardIndex, int unique)
	{
		// Written by issue 8.
	}

	public void SendNetwork_BattleEnd(int winnerUid, int dieCount)
	{
		// Written by issue 8.
	}

	public void ClickGoBattleResult()
	{
		// Written by issue 8.
	}

	public void ClickGoLobby()
	{
		// Written by issue 8.
	}
}
