using UnityEngine;

public class NetGameManager : MonoBehaviour {
	
	private GameObject _battle_Scene;
	private GameObject _dual;

	public NetBattleScene _net_bs;
	public NetDualManager _net_dm;
	public NetAI _ai;
	
	
	//Game Result summary
	public int _turn_PlayCount; // The number of player's turn actions
	public int _spent_Mana; // Total mana spent
	public int _game_ReleaseCount;  // Total released deck count
	public int _game_DestroyCount; // Total destroyed deck count
	public float _play_StartTime; 
	public float _playTime; // Total gameplay time
	

	// Use this for initialization
	void Awake () {
		// Dynamic Loading
		NetGameSystem ();
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// Reset the result parameters
	public void InitResultCount () {
		_turn_PlayCount = 0;
		_spent_Mana = 0;
		_game_ReleaseCount = 0;
		_game_DestroyCount = 0;
		_playTime = 0;	
		// Zero here means no start time has been recorded yet.
		_play_StartTime = 0;
	}
	
	// Data Loading from Resource Folder
	public GameObject Load (string name) {
		// Object conversion
		GameObject load_data = Resources.Load (name) as GameObject;
		if (load_data == null) { // Load failure
			Debug.Log (name + " load fail");
		}
		return load_data;
	}
	
	/// <summary>
	/// Runs from Awake, so the components exist before any Start runs. An early return on a missing
	/// BattleScene also skips the DualManager setup, leaving all three references null.
	/// </summary>
	public void NetGameSystem() {
		// BattleScene Dynamic Loading
		_battle_Scene = GameObject.Find ("/GameSystem/BattleScene");
		if (_battle_Scene == null) {
			Debug.LogError ( " _battle_Scene Initialize fail");
			return;
		}
		// AddComponent adds a new instance on every call, so calling this twice stacks duplicate
		// components; GetComponent then returns only one of them.
		_battle_Scene.AddComponent<NetBattleScene> ();
		_net_bs = _battle_Scene.GetComponent<NetBattleScene> ();


		// Dual Manager Dynamic Loading
		_dual = GameObject.Find ("/GameSystem/DualManager");
		if(_dual == null) {
			Debug.LogError(" DualManager Initialize fail");	
			return;
		}
		_dual.AddComponent<NetDualManager> ();
		_dual.AddComponent<NetAI> ();
		_net_dm = _dual.GetComponent<NetDualManager> ();
		_ai = _dual.GetComponent<NetAI> ();

	}

	/// <summary>
	/// The scene objects found by path are destroyed along with this manager, so they do not
	/// outlive the match.
	/// </summary>
	void OnDestroy() {
		// Destruction of the battle scene
		if (_battle_Scene != null) {
			GameObject.Destroy(_battle_Scene);
			_battle_Scene = null;
		}
		if(_dual != null) {
			GameObject.Destroy(_dual);
			_dual = null;			
		}
		if(_net_bs != null) {
			GameObject.Destroy(_net_bs);
			_net_bs = null;			
		}
		if(_net_dm != null) {
			GameObject.Destroy(_net_dm);
			_net_dm = null;			
		}
		if(_ai != null) {
			GameObject.Destroy(_ai);
			_ai = null;			
		}
	}
}
