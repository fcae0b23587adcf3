/*
 * Wires the single-player battle scene entirely in Awake. It keeps the screen awake, creates a
 * fresh RecvQueue, caches the scene managers in static properties through InitSettingClass, and
 * then hides the UIImageLoading panel. The hide call needs _ui, so it must come after
 * InitSettingClass. The camera step also attaches a SoundManager and starts the battle music.
 */
using UnityEngine;

public class InGame : MonoBehaviour {
	static public RecvQueue _recvq;
	public static StageManager _stage { get; private set; }
	public static GameManager _gm { get; private set; }
	public static UIManager _ui { get; private set; }
	public static CameraControl _cam { get; private set; }
	public static SpriteManager _gSprite { get; private set; }
	public static EffectManager _gEffect { get; private set; }		// 이펙트 매니저
	public static Network _net { get; private set; }
	public static SoundManager _gsound { get; private set; }
	
	
	// Use this for initialization
	void Awake () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		_recvq = new RecvQueue();
		
		InitSettingClass();	
		
		// Requires /UI with a UIManager to have been found; otherwise _ui is null here and the
		// call throws.
		_ui.VisibleUI("UIImageLoading",false);
	}
	
	void Start ()
	{
	}

	void Update ()
	{
	}
	
	public void InitSettingClass()
	{
		GameObject go = GameObject.Find("/Game/Stage");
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
		
		
		go = GameObject.Find("/Game/Vnet");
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
			_gm = go.GetComponent<GameManager>();
		}
		if(_gm == null)
		{	
			Debug.Log("GameManager Component not found!");
		}

		
		// The camera is looked up as /MainCamera, without a space.
		go = GameObject.Find("/MainCamera");
		if(go == null)
		{
			Debug.Log("MainCamera GameObject not found!");
		}
		else
		{
			_cam = go.GetComponent<CameraControl>();
			
			// Adding by type name attaches a new SoundManager each time this runs, and
			// GetComponent then returns the first SoundManager on the object.
			go.AddComponent("SoundManager");
			_gsound = go.GetComponent<SoundManager>();
		}
		
		if(_cam == null)
		{	
			Debug.Log("CameraControl Component not found!");
		}
		// Depends on the MainCamera branch above, the only place in this method that sets _gsound.
		_gsound.PlayBGM(BGM.BATTLE);
		
		go = GameObject.Find("/SpriteManager");
		if(go == null)
		{
			Debug.Log(" Sprite Manager GameObject not found!");
		}
		else
		{
			_gSprite = go.GetComponent<SpriteManager>();
		}
		if(_gSprite == null)
		{	
			Debug.Log("SPrite Manager Component not found!");
		}
		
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
}
