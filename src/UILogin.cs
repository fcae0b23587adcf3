/*
 * Controls the login screen's widgets: an update label with a progress slider, a sliding login
 * panel, a game-start button, a status label and a version label. SettingObject finds them by
 * child name in Awake, and Awake then hides them all. Other code shows them and feeds values
 * through the public methods, and the start button hands off to the StageLogin held by
 * FirstGame._stage.
 */
using UnityEngine;

public class UILogin : MonoBehaviour {
	GameObject updateLabel = null;
	GameObject updateProgress = null;
	
	/// <summary>
	/// True while the update widgets are shown. SetUpdateLabel ignores values at other times.
	/// </summary>
	bool progress = false;
	
	GameObject _panel_Login = null;
	GameObject _back_OpenClose = null;
	
	/// <summary>
	/// True while the login panel is open. Each ClickOpenCloseLogin flips it.
	/// </summary>
	bool _mode_LoginPanel = false;
	GameObject _btn_GameStart = null;
	GameObject _label_StatusLogin = null;
	
	UILabel _label_version = null;
	
	void Awake() {
		SettingObject();
		progress = false;
		ViewUpdateLabel(false);
		
		_mode_LoginPanel = false;
		
		ViewGameStart(false);
		ViewStatusLoginLabel(false);
		
		_panel_Login.SetActive(false);
		
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void ViewUpdateLabel(bool view) {
		this.updateLabel.SetActive(view);
		this.updateProgress.SetActive(view);
		this.progress = view;
	}
	
	public void SetUpdateLabel(float prog) {
		if(progress) {
			updateProgress.GetComponent<UISlider>().value = prog;
		}
	}
	
	/// <summary>
	/// Opening sets the toggle background's z rotation to 0 and plays the panel's slide forward.
	/// Closing sets it to 180 and plays the slide in reverse. The first call adds a TweenPosition
	/// from x -880 to 0 over 0.5 seconds, and later calls reuse it, so closing runs the same slide
	/// backwards.
	/// </summary>
	public void ClickOpenCloseLogin() {
		if(_mode_LoginPanel == false) {
			Vector3 back_euler = _back_OpenClose.transform.localEulerAngles;
			back_euler.z = 0f;
			_back_OpenClose.transform.localEulerAngles = back_euler;
			
			TweenPosition twe_pos;
			if(_panel_Login.GetComponent<TweenPosition>() == null) {
				twe_pos = _panel_Login.AddComponent<TweenPosition>();
				twe_pos.from = new Vector3(-880f, 0f, 0f);
				twe_pos.to = new Vector3(0f,0f, 0f);
				twe_pos.duration = 0.5f;
			} else {
				twe_pos = _panel_Login.GetComponent<TweenPosition>();
			}
			_panel_Login.GetComponent<TweenPosition>().method = UITweener.Method.EaseInOut;
			_panel_Login.GetComponent<TweenPosition>().PlayForward();
			_mode_LoginPanel = true;
		} 
		else if(_mode_LoginPanel == true) {
			Vector3 back_euler = _back_OpenClose.transform.localEulerAngles;
			back_euler.z = 180f;
			_back_OpenClose.transform.localEulerAngles = back_euler;
			
			TweenPosition twe_pos;
			if(_panel_Login.GetComponent<TweenPosition>() == null) {
				twe_pos = _panel_Login.AddComponent<TweenPosition>();
				twe_pos.from = new Vector3(0f,0f,0f);
				twe_pos.to = new Vector3(-880f,0f,0f);
				twe_pos.duration = 0.5f;
			} else {
				twe_pos = _panel_Login.GetComponent<TweenPosition>();
			}
			_panel_Login.GetComponent<TweenPosition>().method = UITweener.Method.EaseInOut;
			_panel_Login.GetComponent<TweenPosition>().PlayReverse();
			_mode_LoginPanel = false;
		}
	}
	
	public void GoGameStart() {
		// The cast throws if the current stage component is not a StageLogin.
		StageLogin stage = (StageLogin) FirstGame._stage.GetCurComponent();
		stage.LoginButtonStart();
	}
	
	
	public void ViewGameStart(bool view) {
		_btn_GameStart.SetActive(view);
	}
	
	/// <summary>
	/// Because the text defaults to empty, hiding the label also clears its message.
	/// </summary>
	public void ViewStatusLoginLabel(bool view, string str = "") {
		_label_StatusLogin.SetActive(view);
		_label_StatusLogin.GetComponent<UILabel>().text = str;
	}
	
	public void SetLoginVersion(string version) {
		_label_version.text = version;
	}
	
	public void SettingObject() {
		Transform[] trans = GetComponentsInChildren<Transform>();
		foreach(Transform tr in trans) {
			if(tr.gameObject.name == "Updating_Label") {
				this.updateLabel = tr.gameObject;
			}
			else if(tr.gameObject.name == "LoadProgressBar") {
				this.updateProgress = tr.gameObject;
			}
			else if(tr.gameObject.name == "LoginBasePanel") {
				_panel_Login = tr.gameObject;
			}
			else if(tr.gameObject.name == "LoginOpenBack") {
				_back_OpenClose = tr.gameObject;
			}
			else if(tr.gameObject.name == "GameStartBtn") {
				_btn_GameStart = tr.gameObject;
			}
			else if(tr.gameObject.name == "Version_Label") {
				_label_version = tr.gameObject.GetComponent<UILabel>();
			}
			else if(tr.gameObject.name == "StatusLabel") {
				_label_StatusLogin = tr.gameObject;
			}
		}
	}
}
