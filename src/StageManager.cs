/*
 * Keeps one stage component at a time on this GameObject, chosen by name from Registry._scene.
 * Start calls InitStage, which maps the scene (and, for out-game, the campaign flag) to a stage
 * name. ChangeStage then swaps components by that name.
 */
using UnityEngine;

public class StageManager : MonoBehaviour {
	
	System.String _curStgName;
	Component _cur_Comp;
	public LogFile _logFile = new LogFile("StageManager");
	
	void Start ()
	{
		InitStage();
	}
	
	public void InitStage()
	{
		if( Registry._scene == GameScene._Scene_First )
		{
			ChangeStage( "StageLogo" );
		}
		else if( Registry._scene == GameScene._Scene_OutGame )
		{
			if(Registry._playerInfo._isplay_Campaign == true)
			{
				ChangeStage( "StageCampaign" );
			}
			else
			{
				ChangeStage( "StageLobby" );
			}
		}
		else if( Registry._scene == GameScene._Scene_InGame )
		{
			ChangeStage( "StageBattle" );
		}
		else if( Registry._scene == GameScene._Scene_NetGame )
		{
			ChangeStage( "StageNetBattle" );
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Removes the current stage component before adding the new one by type name; a null or empty
	/// name just removes it. Object.Destroy takes effect at the end of the frame, so the old and
	/// new components briefly coexist. If no type matches, AddComponent returns null and only an
	/// error is logged, while _curStgName still holds the name.
	/// </summary>
	public void ChangeStage( string stgName )
	{
		if( !string.IsNullOrEmpty( _curStgName ) )
		{
			Object.Destroy( _cur_Comp );
			_curStgName = null;
		}
		if( !string.IsNullOrEmpty( stgName ) )
		{
			_curStgName = stgName;
			_cur_Comp = gameObject.AddComponent( stgName );
			if(_cur_Comp == null)
				Debug.LogError("Stage Enter :" + _curStgName + "is not found");
		}
	}
	
	public Component GetCurComponent()
	{
		return _cur_Comp;
	}
}
