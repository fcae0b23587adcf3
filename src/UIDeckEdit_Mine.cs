/*
 * Keeps the player's own card list under a child named EditDeck_Mine_Table, mapping each card's
 * unique id to its GameObject in CardItems. InitMineCardList reuses an inactive child of the table
 * or instantiates the DeckItem prefab from Resources. It then names the item, registers it and
 * flags the UIDeckGrid to reposition and refresh item activity. Items with the same card index
 * share one name, and each is given the copy total and a slot number. DeleteDeck can also
 * deactivate an item and close the gap in the numeric names, and ClearDicTable returns all
 * children to the pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIDeckEdit_Mine : MonoBehaviour 
{
	private GameObject _cardList;
	/// <summary>
	/// Incremented by each InitMineCardList call and reset to 0 by ClearDicTable.
	/// </summary>
	private int _index_count;
	private GameObject _loadItem;
	
	/// <summary>
	/// Keyed by unique id, and Dictionary.Add throws on a repeated id.
	/// </summary>
	public Dictionary<int, GameObject> CardItems = new Dictionary<int, GameObject>();
	// Use this for initialization
	void Awake () 
	{
		SettingTableObject();
	}
	
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Registers an existing card object, which takes the last slot, count - 1, among the copies of
	/// its card index.
	/// </summary>
	public void AddDeck( GameObject card )
	{
		int count = 0 ;
		int index = card.GetComponent<UIDeckItem>()._card_index;

		CardItems.Add( card.GetComponent<UIDeckItem>()._card_uniq, card );
		count = GetCardCount( index );
		SetCardCount(index, count, card );
	}
	public void AlphaPushBack()
	{
		TweenAlpha tween = transform.GetComponent<TweenAlpha>();
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public void SettingTableObject()
	{
		// Inactive objects are skipped by this call, and the last match wins; _cardList stays null
		// when no child matches.
		Transform[] childList = GetComponentsInChildren<Transform>();
		foreach(Transform p in childList )
		{
			if( p.gameObject.name == "EditDeck_Mine_Table" )
			{
				_cardList = p.gameObject;
			}
		}
	}	
	void SetCardCount(int index, int count)
	{
		int i = 0;
		foreach( KeyValuePair<int, GameObject> pair in CardItems)
		{
			UIDeckItem item = pair.Value.GetComponent<UIDeckItem>();
			if( item._card_index == index )
			{
				item.SetCardCount( count, i++ );
			}
		}
	}

	/// <summary>
	/// The given item takes slot count - 1, and the others are numbered from 0 in dictionary
	/// enumeration order, so with three copies the others get 0 and 1.
	/// </summary>
	void SetCardCount(int index, int count, GameObject go)
	{
		int i = 0;
		foreach( KeyValuePair<int, GameObject> pair in CardItems)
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
		foreach( KeyValuePair<int, GameObject> pair in CardItems)
		{
			if( pair.Value.GetComponent<UIDeckItem>()._card_index == index )
			{
				count++;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Items of the same card index share a name; a new index gets one more than the largest
	/// numeric name, so names 0, 1 and 4 give 5 and an empty list gives 0. Every name must parse as
	/// an int.
	/// </summary>
	string GetCardName(int index)
	{
		//카드 중복 검사
		foreach( KeyValuePair<int, GameObject> pair in CardItems)
		{
			if( pair.Value.GetComponent<UIDeckItem>()._card_index == index )
			{
				return pair.Value.name;
			}
		}
		
		int count = 0;
		foreach( KeyValuePair<int, GameObject> pair in CardItems)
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
	/// Returns the first inactive child of the table, as left by ClearDicTable or by DeleteDeck
	/// with activity false, or null when all children are active.
	/// </summary>
	private GameObject GetEmptyDeckGameObject()
	{
		for( int i = 0; i < _cardList.transform.childCount; i++ )
		{
			if( !_cardList.transform.GetChild(i).gameObject.activeSelf )
			{
				return _cardList.transform.GetChild(i).gameObject;
			}
		}
		
		return null;
	}
	
	public void InitMineCardList( int uniq, int index )
	{
		if( _cardList == null )
		{
			SettingTableObject();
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
		
		// Only a newly attached item gets zero position and this scale, so a reused child keeps
		// its transform.
		if( go.transform.parent == null || !go.transform.parent.Equals( _cardList.transform ) )
		{
			go.transform.parent = _cardList.transform;
			Vector3 vDeck = new Vector3(0,0,0);
			go.transform.localPosition = vDeck;
			Vector3 vDeckscale = new Vector3(0.85f,0.77f,1.0f);
			go.transform.localScale = vDeckscale;
		}
		
		go.name = GetCardName(index);
		
		//카드 중복 검사
		int count = GetCardCount( index ) + 1;
		// count was read before the Add below, so +1 includes this item, and when it exceeds 1
		// every copy of the index is renumbered. The third argument is 0 here but 1 in UIDeck.
		go.GetComponent<UIDeckItem>().InitCardItemInfo(uniq,index,0,Registry._playerInfo._new_Card.ContainsKey(uniq));
		CardItems.Add( uniq, go );
		if( count > 1 )
		{
			SetCardCount(index,count);
		}
		
		_index_count++;
	   	_cardList.GetComponent<UIDeckGrid>().repositionNow = true;
		_cardList.GetComponent<UIDeckGrid>().setItemsActivity = true;
		go.SetActive( true );
	}

	public void SetItemsActivity( bool bActivity )
	{
		_cardList.GetComponent<UIDeckGrid>().setItemsActivity = bActivity;
	}	
	/// <summary>
	/// Zeroes each child's unique id and deactivates it so the next InitMineCardList reuses it,
	/// then asks the grid to reset positions.
	/// </summary>
	public void ClearDicTable()
	{
		Transform pTransform = _cardList.transform;
		transform.localPosition = Vector3.zero;
		_index_count = 0;
		
		for( int i = 0; i < _cardList.transform.childCount; i++ )
		{
			GameObject kObj = pTransform.GetChild(i).gameObject;
			kObj.GetComponent<UIDeckItem>()._card_uniq = 0;
			kObj.SetActive( false );
		}
		CardItems.Clear();
		
		_cardList.GetComponent<UIDeckGrid>().initPositionNow = true;
	}
	
	public GameObject GetTable()
	{
		return _cardList;
	}
	
	/// <summary>
	/// With activity true, only the dictionary entry and the copy counts change. With activity
	/// false, the item is also deactivated for reuse, and if it was the last copy of its index
	/// every higher numeric name drops by one. For example, deleting 1 from 0, 1, 2, 3 renames 2 to
	/// 1 and 3 to 2.
	/// </summary>
	public void DeleteDeck( int uniq, bool activity = true )
	{
		GameObject go = null;
		bool countCheck = true;
		
		if( CardItems.TryGetValue( uniq,out go ) )
		{
			int index = go.GetComponent<UIDeckItem>()._card_index;
			int count = GetCardCount( index ) - 1;
			CardItems.Remove( uniq );
			if( count > 0 )
			{
				// Other copies of this card remain, so the shared name stays in use and no
				// renaming is needed.
				SetCardCount( index, count );
				countCheck = false;
			}
			
			if( !activity )
			{
				int deleteIndex = int.Parse(go.name);
				
				go.GetComponent<UIDeckItem>()._card_uniq = 0;
				go.SetActive( false );
				
				if( countCheck )
				{
					foreach( KeyValuePair<int, GameObject> pair in CardItems)
					{
						// Items whose unique id is zero are left out of the renaming.
						if(pair.Value.GetComponent<UIDeckItem>()._card_uniq != 0)
						{
							int listIndex = int.Parse(pair.Value.name);
							
							if(deleteIndex < listIndex)
							{
								listIndex -= 1 ;
								pair.Value.name = string.Format( "{0}",listIndex );
							}
						}
					}
					_cardList.GetComponent<UIDeckGrid>().setItemsActivity = true;
		        	_cardList.GetComponent<UIDeckGrid>().repositionNow = true;
				}
			}
		}
	}
}
