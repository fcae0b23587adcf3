using UnityEngine;

/// <summary>
/// The match search view of the lobby: its cancel button stops the search.
/// </summary>
public class UISearching : MonoBehaviour
{
	public void ClickCancel()
	{
		StageLobby stageLobby = (StageLobby)OutGame._stage.GetCurComponent();
		stageLobby.SearchCancel();
	}
}
