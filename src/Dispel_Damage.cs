/*
 * Strips temporary modifiers from target cards, then damages them and kills any whose defense
 * falls to zero or below, unless an immortality passive spares it once. Every ExecuteAbility
 * overload runs one sequence per card: clear added passives and the loop effect, remove a buff or
 * debuff card, zero temporary attack and defense, undo a turn attack buff, apply DamageDefence,
 * play a sound and the fire effect, then check for death. Overloads differ only in taking an array
 * bounded by maxcount or a single card, and in the library and sound owner used: CardLibrary with
 * InGame, TutorialLib with TutorialScene, NetCardLibrary with NetGame.
 */
using UnityEngine;

/// <summary>
/// Has no fields of its own: everything ExecuteAbility reads or changes sits on the target cards'
/// Card, Passive and Immortal components, so one instance can act on any card.
/// </summary>
public class Dispel_Damage : MonoBehaviour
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
		// Array form for the normal game. Only indices 0 to maxcount-1 are visited, so maxcount
		// must not exceed selectCards.Length, slots past maxcount are ignored, and a maxcount of
		// zero or less does nothing. Each card is handled fully, through its own death check,
		// before the next one starts, so with three non-null targets the sound and the fire effect
		// play three times.
		for (int i = 0; i < maxcount; i ++) {
			// Null slots are skipped, so a selection array with gaps is accepted.
			if (selectCards [i] != null) {
				// Passives and the loop effect are removed before any stat is touched, so the
				// later steps work on a card with nothing layered on it.
				selectCards [i].GetComponent<Passive> ().DestroyAddPassive ();
				selectCards [i].GetComponent<Card> ().DestroyLoopEffect ();
				
				/// Buff Card 일경우 비었다
				if (selectCards [i].GetComponent<Card> ().IsBuff) {
					// The else-if means a card flagged both IsBuff and IsDeBuff loses only its
					// buff card in this call. In either branch the Destroy call is followed by the
					// matching Memory call with (0, 0), and the two stay paired.
					selectCards [i].GetComponent<Card> ().DestroyBuffCard ();
					selectCards [i].GetComponent<Card> ().MemoryBuffCard (0, 0);
				} else if (selectCards [i].GetComponent<Card> ().IsDeBuff) {
					selectCards [i].GetComponent<Card> ().DestroyDeBuffCard ();
					selectCards [i].GetComponent<Card> ().MemoryDeBuffCard (0, 0);
				}

				/// Inspire 원상 복구
				selectCards [i].GetComponent<Card> ().Temp_Attack = 0;
				// Temp_Defense is cleared before DamageDefence runs below, so the hit and the
				// death check both come after the temporary value is gone.
				selectCards [i].GetComponent<Card> ().Temp_Defense = 0;
				// SetValueTexture runs only once both temporary values are zeroed, so it works
				// from the reset numbers.
				selectCards [i].GetComponent<Card> ().SetValueTexture ();
				
				/// 카드의 힘 복구
				if (selectCards [i].GetComponent<Card> ().IsTurn_AttackBuff == true) {
					// Only cards with IsTurn_AttackBuff set enter here. Turn_AttackValue is zeroed
					// before SetBattleAttackValue so that call sees zero, and the flag is cleared
					// last so a second dispel on the same card skips this block.
					selectCards [i].GetComponent<Card> ().Turn_AttackValue = 0;
					selectCards [i].GetComponent<Card> ().SetBattleAttackValue ();
					selectCards [i].GetComponent<Card> ().IsTurn_AttackBuff = false;
				}

				/// 카드 체력 감소
				selectCards [i].GetComponent<Card> ().DamageDefence (val);
				/// 힐 사운드 플레이
				InGame._gsound.Play (6);

				// 이펙트 실행
				string eName = Registry._effectinfo.GetEffectData (effectindex)._ef_fire;
				// The fire effect plays at the card's Unique id before the death check, so it
				// shows on every damaged card, including one passed to SetCardDie just after.
				dolib.EffectPlay (selectCards [i].GetComponent<Card> ().Unique, eName);

				/// 카드 체력이 없는가
				if (selectCards [i].GetComponent<Card> ().GetDefense () <= 0) {
					// With defense at 0 or less, a card with neither IsImmotal nor IsImmotal_EX
					// dies at once. Otherwise the Immortal component's _die_Switch decides: the
					// first such hit only sets the switch and the card stays at its non-positive
					// defense; a later hit that again leaves defense at 0 or less finds the switch
					// true and calls SetCardDie. Example: an immortal card with the switch false
					// survives this call and dies on the next one that drops it to zero. A card
					// left above zero never touches the switch.
					if (selectCards [i].GetComponent<Passive> ().IsImmotal () == false && selectCards [i].GetComponent<Passive> ().IsImmotal_EX () == false) {
						/// 죽이기
						dolib.SetCardDie (selectCards [i].GetComponent<Card> ().Unique);
					} else {
						// This branch reads the Immortal component, so any card whose passive
						// reports immortality must carry one.
						if (selectCards [i].GetComponent<Immortal> ()._die_Switch == false) {
							/// 스위치 킴
							selectCards [i].GetComponent<Immortal> ()._die_Switch = true;
						} else {
							/// 불멸아님
							dolib.SetCardDie (selectCards [i].GetComponent<Card> ().Unique);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject[] selectCards, TutorialLib dolib, int maxcount, int val, int effectindex)
	{
		// Same sequence as the CardLibrary array form, with TutorialLib for effect and death and
		// TutorialScene for sound; the same maxcount bound and null-slot skipping apply.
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

				/// 카드 체력 감소
				selectCards [i].GetComponent<Card> ().DamageDefence (val);
				/// 힐 사운드 플레이
				TutorialScene._gsound.Play (6);

				// 이펙트 실행
				string eName = Registry._effectinfo.GetEffectData (effectindex)._ef_fire;
				dolib.EffectPlay (selectCards [i].GetComponent<Card> ().Unique, eName);
				
				/// 카드 체력이 없는가
				if (selectCards [i].GetComponent<Card> ().GetDefense () <= 0) {
					// Same immortality rule: an immortal card needs two hits that leave it at 0 or
					// less before TutorialLib.SetCardDie is called.
					if (selectCards [i].GetComponent<Passive> ().IsImmotal () == false && selectCards [i].GetComponent<Passive> ().IsImmotal_EX () == false) {
						/// 죽이기
						dolib.SetCardDie (selectCards [i].GetComponent<Card> ().Unique);
					} else {
						if (selectCards [i].GetComponent<Immortal> ()._die_Switch == false) {
							/// 스위치 킴
							selectCards [i].GetComponent<Immortal> ()._die_Switch = true;
						} else {
							/// 불멸아님
							dolib.SetCardDie (selectCards [i].GetComponent<Card> ().Unique);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject selectCards, CardLibrary dolib, int val, int effectindex)
	{
		// Single-card form for the normal game: there is no maxcount, and a null card makes the
		// call a no-op. Its steps and death rule match the array form, so a change to one overload
		// needs the same change in all six to keep them in step.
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
			
			/// 카드 체력 감소
			selectCards.GetComponent<Card> ().DamageDefence (val);
			/// 힐 사운드 플레이
			InGame._gsound.Play (6);

			// 이펙트 실행
			string eName = Registry._effectinfo.GetEffectData (effectindex)._ef_fire;
			dolib.EffectPlay (selectCards.GetComponent<Card> ().Unique, eName);
			
			/// 카드 체력이 없는가
			if (selectCards.GetComponent<Card> ().GetDefense () <= 0) {
				if (selectCards.GetComponent<Passive> ().IsImmotal () == false && selectCards.GetComponent<Passive> ().IsImmotal_EX () == false) {
					/// 죽이기
					dolib.SetCardDie (selectCards.GetComponent<Card> ().Unique);
				} else {
					if (selectCards.GetComponent<Immortal> ()._die_Switch == false) {
						/// 스위치 킴
						selectCards.GetComponent<Immortal> ()._die_Switch = true;
					} else {
						/// 불멸아님
						dolib.SetCardDie (selectCards.GetComponent<Card> ().Unique);
					}
				}
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject selectCards, TutorialLib dolib, int val, int effectindex)
	{
		// Single-card tutorial form, pairing TutorialLib with TutorialScene sound; null input does
		// nothing.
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
			
			/// 카드 체력 감소
			selectCards.GetComponent<Card> ().DamageDefence (val);
			/// 힐 사운드 플레이
			TutorialScene._gsound.Play (6);

			// 이펙트 실행
			string eName = Registry._effectinfo.GetEffectData (effectindex)._ef_fire;
			dolib.EffectPlay (selectCards.GetComponent<Card> ().Unique, eName);
			
			/// 카드 체력이 없는가
			if (selectCards.GetComponent<Card> ().GetDefense () <= 0) {
				if (selectCards.GetComponent<Passive> ().IsImmotal () == false && selectCards.GetComponent<Passive> ().IsImmotal_EX () == false) {
					/// 죽이기
					dolib.SetCardDie (selectCards.GetComponent<Card> ().Unique);
				} else {
					if (selectCards.GetComponent<Immortal> ()._die_Switch == false) {
						/// 스위치 킴
						selectCards.GetComponent<Immortal> ()._die_Switch = true;
					} else {
						/// 불멸아님
						dolib.SetCardDie (selectCards.GetComponent<Card> ().Unique);
					}
				}
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject[] selectCards, NetCardLibrary dolib, int maxcount, int val, int effectindex)
	{
		// Networked array form: NetCardLibrary plays the effect and handles death, NetGame plays
		// the sound; bounds and null handling match the other array forms.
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
				
				/// 카드 체력 감소
				selectCards [i].GetComponent<Card> ().DamageDefence (val);
				/// 힐 사운드 플레이
				NetGame._gsound.Play (6);

				// 이펙트 실행
				string eName = Registry._effectinfo.GetEffectData (effectindex)._ef_fire;
				dolib.EffectPlay (selectCards [i].GetComponent<Card> ().Unique, eName);
				
				/// 카드 체력이 없는가
				if (selectCards [i].GetComponent<Card> ().GetDefense () <= 0) {
					if (selectCards [i].GetComponent<Passive> ().IsImmotal () == false && selectCards [i].GetComponent<Passive> ().IsImmotal_EX () == false) {
						/// 죽이기
						dolib.SetCardDie (selectCards [i].GetComponent<Card> ().Unique);
					} else {
						if (selectCards [i].GetComponent<Immortal> ()._die_Switch == false) {
							/// 스위치 킴
							selectCards [i].GetComponent<Immortal> ()._die_Switch = true;
						} else {
							/// 불멸아님
							dolib.SetCardDie (selectCards [i].GetComponent<Card> ().Unique);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// 카드 특성 발동
	/// </summary>
	public void ExecuteAbility (GameObject selectCards, NetCardLibrary dolib, int val, int effectindex)
	{
		// Networked single-card form; like every overload here it returns nothing, so a death
		// shows only as a SetCardDie call on the library.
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
			
			/// 카드 체력 감소
			selectCards.GetComponent<Card> ().DamageDefence (val);
			/// 힐 사운드 플레이
			NetGame._gsound.Play (6);

			// 이펙트 실행
			string eName = Registry._effectinfo.GetEffectData (effectindex)._ef_fire;
			// As in the other forms, the effect plays before the death check, so a card killed
			// here still gets it.
			dolib.EffectPlay (selectCards.GetComponent<Card> ().Unique, eName);
			
			/// 카드 체력이 없는가
			if (selectCards.GetComponent<Card> ().GetDefense () <= 0) {
				if (selectCards.GetComponent<Passive> ().IsImmotal () == false && selectCards.GetComponent<Passive> ().IsImmotal_EX () == false) {
					/// 죽이기
					dolib.SetCardDie (selectCards.GetComponent<Card> ().Unique);
				} else {
					if (selectCards.GetComponent<Immortal> ()._die_Switch == false) {
						/// 스위치 킴
						selectCards.GetComponent<Immortal> ()._die_Switch = true;
					} else {
						/// 불멸아님
						dolib.SetCardDie (selectCards.GetComponent<Card> ().Unique);
					}
				}
			}
		}
	}
}
