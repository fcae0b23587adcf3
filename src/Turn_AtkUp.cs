/*
 * Raises the attack of one selected card, or of each non-null card in an array, and plays the
 * effect chosen by effectindex on it. It follows Turn_AtkDown step for step, except that val goes
 * to AddAttack unchanged. Each card gets IsTurn_AttackBuff set, val added and its Unique read.
 * Then either a looping effect is attached, skipped for jailed or buffed cards, or a one-shot
 * effect fires. The six overloads cover array and single-card input for CardLibrary, TutorialLib
 * and NetCardLibrary.
 */
using UnityEngine;

public class Turn_AtkUp : MonoBehaviour {

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Loops over indices 0 to maxcount-1, so selectCards must be at least that long; entries past
	/// maxcount are ignored.
	/// </summary>
	public void ExecuteAbility(GameObject[] selectCards, CardLibrary dolib, int maxcount, int val, int effectindex)
	{
		for(int i=0; i < maxcount; i++)
		{
			if(selectCards[i] != null)
			{
				selectCards[i].GetComponent<Card>().IsTurn_AttackBuff = true;
				
				// val is added as given: val 3 calls AddAttack(3), and a negative val passes a
				// negative amount.
				selectCards[i].GetComponent<Card>().AddAttack(val);

				int unique = selectCards[i].GetComponent<Card>().Unique;

				// Registry._effectinfo decides, per effectindex, whether a looping or a one-shot
				// effect is used, so the same choice applies to every card in the array.
				if(Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					// The jail and buff check gates only the looping effect, not the attack change
					// or the flag.
					if(!selectCards[i].GetComponent<Card>().IsJail && !selectCards[i].GetComponent<Card>().IsBuff)
					{
						string effectname = Registry._effectinfo.GetEffectLoopName(effectindex);
						
						selectCards[i].GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, effectname));
					}
				}
				else
				{
					// The one-shot effect plays on the card's unique id with no jail or buff
					// check.
					string effectname = Registry._effectinfo.GetEffectFireName(effectindex);
					
					dolib.EffectPlay(unique, effectname);
				}
			}
		}
	}

	/// <summary>
	/// Tutorial array form with the same per-card steps.
	/// </summary>
	public void ExecuteAbility(GameObject[] selectCards, TutorialLib dolib, int maxcount, int val, int effectindex)
	{
		for(int i=0; i < maxcount; i++)
		{
			if(selectCards[i] != null)
			{
				selectCards[i].GetComponent<Card>().IsTurn_AttackBuff = true;
				
				selectCards[i].GetComponent<Card>().AddAttack(val);
				
				int unique = selectCards[i].GetComponent<Card>().Unique;
				
				if(Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					if(!selectCards[i].GetComponent<Card>().IsJail && !selectCards[i].GetComponent<Card>().IsBuff)
					{
						string effectname = Registry._effectinfo.GetEffectLoopName(effectindex);
						
						selectCards[i].GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, effectname));
					}
				}
				else
				{
					string effectname = Registry._effectinfo.GetEffectFireName(effectindex);
					
					dolib.EffectPlay(unique, effectname);
				}
			}
		}
	}

	public void ExecuteAbility(GameObject selectCards, CardLibrary dolib, int val, int effectindex)
	{
		// A null card returns without any change or effect.
		if(selectCards != null)
		{
			selectCards.GetComponent<Card>().IsTurn_AttackBuff = true;
			
			selectCards.GetComponent<Card>().AddAttack(val);
			
			int unique = selectCards.GetComponent<Card>().Unique;
			
			if(Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				if(!selectCards.GetComponent<Card>().IsJail && !selectCards.GetComponent<Card>().IsBuff)
				{
					string effectname = Registry._effectinfo.GetEffectLoopName(effectindex);
					
					// The value returned by EffectPlayLoop is stored on the card through
					// SetLoopEffect.
					selectCards.GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, effectname));
				}
			}
			else
			{
				string effectname = Registry._effectinfo.GetEffectFireName(effectindex);
				
				dolib.EffectPlay(unique, effectname);
			}
		}
	}

	public void ExecuteAbility(GameObject selectCards, TutorialLib dolib, int val, int effectindex)
	{
		if(selectCards != null)
		{
			selectCards.GetComponent<Card>().IsTurn_AttackBuff = true;
			
			selectCards.GetComponent<Card>().AddAttack(val);
			
			int unique = selectCards.GetComponent<Card>().Unique;
			
			if(Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				if(!selectCards.GetComponent<Card>().IsJail && !selectCards.GetComponent<Card>().IsBuff)
				{
					string effectname = Registry._effectinfo.GetEffectLoopName(effectindex);
					
					selectCards.GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, effectname));
				}
			}
			else
			{
				string effectname = Registry._effectinfo.GetEffectFireName(effectindex);
				
				dolib.EffectPlay(unique, effectname);
			}
		}
	}

	/// <summary>
	/// Network array form; NetCardLibrary plays the effects.
	/// </summary>
	public void ExecuteAbility(GameObject[] selectCards, NetCardLibrary dolib, int maxcount, int val, int effectindex)
	{
		for(int i=0; i < maxcount; i++)
		{
			if(selectCards[i] != null)
			{
				selectCards[i].GetComponent<Card>().IsTurn_AttackBuff = true;
				
				selectCards[i].GetComponent<Card>().AddAttack(val);
				
				int unique = selectCards[i].GetComponent<Card>().Unique;
				
				if(Registry._effectinfo.IsEffectPlayLoop(effectindex))
				{
					if(!selectCards[i].GetComponent<Card>().IsJail && !selectCards[i].GetComponent<Card>().IsBuff)
					{
						string effectname = Registry._effectinfo.GetEffectLoopName(effectindex);
						
						selectCards[i].GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, effectname));
					}
				}
				else
				{
					string effectname = Registry._effectinfo.GetEffectFireName(effectindex);
					
					dolib.EffectPlay(unique, effectname);
				}
			}
		}
	}

	/// <summary>
	/// Network single-card form; looping effects are started with NetCardLibrary's EffectPlayLoop.
	/// </summary>
	public void ExecuteAbility(GameObject selectCards, NetCardLibrary dolib, int val, int effectindex)
	{
		if(selectCards != null)
		{
			selectCards.GetComponent<Card>().IsTurn_AttackBuff = true;
			
			selectCards.GetComponent<Card>().AddAttack(val);
			
			int unique = selectCards.GetComponent<Card>().Unique;
			
			if(Registry._effectinfo.IsEffectPlayLoop(effectindex))
			{
				if(!selectCards.GetComponent<Card>().IsJail && !selectCards.GetComponent<Card>().IsBuff)
				{
					string effectname = Registry._effectinfo.GetEffectLoopName(effectindex);
					
					selectCards.GetComponent<Card>().SetLoopEffect(dolib.EffectPlayLoop(unique, effectname));
				}
			}
			else
			{
				string effectname = Registry._effectinfo.GetEffectFireName(effectindex);
				
				dolib.EffectPlay(unique, effectname);
			}
		}
	}
}
