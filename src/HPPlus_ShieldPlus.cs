/*
 * Raises HP by val1 and shield by val2 on a library, then plays the avatar effect plus the HP and
 * shield tweens on the side that library belongs to.
 */
using UnityEngine;

public class HPPlus_ShieldPlus : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility( CardLibrary dolib, int val1, int val2, int effval = 0 )
	{
		// HP is raised before shield, and both happen before the stage lookup.
		dolib.SetPlusHP( val1 );
		dolib.SetPlusShield( val2 );

		StageBattle st = (StageBattle)InGame._stage.GetCurComponent();

		// true is the avatar side and false the opponent; any other LIB_TYPE leaves the screen
		// unchanged.
		if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR )
		{
			st.AvatarAbilityEffect( true, effval );
			st.UIHpPlusTween( val1, true );
			st.UIShieldPlusTween( val2, true );
		}
		else if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP )
		{
			st.AvatarAbilityEffect( false, effval );
			st.UIHpPlusTween( val1, false );
			st.UIShieldPlusTween( val2, false );
		}
	}

	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(TutorialLib dolib, int val1, int val2, int effval = 0)
	{
		dolib.SetPlusHP(val1);
		dolib.SetPlusShield(val2);

		StageBattle st = (StageBattle)InGame._stage.GetCurComponent();

		if (dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR)
		{
			st.AvatarAbilityEffect(true, effval);
			st.UIHpPlusTween(val1, true);
			st.UIShieldPlusTween(val2, true);
		}
		else if (dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP)
		{
			st.AvatarAbilityEffect(false, effval);
			st.UIHpPlusTween(val1, false);
			st.UIShieldPlusTween(val2, false);
		}
	}

	/// <summary>
	/// The network form sends nothing to the library and only drives the effect and both tweens,
	/// each with the same side flag.
	/// </summary>
	public void ExecuteAbility( NetCardLibrary dolib, int val1, int val2, int effval = 0 )
	{
		StageNetBattle st = (StageNetBattle)NetGame._stage.GetCurComponent();

		if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_AVATAR )
		{
			st.AvatarAbilityEffect( true, effval );
			st.UIHpPlusTween( val1, true );
			st.UIShieldPlusTween( val2, true );
		}
		else if( dolib.LIB_TYPE == LIBTYPE.LIBTYPE_OPP )
		{
			st.AvatarAbilityEffect( false, effval );
			st.UIHpPlusTween( val1, false );
			st.UIShieldPlusTween( val2, false );
		}
	}}
