/*
 * On Awake, keeps the screen from sleeping, creates the shared receive queue and finds scene
 * objects by absolute path. It stores their StageManager, Network, GameManager, CameraControl and
 * UIManager components in static properties, so other code can reach them without a reference. A
 * failed lookup is logged, not thrown. SoundManager is added to the main camera, background track
 * 0 starts, and then the loading image is hidden, which needs _ui to be set first.
 */
using UnityEngine;

public class OutGame : MonoBehaviour {
	
	public static  RecvQueue   _recvq ;

	public static	StageManager 		_stage { get; private set; }
	public static	GameManager 		_gm { get; private set; }
	public static	UIManager 			_ui { get; private set; }
	public static	CameraControl 		_cam { get; private set; }
	public static	Network 			_net { get; private set; }
    public static	SoundManager 		_gsound { get; private set; }

	void Awake(){

		// 화면 최면 비활성화
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Each Awake replaces the static queue with a new, empty one.
		_recvq = new RecvQueue();
		InitSettingClass();

		// 로딩중..
		_ui.VisibleUI("UIImageLoading",false);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void InitSettingClass(){

		GameObject go;
		
		// stagemanager 초기화
		go =  GameObject.Find("/Game/Stage");
		if( go == null){
			Debug.Log("stagemanager GameObject not found!");
		}else{
			_stage = go.GetComponent<StageManager>();
		}
		// Because the properties are static, a failed lookup leaves any value from an earlier
		// Awake in place.
		if( _stage == null){
			Debug.Log("stagemanager Component not found!");
		}
		
		// Vnet 초기화
		go =  GameObject.Find("/Game/Vnet");
		if( go == null){
			Debug.Log("Vnet GameObject not found!");
		}else{
			_net = go.GetComponent<Network>();
		}
		if( _net == null){
			Debug.Log("Network Component not found!");
		}
				
		// 게임 시스템 초기화
		go =  GameObject.Find("/GameSystem");
		if( go == null){
			Debug.Log(" GameSystem GameObject not found!");
		}else{
			_gm = go.GetComponent<GameManager>();
		}
		if( _gm == null){
			Debug.Log("GameManager Component not found!");
		}
		
		//  카메라 초기화
		go =  GameObject.Find("/Main Camera");
		if( go == null){
			Debug.Log("Main Camera GameObject not found!");
		}else{
			_cam = go.GetComponent<CameraControl>();			
			go.AddComponent("SoundManager");
		    _gsound = go.GetComponent<SoundManager>();
		}
		if( _cam == null){
			Debug.Log("CameraControl Component not found!");
		}

		// UI 초기화
		go =  GameObject.Find("/UI");
		if( go == null){
			Debug.Log("UI GameObject not found!");
		}else{
			_ui = go.GetComponent<UIManager>();
		}
		if( _ui == null){
			Debug.Log("UIManager Component not found!");
		}
		//대기    사운드 플레이
		_gsound.PlayBGM(0);
	}
}
