/*
 * Removes selected cards according to a place code: code 1 marks each card dead in the given
 * library and strips its attached buff or debuff, code 3 drops it from the hand, and any other
 * code does nothing. Overloads differ only in the library type (battle, tutorial or network) and
 * in taking either an array bounded by a count or a single object. Every overload looks up the
 * Card component on the object and passes its Unique id to the library.
 */
using UnityEngine;

public class Drop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// selectCard는 대상 게임오브젝트
	public void ExecuteAbility( GameObject[] selectCards, CardLibrary dolib, int place, int maxcount )
	{
		// Only indices 0 to maxcount-1 are visited, so selectCards must hold at least maxcount
		// slots; for example, maxcount 3 with {A, null, B} handles A and B and skips the empty
		// middle slot.
		for( int i = 0; i < maxcount; i++ )
		{
			if( selectCards[i] != null )
			{
				if( place == 1 )
				{
					// The library is told about the death first, then the card's own buff or
					// debuff link is cleared. Because of the else-if, a card flagged both IsBuff
					// and IsDeBuff only has its buff removed.
					dolib.SetCardDie( selectCards[i].GetComponent<Card>().Unique );

					if( selectCards[i].GetComponent<Card>().IsBuff )
					{
						selectCards[i].GetComponent<Card>().DestroyBuffCard();
						// After the attached card is destroyed, the remembered pair is overwritten
						// with 0,0.
						selectCards[i].GetComponent<Card>().MemoryBuffCard( 0, 0 );
					}
					else if( selectCards[i].GetComponent<Card>().IsDeBuff )
					{
						selectCards[i].GetComponent<Card>().DestroyDeBuffCard();
						selectCards[i].GetComponent<Card>().MemoryDeBuffCard( 0, 0 );
					}
				}
				else if( place == 3 )
				{
					// Hand drops skip the buff and debuff cleanup that place 1 does.
					dolib.SetHandDrop( selectCards[i].GetComponent<Card>().Unique );
				}
			}
		}
	}

	// 전투 튜토리얼 대상 객체
	public void ExecuteAbility(GameObject[] selectCards, TutorialLib dolib, int place, int maxcount)
	{
		// This is the tutorial variant of the array form; the loop bound and place codes behave
		// the same way.
		for (int i = 0; i < maxcount; i++)
		{
			if (selectCards[i] != null)
			{
				if (place == 1)
				{
					dolib.SetCardDie(selectCards[i].GetComponent<Card>().Unique);

					if (selectCards[i].GetComponent<Card>().IsBuff)
					{
						selectCards[i].GetComponent<Card>().DestroyBuffCard();
						selectCards[i].GetComponent<Card>().MemoryBuffCard(0, 0);
					}
					else if (selectCards[i].GetComponent<Card>().IsDeBuff)
					{
						selectCards[i].GetComponent<Card>().DestroyDeBuffCard();
						selectCards[i].GetComponent<Card>().MemoryDeBuffCard(0, 0);
					}
				}
				else if (place == 3)
				{
					dolib.SetHandDrop(selectCards[i].GetComponent<Card>().Unique);
				}
			}
		}
	}

	/// <summary>
	/// This is the single-object form of the same rule; a null object is ignored, so GetComponent
	/// is never reached for it.
	/// </summary>
	public void ExecuteAbility( GameObject selectCards, CardLibrary dolib, int place )
	{
		if( selectCards != null )
		{
			if( place == 1 )
			{
				dolib.SetCardDie( selectCards.GetComponent<Card>().Unique );

				if( selectCards.GetComponent<Card>().IsBuff )
				{
					selectCards.GetComponent<Card>().DestroyBuffCard();
					selectCards.GetComponent<Card>().MemoryBuffCard( 0, 0 );
				}
				else if( selectCards.GetComponent<Card>().IsDeBuff )
				{
					selectCards.GetComponent<Card>().DestroyDeBuffCard();
					selectCards.GetComponent<Card>().MemoryDeBuffCard( 0, 0 );
				}
			}
			else if( place == 3 )
			{
				dolib.SetHandDrop( selectCards.GetComponent<Card>().Unique );
			}
		}
	}

	public void ExecuteAbility( GameObject selectCards, TutorialLib dolib, int place )
	{
		if( selectCards != null )
		{
			if( place == 1 )
			{
				dolib.SetCardDie( selectCards.GetComponent<Card>().Unique );

				if( selectCards.GetComponent<Card>().IsBuff )
				{
					selectCards.GetComponent<Card>().DestroyBuffCard();
					selectCards.GetComponent<Card>().MemoryBuffCard( 0, 0 );
				}
				else if( selectCards.GetComponent<Card>().IsDeBuff )
				{
					selectCards.GetComponent<Card>().DestroyDeBuffCard();
					selectCards.GetComponent<Card>().MemoryDeBuffCard( 0, 0 );
				}
			}
			else if( place == 3 )
			{
				dolib.SetHandDrop( selectCards.GetComponent<Card>().Unique );
			}
		}
	}

	public void ExecuteAbility( GameObject[] selectCards, NetCardLibrary dolib, int place, int maxcount )
	{
		for( int i = 0; i < maxcount; i++ )
		{
			if( selectCards[i] != null )
			{
				if( place == 1 )
				{
					dolib.SetCardDie( selectCards[i].GetComponent<Card>().Unique );

					if( selectCards[i].GetComponent<Card>().IsBuff )
					{
						selectCards[i].GetComponent<Card>().DestroyBuffCard();
						selectCards[i].GetComponent<Card>().MemoryBuffCard( 0, 0 );
					}
					else if( selectCards[i].GetComponent<Card>().IsDeBuff )
					{
						selectCards[i].GetComponent<Card>().DestroyDeBuffCard();
						selectCards[i].GetComponent<Card>().MemoryDeBuffCard( 0, 0 );
					}
				}
				else if( place == 3 )
				{
					dolib.SetHandDrop( selectCards[i].GetComponent<Card>().Unique );
				}
			}
		}
	}

	/// <summary>
	/// This is the network variant: it runs the same steps, and the network library receives the
	/// die or hand-drop notice.
	/// </summary>
	public void ExecuteAbility( GameObject selectCards, NetCardLibrary dolib, int place )
	{
		if( selectCards != null )
		{
			if( place == 1 )
			{
				dolib.SetCardDie( selectCards.GetComponent<Card>().Unique );

				if( selectCards.GetComponent<Card>().IsBuff )
				{
					selectCards.GetComponent<Card>().DestroyBuffCard();
					selectCards.GetComponent<Card>().MemoryBuffCard( 0, 0 );
				}
				else if( selectCards.GetComponent<Card>().IsDeBuff )
				{
					selectCards.GetComponent<Card>().DestroyDeBuffCard();
					selectCards.GetComponent<Card>().MemoryDeBuffCard( 0, 0 );
				}
			}
			else if( place == 3 )
			{
				dolib.SetHandDrop( selectCards.GetComponent<Card>().Unique );
			}
		}
	}
}
