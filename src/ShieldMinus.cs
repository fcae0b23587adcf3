/*
 * Applies a shield-reducing ability. The local and tutorial overloads call SetMinusShield with
 * val. Then the side chosen by LIB_TYPE plays the avatar effect, followed by a shield-damage tween
 * of val. The network overload skips SetMinusShield and drives only those visuals, on the
 * StageNetBattle from NetGame.
 */
using UnityEngine;

public class ShieldMinus : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility(CardLibrary dolib, int val, int effval = 0)
	{
		dolib.SetMinusShield(val);


		// The cast throws if the current component is not a StageBattle, once the shield call has
		// already run.
		StageBattle theCurStage = (StageBattle)InGame._stage.GetCurComponent ();
		
		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, effval);

			theCurStage.UIShieldDamageTween(val, true);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, effval);

			theCurStage.UIShieldDamageTween(val, false);
		}
	}

	public void ExecuteAbility(TutorialLib dolib, int val, int effval = 0)
	{
		dolib.SetMinusShield(val);
		
		
		StageBattle theCurStage = (StageBattle)InGame._stage.GetCurComponent ();
		
		// A LIB_TYPE that is neither user nor opponent gets the shield change but no visuals.
		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, effval);
			
			theCurStage.UIShieldDamageTween(val, true);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, effval);
			
			theCurStage.UIShieldDamageTween(val, false);
		}
	}

	public void ExecuteAbility(NetCardLibrary dolib, int val, int effval = 0)
	{
		StageNetBattle theCurStage = (StageNetBattle)NetGame._stage.GetCurComponent ();
		
		if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_USER)
		{
			theCurStage.AvatarAbilityEffect(true, effval);
			
			theCurStage.UIShieldDamageTween(val, true);
		}
		else if(dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			theCurStage.AvatarAbilityEffect(false, effval);
			
			theCurStage.UIShieldDamageTween(val, false);
		}
	}


}
