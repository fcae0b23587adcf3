/*
 * Drives the battle screen's on-screen controls: a next button, an attack-all button, two turn
 * banners, a sliding battle log, a warning text box and a card description list, all bound by
 * child name in SettingObject. Clicks on the next and attack-all buttons are passed to the stage
 * object picked by Registry._scene, but only while the gate flags set by ViewButton and
 * SetAttackInputPossible are true. Update runs two countdowns: the turn-title timer armed by
 * SetViewTurnTitle, which ends in EndTimer fading the banner, and a two-second timer that hides
 * the battle-start warning. Anything touching child objects needs SettingObject to have run first,
 * which Awake does; several public methods re-run it when a field is still null.
 */
using UnityEngine;

public class UINext : MonoBehaviour {
	
	/// <summary>
	/// Gate for ClickNext, written only by ViewButton, so next clicks are ignored until
	/// ViewButton(true) has been called.
	/// </summary>
	private bool _click_active;
	private GameObject _obj_Button;
	private GameObject _obj_BackGround;
	private GameObject _obj_Second;
	
	private GameObject _obj_myturn;
	private GameObject _obj_enemyturn;
	
	/// <summary>
	/// _viewTimeB arms the turn-title countdown and _viewTimeF holds its remaining seconds; both
	/// are written through SetTimer and counted down in TimerCheck.
	/// </summary>
	private bool _viewTimeB;
	private float _viewTimeF;
	
	private GameObject _obj_TurnBack;
	private GameObject _label_Turn;
	
	private GameObject _ef_spr_Next;

	private GameObject _btn_AttackAll;
	private GameObject _btn_Back_Attack;
	private GameObject _eff_Attack;
	/// <summary>
	/// Gate for ClickAttackAll; SetAttackInputPossible sets it and an accepted click clears it, so
	/// each enable allows one all-attack.
	/// </summary>
	private bool _attack_passible;
	
	private GameObject _textlog_Battle;
	private GameObject _button_Toggle;
	private GameObject _button_Toggle_Back;
	/// <summary>
	/// True while the battle log is slid open; ClickLogPingPong flips it on every call.
	/// </summary>
	private bool _view_Log;
	
	private GameObject _label_WarningLabel;
	private GameObject _list_CardDesc;
	
	private GameObject _next_button_group;
	private GameObject _back_Black;
	
	/// <summary>
	/// Set in Start; before that ShowBtn only records the wanted visibility in _show, and Start
	/// then applies it.
	/// </summary>
	private bool start;
	
	private GameObject _label_Next;
	
	private GameObject _spr_TextBG;
	private GameObject _text_Label;
	
	/// <summary>
	/// True while Update is counting down to hide the battle-start warning.
	/// </summary>
	private bool _view_battlewarning;
	
	/// <summary>
	/// Index 0 marks the player banner as shown, index 1 the enemy banner; EndTimer fades whichever
	/// is set, checking index 0 first.
	/// </summary>
	private bool[] _turnview = new bool[2];
	
	private bool _show = true;

	/// <summary>
	/// Seconds left before Update hides the battle-start warning; ViewWarnning puts it back to 2 on
	/// every call.
	/// </summary>
	private float _view_battlewarning_time = 2.0f;

	void Awake()
	{
		_attack_passible = false;

		// The lookup has to come first, because every following line dereferences a field that
		// SettingObject fills.
		SettingObject();

		_turnview[0] = false;
		_turnview[1] = false;

		_textlog_Battle.GetComponent<UITextList>().Clear();
		_view_Log = false;

		_label_WarningLabel.GetComponent<UILabel>().text = string.Empty;

		string str;
		// The next-button caption comes from the localized UI text table, indexed by a UITextIndex
		// value.
		str = Registry._uitext._uitext_info[(int)UITextIndex.NEXT_NEXTBTN]._text;
		_label_Next.GetComponent<UILabel>().text = str;
		
		_spr_TextBG.SetActive(false);
		
		_text_Label.GetComponent<UILabel>().text = string.Empty;
	}

	// Use this for initialization
	void Start () {
		start = true;
		ShowBtn(_show);
	}

	void Update ()
	{
		// When the armed timer runs out, TimerCheck disarms it and starts the banner fade.
		if( _viewTimeB == true )
		{
			TimerCheck();
		}
		
		if( _view_battlewarning == true )
		{
			// For example, at 60 frames per second the two seconds run out after about 120 frames;
			// the flag is not cleared here, so from then on the box is hidden again every frame
			// until ViewWarnning changes it.
			_view_battlewarning_time -= Time.deltaTime;
			
			if( _view_battlewarning_time <= 0.0f )
			{
				_spr_TextBG.SetActive(false);
				
				string str = string.Empty;
				_text_Label.GetComponent<UILabel>().text = str;
			}
		}
	}

	/// <summary>
	/// Scans this object and its active descendants and stores each one whose name matches a known
	/// child; with a repeated name the last one visited wins, and a name that is never found leaves
	/// its field null.
	/// </summary>
	public void SettingObject()
	{
		Transform[] arr = GetComponentsInChildren<Transform>();

		foreach( Transform var in arr )
		{
			if( var.gameObject.name == "Next_Button" )
			{
				_obj_Button = var.gameObject;
			}
			else if( var.gameObject.name == "Btn_Background" )
			{
				_obj_BackGround = var.gameObject;
			}
			else if( var.gameObject.name == "SecondLabel" )
			{
				_obj_Second = var.gameObject;
			}
			else if( var.gameObject.name == "SprMyTurn" )
			{
				_obj_myturn = var.gameObject;
			}
			else if( var.gameObject.name == "SprEnemyTurn" )
			{
				_obj_enemyturn = var.gameObject;
			}
			else if( var.gameObject.name == "Spr_TurnBack" )
			{
				_obj_TurnBack = var.gameObject;
			}
			else if( var.gameObject.name == "NextEffect" )
			{
				_ef_spr_Next = var.gameObject;
			}
			else if( var.gameObject.name == "Attack_Back" )
			{
				_btn_Back_Attack = var.gameObject;
			}
			else if( var.gameObject.name == "AttackEffect" )
			{
				_eff_Attack = var.gameObject;
			}
			else if( var.gameObject.name == "Attack_Button" )
			{
				_btn_AttackAll = var.gameObject;
			}
			else if( var.gameObject.name == "BattleTextLog" )
			{
				_textlog_Battle = var.gameObject;
			}
			else if( var.gameObject.name == "But" )
			{
				_button_Toggle = var.gameObject;
			}
			else if( var.gameObject.name == "LogButBack" )
			{
				_button_Toggle_Back = var.gameObject;
			}
			else if( var.gameObject.name == "WarningLabel" )
			{
				_label_WarningLabel = var.gameObject;
			}
			else if( var.gameObject.name == "CardDescription" )
			{
				_list_CardDesc = var.gameObject;
			}
			else if( var.gameObject.name == "NextButtonGroup" )
			{
				_next_button_group = var.gameObject;
				
				// Back_Black is looked up directly under NextButtonGroup and hidden at once, so
				// the dimming overlay starts off.
				_back_Black = var.FindChild("Back_Black").gameObject;
				_back_Black.SetActive(false);
			}
			else if( var.gameObject.name == "Tex_Label" )
			{
				_text_Label = var.gameObject;
			}
			else if( var.gameObject.name == "Turn_Label" )
			{
				_label_Turn = var.gameObject;
			}
			else if( var.gameObject.name == "Next_Label" )
			{
				_label_Next = var.gameObject;
			}
			else if( var.gameObject.name == "Spr_TexBG" )
			{
				_spr_TextBG = var.gameObject;
			}
		}
	}
	
	/// <summary>
	/// Shows or hides the dimming overlay; hiding also puts the next button's label, background and
	/// effect back to depths 19, 18 and 17, undoing the 33, 32 and 31 set by GetNextBtnArrowPos.
	/// </summary>
	public void SetBackBlackActive( bool active )
	{
		_back_Black.SetActive(active);

		if( active == false )
		{
			_label_Next.GetComponent<UILabel>().depth = 19;
			_obj_BackGround.GetComponent<UISprite>().depth = 18;
			_ef_spr_Next.GetComponent<UISprite>().depth = 17;
		}
	}

	/// <summary>
	/// Passes a next click to the current StageBattle in the in-game scene, the current
	/// StageNetBattle in the network scene, or the tutorial singleton; in any other scene, or while
	/// the gate is closed, nothing happens.
	/// </summary>
	public void ClickNext()
	{
		if( _click_active == true )
		{
			if( Registry._scene == GameScene._Scene_InGame )
			{
				StageBattle stage = (StageBattle)InGame._stage.GetCurComponent();
				stage.ClickNextState();
			}
			else if( Registry._scene == GameScene._Scene_NetGame )
			{
				StageNetBattle stage = (StageNetBattle)NetGame._stage.GetCurComponent(); 
				stage.ClickNextState();
			}
			else if( Registry._scene == GameScene._Scene_Tutorial )
			{
				TutorialStage.getInstance().ClickNextBtn();
			}
		}
	}

	/// <summary>
	/// Opening swaps the toggle sprites to the close image and plays the slide forward; closing
	/// swaps them to the open image and plays the same slide in reverse.
	/// </summary>
	public void ClickLogPingPong()
	{
		if( _view_Log == false )
		{
			_button_Toggle.GetComponent<UIImageButton>().normalSprite = "btn_logclose";
			_button_Toggle.GetComponent<UIImageButton>().hoverSprite = "btn_logclose";
			_button_Toggle.GetComponent<UIImageButton>().pressedSprite = "btn_logclose";

			_button_Toggle_Back.GetComponent<UISprite>().spriteName = "btn_logclose";

			TweenPosition tween_log;
			// The tween is created on first use, moving from x 636 to x 313 at y 316 over half a
			// second, and then reused, so opening and closing run one tween in both directions.
			if( _textlog_Battle.GetComponent<TweenPosition>() == null )
			{
				tween_log = _textlog_Battle.AddComponent<TweenPosition>();
				tween_log.from = new Vector3(636.0f, 316.0f, 0.0f);
				tween_log.to = new Vector3(313.0f, 316.0f, 0.0f);
				tween_log.duration = 0.5f;
			}
			else
			{
				tween_log = _textlog_Battle.GetComponent<TweenPosition>();
			}

			_textlog_Battle.GetComponent<TweenPosition>().PlayForward();

			_view_Log = true;
		}
		else if( _view_Log == true )
		{
			_button_Toggle.GetComponent<UIImageButton>().normalSprite = "btn_logopen";
			_button_Toggle.GetComponent<UIImageButton>().hoverSprite = "btn_logopen";
			_button_Toggle.GetComponent<UIImageButton>().pressedSprite = "btn_logopen";

			_button_Toggle_Back.GetComponent<UISprite>().spriteName = "btn_logopen";

			TweenPosition tween_log;
			// Same lazy creation as the opening branch, so a close that comes first still has a
			// tween to reverse.
			if( _textlog_Battle.GetComponent<TweenPosition>() == null )
			{
				tween_log = _textlog_Battle.AddComponent<TweenPosition>();
				tween_log.from = new Vector3(636.0f, 316.0f, 0.0f);
				tween_log.to = new Vector3(313.0f, 316.0f, 0.0f);
				tween_log.duration = 0.5f;
			}
			else
			{
				tween_log = _textlog_Battle.GetComponent<TweenPosition>();
			}
			_textlog_Battle.GetComponent<TweenPosition>().PlayReverse();
			
			_view_Log = false;
		}
	}

	/// <summary>
	/// Besides setting the click gate, swaps the background and button sprites between the lit and
	/// plain images and shows or hides the glow effect to match.
	/// </summary>
	public void ViewButton( bool active )
	{
		// Re-runs the child lookup when these fields are still unset.
		if( _obj_Button == null || _obj_BackGround == null )
		{
			SettingObject();
		}

		_click_active = active;

		if( active == true )
		{
			//라이트 들어옴
			_obj_BackGround.GetComponent<UISprite>().spriteName = "btn_next_activated";

			_obj_Button.GetComponent<UIImageButton>().normalSprite = "btn_next_activated";
			_obj_Button.GetComponent<UIImageButton>().hoverSprite = "btn_next_over";
			_obj_Button.GetComponent<UIImageButton>().pressedSprite = "btn_next";
			
			_ef_spr_Next.SetActive(true);
		}
		else if( active == false )
		{
			//라이트 나옴
			_obj_BackGround.GetComponent<UISprite>().spriteName = "btn_next";

			_obj_Button.GetComponent<UIImageButton>().normalSprite = "btn_next";
			_obj_Button.GetComponent<UIImageButton>().hoverSprite = "btn_next";
			_obj_Button.GetComponent<UIImageButton>().pressedSprite = "btn_next";
			
			_ef_spr_Next.SetActive(false);
		}
	}

	/// <summary>
	/// With view false the label reads 0 whatever sec is: SetLeftSecond(true, 7) shows 7,
	/// SetLeftSecond(false, 7) shows 0.
	/// </summary>
	public void SetLeftSecond( bool view, int sec = 0 )
	{
		if( _obj_Second == null )
		{
			SettingObject();
		}

		if( view == true )
		{

			_obj_Second.GetComponent<UILabel>().text = sec.ToString();
		}
		else
		{
			_obj_Second.GetComponent<UILabel>().text = "0";
		}
	}
	
	/// <summary>
	/// Hides both turn banners and disables attack-all, which also switches its sprites to the
	/// plain image.
	/// </summary>
	public void TurnTextFirstView()
	{
		_obj_myturn.SetActive(false);
        _obj_enemyturn.SetActive(false);

		SetAttackInputPossible(false);
	}
	
	/// <summary>
	/// back 0 or 1 picks one of two background sprites and any other value keeps the current one;
	/// text 0 to 7 picks the phase line placed after the ready text and the turn number.
	/// </summary>
	public void TurnPhaseTextView( int back, int text, int turncount )
	{
		if( _obj_TurnBack == null )
		{
			SettingObject();
		}

		//텍스트 출력
		if( back == 0 )
		{
			_obj_TurnBack.GetComponent<UISprite>().spriteName = "bg_turntext1";
		}
		else if( back == 1 )
		{
			_obj_TurnBack.GetComponent<UISprite>().spriteName = "bg_turntext2";
		}
        string str = string.Empty;
		// Example: text 1 with turncount 3 gives the TURN_TURNREADY text, then 3, a newline, then
		// the TURN_DRAW text; a text outside 0 to 7 leaves str empty and clears the label.
		switch( text )
		{
			case 0:
			{
				str = Registry._uitext._uitext_info[(int)UITextIndex.TURN_TURNREADY]._text;
				str += turncount.ToString() + "\n";
				str += Registry._uitext._uitext_info[(int)UITextIndex.TURN_SHUFFLE]._text;
			}
			break;
			case 1:
			{
				str = Registry._uitext._uitext_info[(int)UITextIndex.TURN_TURNREADY]._text;
				str += turncount.ToString() + "\n";
				str += Registry._uitext._uitext_info[(int)UITextIndex.TURN_DRAW]._text;
			}
			break;
			case 2:
			{
				str = Registry._uitext._uitext_info[(int)UITextIndex.TURN_TURNREADY]._text;
				str += turncount.ToString() + "\n";
				str += Registry._uitext._uitext_info[(int)UITextIndex.TURN_CORECHARGE]._text;
			}
			break;
			case 3:
			{
				str = Registry._uitext._uitext_info[(int)UITextIndex.TURN_TURNREADY]._text;
				str += turncount.ToString() + "\n";
				str += Registry._uitext._uitext_info[(int)UITextIndex.TURN_COREPLACE]._text;
			}
			break;
			case 4:
			{
				str = Registry._uitext._uitext_info[(int)UITextIndex.TURN_TURNREADY]._text;
				str += turncount.ToString() + "\n";
				str += Registry._uitext._uitext_info[(int)UITextIndex.TURN_WINCHECK]._text;
			}
			break;
			case 5:
			{
				str = Registry._uitext._uitext_info[(int)UITextIndex.TURN_TURNREADY]._text;
				str += turncount.ToString() + "\n";
				str += Registry._uitext._uitext_info[(int)UITextIndex.TURN_POP]._text;
			}
			break;
			case 6:
			{
				str = Registry._uitext._uitext_info[(int)UITextIndex.TURN_TURNREADY]._text;
				str += turncount.ToString() + "\n";
				str += Registry._uitext._uitext_info[(int)UITextIndex.TURN_MAGIC]._text;
			}
			break;
			case 7:
			{
				str = Registry._uitext._uitext_info[(int)UITextIndex.TURN_TURNREADY]._text;
				str += turncount.ToString() + "\n";
				str += Registry._uitext._uitext_info[(int)UITextIndex.TURN_ATTACKANDDIE]._text;
			}
			break;
		}
		
		_label_Turn.GetComponent<UILabel>().text = str;
	}

	/// <summary>
	/// Shows the player banner for type 0 or the enemy banner for type 1, marks it in _turnview,
	/// and arms a 1.5-second timer after which EndTimer fades it.
	/// </summary>
	public void SetViewTurnTitle(int type)
	{
		if( type == 0 )
		{
			_obj_myturn.SetActive(true);
			
			_turnview[0] = true;
			_turnview[1] = false;
			
			// A TweenAlpha left by an earlier fade is reset to its start and removed, so the
			// banner shows at full alpha; EndTimer adds a new one when the timer ends.
			if( _obj_myturn.GetComponent<TweenAlpha>() != null )
			{
				_obj_myturn.GetComponent<TweenAlpha>().ResetToBeginning();
				Destroy(_obj_myturn.transform.GetComponent<TweenAlpha>());
			}
		}
		else if( type == 1 )
		{
			_obj_enemyturn.SetActive(true);
			
			_turnview[0] = false;
			_turnview[1] = true;
			
			if( _obj_enemyturn.GetComponent<TweenAlpha>() != null )
			{
				_obj_enemyturn.GetComponent<TweenAlpha>().ResetToBeginning();
				Destroy(_obj_enemyturn.transform.GetComponent<TweenAlpha>());
			}
		}

		// Armed for any type, so with a type other than 0 or 1 the fade later falls on whichever
		// banner _turnview still marks.
		SetTimer(1.5f, true);
	}

	/// <summary>
	/// Writes the countdown seconds and whether Update runs it; SetTimer(0, false) disarms it.
	/// </summary>
	public void SetTimer( float time, bool type )
	{
		_viewTimeF = time;
		_viewTimeB = type;
	}

	/// <summary>
	/// Fades the marked banner from alpha 1 to 0 over 1.2 seconds, reusing its TweenAlpha or adding
	/// one; it does not deactivate the banner, and does nothing when neither flag is set.
	/// </summary>
	public void EndTimer()
	{
		TweenAlpha tweenalpha;
		if( _turnview[0] == true )
		{
			if( _obj_myturn.GetComponent<TweenAlpha>() != null )
			{
				tweenalpha = _obj_myturn.GetComponent<TweenAlpha>();
			}
			else
			{
				tweenalpha = _obj_myturn.AddComponent<TweenAlpha>();
			}
			
			tweenalpha.from = 1.0f;
			tweenalpha.to = 0.0f;
			tweenalpha.duration = 1.2f;
			tweenalpha.ResetToBeginning();
			tweenalpha.PlayForward();
		}
		else if( _turnview[1] == true )
		{
			if( _obj_enemyturn.GetComponent<TweenAlpha>() != null )
			{
				tweenalpha = _obj_enemyturn.GetComponent<TweenAlpha>();
			}
			else
			{
				tweenalpha = _obj_enemyturn.AddComponent<TweenAlpha>();
			}
			
			tweenalpha.from = 1.0f;
			tweenalpha.to = 0.0f;
			tweenalpha.duration = 1.2f;
			tweenalpha.ResetToBeginning();
			tweenalpha.PlayForward();
		}
	}
	
	/// <summary>
	/// Subtracts the frame time and returns the seconds left, or 0 when unarmed or expired; on
	/// expiry it disarms before calling EndTimer, so the fade starts once. Example: 1.5 seconds at
	/// 0.02 per frame expires around the 75th call.
	/// </summary>
	public float TimerCheck()
	{
		float time = 0.0f;
		if( _viewTimeB == true )
		{
			_viewTimeF -= Time.deltaTime;
			time = _viewTimeF;
			if( _viewTimeF <= 0 )
			{
				SetTimer(0.0f, false);
				time = 0.0f;
				EndTimer();
			}
		}

		return( time );
	}

	/// <summary>
	/// Sends one all-attack request to the tutorial singleton, the network stage, or for any other
	/// scene the local StageBattle; ignored while the gate is closed.
	/// </summary>
	public void ClickAttackAll()
	{
		if(_attack_passible == false)
		{
			return;
		}
		
		if( Registry._scene == GameScene._Scene_Tutorial )
		{
			TutorialStage.getInstance().ClickEventAllAttack();
		}
		else if( Registry._scene == GameScene._Scene_NetGame )
		{
			StageNetBattle stage = (StageNetBattle)NetGame._stage.GetCurComponent(); 
			stage.ClickEventAllAttack();
		}
		else
		{
			//플레이어가 몬스터에게 일괄 어택
			StageBattle stage = (StageBattle)InGame._stage.GetCurComponent();
			stage.ClickEventAllAttack();
		}
		
		// Only the gate is cleared here; the button keeps its lit sprites and effect until
		// SetAttackInputPossible(false) is called.
		_attack_passible = false;
	}

	/// <summary>
	/// Sets the gate and its look together: lit sprites and the attack effect when true, plain
	/// sprites and no effect when false.
	/// </summary>
	public void SetAttackInputPossible( bool poss )
	{
		_attack_passible = poss;
		
		if( _attack_passible == true )
		{
			//라이트 들어옴
			_btn_Back_Attack.GetComponent<UISprite>().spriteName = "btn_attack_activated";
			
			_btn_AttackAll.GetComponent<UIImageButton>().normalSprite = "btn_attack_activated";
			_btn_AttackAll.GetComponent<UIImageButton>().hoverSprite = "btn_attack_activated";
			_btn_AttackAll.GetComponent<UIImageButton>().pressedSprite = "btn_attack_over";
			
			_eff_Attack.SetActive(true);
		}
		else if( _attack_passible == false )
		{
			//라이트 나옴
			_btn_Back_Attack.GetComponent<UISprite>().spriteName = "btn_attack";
			
			_btn_AttackAll.GetComponent<UIImageButton>().normalSprite = "btn_attack";
			_btn_AttackAll.GetComponent<UIImageButton>().hoverSprite = "btn_attack";
			_btn_AttackAll.GetComponent<UIImageButton>().pressedSprite = "btn_attack";
			
			_eff_Attack.SetActive(false);
		}
	}

	/// <summary>
	/// Adds the text as a new entry in the battle log's UITextList.
	/// </summary>
	public void AddTextLog( int index, string text )
	{
		string _writeText = text;
		
		_textlog_Battle.GetComponent<UITextList>().Add(_writeText);
	}
	
	/// <summary>
	/// Shows the localized text for index in the text box, or with reset true hides the box and
	/// clears the label. Only STEP_BATTLESTART starts the two-second auto-hide; any other index, a
	/// reset included, stops it, so other warnings stay until replaced or reset.
	/// </summary>
	public void ViewWarnning( UITextIndex index, bool reset = false )
	{
		string warnning = string.Empty;
		
		//초기화
		if( reset == true )
		{
			warnning = string.Empty;
			_spr_TextBG.SetActive(false);
		}
		else
		{
			warnning = Registry._uitext._uitext_info[(int)index]._text;
			_spr_TextBG.SetActive(true);
		}
		
		_text_Label.GetComponent<UILabel>().text = warnning;
		
		if( index == UITextIndex.STEP_BATTLESTART )
		{
			_view_battlewarning = true;
			_view_battlewarning_time = 2.0f;
		}
		else
		{
			_view_battlewarning = false;
			_view_battlewarning_time = 2.0f;
		}
	}
	
	/// <summary>
	/// Pushes the card's description into the scrolling list, skipping it when the lookup returns
	/// the literal text Null.
	/// </summary>
	public void CardMagicDescription( int cardIndex )
	{
		string str = string.Empty;
		if( Registry._scene == GameScene._Scene_Tutorial )
		{
			str = Registry._cardinfo.GetCardDesc(cardIndex);
		}
		else
		{
			str = Registry._cardinfo.GetCardDesc(cardIndex);
		}

		if( str != "Null" )
		{
			_list_CardDesc.GetComponent<TextListScroll>().NewText( str );
		}
	}
	
	/// <summary>
	/// Before Start has run the value is only stored, and Start applies it; afterwards it is
	/// applied at once.
	/// </summary>
	public void ShowBtn( bool bShow )
	{
		_show = bShow;
		
		if( start )
		{
			_next_button_group.SetActive(_show);
		}
	}
	
	/// <summary>
	/// Shows the dimming overlay at depth 20, so only widgets drawn above that depth stay
	/// uncovered.
	/// </summary>
	public void AllAttackBtnHightLight()
	{
		SetBackBlackActive( true );
		
		_back_Black.GetComponent<UISprite>().depth = 20;
	}
	
	/// <summary>
	/// Raises the overlay to depth 30 with the next button's label, background and effect above it
	/// at 33, 32 and 31, then returns the button's local position 80 units higher: a button at
	/// (400, -300, 0) gives (400, -220, 0). SetBackBlackActive(false) restores the lower depths.
	/// </summary>
	public Vector3 GetNextBtnArrowPos()
	{
		_back_Black.GetComponent<UISprite>().depth = 30;
		
		_label_Next.GetComponent<UILabel>().depth = 33;
		_obj_BackGround.GetComponent<UISprite>().depth = 32;
		_ef_spr_Next.GetComponent<UISprite>().depth = 31;
		
		Vector3 pos = _obj_Button.transform.localPosition; 
		pos.y += 80;
		
		SetBackBlackActive(true);
		
		return pos;
	}
}
