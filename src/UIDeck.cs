/*
 * Keeps a table of deck card items under a child named UIDeckTable, mapping each card's unique id
 * to its GameObject in _deckItems. InitDeck reuses an inactive child of the table, or instantiates
 * the DeckItem prefab loaded from Resources. It then names the item, registers it and flags the
 * UIDeckGrid to reposition. Items sharing a card index are counted together, and each copy is
 * given the total and its own slot number. ClearDicTable deactivates every child so later InitDeck
 * calls reuse them, while AddDeck and DeleteDeck only change the dictionary and the counts.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIDeck : MonoBehaviour 
{
	/// <summary>
	/// Found by name in SettingObejct and stays null if no active child has that name; InitDeck
	/// retries the search in that case.
	/// </summary>
	private GameObject _deckList;
	private GameObject _loadItem;
	/// <summary>
	/// Keyed by the card's unique id, and Dictionary.Add throws on a repeated id, so an id must be
	/// removed or cleared before it is added again.
	/// </summary>
	public Dictionary<int, GameObject> _deckItems = new Dictionary<int, GameObject>();
	
	// Use this for initialization
	void Awake() 
	{
		SettingObejct();
	}

	void Start () 
	{
		// Only the x position of the table is aligned with the value from the edit window, so
		// OutGame._ui must already be set when Start runs.
		_deckList.transform.position = new Vector3( (OutGame._ui.GetEditDeckWindow().GetComponent<UIDeckEdit_Window>().GetEnchantSlotPosX()),
												     _deckList.transform.position.y,
													 _deckList.transform.position.z );
	
	}
	
	void Update () 
	{
	}

	public void AlphaPushBack()
	{
		TweenAlpha tween = transform.GetComponent<TweenAlpha>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	
	public void SettingObejct()
	{
		// The parameterless call skips inactive objects and includes this object itself; if
		// several children match, the last one found wins.
		Transform[] childList = GetComponentsInChildren<Transform>();
		foreach(Transform p in childList )
		{
			if( p.gameObject.name == "UIDeckTable" )
			{
				_deckList = p.gameObject;
			}
		}
	}

	private GameObject GetEmptyDeckGameObject()
	{
		// Inactive children are the pool left by ClearDicTable, and the first inactive one is
		// reused.
		for( int i = 0; i < _deckList.transform.childCount; i++ )
		{
			if( !_deckList.transform.GetChild(i).gameObject.activeSelf )
			{
				return _deckList.transform.GetChild(i).gameObject;
			}
		}

		return null;
	}
	public void InitDeck( int uniq, int index )
	{
		if( _deckList == null )
		{
			SettingObejct();
		}

		if( _loadItem == null )
		{
			string strPath = string.Empty;
			strPath = "UI/2/Prefabs/DeckItem";
			_loadItem = (GameObject) Resources.Load(strPath);
			if( _loadItem == null ) Debug.Log("prefeb load fail  : " + strPath);
		}

		GameObject go = GetEmptyDeckGameObject();
		if( go == null )
		{
			go = (GameObject) Instantiate(_loadItem);
		}

		// Position and scale are reset only when the item is newly attached here, so a reused
		// child keeps its current local transform.
		if( go.transform.parent == null || !go.transform.parent.Equals( _deckList.transform ) )
		{
			go.transform.parent = _deckList.transform;
			Vector3 vDeck = new Vector3(0,0,0);
			go.transform.localPosition = vDeck;
			Vector3 vDeckscale = new Vector3(1.1f,1.0f,1.0f);
			go.transform.localScale = vDeckscale;
		}

		// Called before this item is added, so copies of one card index end up sharing a name.
		go.name = GetCardName(index);

		//카드 중복 검사
		int count = GetCardCount( index ) + 1;
		// count was read before the Add below, so +1 includes this item; with two copies already
		// present count is 3, and every copy, the new one included, is renumbered.
		go.GetComponent<UIDeckItem>().InitCardItemInfo(uniq,index,1,Registry._playerInfo._new_Card.ContainsKey(uniq));

		_deckItems.Add( uniq, go );
		if( count > 1 )
		{
			SetCardCount(index,count);
		}

		_deckList.GetComponent<UIDeckGrid>().repositionNow = true;
	   	_deckList.GetComponent<UIDeckGrid>().setItemsActivity = true;

		go.SetActive( true );
	}

	public void SetItemsActivity( bool bActivity )
	{
		_deckList.GetComponent<UIDeckGrid>().setItemsActivity = bActivity;
	}

	/// <summary>
	/// Gives every item with this card index the total and a slot number in dictionary enumeration
	/// order, so three copies get slots 0, 1 and 2.
	/// </summary>
	void SetCardCount(int index, int count)
	{
		int i = 0;
		foreach( KeyValuePair<int, GameObject> pair in _deckItems)
		{
			UIDeckItem item = pair.Value.GetComponent<UIDeckItem>();
			if( item._card_index == index )
			{
				item.SetCardCount( count, i++ );
			}
		}
	}

	/// <summary>
	/// The given item always takes the last slot, count - 1, while the other copies are numbered
	/// from 0 in enumeration order.
	/// </summary>
	void SetCardCount(int index, int count, GameObject go)
	{
		int i = 0;
		foreach( KeyValuePair<int, GameObject> pair in _deckItems)
		{
			UIDeckItem item = pair.Value.GetComponent<UIDeckItem>();
			if( item._card_index == index )
			{
				if(!go.Equals(item.gameObject))
				{
					item.SetCardCount( count, i++ );
				}
				else
				{
					item.SetCardCount( count, count - 1 );
				}
			}
		}
	}

	int GetCardCount( int index )
	{
		int count = 0;
		foreach( KeyValuePair<int, GameObject> pair in _deckItems)
		{
			if( pair.Value.GetComponent<UIDeckItem>()._card_index == index )
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Returns the name of any existing item with the same card index; otherwise it returns one
	/// more than the largest numeric name, so names 0 and 2 give 3 and an empty table gives 0.
	/// Every name must parse as an int or int.Parse throws.
	/// </summary>
	public string GetCardName(int index)
	{
		//카드 중복 검사
		foreach( KeyValuePair<int, GameObject> pair in _deckItems)
		{
			if( pair.Value.GetComponent<UIDeckItem>()._card_index == index )
			{
				return pair.Value.name;
			}
		}

		int count = 0;
		foreach( KeyValuePair<int, GameObject> pair in _deckItems)
		{		
			int oldCount = int.Parse(pair.Value.name);
			if( count <= oldCount )
			{
				count = oldCount + 1 ;
			}
		}

		return count.ToString();
	}

	/// <summary>
	/// Zeroes each child's unique id and deactivates it so GetEmptyDeckGameObject can hand it out
	/// again, then asks the grid to reset positions.
	/// </summary>
	public void ClearDicTable()
	{
		transform.localPosition = Vector3.zero;

		Transform pTransform = _deckList.transform;

		for( int i = 0; i < _deckList.transform.childCount; i++ )
		{
		
			GameObject kObj = pTransform.GetChild(i).gameObject;
			kObj.SetActive( false );
			kObj.GetComponent<UIDeckItem>()._card_uniq = 0;
		}
		_deckItems.Clear();

		_deckList.GetComponent<UIDeckGrid>().initPositionNow = true;
	}

	public void RePositionTable()
	{
	}

	public GameObject GetTable()
	{
		return _deckList;
	}

	public void AddDeck( GameObject card )
	{
		int count = 0 ;
		int index = card.GetComponent<UIDeckItem>()._card_index;

		_deckItems.Add( card.GetComponent<UIDeckItem>()._card_uniq, card );
		count = GetCardCount( index );
		SetCardCount(index, count, card );
	}

	/// <summary>
	/// Only the dictionary entry is removed, and the GameObject's active state is left as is. The
	/// remaining copies are renumbered when any are left, and an unknown id does nothing.
	/// </summary>
	public void DeleteDeck( int uniq )
	{
		int count = 0 ;
		GameObject go = null;

		if( _deckItems.TryGetValue( uniq,out go ) )
		{
			int index = go.GetComponent<UIDeckItem>()._card_index;
			count = GetCardCount( index ) - 1;
			_deckItems.Remove( uniq );
			if( count > 0 )
			{
				SetCardCount( index, count );
			}
		}
	}
}
