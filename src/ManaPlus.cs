/*
 * Applies a mana-gaining ability. The local and tutorial overloads first call SetOfferMana with
 * val. Then, for the side given by LIB_TYPE, each overload plays the avatar effect and a mana-up
 * tween of val. The network overload leaves the library unchanged and uses the StageNetBattle from
 * NetGame.
 */
using UnityEngine;

public class ManaPlus : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ExecuteAbility(CardLibrary dolib, int val, int eff_val = 0)
	{
		dolib.SetOfferMana(val);


		// The cast throws if the current component is not a StageBattle, after SetOfferMana has
		// already run.
		StageBattle theCurStage = (StageBattle)InGame._stage.GetCurComponent ();
		
		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, eff_val);

			// The tween is given the same val passed to SetOfferMana, and true selects the user
			// side.
			theCurStage.UIManaUpTween(val, true);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, eff_val);

			theCurStage.UIManaUpTween(val, false);
		}
	}

	public void ExecuteAbility(TutorialLib dolib, int val, int eff_val = 0)
	{
		dolib.SetOfferMana(val);

		
		StageBattle theCurStage = (StageBattle)InGame._stage.GetCurComponent ();
		
		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, eff_val);

			theCurStage.UIManaUpTween(val, true);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, eff_val);

			theCurStage.UIManaUpTween(val, false);
		}
	}

	public void ExecuteAbility(NetCardLibrary dolib, int val, int eff_val = 0)
	{
		StageNetBattle theCurStage = (StageNetBattle)NetGame._stage.GetCurComponent ();
		
		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, eff_val);

			theCurStage.UIManaUpTween(val, true);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, eff_val);

			theCurStage.UIManaUpTween(val, false);
		}
	}
}
