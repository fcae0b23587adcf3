/*
 * Applies HP damage to a library and shows it on the stage that owns the current battle, on the
 * tutorial stage, or on the network stage, depending on the overload.
 */
using UnityEngine;

public class HPMinus : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility( CardLibrary dolib, int val, int effval = 0 )
	{
		dolib.SetMinusHp( val );

		StageBattle st = (StageBattle)InGame._stage.GetCurComponent();

		// The side flag is true for the avatar library and false for the opponent; any other
		// LIB_TYPE gets no effect or tween.
		if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR )
		{
			st.AvatarAbilityEffect( true, effval );
			st.UIHpDamageTween( val, true );
		}
		else if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP )
		{
			st.AvatarAbilityEffect( false, effval );
			st.UIHpDamageTween( val, false );
		}
	}

	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(TutorialLib dolib, int val, int effval = 0)
	{
		dolib.SetMinusHp(val);

		TutorialStage st = TutorialStage.getInstance();

		if (dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR)
		{
			st.AvatarAbilityEffect(true, effval);
			st.UIHpDamageTween(val, true);
		}
		else if (dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			st.AvatarAbilityEffect(false, effval);
			st.UIHpDamageTween(val, false);
		}
	}

	/// <summary>
	/// The network form only plays the effect and tween; it does not call SetMinusHp on the
	/// library.
	/// </summary>
	public void ExecuteAbility( NetCardLibrary dolib, int val, int effval = 0 )
	{
		StageNetBattle st = (StageNetBattle)NetGame._stage.GetCurComponent();

		if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR )
		{
			st.AvatarAbilityEffect( true, effval );
			st.UIHpDamageTween( val, true );
		}
		else if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP )
		{
			st.AvatarAbilityEffect( false, effval );
			st.UIHpDamageTween( val, false );
		}
	}
}
