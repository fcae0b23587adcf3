/*
 * Subtracts val1 from HP and val2 from shield on a library, then plays the avatar effect and both
 * damage tweens on the side that library belongs to.
 */
using UnityEngine;

public class HPMinus_ShieldMinus : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void ExecuteAbility( CardLibrary dolib, int val1, int val2, int effval = 0 )
	{
		// Both library calls come before the stage is fetched, so the effects follow the value
		// change.
		dolib.SetMinusHp( val1 );
		dolib.SetMinusShield( val2 );

		StageBattle st = (StageBattle)InGame._stage.GetCurComponent();

		// true marks the avatar side and false the opponent; a library of any other type has its
		// values changed but shows nothing.
		if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR )
		{
			st.AvatarAbilityEffect( true, effval );
			st.UIHpDamageTween( val1, true );
			// The HP tween is started before the shield tween, and both use the same side flag.
			st.UIShieldDamageTween( val2, true );
		}
		else if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP )
		{
			st.AvatarAbilityEffect( false, effval );
			st.UIHpDamageTween( val1, false );
			st.UIShieldDamageTween( val2, false );
		}
	}

	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(TutorialLib dolib, int val1, int val2, int effval = 0)
	{
		dolib.SetMinusHp(val1);
		dolib.SetMinusShield(val2);

		StageBattle st = (StageBattle)InGame._stage.GetCurComponent();

		if (dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR)
		{
			st.AvatarAbilityEffect(true, effval);
			st.UIHpDamageTween(val1, true);
			st.UIShieldDamageTween(val2, true);
		}
		else if (dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			st.AvatarAbilityEffect(false, effval);
			st.UIHpDamageTween(val1, false);
			st.UIShieldDamageTween(val2, false);
		}
	}

	/// <summary>
	/// In the network form only the visuals run, covering both tweens; there is no SetMinusHp or
	/// SetMinusShield call.
	/// </summary>
	public void ExecuteAbility( NetCardLibrary dolib, int val1, int val2, int effval = 0 )
	{
		StageNetBattle st = (StageNetBattle)NetGame._stage.GetCurComponent();

		if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR )
		{
			st.AvatarAbilityEffect( true, effval );
			st.UIHpDamageTween( val1, true );
			st.UIShieldDamageTween( val2, true );
		}
		else if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP )
		{
			st.AvatarAbilityEffect( false, effval );
			st.UIHpDamageTween( val1, false );
			st.UIShieldDamageTween( val2, false );
		}
	}}
