/*
 * Wires the networked battle scene, finding the stage and network objects under /0_NetGame and
 * caching a NetGameManager as _gm. Update pumps the NetRecvQueue once per frame. SetGamerInfo
 * applies a player's HP, mana, remaining cards and shield to both the battle UI and the matching
 * side of _gm._net_dm. It picks that side by comparing the uid with Registry._uid.
 */
using UnityEngine;

public class NetGame : MonoBehaviour {
	static public NetRecvQueue _recvq;
	public static StageManager _stage { get; private set; }
	public static UIManager _ui { get; private set; }
	public static CameraControl _cam { get; private set; }
	public static EffectManager _gEffect { get; private set; }		// 이펙트 매니저
	public static Network _net { get; private set; }
	public static SoundManager _gsound { get; private set; }
	public static NetGameManager _gm { get; private set; }
	
	
	// Use this for initialization
	void Awake () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		_recvq = new NetRecvQueue();
		
		InitSettingClass();	
	}
	
	void Start ()
	{
	}

	void Update ()
	{
		// Pumps _recvq once per frame on the main thread; Awake creates the queue before any
		// Update can run.
		_recvq.UpdateQue();
	}
	
	public void InitSettingClass()
	{
		GameObject go = GameObject.Find("/0_NetGame/Stage");
		if(go == null)
		{
			Debug.Log("stagemanager GameObject not found!");
		}
		else
		{
			_stage = go.GetComponent<StageManager>();
		}
		if(_stage == null)
		{	
			Debug.Log("stagemanager Component not found!");
		}
		
		go = GameObject.Find("/0_NetGame/VNet");
		if(go == null)
		{
			Debug.Log("Vnet GameObject not found!");
		}
		else
		{
			_net = go.GetComponent<Network>();
		}
		if(_net == null)
		{	
			Debug.Log("Network Component not found!");
		}
		
		go = GameObject.Find("/GameSystem");
		if(go == null)
		{
			Debug.Log(" GameSystem GameObject not found!");
		}
		else
		{
			_gm = go.GetComponent<NetGameManager>();
		}
		if(_gm == null)
		{	
			Debug.Log("GameManager Component not found!");
		}

		
		go = GameObject.Find("/MainCamera");
		if(go == null)
		{
			Debug.Log("MainCamera GameObject not found!");
		}
		else
		{
			_cam = go.GetComponent<CameraControl>();
			
			// Attaches a fresh SoundManager to the camera object; GetComponent then returns the
			// first one on it.
			go.AddComponent("SoundManager");
			_gsound = go.GetComponent<SoundManager>();
		}
		
		if(_cam == null)
		{	
			Debug.Log("CameraControl Component not found!");
		}
		// Needs the /MainCamera branch to have run, since only that branch assigns _gsound here.
		_gsound.PlayBGM(BGM.BATTLE);
		
		go = GameObject.Find("/EffectManager");
		if(go == null)
		{
			Debug.Log(" EffectManager  GameObject not found!");
		}
		else
		{
			_gEffect = go.GetComponent<EffectManager>();
		}
		if(_gEffect == null)
		{	
			Debug.Log("EffectManager  Component not found!");
		}
		
		go = GameObject.Find("/UI");
		if(go == null)
		{
			Debug.Log("UI GameObject not found!");
		}
		else
		{
			_ui = go.GetComponent<UIManager>();
		}
		if(_ui == null)
		{	
			Debug.Log("UIManager Component not found!");
		}
	}
	
	public void SetGamerInfo(int uid, int hp, int mana, int count, int shield)
	{
		// The cast throws InvalidCastException unless the stage's current component is a
		// StageNetBattle, so this only works during a network battle.
		StageNetBattle sntemp = (StageNetBattle)_stage.GetCurComponent();
		// Any uid other than Registry._uid is treated as the opponent; the UI calls pass true for
		// the player's own side and false for the opponent.
		if(uid == Registry._uid)
		{
			sntemp.UISetHP(hp, true);
			sntemp.UISetMana(mana, true);
			sntemp.UISetLeftCard(count, true);
			sntemp.UISetShield(shield, true);
			
			_gm._net_dm._lib_Player.SetMana(mana);
			_gm._net_dm._lib_Player.SetHP(hp);
			_gm._net_dm._lib_Player.SetShield(shield);
			_gm._net_dm._lib_Player.SetLeftCard(count);
		}
		else
		{
			sntemp.UISetHP(hp, false);
			sntemp.UISetMana(mana, false);
			sntemp.UISetLeftCard(count, false);
			sntemp.UISetShield(shield, false);
			
			_gm._net_dm._lib_Opp.SetMana(mana);
			_gm._net_dm._lib_Opp.SetHP(hp);
			_gm._net_dm._lib_Opp.SetShield(shield);
			_gm._net_dm._lib_Opp.SetLeftCard(count);
		}
		
	}
}
