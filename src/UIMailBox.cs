/*
 * Keeps a vertical list of mail entries, keyed by mail index, under the child named
 * "UIMailBox_ListTable". AddListTable creates one prefab object per mail and places it in the next
 * row. DeleteSortMail destroys one entry and lays out the rest again from the top. ClearDicTable
 * destroys every entry. _index_count is the next free row, and all three methods share it.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMailBox : MonoBehaviour 
{
	public Dictionary<int, GameObject> 	MailItems 			= new Dictionary<int, GameObject>();

	GameObject 				_mailList 			= null;

	int 					_index_count 		= 0;

	GameObject				btn_AcceptAll		= null;

	UITable					_table				= null;

	void Awake () 
	{
		// Searches from the parent, so sibling objects such as the accept-all button are found
		// too; that button starts hidden.
		Transform[] 	tr_List 	= this.gameObject.transform.parent.gameObject.GetComponentsInChildren<Transform>();
		
		foreach(Transform tr in tr_List)
		{
			if(tr.gameObject.name == "Btn_AcceptAll") 			{ btn_AcceptAll = tr.gameObject;					btn_AcceptAll.SetActive(false); }
			else if(tr.gameObject.name == "UIMailBox_ListTable")
			{
				_table = tr.gameObject.GetComponent<UITable>();
			}
		}
		
		InitListTable();
	}

	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void ClickMailClose()
	{
		StageLobby cur_stage = (StageLobby)(OutGame._stage.GetCurComponent());
		cur_stage.InfoClick_MailExit();
	}
	
	public void AddListTable(UserMail mail)
	{
		// Finds the list container here if it is still unset.
		if(_mailList == null) 
			InitListTable();

		string assetPath = string.Empty;

		assetPath = "UI/2/Prefabs/MailBoxItem";

		GameObject prefab = Resources.Load(assetPath) as GameObject;
		
		if(prefab == null)
			Debug.Log("prefeb load fail  : " + assetPath);
		
		GameObject item = GameObject.Instantiate(prefab) as GameObject;
		item.transform.parent 	= _mailList.transform;
		
		// Rows are 103 units apart, scaled by height; for example, with _index_count 2 and height
		// scale 1 the item goes to y = -206.
		Vector3 pos 			= new Vector3(0, -103 * _index_count * OutGame._ui._height_Scale, 0);
		Vector3 scale			= new Vector3(1 * OutGame._ui._width_Scale, 1 * OutGame._ui._height_Scale, 1);
		item.transform.localScale = scale;
		item.transform.localPosition = pos;
		item.GetComponent<MailBoxItem>().MailItemSetting(mail);
		
		// A mail_index that is already present makes Add throw.
		MailItems.Add(mail.mail_index, item);
		
		_index_count++;
	}
	
	public void DeleteSortMail(int mailindex)
	{
		Dictionary<int, GameObject> 			sort_Dic 	= new Dictionary<int, GameObject>();

		foreach(KeyValuePair<int, GameObject> maildata in MailItems)
		{
			// 현재 아이템이 아니라면
			if(maildata.Key != mailindex)
			{
				sort_Dic.Add(maildata.Key, maildata.Value);
			}
			// 현재 아이템이라면
			else if(maildata.Key == mailindex)
			{
				Destroy(maildata.Value);
			}
		}

		// Refills MailItems from the kept entries, giving each a new row from zero in enumeration
		// order.
		MailItems.Clear();

		_index_count = 0;
		foreach(KeyValuePair<int, GameObject> maildata in sort_Dic)
		{
			GameObject obj = maildata.Value;
			// 아이템 설정
			Vector3 pos 	= new Vector3(0, -103 * _index_count * OutGame._ui._height_Scale, 0);
			Vector3 scale	= new Vector3(1 * OutGame._ui._width_Scale, 1 * OutGame._ui._height_Scale, 1);
			obj.transform.localScale = scale;

			obj.transform.localPosition = pos;

			MailItems.Add(maildata.Key, obj);

			_index_count++;
		}

		// Also asks the UITable to reposition its children.
		_table.repositionNow = true;

		sort_Dic.Clear();
		sort_Dic = null;
	}

	public void ClearDicTable()
	{
		// Resetting the row count makes the next added mail start at the top.
		_index_count = 0;

		foreach(KeyValuePair<int, GameObject> maildata in MailItems)
		{
			Destroy (maildata.Value);
		}

		MailItems.Clear();
	}
	
	public void InitListTable()
	{
		Transform[] 	tr_List 	= this.gameObject.GetComponentsInChildren<Transform>();
		
		foreach(Transform tr in tr_List)
		{
			if(tr.gameObject.name == "UIMailBox_ListTable") 			{ _mailList = tr.gameObject; }
		}
	}
}
