/*
 * Applies a mana-reducing ability and plays the avatar effect for the side given by the library's
 * LIB_TYPE. The local and tutorial overloads call SetMinusMana first. The network overload only
 * plays the effect, on the StageNetBattle from NetGame.
 */
using UnityEngine;

public class ManaMinus : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ExecuteAbility(CardLibrary dolib, int val, int effval = 0)
	{
		dolib.SetMinusMana(val);
		
		// The explicit cast throws if the current component is not a StageBattle, and by then
		// SetMinusMana has already run.
		StageBattle theCurStage = (StageBattle)InGame._stage.GetCurComponent ();
		
		// Passing true picks the user's avatar and false the opponent's; any other LIB_TYPE plays
		// no effect.
		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, effval);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, effval);
		}
	}

	public void ExecuteAbility(TutorialLib dolib, int val, int effval = 0)
	{
		dolib.SetMinusMana(val);

		StageBattle theCurStage = (StageBattle)InGame._stage.GetCurComponent ();

		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, effval);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, effval);
		}
	}

	public void ExecuteAbility(NetCardLibrary dolib, int val, int effval = 0)
	{
		StageNetBattle theCurStage = (StageNetBattle)NetGame._stage.GetCurComponent ();
		
		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, effval);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, effval);
		}
	}
}
