/*
 * Strips temporary modifiers from target cards and then restores defense, attaching a looping
 * effect or playing a one-shot effect depending on the effect entry. Each ExecuteAbility overload
 * clears added passives and the current loop effect, removes a buff or debuff card, zeroes
 * temporary attack and defense, undoes a turn attack buff, calls HealDefense, plays a sound, then
 * picks the effect through Registry._effectinfo.IsEffectPlayLoop. There is no death check.
 * Overloads differ in array-with-maxcount versus single-card input and in library and sound owner:
 * CardLibrary with InGame, TutorialLib with TutorialScene, NetCardLibrary with NetGame.
 */
using UnityEngine;

/// <summary>
/// Holds no fields; a looping effect it starts is stored on the card through SetLoopEffect, and
/// DestroyLoopEffect at the start of a later dispel on that card is where it is cleared.
/// </summary>
public class Dispel_Heal : MonoBehaviour
{
	void Awake ()
	{
	
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject[] selectCards, CardLibrary dolib, int maxcount, int val, int effectindex)
	{
		// Array form for the normal game: only indices below maxcount are visited, so maxcount
		// must not exceed selectCards.Length, and zero or less does nothing. Each non-null card
		// gets the whole sequence, including its own sound and effect, before the next card
		// starts.
		for (int i = 0; i < maxcount; i ++) {
			// Null slots are skipped without affecting the other cards.
			if (selectCards [i] != null) {
				selectCards [i].GetComponent<Passive> ().DestroyAddPassive ();
				// DestroyLoopEffect runs before SetLoopEffect further down, so the loop this call
				// may attach is not the one it clears, and a card healed twice keeps only the
				// newest loop.
				selectCards [i].GetComponent<Card> ().DestroyLoopEffect ();

				/// Buff Card 일경우 비었다
				if (selectCards [i].GetComponent<Card> ().IsBuff) {
					// The else-if means a card flagged both IsBuff and IsDeBuff loses only its
					// buff card here; each Destroy call is followed by its Memory call with (0,
					// 0).
					selectCards [i].GetComponent<Card> ().DestroyBuffCard ();
					selectCards [i].GetComponent<Card> ().MemoryBuffCard (0, 0);
				} else if (selectCards [i].GetComponent<Card> ().IsDeBuff) {
					selectCards [i].GetComponent<Card> ().DestroyDeBuffCard ();
					selectCards [i].GetComponent<Card> ().MemoryDeBuffCard (0, 0);
				}

				/// Inspire 원상 복구
				selectCards [i].GetComponent<Card> ().Temp_Attack = 0;
				// Temporary defense is zeroed before HealDefense below, so the heal lands after
				// the reset.
				selectCards [i].GetComponent<Card> ().Temp_Defense = 0;
				selectCards [i].GetComponent<Card> ().SetValueTexture ();

				/// 카드의 힘 복구
				if (selectCards [i].GetComponent<Card> ().IsTurn_AttackBuff == true) {
					// Turn_AttackValue is zeroed before SetBattleAttackValue so that call sees
					// zero, then the flag is cleared so a repeat dispel skips this block.
					selectCards [i].GetComponent<Card> ().Turn_AttackValue = 0;
					selectCards [i].GetComponent<Card> ().SetBattleAttackValue ();
					selectCards [i].GetComponent<Card> ().IsTurn_AttackBuff = false;
				}
				
				/// 카드 체력 회복
				selectCards [i].GetComponent<Card> ().HealDefense (val);
				/// 힐 사운드 플레이
				InGame._gsound.Play (6);

				// 이펙트 실행
				if (Registry._effectinfo.IsEffectPlayLoop (effectindex)) {
					// IsEffectPlayLoop selects the effect kind for effectindex. When true, the
					// value EffectPlayLoop returns is handed to the card through SetLoopEffect, so
					// it stays until a later DestroyLoopEffect; when false, the fire name plays
					// once through EffectPlay and nothing is stored on the card. Both paths
					// address the card by its Unique id.
					int ueid = selectCards [i].GetComponent<Card> ().Unique;
					string ename = Registry._effectinfo.GetEffectLoopName (effectindex);
					selectCards [i].GetComponent<Card> ().SetLoopEffect (dolib.EffectPlayLoop (ueid, ename));
				} else {
					// 이펙트
					int ueid = selectCards [i].GetComponent<Card> ().Unique;
					string ename = Registry._effectinfo.GetEffectFireName (effectindex);
					dolib.EffectPlay (ueid, ename);
				}
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject[] selectCards, TutorialLib dolib, int maxcount, int val, int effectindex)
	{
		// Tutorial array form: TutorialLib plays effects and TutorialScene plays the sound; the
		// maxcount bound and null skipping match the CardLibrary form.
		for (int i = 0; i < maxcount; i ++) {
			if (selectCards [i] != null) {
				selectCards [i].GetComponent<Passive> ().DestroyAddPassive ();
				selectCards [i].GetComponent<Card> ().DestroyLoopEffect ();
				
				/// Buff Card 일경우 비었다
				if (selectCards [i].GetComponent<Card> ().IsBuff) {
					selectCards [i].GetComponent<Card> ().DestroyBuffCard ();
					selectCards [i].GetComponent<Card> ().MemoryBuffCard (0, 0);
				} else if (selectCards [i].GetComponent<Card> ().IsDeBuff) {
					selectCards [i].GetComponent<Card> ().DestroyDeBuffCard ();
					selectCards [i].GetComponent<Card> ().MemoryDeBuffCard (0, 0);
				}
				
				/// Inspire 원상 복구
				selectCards [i].GetComponent<Card> ().Temp_Attack = 0;
				selectCards [i].GetComponent<Card> ().Temp_Defense = 0;
				selectCards [i].GetComponent<Card> ().SetValueTexture ();
				
				/// 카드의 힘 복구
				if (selectCards [i].GetComponent<Card> ().IsTurn_AttackBuff == true) {
					selectCards [i].GetComponent<Card> ().Turn_AttackValue = 0;
					selectCards [i].GetComponent<Card> ().SetBattleAttackValue ();
					selectCards [i].GetComponent<Card> ().IsTurn_AttackBuff = false;
				}
				
				/// 카드 체력 회복
				selectCards [i].GetComponent<Card> ().HealDefense (val);
				/// 힐 사운드 플레이
				TutorialScene._gsound.Play (6);
				
				// 이펙트 실행
				if (Registry._effectinfo.IsEffectPlayLoop (effectindex)) {
					int ueid = selectCards [i].GetComponent<Card> ().Unique;
					string ename = Registry._effectinfo.GetEffectLoopName (effectindex);
					selectCards [i].GetComponent<Card> ().SetLoopEffect (dolib.EffectPlayLoop (ueid, ename));
				} else {
					// 이펙트
					int ueid = selectCards [i].GetComponent<Card> ().Unique;
					string ename = Registry._effectinfo.GetEffectFireName (effectindex);
					dolib.EffectPlay (ueid, ename);
				}
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject selectCards, CardLibrary dolib, int val, int effectindex)
	{
		// Single-card form for the normal game: no maxcount, and a null card makes the call a
		// no-op. The steps match the array form, so a change to one overload needs the same change
		// in all six.
		if (selectCards != null) {
			selectCards.GetComponent<Passive> ().DestroyAddPassive ();
			selectCards.GetComponent<Card> ().DestroyLoopEffect ();
			
			/// Buff Card 일경우 비었다
			if (selectCards.GetComponent<Card> ().IsBuff) {
				selectCards.GetComponent<Card> ().DestroyBuffCard ();
				selectCards.GetComponent<Card> ().MemoryBuffCard (0, 0);
			} else if (selectCards.GetComponent<Card> ().IsDeBuff) {
				selectCards.GetComponent<Card> ().DestroyDeBuffCard ();
				selectCards.GetComponent<Card> ().MemoryDeBuffCard (0, 0);
			}
			
			/// Inspire 원상 복구
			selectCards.GetComponent<Card> ().Temp_Attack = 0;
			selectCards.GetComponent<Card> ().Temp_Defense = 0;
			selectCards.GetComponent<Card> ().SetValueTexture ();
			
			/// 카드의 힘 복구
			if (selectCards.GetComponent<Card> ().IsTurn_AttackBuff == true) {
				selectCards.GetComponent<Card> ().Turn_AttackValue = 0;
				selectCards.GetComponent<Card> ().SetBattleAttackValue ();
				selectCards.GetComponent<Card> ().IsTurn_AttackBuff = false;
			}
			
			/// 카드 체력 회복
			selectCards.GetComponent<Card> ().HealDefense (val);
			/// 힐 사운드 플레이
			InGame._gsound.Play (6);
			
			// 이펙트 실행
			if (Registry._effectinfo.IsEffectPlayLoop (effectindex)) {
				int ueid = selectCards.GetComponent<Card> ().Unique;
				string ename = Registry._effectinfo.GetEffectLoopName (effectindex);
				selectCards.GetComponent<Card> ().SetLoopEffect (dolib.EffectPlayLoop (ueid, ename));
			} else {
				// 이펙트
				int ueid = selectCards.GetComponent<Card> ().Unique;
				string ename = Registry._effectinfo.GetEffectFireName (effectindex);
				dolib.EffectPlay (ueid, ename);
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject selectCards, TutorialLib dolib, int val, int effectindex)
	{
		// Single-card tutorial form, pairing TutorialLib with TutorialScene sound.
		if (selectCards != null) {
			selectCards.GetComponent<Passive> ().DestroyAddPassive ();
			selectCards.GetComponent<Card> ().DestroyLoopEffect ();
			
			/// Buff Card 일경우 비었다
			if (selectCards.GetComponent<Card> ().IsBuff) {
				selectCards.GetComponent<Card> ().DestroyBuffCard ();
				selectCards.GetComponent<Card> ().MemoryBuffCard (0, 0);
			} else if (selectCards.GetComponent<Card> ().IsDeBuff) {
				selectCards.GetComponent<Card> ().DestroyDeBuffCard ();
				selectCards.GetComponent<Card> ().MemoryDeBuffCard (0, 0);
			}
			
			/// Inspire 원상 복구
			selectCards.GetComponent<Card> ().Temp_Attack = 0;
			selectCards.GetComponent<Card> ().Temp_Defense = 0;
			selectCards.GetComponent<Card> ().SetValueTexture ();
			
			/// 카드의 힘 복구
			if (selectCards.GetComponent<Card> ().IsTurn_AttackBuff == true) {
				selectCards.GetComponent<Card> ().Turn_AttackValue = 0;
				selectCards.GetComponent<Card> ().SetBattleAttackValue ();
				selectCards.GetComponent<Card> ().IsTurn_AttackBuff = false;
			}
			
			/// 카드 체력 회복
			selectCards.GetComponent<Card> ().HealDefense (val);
			/// 힐 사운드 플레이
			TutorialScene._gsound.Play (6);
			
			// 이펙트 실행
			if (Registry._effectinfo.IsEffectPlayLoop (effectindex)) {
				int ueid = selectCards.GetComponent<Card> ().Unique;
				string ename = Registry._effectinfo.GetEffectLoopName (effectindex);
				selectCards.GetComponent<Card> ().SetLoopEffect (dolib.EffectPlayLoop (ueid, ename));
			} else {
				// 이펙트
				int ueid = selectCards.GetComponent<Card> ().Unique;
				string ename = Registry._effectinfo.GetEffectFireName (effectindex);
				dolib.EffectPlay (ueid, ename);
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject[] selectCards, NetCardLibrary dolib, int maxcount, int val, int effectindex)
	{
		// Networked array form: NetCardLibrary handles effects and NetGame the sound; bounds and
		// null handling match the other array forms.
		for (int i = 0; i < maxcount; i ++) {
			if (selectCards [i] != null) {
				selectCards [i].GetComponent<Passive> ().DestroyAddPassive ();
				selectCards [i].GetComponent<Card> ().DestroyLoopEffect ();
				
				/// Buff Card 일경우 비었다
				if (selectCards [i].GetComponent<Card> ().IsBuff) {
					selectCards [i].GetComponent<Card> ().DestroyBuffCard ();
					selectCards [i].GetComponent<Card> ().MemoryBuffCard (0, 0);
				} else if (selectCards [i].GetComponent<Card> ().IsDeBuff) {
					selectCards [i].GetComponent<Card> ().DestroyDeBuffCard ();
					selectCards [i].GetComponent<Card> ().MemoryDeBuffCard (0, 0);
				}
				
				/// Inspire 원상 복구
				selectCards [i].GetComponent<Card> ().Temp_Attack = 0;
				selectCards [i].GetComponent<Card> ().Temp_Defense = 0;
				selectCards [i].GetComponent<Card> ().SetValueTexture ();
				
				/// 카드의 힘 복구
				if (selectCards [i].GetComponent<Card> ().IsTurn_AttackBuff == true) {
					selectCards [i].GetComponent<Card> ().Turn_AttackValue = 0;
					selectCards [i].GetComponent<Card> ().SetBattleAttackValue ();
					selectCards [i].GetComponent<Card> ().IsTurn_AttackBuff = false;
				}
				
				/// 카드 체력 회복
				selectCards [i].GetComponent<Card> ().HealDefense (val);
				/// 힐 사운드 플레이
				NetGame._gsound.Play (6);
				
				// 이펙트 실행
				if (Registry._effectinfo.IsEffectPlayLoop (effectindex)) {
					int ueid = selectCards [i].GetComponent<Card> ().Unique;
					string ename = Registry._effectinfo.GetEffectLoopName (effectindex);
					selectCards [i].GetComponent<Card> ().SetLoopEffect (dolib.EffectPlayLoop (ueid, ename));
				} else {
					// 이펙트
					int ueid = selectCards [i].GetComponent<Card> ().Unique;
					string ename = Registry._effectinfo.GetEffectFireName (effectindex);
					dolib.EffectPlay (ueid, ename);
				}
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject selectCards, NetCardLibrary dolib, int val, int effectindex)
	{
		// Networked single-card form; the loop-or-fire choice uses the same effectindex lookup as
		// every other overload.
		if (selectCards != null) {
			selectCards.GetComponent<Passive> ().DestroyAddPassive ();
			selectCards.GetComponent<Card> ().DestroyLoopEffect ();
			
			/// Buff Card 일경우 비었다
			if (selectCards.GetComponent<Card> ().IsBuff) {
				selectCards.GetComponent<Card> ().DestroyBuffCard ();
				selectCards.GetComponent<Card> ().MemoryBuffCard (0, 0);
			} else if (selectCards.GetComponent<Card> ().IsDeBuff) {
				selectCards.GetComponent<Card> ().DestroyDeBuffCard ();
				selectCards.GetComponent<Card> ().MemoryDeBuffCard (0, 0);
			}
			
			/// Inspire 원상 복구
			selectCards.GetComponent<Card> ().Temp_Attack = 0;
			selectCards.GetComponent<Card> ().Temp_Defense = 0;
			selectCards.GetComponent<Card> ().SetValueTexture ();
			
			/// 카드의 힘 복구
			if (selectCards.GetComponent<Card> ().IsTurn_AttackBuff == true) {
				selectCards.GetComponent<Card> ().Turn_AttackValue = 0;
				selectCards.GetComponent<Card> ().SetBattleAttackValue ();
				selectCards.GetComponent<Card> ().IsTurn_AttackBuff = false;
			}
			
			/// 카드 체력 회복
			selectCards.GetComponent<Card> ().HealDefense (val);
			/// 힐 사운드 플레이
			NetGame._gsound.Play (6);
			
			// 이펙트 실행
			if (Registry._effectinfo.IsEffectPlayLoop (effectindex)) {
				int ueid = selectCards.GetComponent<Card> ().Unique;
				string ename = Registry._effectinfo.GetEffectLoopName (effectindex);
				selectCards.GetComponent<Card> ().SetLoopEffect (dolib.EffectPlayLoop (ueid, ename));
			} else {
				// 이펙트
				int ueid = selectCards.GetComponent<Card> ().Unique;
				string ename = Registry._effectinfo.GetEffectFireName (effectindex);
				dolib.EffectPlay (ueid, ename);
			}
		}
    }
}
