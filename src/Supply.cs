/*
 * Runs a supply ability. For local and tutorial libraries it may draw a card and then gains mana;
 * after that it plays the avatar effect and a mana-up tween of 1 for the side given by LIB_TYPE.
 * The user side may draw in any mode and, outside PvE, reports the drawn card to the network. The
 * opponent side draws only in PvE. The network overload only raises a supply delay flag and plays
 * the visuals.
 */
using UnityEngine;

public class Supply : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility(TutorialLib doLib, int targetnum, int eff_val = 0)
	{
		StageBattle theCurStage = (StageBattle)InGame._stage.GetCurComponent ();

		if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			// A draw needs fewer than 6 cards in hand and a non-empty shuffle pile.
			// SetOfferMana(targetnum) below runs whether or not a card was drawn.
			if(doLib.GetHandCount() < 6 && doLib.GetShuffleCount() > 0)
			{
				int drawn_uniq = doLib.Draw(null);
				
				if(!Registry._enemyInfo._is_PvE)
				{
					// Index is looked up in the player library held by InGame._gm._dm, using the
					// unique id that Draw returned, and both values are then sent.
					int index = InGame._gm._dm._lib_Player.GetCardObject(drawn_uniq).GetComponent<Card>().Index;
					
					theCurStage.SendNetwork_Draw(index, drawn_uniq);
				}
			}
			
			doLib.SetOfferMana(targetnum);
		}
		else if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{//상대 서플라이는 pve && draw
			if(Registry._enemyInfo._is_PvE && doLib.GetHandCount() < 6 && doLib.GetShuffleCount() > 0)
			{
				doLib.Draw(null);
			}
			
			doLib.SetOfferMana(targetnum);
		}

		if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, eff_val);
			
			// The tween amount is 1 whatever targetnum is.
			theCurStage.UIManaUpTween(1, true);
		}
		else if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, eff_val);
			
			theCurStage.UIManaUpTween(1, false);
		}
	}

	public void ExecuteAbility(CardLibrary doLib, int targetnum, int eff_val = 0)
	{
		StageBattle theCurStage = (StageBattle)InGame._stage.GetCurComponent ();

		if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			if(doLib.GetHandCount() < 6 && doLib.GetShuffleCount() > 0)
			{
				// CardLibrary's Draw is called with (0, true), where TutorialLib's takes null.
				int drawn_uniq = doLib.Draw(0, true);
				
				if(!Registry._enemyInfo._is_PvE)
				{
					int index = InGame._gm._dm._lib_Player.GetCardObject(drawn_uniq).GetComponent<Card>().Index;
					
					theCurStage.SendNetwork_Draw(index, drawn_uniq);
				}
			}
			
			doLib.SetOfferMana(targetnum);
		}
		else if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{//상대 서플라이는 pve && draw
			if(Registry._enemyInfo._is_PvE && doLib.GetHandCount() < 6 && doLib.GetShuffleCount() > 0)
			{
				doLib.Draw(0, true);
			}
			
			doLib.SetOfferMana(targetnum);
		}

		if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, eff_val);
			
			theCurStage.UIManaUpTween(1, true);
		}
		else if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, eff_val);
			
			theCurStage.UIManaUpTween(1, false);
		}
	}

	//net_supply
	public void ExecuteAbility(NetCardLibrary doLib, int targetnum, int eff_val = 0)
	{
		StageNetBattle theCurStage = (StageNetBattle)NetGame._stage.GetCurComponent ();
		
		// The delay flag is set before any visuals; this overload neither draws nor calls
		// SetOfferMana.
		NetGame._gm._net_dm._supply_Delay = true;
		
		if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, eff_val);
			
			theCurStage.UIManaUpTween(1, true);
		}
		else if(doLib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, eff_val);
			
			theCurStage.UIManaUpTween(1, false);
		}
	}
}
