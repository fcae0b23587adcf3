/*
 * Bootstraps the scene. Awake clears _load_All_Complete and resets Registry, then Start keeps the
 * screen awake, creates the shared RecvQueue and calls InitSettingClass. That method finds scene
 * objects by absolute hierarchy path and caches their components in static properties, so other
 * code reaches the managers through FirstGame. A missing object leaves its property at the
 * previous value and a missing component sets it to null; both cases are only logged.
 */
using UnityEngine;

public class FirstGame : MonoBehaviour {
	static public RecvQueue _recvq = null;
	public static StageManager _stage { get; private set; }
	public static GameManager _gm { get; private set; }
	public static UIManager _ui { get; private set; }
	public static CameraControl _cam { get; private set; }
	public static Network _net { get; private set; }
	public static GameUpdate _update { get; private set; }
	public static ResourceManager _resourcemanager { get; private set; }
	
	
	public static bool _load_All_Complete;
	/// <summary>
	/// Rebuilt on every read from Application.persistentDataPath, the writable per-app data folder.
	/// </summary>
	public static string _downpath { get { return Application.persistentDataPath + "/PatchBundle/"; } }
	
	// Use this for initialization
	void Awake () 
	{
		_load_All_Complete = false;
		
		Registry.Reset();
	}
	
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		_recvq = new RecvQueue();
		
		InitSettingClass();	
	}
	
	public void LoadCardInfo()
	{
		
		
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void InitSettingClass()
	{
		// Paths start with '/' so Find matches only objects at that exact place in the hierarchy;
		// renaming or reparenting them in the scene breaks the lookup.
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
		
		
		
		go = GameObject.Find("/Main Camera");
		if(go == null)
		{
			Debug.Log("Main Camera GameObject not found!");
		}
		else
		{
			_cam = go.GetComponent<CameraControl>();
		}
		if(_cam == null)
		{	
			Debug.Log("CameraControl Component not found!");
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
		
		
		// 업데이트
		_update = gameObject.transform.GetComponent<GameUpdate>();
		// GameUpdate is read from this same GameObject rather than found by path, so both
		// components must sit together.
		if(_update == null)
		{	
			Debug.Log("Game Update  not found!!!!!!! ");
		}
		
		go = GameObject.Find("/ResourceManager");
		if(go == null)
		{
			Debug.Log("ResourceManager GameObject not found!");
		}
		else
		{
			_resourcemanager = go.GetComponent<ResourceManager>();
		}
		if(_resourcemanager == null)
		{	
			Debug.Log("ResourceManager Component not found!");
		}
		
		
		
		
		
		
	}
}
