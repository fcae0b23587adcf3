/*
 * Lowers the temporary attack of one card or of several cards by a fixed amount and plays an
 * effect on each. Six overloads cover a card array or a single card, for each of CardLibrary,
 * TutorialLib and NetCardLibrary. Unlike the equip and dispel abilities, nothing is cleared first:
 * passives, remembered buffs and current loop effects stay as they are. The value is only
 * subtracted, and the display is refreshed with SetValueTexture.
 */
using UnityEngine;

public class AtkDown : MonoBehaviour {

	public AtkDown() {}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	
	
	
	/// <summary>
	/// Visits selectCards[0] through selectCards[maxcount - 1], so maxcount must not exceed the
	/// array length. Null or destroyed entries are skipped.
	/// </summary>
	public void ExecuteAbility(GameObject[] selectCards, CardLibrary doLib, int place, int maxcount, int val, int effectindex)
	{
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCards[i] != null)
			{
				
				// The reduction has no floor here: Temp_Attack 1 with val 3 becomes -2, and two
				// calls with val 2 take 0 to -4.
				selectCards[i].GetComponent<Card>().Temp_Attack -= val;
				
				selectCards[i].GetComponent<Card>().SetValueTexture();
				
				// A card with an active turn attack buff gets Turn_AttackValue added through
				// AddAttack after the refresh, which keeps that bonus applied.
				if (selectCards[i].GetComponent<Card>().IsTurn_AttackBuff == true)
				{
					selectCards[i].GetComponent<Card>().AddAttack(selectCards[i].GetComponent<Card>().Turn_AttackValue);
				}
				int unique = selectCards[i].GetComponent<Card>().Unique;
				// Each card gets its own effect, keyed by its Unique. A looping effect is attached
				// with SetLoopEffect; otherwise EffectPlay fires once.
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCards[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				}
				else
				{
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique, firename);
				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Tutorial array variant: identical steps, with effects through TutorialLib.
	/// </summary>
	public void ExecuteAbility(GameObject[] selectCards, TutorialLib doLib, int place, int maxcount, int val, int effectindex)
	{
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCards[i] != null)
			{
				
				selectCards[i].GetComponent<Card>().Temp_Attack -= val;
				
				selectCards[i].GetComponent<Card>().SetValueTexture();
				
				if (selectCards[i].GetComponent<Card>().IsTurn_AttackBuff == true)
				{
					selectCards[i].GetComponent<Card>().AddAttack(selectCards[i].GetComponent<Card>().Turn_AttackValue);
				}
				int unique = selectCards[i].GetComponent<Card>().Unique;
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCards[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				}
				else
				{
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique, firename);
				}
			}
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Single-card variant. The parameter is named selectCards but holds one GameObject, and a null
	/// or destroyed one makes the call do nothing.
	/// </summary>
	public void ExecuteAbility(GameObject selectCards, CardLibrary doLib, int val, int effectindex)
	{
		if (selectCards != null)
		{				
			selectCards.GetComponent<Card>().Temp_Attack -= val;
			
			selectCards.GetComponent<Card>().SetValueTexture();
			
			if (selectCards.GetComponent<Card>().IsTurn_AttackBuff == true)
			{
				selectCards.GetComponent<Card>().AddAttack(selectCards.GetComponent<Card>().Turn_AttackValue);
			}

			int unique = selectCards.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCards.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
			}
			else
			{
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
	
	
	/// <summary>
	/// Single-card tutorial variant with the same steps.
	/// </summary>
	public void ExecuteAbility(GameObject selectCards, TutorialLib doLib, int val, int effectindex)
	{
		if (selectCards != null)
		{				
			selectCards.GetComponent<Card>().Temp_Attack -= val;
			
			selectCards.GetComponent<Card>().SetValueTexture();
			
			if (selectCards.GetComponent<Card>().IsTurn_AttackBuff == true)
			{
				selectCards.GetComponent<Card>().AddAttack(selectCards.GetComponent<Card>().Turn_AttackValue);
			}

			int unique = selectCards.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCards.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
			}
			else
			{
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Network array variant with the same loop bound and null skipping, and effects through
	/// NetCardLibrary.
	/// </summary>
	public void ExecuteAbility(GameObject[] selectCards, NetCardLibrary doLib, int place, int maxcount, int val, int effectindex)
	{
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCards[i] != null)
			{
				
				selectCards[i].GetComponent<Card>().Temp_Attack -= val;
				
				selectCards[i].GetComponent<Card>().SetValueTexture();
				
				if (selectCards[i].GetComponent<Card>().IsTurn_AttackBuff == true)
				{
					selectCards[i].GetComponent<Card>().AddAttack(selectCards[i].GetComponent<Card>().Turn_AttackValue);
				}
				int unique = selectCards[i].GetComponent<Card>().Unique;
				if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
					selectCards[i].GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
				}
				else
				{
					string firename = Registry._effectinfo.GetEffectFireName(effectindex);
					doLib.EffectPlay(unique, firename);
				}
			}
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// Single-card network variant with the same steps.
	/// </summary>
	public void ExecuteAbility(GameObject selectCards, NetCardLibrary doLib, int val, int effectindex)
	{
		if (selectCards != null)
		{				
			selectCards.GetComponent<Card>().Temp_Attack -= val;
			
			selectCards.GetComponent<Card>().SetValueTexture();
			
			if (selectCards.GetComponent<Card>().IsTurn_AttackBuff == true)
			{
				selectCards.GetComponent<Card>().AddAttack(selectCards.GetComponent<Card>().Turn_AttackValue);
			}

			int unique = selectCards.GetComponent<Card>().Unique;
			if (Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				string loopname = Registry._effectinfo.GetEffectLoopName(effectindex);
				selectCards.GetComponent<Card>().SetLoopEffect(doLib.EffectPlayLoop(unique, loopname));
			}
			else
			{
				string firename = Registry._effectinfo.GetEffectFireName(effectindex);
				doLib.EffectPlay(unique, firename);
			}
		}
	}
}
