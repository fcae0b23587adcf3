/*
 * Plays the enchant sequence that gathers source cards into one result card. Each EnchantSource
 * call creates an EnchantItem card at one of five fixed start slots and moves it to a shared end
 * point. MoveTweenEnd counts the arrivals, and after five it destroys slots 1 to 4 and shows the
 * white card. PlayEnchant shrinks and fades the given objects one after another, and the last fade
 * leads through EndTween, EndAlpha and ColorFinished, which flash the white card and fade in the
 * result label. Clicks go through ClickEndEnchantResult, which first starts the card flip and
 * later closes the view once the card reports _close_ui.
 */
using UnityEngine;

public class UIEnchantResult : MonoBehaviour {

    GameObject[] _enchant_Source;
    GameObject _enchant_Result;
    /// <summary>
    /// One start position per source slot, ordered left to right. EnchantSource and AddTweenPos
    /// index this with _sourceCount, so at most five sources fit in one sequence.
    /// </summary>
    private Vector3[] _moveStartPos = {new Vector3(-417, -50, -0.1f),new Vector3(-245, -50, -0.1f), new Vector3(-68, -50, -0.1f),  new Vector3(110, -50, -0.1f) ,new Vector3(288, -50, -0.1f)  };
    /// <summary>
    /// Shared end point of every move tween; EnchantResult also places the result card here.
    /// </summary>
    private Vector3 _moveEndPos = new Vector3(-68, 101, -0.1f);

    /// <summary>
    /// Length of each shrink and fade in PlayEnchant, and also the stagger between objects: with
    /// three objects, the last one starts at 0.4s and ends at 0.6s.
    /// </summary>
    private const float enchantEffectDuration = 0.2f;

    TweenAlpha whiteEffectTweenAlpha;

    UIEnchantItem uiEnchantItem;
    TweenScale enchantItemTweenScale;

    UISprite backBlack;

    /// <summary>
    /// Turns true when the result card's scale tween finishes (EndEnchantItemTween); until then
    /// ClickEndEnchantResult ignores clicks.
    /// </summary>
    bool aviableClick = false;
    GameObject enchantEffect;

    UILabel resultLabel;
    TweenAlpha tweenAlphaResultLabel;

    /// <summary>
    /// Next free source slot; EnchantSource increments it after each card, and MoveTweenEnd resets
    /// it to 0.
    /// </summary>
    int _sourceCount;
	GameObject _whiteCard;
	/// <summary>
	/// Number of finished move tweens; MoveTweenEnd acts once it reaches five.
	/// </summary>
	int endmove;
	// Use this for initialization
	void Awake () {
		_sourceCount = 0;
        SettingObject();
    }

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void SettingObject()
    {
        // Caches the white card, dark backdrop, effect object and result label by name, then
        // creates a hidden result card from the EnchantItem prefab as a child.
        // enchantItemTweenScale is first read from EnchantEffect and then replaced with the result
        // card's own TweenScale, so the field ends up referring to the card.
        Transform[] transforms = GetComponentsInChildren<Transform>();

        foreach (Transform t in transforms)
        {
            if (t.gameObject.name == "WhiteCard")
            {
				_whiteCard = t.gameObject;
				whiteEffectTweenAlpha = t.GetComponent<TweenAlpha>();
            }
            else if (t.gameObject.name == "BackBlack")
            {
                backBlack = t.GetComponent<UISprite>();
            }
            else if (t.gameObject.name == "EnchantEffect")
            {
                enchantEffect = t.gameObject;
                enchantEffect.SetActive(false);

                enchantItemTweenScale = enchantEffect.GetComponent<TweenScale>();
            }
            else if (t.gameObject.name == "Label")
            {
                resultLabel = t.GetComponent<UILabel>();
                tweenAlphaResultLabel = t.GetComponent<TweenAlpha>();

            }
        }


        string enchantItemPath = string.Empty;
        enchantItemPath = "UI/2/Prefabs/EnchantItem";

        _enchant_Result = Resources.Load(enchantItemPath) as GameObject;
        if (_enchant_Result == null)
        {
            Debug.Log("prefeb load fail  : " + enchantItemPath);
        } 

		_enchant_Result = Instantiate(_enchant_Result) as GameObject;
		_enchant_Result.transform.parent = transform;
        uiEnchantItem = _enchant_Result.GetComponent<UIEnchantItem>();

        enchantItemTweenScale = _enchant_Result.GetComponent<TweenScale>();

        EventDelegate tweenScale = new EventDelegate();
        tweenScale.target = this;
        tweenScale.methodName = "EndEnchantItemTween";
        // Registered here on this first instance. A result card built later by EnchantResult gets
        // its own EndEnchantItemTween callback there.
        enchantItemTweenScale.onFinished.Add(tweenScale);

        _enchant_Result.transform.localPosition = new Vector3(-8.37f, -1f , 0);
        _enchant_Result.SetActive(false);
    }

    public void PlayEnchant(GameObject[] gos)
    {
        // Every object gets a new scale and alpha tween that shrinks it to 0.1 and fades it to 0
        // over enchantEffectDuration, delayed by its index. Only the last object's fade calls
        // EndTween, so the next stage waits for the whole row. The array replaces _enchant_Source,
        // which InitEnchantCard later walks to undo these tweens.
        _enchant_Source = gos;
        for (int i = 0; i < gos.Length; ++i)
        {
            TweenScale tweenScale = gos[i].AddComponent<TweenScale>();
            TweenAlpha tweenAlpha = gos[i].AddComponent<TweenAlpha>();

            tweenScale.from = gos[i].transform.localScale;
            tweenScale.to = new Vector3(0.1f, 0.1f, 1f);
            tweenScale.duration = enchantEffectDuration;
            tweenScale.delay = enchantEffectDuration * i;
            tweenScale.style = UITweener.Style.Once;
            

            tweenAlpha.from = 1f;
            tweenAlpha.to = 0f;
            tweenAlpha.duration = enchantEffectDuration;
            tweenAlpha.delay = enchantEffectDuration * i;
            tweenAlpha.style = UITweener.Style.Once;

            if (i == gos.Length -1)
            {
                EventDelegate tweenAlpahFinish = new EventDelegate();
                tweenAlpahFinish.methodName = "EndTween";
                tweenAlpahFinish.target = this;
                tweenAlpha.onFinished.Add(tweenAlpahFinish);
            }
        }
    }

    void ClickEndEnchantResult()
    {
        // Two-step click handling, active only after the result card's scale tween has finished.
        // The first click starts the flip and hides the result label. A later click closes the
        // view through the lobby stage, but only once the flip has set _close_ui, so clicks during
        // the flip do nothing.
        if (aviableClick == true)
        {
            if (uiEnchantItem._tween_start == false)
            {
                uiEnchantItem.TweenStart();
                resultLabel.gameObject.SetActive(false);
            }
            else
            {
                if (uiEnchantItem._close_ui == true)
                {
                    StageLobby o_stage = (StageLobby)OutGame._stage.GetCurComponent();
                    o_stage.EnchantResultUnView();
                }
            }
        }
    }

    void EndTween()
    {
        // Runs after the last source has faded: makes the backdrop opaque and replays the white
        // card's alpha tween, with its first finish callback pointed at EndAlpha. onFinished must
        // already hold an entry, since index 0 is written directly.
        backBlack.alpha = 1f;

        whiteEffectTweenAlpha.enabled = true;
        whiteEffectTweenAlpha.onFinished[0].target = this;
        whiteEffectTweenAlpha.onFinished[0].methodName = "EndAlpha";
        whiteEffectTweenAlpha.ResetToBeginning();
    }

    void EndAlpha()
    {   
        // Second pass of the same alpha tween, now running from 1 to 0, with the callback moved to
        // ColorFinished; the enchant effect is switched on as the white fades.
        whiteEffectTweenAlpha.enabled = true;
        whiteEffectTweenAlpha.from = 1f;
        whiteEffectTweenAlpha.to = 0f;
        whiteEffectTweenAlpha.onFinished[0].methodName = "ColorFinished";
        whiteEffectTweenAlpha.ResetToBeginning();

        enchantEffect.SetActive(true);
    }

    public void InitEnchantCard()
    {
        // Undoes PlayEnchant on the source objects: restores full alpha, sets a fixed scale of 1.1
        // by 1, and removes the added tweens so a later PlayEnchant can add new ones.
        // UIEnchantItem.EndTween calls this when the flip completes.
        for (int i = 0; i < _enchant_Source.Length; ++i)
        {
            _enchant_Source[i].GetComponent<UIWidget>().alpha = 1f;

            _enchant_Source[i].transform.localScale = new Vector3(1.1f, 1f, 1f);

            TweenScale tweenScale = _enchant_Source[i].GetComponent<TweenScale>();
            TweenAlpha tweenAlpha = _enchant_Source[i].GetComponent<TweenAlpha>();
            Destroy(tweenScale);
            Destroy(tweenAlpha);
        }
    }

    public void PlayEnchantResult(int index)
    {
        // Shows the result card face-down and enables its scale tween, whose finish makes clicks
        // count. The index is stored on the card for HalfTween to read when it fills the face.
        _enchant_Result.SetActive(true);

        enchantItemTweenScale.enabled = true;

        uiEnchantItem.ShowCardBack();

        uiEnchantItem._index = index;
    }
    
    public void EnchantSource(int index, int depth)
    {
		// Builds one source card in slot _sourceCount: any existing result card is destroyed
		// first, and the new card is placed at that slot's start position, scaled by the UI width
		// and height factors, filled with card data and sent toward the end point. _enchant_Source
		// must already exist with room for the slot, since this method only writes into it.
		if(_enchant_Result != null)
		{
			Destroy(_enchant_Result);
			_enchant_Result = null;
		}
        string enchantItemPath = string.Empty;

        enchantItemPath = "UI/2/Prefabs/EnchantItem";
        _enchant_Source[_sourceCount] = Resources.Load(enchantItemPath) as GameObject;
        if (_enchant_Source[_sourceCount] == null)
        {
            Debug.Log("prefeb load fail  : " + enchantItemPath);
        }

        _enchant_Source[_sourceCount] = Instantiate(_enchant_Source[_sourceCount]) as GameObject;
        _enchant_Source[_sourceCount].transform.parent = transform;
        Vector3 movestartpos = Vector3.zero;
        movestartpos = _moveStartPos[_sourceCount];
        _enchant_Source[_sourceCount].transform.localPosition = movestartpos;

        Vector3 localScale;
        localScale.x = 1f * OutGame._ui._width_Scale;
        localScale.y = 1f * OutGame._ui._height_Scale;
        localScale.z = 1f;
        _enchant_Source[_sourceCount].transform.localScale = localScale;

        _enchant_Source[_sourceCount].GetComponent<UIEnchantItem>().EnchantItem(index,depth);
		// AddTweenPos runs before the increment because it reads the same slot.
		AddTweenPos();
		_sourceCount++;
    }
	
	
	public void EnchantResult(int index)
    {
        // Creates the result card at the end point with depth 0 and hooks EndEnchantItemTween onto
        // its scale tween. The white card's color tween is restarted and the white card is then
        // hidden.
        string enchantItemPath = string.Empty;

        enchantItemPath = "UI/2/Prefabs/EnchantItem";
        _enchant_Result = Resources.Load(enchantItemPath) as GameObject;
        if (_enchant_Result == null)
        {
            Debug.Log("prefeb load fail  : " + enchantItemPath);
        }

        _enchant_Result = Instantiate(_enchant_Result) as GameObject;
        _enchant_Result.transform.parent = transform;
        uiEnchantItem = _enchant_Result.GetComponent<UIEnchantItem>();
        enchantItemTweenScale = _enchant_Result.GetComponent<TweenScale>();
        EventDelegate tweenScaleFinish = new EventDelegate();
        tweenScaleFinish.target = this;
        tweenScaleFinish.methodName = "EndEnchantItemTween";
        enchantItemTweenScale.onFinished.Add(tweenScaleFinish);
        Vector3 movestartpos = Vector3.zero;
        movestartpos = _moveEndPos;
        _enchant_Result.transform.localPosition = movestartpos;

        Vector3 localScale;
        localScale.x = 1f * OutGame._ui._width_Scale;
        localScale.y = 1f * OutGame._ui._height_Scale;
        localScale.z = 1f;
		_enchant_Result.transform.localScale = localScale;

        _enchant_Result.GetComponent<UIEnchantItem>().EnchantItem(index, 0);
		_whiteCard.GetComponent<TweenColor>().ResetToBeginning();
		_whiteCard.GetComponent<TweenColor>().PlayForward();
		_whiteCard.SetActive(false);
    }

    public void AddTweenPos()
    {
        // One-second move from the current slot's start position to _moveEndPos. The finish is
        // reported through the eventReceiver and callWhenFinished pair, which calls MoveTweenEnd
        // on this object.
        TweenPosition tweenPos = _enchant_Source[_sourceCount].AddComponent<TweenPosition>();
        tweenPos.from = _moveStartPos[_sourceCount];
        tweenPos.to = _moveEndPos;
        tweenPos.duration = 1f;
        tweenPos.eventReceiver = transform.gameObject;
        tweenPos.callWhenFinished = "MoveTweenEnd";
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();
	}

    public void MoveTweenEnd()
    {
		endmove++;
		// Slots 1 to 4 are destroyed, and slot 0 is left in place at the end point. The counter is
		// reset here so the next sequence waits for all five arrivals again.
		if(endmove >= 5)
		{
			for(int i = 1; i < 5; ++i)
			{
				Destroy(_enchant_Source[i]);
			}
			// If the white card reference has been lost, everything is cached again; SettingObject
			// also creates another hidden result card when it runs.
			if(_whiteCard == null)
			{
				SettingObject();
			}

            // The white card takes the same width and height factors as the source cards.
            Vector3 localScale;
            localScale.x = 1f * OutGame._ui._width_Scale;
            localScale.y = 1f * OutGame._ui._height_Scale;
            localScale.z = 1f;
            _whiteCard.transform.localScale = localScale;
            _whiteCard.SetActive(true);
			_sourceCount = 0;
			endmove = 0;
		}
    }

    public void EndEnchantItemTween()
    {
        // Finish callback of the result card's scale tween; from here on, ClickEndEnchantResult
        // responds to clicks.
        aviableClick = true;
    }

    public void ColorFinished()
    {
        // Last step of the white flash: tells the lobby stage to play the result view and fades in
        // the result label, using entry 40 of the UI text table as its text.
        StageLobby o_stage = (StageLobby)OutGame._stage.GetCurComponent();
        o_stage.PlayEnchantResultView();

        resultLabel.text = Registry._uitext._uitext_info[40]._text;
        tweenAlphaResultLabel.enabled = true;
        tweenAlphaResultLabel.ResetToBeginning();
    }

}
