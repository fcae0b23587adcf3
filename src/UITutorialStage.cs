/*
 * Drives the tutorial overlay: at Start it finds its popup, finger, arrow and dimming children by
 * name, hides them, and loads one effect prefab. Tutorial code then calls the public methods to
 * show message popups, arrows, finger gestures and highlights on card stats or player stats. A
 * highlight raises UI depth values above the dark card_back_balck backdrop and spawns a copy of
 * the effect prefab at a fixed position; the Return methods restore the default depths. When the
 * card effect stops playing its card_drag clip, Update hides it and advances the tutorial to its
 * next step.
 */
using UnityEngine;

public class UITutorialStage : MonoBehaviour
{
    /// <summary>
    /// Found in Start from the child named "arrow"; moved by ShowArrow and ShowArrowWorld.
    /// </summary>
    private Transform arrow;
    private GameObject finger_slide;
    private Transform finger_arrow;
    /// <summary>
    /// Tween on the "finger_slide" child; its endpoints are swapped for inverse slides.
    /// </summary>
    private TweenPosition finger_tween;
    private SpriteEffect finger_touch;

    /// <summary>
    /// Root of the message box; moved to a different spot per message type.
    /// </summary>
    private GameObject popup;
    private TextEffect popupLabel;
    private UILabel popupTitleLabel;

    /// <summary>
    /// Dark backdrop switched on and off together with popup by ShowPopup.
    /// </summary>
    private GameObject backBlack;

    /// <summary>
    /// Bobbing tween on the arrow, set each time from the arrow's current spot to 2 units lower.
    /// </summary>
    private TweenPosition tweenPosition;

    private GameObject tutorialConversationGroup;
    private GameObject tutorialPurposeGroup;
    private UILabel tutorialPurposeTitleLabel;
    private TextEffect tutorialPurposeLabel;
    private TweenScale tutorialPurposeTweenScale;

    /// <summary>
    /// Local tween endpoints of the finger slide: normal slides go from this point to
    /// fingerTweenTo, inverse slides the other way.
    /// </summary>
    private Vector3 fingerTweenFrom = new Vector3(9.5f, -55f);
    private Vector3 fingerTweenTo = new Vector3(9.5f, -6f);

    /// <summary>
    /// Conversation box positions filled in Start and picked by a message's _msgboxpos, which must
    /// be 0, 1 or 2.
    /// </summary>
    private readonly Vector3[] msgBoxPos = new Vector3[3];

    /// <summary>
    /// Popup position used only for PURPOSE messages.
    /// </summary>
    private Vector3 msgBoxPosPurpose = new Vector3(-360f, 114f, 0f);

    /// <summary>
    /// Public reference that must be assigned before Start, which deactivates its object.
    /// </summary>
    public TweenScale showCardTweenScale;

    /// <summary>
    /// Update watches this animation and advances the tutorial once its card_drag clip stops.
    /// </summary>
    public Animation card_effect;
    /// <summary>
    /// Backdrop shown behind highlighted items; its parent also receives every spawned highlight
    /// effect.
    /// </summary>
    public GameObject card_back_balck;
    public UISprite spr_atk;
    public UISprite spr_def;
    public UISprite spr_mana;
    public UISprite spr_hp;
    public UISprite spr_shield;
    public UISprite spr_player_mana;
    public UISprite spr_left_card;
    public UISprite spr_player_back;

    public GameObject playerUI;
    public UILabel label_hp;
    public UILabel label_shield;
    public UILabel label_mana;
    public UILabel label_left_card;

    public GameObject effectObject;

	/// <summary>
	/// Numeric values match the index passed to CardHighLight and the order of effectPos; Max means
	/// nothing is highlighted yet.
	/// </summary>
	private enum CARD_HIGH_LIGHT_TYPE
	{
		Atk,Def,Mana,
		Max,
	};

    /// <summary>
    /// Effect positions indexed by the CardHighLight index: Atk, Def, Mana in that order.
    /// </summary>
    private Vector3[] effectPos = new Vector3[3]
    {
        new Vector3(-396.5f,1543.8f,0),
        new Vector3(2210,1595f,0),
        new Vector3(1510f,6714f,0),
    };

    /// <summary>
    /// Last highlighted card stat, so ReturnHighLight knows which sprite to shrink back; starting
    /// at Max makes the first reset tween nothing.
    /// </summary>
    private CARD_HIGH_LIGHT_TYPE eBeforeHighLightType = CARD_HIGH_LIGHT_TYPE.Max;

    /// <summary>
    /// Numeric values match the PlayerHighLight index and the order of playerEffectPos: Hp, Shield,
    /// Mana, LeftCard.
    /// </summary>
    enum PLAYER_HIGH_LIGHT_TYPE
    {
        Hp,Shield,Mana,LeftCard,
        Max,
    };

    /// <summary>
    /// Effect positions indexed by the PlayerHighLight index; PlayerTwoHighLight uses the first
    /// two, for Hp and Shield.
    /// </summary>
    private Vector3[] playerEffectPos = new Vector3[4]
    {
        new Vector3(6946f,-3390f,0),
        new Vector3(9719f,-3390f,0),
        new Vector3(8676f,-6221f,0),
        new Vector3(9723f,-6221f,0),
    };

    /// <summary>
    /// Fills the message box positions, then binds fields by exact child names; the popup branch
    /// needs TutorialConversationGroup and TutorialPurposeGroup children with their named parts, or
    /// a null reference follows.
    /// </summary>
    void Start()
    {
        msgBoxPos[0] = new Vector3(-300f, 114.0f);
        msgBoxPos[1] = new Vector3(-300f, 286.0f);
        msgBoxPos[2] = new Vector3(-300f, -100.0f);

        // The parameterless call skips inactive objects, so every named child must be active when
        // Start runs.
        Transform[] childTrans = GetComponentsInChildren<Transform>();

        foreach (Transform tr in childTrans)
        {
            if (tr.gameObject.name == "popup")
            {
                popup = tr.gameObject;
                tutorialConversationGroup = popup.transform.FindChild("TutorialConversationGroup").gameObject;

                popupLabel = tutorialConversationGroup.transform.FindChild("popupLabel").GetComponent<TextEffect>();
                popupTitleLabel = tutorialConversationGroup.transform.FindChild("popupTitle").GetComponent<UILabel>();

                tutorialPurposeGroup = popup.transform.FindChild("TutorialPurposeGroup").gameObject;

                tutorialPurposeTitleLabel = tutorialPurposeGroup.transform.FindChild("label").GetComponent<UILabel>();

                tutorialPurposeLabel = tutorialPurposeGroup.transform.FindChild("popupLabel").GetComponent<TextEffect>();

                tutorialPurposeTweenScale = tutorialPurposeGroup.transform.FindChild("icon").GetComponent<TweenScale>();
            }
            else if (tr.gameObject.name == "Finger_Slide_Group")
            {
                finger_slide = tr.gameObject;
                finger_arrow = finger_slide.transform.FindChild("finger_arrow");
                // Hidden until ShowFingerSlide turns it on.
                finger_slide.SetActive(false);
                finger_tween = finger_slide.transform.FindChild("finger_slide").GetComponent<TweenPosition>();
            }
            else if (tr.gameObject.name == "Back_Black")
            {
                backBlack = tr.gameObject;
            }
            else if (tr.gameObject.name == "arrow")
            {
                arrow = tr;
                arrow.gameObject.SetActive(false);
                tweenPosition = tr.GetComponent<TweenPosition>();
            }
            else if (tr.gameObject.name == "finger_touch")
            {
                finger_touch = tr.GetComponent<SpriteEffect>();
                finger_touch.gameObject.SetActive(false);
            }
        }

        // Starts every overlay part hidden; ShowPopup needs both backBlack and popup to have been
        // found above.
        showCardTweenScale.gameObject.SetActive(false);
        card_back_balck.SetActive(false);
        ShowPopup(false);

        playerUI.SetActive(false);

		// Loaded once here and cloned by each highlight call.
		effectObject = TutorialScene._t_manager.Load("Effect/Prefabs/tutorial_effect",true);

    }

    /// <summary>
    /// Backdrop and popup are always shown or hidden together.
    /// </summary>
    void ShowPopup(bool bShow)
    {
        backBlack.SetActive(bShow);
        popup.SetActive(bShow);
    }

    /// <summary>
    /// PURPOSE messages use the purpose group at msgBoxPosPurpose; any other type uses the
    /// conversation group at msgBoxPos[_msgboxpos].
    /// </summary>
    public void ShowMsgPopup(TutorialMsgInfo info)
    {
        ShowPopup(true);

        if (info._type == TutorialType.PURPOSE)
        {
            // The return value of this first call decides the purpose layout; if it is false, the
            // popup is still shown but neither group is toggled nor moved.
            bool result = tutorialPurposeLabel.ShowTextEffect(info._msg, 16);

            if (result == true)
            {            
                tutorialPurposeGroup.SetActive(true);
                tutorialConversationGroup.SetActive(false);

                // The icon shrinks from 4x to normal size, restarted from its first frame.
                tutorialPurposeTweenScale.enabled = true;
                tutorialPurposeTweenScale.from = new Vector3(4f, 4f, 1f);
                tutorialPurposeTweenScale.to = new Vector3(1f, 1f, 1f);
                tutorialPurposeTweenScale.ResetToBeginning();

                tutorialPurposeLabel.ShowTextEffect(info._msg, 16);
                tutorialPurposeTitleLabel.text = info._title;

                popup.transform.localPosition = msgBoxPosPurpose;
            }
        }
        else
        {
            tutorialPurposeGroup.SetActive(false);
            tutorialConversationGroup.SetActive(true);

            popupLabel.ShowTextEffect(info._msg, 16);
            popupTitleLabel.text = info._title;

            // An _msgboxpos of 1 puts the box at (-300, 286); values outside 0 to 2 throw.
            popup.transform.localPosition = msgBoxPos[info._msgboxpos];            
        }
    }

    /// <summary>
    /// Sends the skip to whichever label is in use, judged by whether the purpose group is active.
    /// </summary>
    public void SkipText()
    {
        if (tutorialPurposeGroup.activeSelf == true)
        {
            tutorialPurposeLabel.SkipText();
        }
        else
        {
            popupLabel.SkipText();
        }
    }

    /// <summary>
    /// Returns what the active label's IsShowText reports, using the same group test as SkipText.
    /// </summary>
    public bool ShowText()
    {
        if (tutorialPurposeGroup.activeSelf == true)
        {
            return tutorialPurposeLabel.IsShowText();
        }
        else
        {
            return popupLabel.IsShowText();
        }
    }

    public void HideMsgPopup()
    {
        ShowPopup(false);
    }

    /// <summary>
    /// Fires once per play: after the effect leaves card_drag, the tutorial advances and the effect
    /// object is hidden, so the test fails on later frames.
    /// </summary>
    void Update ()
    {
		if(card_effect.gameObject.activeSelf == true && card_effect.IsPlaying("card_drag") == false)
        {
			EndEffect();
			card_effect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places the arrow at a world position and always turns the backdrop on.
    /// </summary>
    public void ShowArrowWorld(Vector3 pos)
    {
        pos.z = arrow.transform.localPosition.z;
        arrow.gameObject.SetActive(true);
        arrow.position = pos;
        // For example, an arrow at local (10, 5) bobs from (10, 5) toward (10, 3, 0).
        tweenPosition.from = arrow.localPosition;
        tweenPosition.to = new Vector3(arrow.localPosition.x, arrow.localPosition.y - 2.0f, 0.0f);

        TutorialScene.SetBackBlackActive(true);
    }

    /// <summary>
    /// Restores default player panel depths: back 0, sprites 1, labels 2, and hides the backdrop.
    /// </summary>
    public void ReturnPlayerUIHighLight()
    {
        card_back_balck.SetActive(false);

        spr_player_back.depth = 0;

        spr_hp.depth = 1;
        spr_shield.depth = 1;
        spr_player_mana.depth = 1;
        spr_left_card.depth = 1;

        label_hp.depth = 2;
        label_shield.depth = 2;
        label_mana.depth = 2;
        label_left_card.depth = 2;
    }

    /// <summary>
    /// Sets all card stat sprites back to depth 1 and tweens the last highlighted one from its
    /// current scale back to 1; eBeforeHighLightType is kept, so a second call tweens the same
    /// sprite again.
    /// </summary>
    public void ReturnHighLight() 
    {
        card_back_balck.SetActive(false);

        spr_atk.depth = 1;
        spr_def.depth = 1;
        spr_mana.depth = 1;

        TweenScale beforetweenScale = null;

        switch (eBeforeHighLightType)
        {
            case CARD_HIGH_LIGHT_TYPE.Atk:

                beforetweenScale = spr_atk.gameObject.GetComponent<TweenScale>();
                beforetweenScale.enabled = true;
                beforetweenScale.to = new Vector3(1f, 1f, 1f);
                beforetweenScale.from = spr_atk.transform.localScale;
                beforetweenScale.ResetToBeginning();
                break;

            case CARD_HIGH_LIGHT_TYPE.Def:


                beforetweenScale = spr_def.gameObject.GetComponent<TweenScale>();
                beforetweenScale.enabled = true;
                beforetweenScale.to = new Vector3(1f, 1f, 1f);
                beforetweenScale.from = spr_def.transform.localScale;
                beforetweenScale.ResetToBeginning();
                break;
            case CARD_HIGH_LIGHT_TYPE.Mana:
    

                beforetweenScale = spr_mana.gameObject.GetComponent<TweenScale>();
                beforetweenScale.enabled = true;
                beforetweenScale.to = new Vector3(1f, 1f, 1f);
                beforetweenScale.from = spr_mana.transform.localScale;
                beforetweenScale.ResetToBeginning();
                break;
        }
    }

    /// <summary>
    /// Index 0, 1 or 2 picks Atk, Def or Mana; the earlier highlight is undone first, then the
    /// chosen sprite moves to depth 4 above the backdrop and grows from 1 to 1.5. For example,
    /// CardHighLight(1) raises spr_def and spawns the effect at (2210, 1595); an index above 2
    /// matches no case and then fails on effectPos.
    /// </summary>
    public void CardHighLight(int index) 
    {

        ReturnHighLight();
        card_back_balck.SetActive(true);

        eBeforeHighLightType = (CARD_HIGH_LIGHT_TYPE)index;

        TweenScale tweenScale = null;

        switch (eBeforeHighLightType)
        {
            case CARD_HIGH_LIGHT_TYPE.Atk:

                spr_atk.depth = 4;
                tweenScale = spr_atk.gameObject.GetComponent<TweenScale>();
                tweenScale.enabled = true;
                tweenScale.to = new Vector3(1.5f, 1.5f, 1.5f);
                tweenScale.from = new Vector3(1f, 1f, 1f);
                tweenScale.ResetToBeginning();
                break;

            case CARD_HIGH_LIGHT_TYPE.Def:
                spr_def.depth = 4;

                tweenScale = spr_def.gameObject.GetComponent<TweenScale>();
                tweenScale.enabled = true;
                tweenScale.to = new Vector3(1.5f, 1.5f, 1.5f);
                tweenScale.from = new Vector3(1f, 1f, 1f);
                tweenScale.ResetToBeginning();
                break;
            case CARD_HIGH_LIGHT_TYPE.Mana:
                spr_mana.depth = 4;

                tweenScale = spr_mana.gameObject.GetComponent<TweenScale>();
                tweenScale.enabled = true;
                tweenScale.to = new Vector3(1.5f, 1.5f, 1.5f);
                tweenScale.from = new Vector3(1f, 1f, 1f);
                tweenScale.ResetToBeginning();
                break;
        }

        // The clone joins the backdrop's parent so it renders in the same UI tree, and its
        // animation plays once.
        var eff = GameObject.Instantiate(effectObject) as GameObject;
        var anim = eff.GetComponent<Animation>();

        eff.transform.parent = card_back_balck.transform.parent;
        anim.wrapMode = WrapMode.Once;

        anim.transform.localPosition = effectPos[index];
        anim.transform.localScale = new Vector3(400, 400, 400);
    }

    /// <summary>
    /// Hides the card view, backdrop and player panel without restoring any depths.
    /// </summary>
    public void HideUI()
    {
        showCardTweenScale.gameObject.SetActive(false);
        card_back_balck.SetActive(false);

        playerUI.SetActive(false);
    }

    /// <summary>
    /// Index 0 to 3 picks Hp, Shield, Mana or LeftCard; the sprite goes to depth 4 and its label to
    /// 5, so the label stays over its sprite. For example, PlayerHighLight(2) raises
    /// spr_player_mana and label_mana and spawns the effect at (8676, -6221).
    /// </summary>
    public void PlayerHighLight(int index)
    {
        ReturnPlayerUIHighLight();
        card_back_balck.SetActive(true);

        switch ((PLAYER_HIGH_LIGHT_TYPE)index)
        {
            case PLAYER_HIGH_LIGHT_TYPE.Hp:
                spr_hp.depth = 4;
                label_hp.depth = 5;
                break;

            case PLAYER_HIGH_LIGHT_TYPE.Shield:
                spr_shield.depth =4;
                label_shield.depth = 5;
                break;

            case PLAYER_HIGH_LIGHT_TYPE.LeftCard:
                spr_left_card.depth = 4;
                label_left_card.depth = 5;
                break;

            case PLAYER_HIGH_LIGHT_TYPE.Mana:
                spr_player_mana.depth = 4;
                label_mana.depth = 5;
                break;
        }

        var eff = GameObject.Instantiate(effectObject) as GameObject;
        eff.transform.parent = card_back_balck.transform.parent;

        var anim = eff.GetComponent<Animation>();

        anim.wrapMode = WrapMode.Once;

        anim.transform.localPosition = playerEffectPos[index];
        anim.transform.localScale = new Vector3(400, 400, 400);
    }

    /// <summary>
    /// Clears both card and player highlights, then raises HP and shield together with one effect
    /// clone on each.
    /// </summary>
    public void PlayerTwoHighLight()
    {
        ReturnHighLight();
        ReturnPlayerUIHighLight();
        card_back_balck.SetActive(true);

        spr_hp.depth = 4;
        label_hp.depth = 5;
        spr_shield.depth = 4;
        label_shield.depth = 5;

        var eff = GameObject.Instantiate(effectObject) as GameObject;
        eff.transform.parent = card_back_balck.transform.parent;

        var anim = eff.GetComponent<Animation>();
        anim.wrapMode = WrapMode.Once;

        anim.transform.localPosition = playerEffectPos[0];
        anim.transform.localScale = new Vector3(400, 400, 400);

        eff = GameObject.Instantiate(effectObject) as GameObject;
        eff.transform.parent = card_back_balck.transform.parent;

        anim = eff.GetComponent<Animation>();
        anim.wrapMode = WrapMode.Once;

        anim.transform.localPosition = playerEffectPos[1];
        anim.transform.localScale = new Vector3(400, 400, 400);
    }

    /// <summary>
    /// When shown, lifts the whole panel one level above the highlight depths: back 4, sprites 5,
    /// labels 6. Hiding leaves depths and the backdrop unchanged.
    /// </summary>
    public void ShowPlayerUI(bool show)
    {
        playerUI.SetActive(show);

        if (show == true)
        {
            card_back_balck.SetActive(true);

            spr_player_back.depth = 4;

            spr_hp.depth = 5;
            label_hp.depth = 6;
            spr_shield.depth = 5;
            label_shield.depth = 6;
            spr_left_card.depth = 5;
            label_left_card.depth = 6;
            spr_player_mana.depth = 5;
            label_mana.depth = 6;
        }
    }

    /// <summary>
    /// Like ShowArrowWorld but in local space, and the backdrop follows bCard.
    /// </summary>
    public void ShowArrow(Vector3 pos, bool bCard)
    {
        pos.z = arrow.transform.localPosition.z;
        arrow.gameObject.SetActive(true);
        arrow.localPosition = pos;
        tweenPosition.from = arrow.localPosition;
        tweenPosition.to = new Vector3(arrow.localPosition.x, arrow.localPosition.y - 2.0f, 0.0f);

        TutorialScene.SetBackBlackActive(bCard);
    }

    /// <summary>
    /// Always turns the backdrop off with the arrow.
    /// </summary>
    public void HideArrow()
    {
        arrow.gameObject.SetActive(false);
        TutorialScene.SetBackBlackActive(false);
    }

    /// <summary>
    /// Sets the world position first, then applies local offsets in order, so they add up. invers
    /// shifts by (+8.75, -18.6), turns the arrow 180 degrees and swaps the tween ends; rotate tilts
    /// the group 35 degrees and shifts (-23, +74); defense moves it up 71. For example, invers with
    /// defense gives a net shift of (+8.75, +52.4).
    /// </summary>
    public void ShowFingerSlide(Vector3 pos, bool invers = false, bool rotate = false, bool defense = false)
    {
        pos.z = finger_slide.transform.position.z;
        finger_slide.SetActive(true);
        finger_slide.transform.position = pos;

        TutorialScene.SetBackBlackActive(true);

        if (invers == false)
        {
           
            finger_arrow.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
            finger_tween.from = fingerTweenFrom;
            finger_tween.to = fingerTweenTo;
            finger_tween.ResetToBeginning();
        }
        else
        {
            finger_slide.transform.localPosition = new Vector3(finger_slide.transform.localPosition.x + 8.75f, finger_slide.transform.localPosition.y - 18.6f, finger_slide.transform.localPosition.z);
            finger_arrow.localRotation = Quaternion.AngleAxis(180,new Vector3(0f,0f,1f));
            finger_tween.from = fingerTweenTo;
            finger_tween.to = fingerTweenFrom;
            finger_tween.ResetToBeginning();
        }

        if (rotate == true)
        {
            finger_slide.transform.localRotation = Quaternion.AngleAxis(35, new Vector3(0f, 0f, 1f));

            finger_slide.transform.localPosition = new Vector3(finger_slide.transform.localPosition.x - 23.0f, finger_slide.transform.localPosition.y + 74.0f, finger_slide.transform.localPosition.z);
        }
		else
		{
            // Resets any tilt left by an earlier call with rotate.
            finger_slide.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
        }

		if(defense == true)
		{
			finger_slide.transform.localPosition = new Vector3(finger_slide.transform.localPosition.x , finger_slide.transform.localPosition.y + 71.0f, finger_slide.transform.localPosition.z);
		}
    }

    /// <summary>
    /// Hides both finger gestures and turns the backdrop off.
    /// </summary>
    public void HideFinger()
    {
        finger_slide.SetActive(false);
        finger_touch.gameObject.SetActive(false);
        TutorialScene.SetBackBlackActive(false);
    }

    /// <summary>
    /// Starts the touch effect, places it at the world position keeping its own z, and sets the
    /// backdrop from backblack.
    /// </summary>
    public void ShowFingerTouch(Vector3 pos, bool backblack)
    {
        pos.z = finger_touch.transform.position.z;
        finger_touch.gameObject.SetActive(true);
        finger_touch.Play();
        finger_touch.transform.position = pos;

        TutorialScene.SetBackBlackActive(backblack);
    }

    /// <summary>
    /// Shows the card view and restarts its scale tween from the start.
    /// </summary>
    public void ShowCard()
    {
        showCardTweenScale.gameObject.SetActive(true);
        showCardTweenScale.enabled = true;
        showCardTweenScale.ResetToBeginning();
    }

    /// <summary>
    /// Called only from Update when the card effect has finished.
    /// </summary>
    void EndEffect()
    {
		TutorialStage.getInstance().NextTutorialStep();
    }

    /// <summary>
    /// Plays the card effect once; Update then detects its end and advances the tutorial.
    /// </summary>
    public void ShowCardTweenEnd()
    {
        card_effect.gameObject.SetActive(true);
        card_effect.wrapMode = WrapMode.Once;
        card_effect.Play();
    }

}
