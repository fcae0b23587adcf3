/*
 * Moves selected cards onto a field capped at 7 by calling SetDieToFieldPos on each card with one
 * fixed position. The array overloads count the non-null selections, cut that count to the room
 * left on the field, and then place that many non-null cards in array order. The single-card
 * overloads place one card if the field holds at most 6. Local, tutorial and network libraries
 * share the same logic.
 */
using UnityEngine;

public class Summon : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void ExecuteAbility(GameObject[] selectcard, CardLibrary doLib, int maxcount)
	{
		int nums = 0;

		// selectcard needs at least maxcount elements; null slots are not counted.
		for(int i=0; i < maxcount; i++)
		{
			if(selectcard[i] != null)
			{
				nums++;
			}
		}
		
		// For example, a field of 4 with 3 selected gives 7, so nums = 7 - 4 = 3. A field of 6
		// with 3 selected gives nums = 1, so only the first non-null card is placed. A full field
		// gives 0, and nothing is placed.
		if (doLib.GetFieldCount() + nums >= 7) 
		{
			nums = 7 - doLib.GetFieldCount();
		}
		
		// Slots are tried until nums cards are summoned, so an empty slot does not use up a
		// place.
		for(int i=0; i < maxcount && nums > 0; i++)
		{
			// The field count is re-read for each card, so a card is skipped whenever the count
			// has reached 7.
			if(selectcard[i] != null && doLib.GetFieldCount() <= 6)
			{
				nums--;
				Vector3 VP = Vector3.zero;
				
				VP.x = -2.3f;
				VP.y = 28;
				VP.z = -14;
				selectcard[i].GetComponent<Card>().SetDieToFieldPos(VP);
			}
		}
	}

	public void ExecuteAbility(GameObject[] selectcard, TutorialLib doLib, int maxcount)
	{
		int nums = 0;
		
		for(int i=0; i < maxcount; i++)
		{
			if(selectcard[i] != null)
			{
				nums++;
			}
		}
		
		if (doLib.GetFieldCount() + nums >= 7) 
		{
			nums = 7 - doLib.GetFieldCount();
		}
		
		for(int i=0; i < maxcount && nums > 0; i++)
		{
			if(selectcard[i] != null && doLib.GetFieldCount() <= 6)
			{
				nums--;
				Vector3 VP = Vector3.zero;
				
				VP.x = -2.3f;
				VP.y = 28;
				VP.z = -14;
				selectcard[i].GetComponent<Card>().SetDieToFieldPos(VP);
			}
		}
	}

	public void ExecuteAbility(GameObject selectcard, CardLibrary doLib)
	{
		// The null check runs after GetFieldCount, so doLib itself must not be null.
		if(doLib.GetFieldCount() + 1 <= 7 && selectcard != null)
		{
			Vector3 VP = Vector3.zero;
			
			VP.x = -2.3f;
			VP.y = 28;
			VP.z = -14;
			selectcard.GetComponent<Card>().SetDieToFieldPos(VP);
		}
	}

	public void ExecuteAbility(GameObject selectcard, TutorialLib doLib)
	{
		if(doLib.GetFieldCount() + 1 <= 7 && selectcard != null)
		{
			Vector3 VP = Vector3.zero;
			
			VP.x = -2.3f;
			VP.y = 28;
			VP.z = -14;
			selectcard.GetComponent<Card>().SetDieToFieldPos(VP);
		}
	}

	public void ExecuteAbility(GameObject[] selectcard, NetCardLibrary doLib, int maxcount)
	{
		int nums = 0;
		
		for(int i=0; i < maxcount; i++)
		{
			if(selectcard[i] != null)
			{
				nums++;
			}
		}
		
		if (doLib.GetFieldCount() + nums >= 7) 
		{
			nums = 7 - doLib.GetFieldCount();
		}
		
		for(int i=0; i < maxcount && nums > 0; i++)
		{
			if(selectcard[i] != null && doLib.GetFieldCount() <= 6)
			{
				nums--;
				Vector3 VP = Vector3.zero;
				
				VP.x = -2.3f;
				VP.y = 28;
				VP.z = -14;
				selectcard[i].GetComponent<Card>().SetDieToFieldPos(VP);
			}
		}
	}

	public void ExecuteAbility(GameObject selectcard, NetCardLibrary doLib)
	{
		if(doLib.GetFieldCount() + 1 <= 7 && selectcard != null)
		{
			Vector3 VP = Vector3.zero;
			
			VP.x = -2.3f;
			VP.y = 28;
			VP.z = -14;
			selectcard.GetComponent<Card>().SetDieToFieldPos(VP);
		}
	}
}
