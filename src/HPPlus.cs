/*
 * Adds HP to a library and shows a heal on the matching stage, with battle, tutorial and network
 * overloads.
 */
using UnityEngine;

public class HPPlus : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility( CardLibrary dolib, int val, int effval = 0 )
	{
		// effval is passed through to AvatarAbilityEffect and defaults to 0 when the caller omits
		// it.
		dolib.SetPlusHP( val );

		StageBattle st = (StageBattle)InGame._stage.GetCurComponent();

		// The avatar library shows on the true side and the opponent library on the false side;
		// other types get no visuals.
		if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR )
		{
			st.AvatarAbilityEffect( true, effval );
			st.UIHpPlusTween( val, true );
		}
		else if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP )
		{
			st.AvatarAbilityEffect( false, effval );
			st.UIHpPlusTween( val, false );
		}
	}

	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(TutorialLib dolib, int val, int effval = 0)
	{
		dolib.SetPlusHP(val);

		StageBattle st = (StageBattle)InGame._stage.GetCurComponent();

		if (dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR)
		{
			st.AvatarAbilityEffect(true, effval);
			st.UIHpPlusTween(val, true);
		}
		else if (dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			st.AvatarAbilityEffect(false, effval);
			st.UIHpPlusTween(val, false);
		}
	}

	/// <summary>
	/// The network form calls no SetPlusHP and only plays the effect and the HP tween.
	/// </summary>
	public void ExecuteAbility( NetCardLibrary dolib, int val, int effval = 0 )
	{
		StageNetBattle st = (StageNetBattle)NetGame._stage.GetCurComponent();

		if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR )
		{
			st.AvatarAbilityEffect( true, effval );
			st.UIHpPlusTween( val, true );
		}
		else if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP )
		{
			st.AvatarAbilityEffect( false, effval );
			st.UIHpPlusTween( val, false );
		}
	}
}
