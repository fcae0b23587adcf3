/*
 * Collects the tutorial scene's shared components into static references during Awake, finding
 * each object by name or scene path and logging when an object or its component is missing. Other
 * code reaches the stage, manager, UI, cameras, sound, effects and network through these statics,
 * so they hold values only after this Awake has run. It also hides the dark backdrop object and
 * exposes calls to show, hide and query it.
 */
using UnityEngine;

public class TutorialScene : MonoBehaviour 
{
	/// <summary>
	/// The properties have private setters, so only InitSet assigns them; the plain static fields
	/// can be set from anywhere.
	/// </summary>
	public static TutorialStage 		_t_stage			{get; private set;}
	public static UITutorialStage		_t_ui_stage			= null;
	public static TutorialManager		_t_manager			{get; private set;}
	public static TutorialUI 			_t_ui				{get; private set;}
	public static Camera				_main_Camera		=	null;
	public static Camera				_ui_Camera			=	null;
	public static SoundManager 			_gsound 			{get; private set;}
	public static CameraControl			_cam 				{get; private set;}
	public static EffectManager			_gEffect 			{get; private set;}
	public static Network				_net 				{get; private set;}
	
	static GameObject backBlackTutorial;
		
	void Awake()
	{
		InitSet();
	}
	
	/// <summary>
	/// Hiding the backdrop also calls ReturnLayer on the player library; showing it does not.
	/// </summary>
	public static void SetBackBlackActive( bool active )
	{
		backBlackTutorial.SetActive( active );
		if( !active )
		{
			_t_manager._t_dm._lib_Player.ReturnLayer();
		}
	}
	
	public static bool GetbackBlackActive()
	{
		return backBlackTutorial.activeSelf ;
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
		
	public void InitSet()
	{
		// GameObject.Find sees only active objects, so the backdrop must be active in the scene
		// when this runs; it then stays hidden until SetBackBlackActive.
		backBlackTutorial = GameObject.Find( "Back_Black_Tutorial" );
		backBlackTutorial.SetActive( false );
		GameObject tg_stage = GameObject.Find("/Tutorial/Stage");
		if (tg_stage == null)
		{
			Debug.Log("tutorial stage GameObject not found!");
		}
		else
		{
			_t_stage = tg_stage.GetComponent<TutorialStage>();
		}
		if (_t_stage == null)
		{
			Debug.Log("stagemanager Component not found!");
		}
		
		GameObject tg_tutorial = GameObject.Find("/TutorialSystem");
		if (tg_tutorial == null)
		{
			Debug.Log(" TutorialSystem GameObject not found!");
		}
		else
		{
			_t_manager = tg_tutorial.GetComponent<TutorialManager>();
		}
		if (_t_manager == null)
		{
			Debug.Log("TutorialSystem Component not found!");
		}
		
		GameObject tg_net = GameObject.Find("/Tutorial/Vnet");
		if (tg_net == null)
		{
			Debug.Log("Vnet GameObject not found!");
		}
		else
		{
			_net 		= tg_net.GetComponent<Network>();
		}
		if (_net == null)
		{
			Debug.Log("Network Component not found!");
		}
		
		GameObject tg_ui = GameObject.Find("/UI");
		if (tg_ui == null)
		{
			Debug.Log(" Tutorial UI GameObject not found!");
		}
		else
		{
			_t_ui 		= tg_ui.GetComponent<TutorialUI>();
			_ui_Camera = tg_ui.transform.FindChild("UICamera").camera;
		}	
		if (_t_ui == null)
		{
			Debug.Log("Tutorial UI Component not found!");
		}
		
		GameObject tg_ui_tutorial = GameObject.Find("UITutorial_Panel");
		if (tg_ui_tutorial == null)
		{
			Debug.Log(" Tutorial UI GameObject not found!");
		}
		else
		{
			_t_ui_stage = tg_ui_tutorial.GetComponent<UITutorialStage>();
		}	
		if (_t_ui_stage == null)
		{
			Debug.Log("Tutorial UI Component not found!");
		}
		
		GameObject tg_cam = GameObject.Find("/MainCamera");
		if (tg_cam == null)
		{
			Debug.Log("MainCamera GameObject not found!");
		}
		else
		{
			_main_Camera = tg_cam.camera;
			_cam 		= tg_cam.GetComponent<CameraControl>();	
			
			// SoundManager is added to the main camera here and then fetched back.
			tg_cam.AddComponent("SoundManager");
			
			_gsound		= tg_cam.GetComponent<SoundManager>();
		}
		if (_cam == null)
		{
			Debug.Log("CameraControl Component not found!");
		}
		
		// This call follows the camera block, so it depends on MainCamera having been found and
		// SoundManager added.
		_gsound.PlayBGM(1);		
		
		GameObject tg_gEffect = GameObject.Find("/EffectManager");
		if(tg_gEffect == null)
		{
			Debug.Log (" EffectManager  GameObject not found!");
		}
		else
		{
			_gEffect 	= tg_gEffect.GetComponent<EffectManager>();
		}
		if(_gEffect == null)
		{
			Debug.Log ("EffectManager  Component not found!");
		}
	
	}
}
