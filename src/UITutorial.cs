/*
 * Pages through up to five tutorial images in battle, keeping one image and one pagination dot
 * active for the current page. Awake clears both arrays, finds the children by name and counts how
 * many tutorial images exist, and that count becomes the page limit. InitTutorial shows the first
 * page, while ClickNext and ClickPrev move the page index and redraw through ViewPageTuto and
 * ViewPage. Stepping past the last page found asks the current battle stage to end the tutorial.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour 
{
    

    /// <summary>
    /// Holds the number of Tutorial1 to Tutorial5 children counted by SettingObject. ClickNext ends
    /// the tutorial once the page index reaches this value.
    /// </summary>
    int             _max_tutoial        ;
    /// <summary>
    /// Zero-based current page. ClickPrev keeps it at 0 or above, while ClickNext can push it up to
    /// _max_tutoial.
    /// </summary>
    int             _cur_tutorial_page  ;

    /// <summary>
    /// Slot i holds Spr_Page_{i+1}, and the same slot in _spr_Tuto holds Tutorial{i+1}. Every show
    /// and hide step skips null slots.
    /// </summary>
    GameObject[]    _spr_Page = new GameObject[5];
    GameObject[]    _spr_Tuto = new GameObject[5];



	void Awake () 
    {
        // Reset here before SettingObject runs, because SettingObject only increments the count.
        // This way each Awake starts counting from zero.
        _max_tutoial        = 0;
        _cur_tutorial_page  = 0;

        for (int i = 0; i < 5; ++i)
        {
            _spr_Page[i] = null;
            _spr_Tuto[i] = null;
        }

        SettingObject();
	}
	
	void Start () 
    {
	}

    void Update()
    {

	}

    /// <summary>
    /// Resets to page 0 and shows only the first image. It can be called again to restart from the
    /// beginning after earlier navigation.
    /// </summary>
    public void InitTutorial()
    {
        _cur_tutorial_page = 0;
        // 화면에 보이게 한다.
        if (_spr_Tuto[0] != null)
        {
            _spr_Tuto[0].SetActive(true);
        }
        if (_spr_Tuto[1] != null)
        {
            _spr_Tuto[1].SetActive(false);
        }
        if (_spr_Tuto[2] != null)
        {
            _spr_Tuto[2].SetActive(false);
        }
        if (_spr_Tuto[3] != null)
        {
            _spr_Tuto[3].SetActive(false);
        }
        if (_spr_Tuto[4] != null)
        {
            _spr_Tuto[4].SetActive(false);
        }

        // Only the dots are redrawn here, because the image states were already set directly
        // above.
        ViewPage();
    }

    public void ClickNext()
    {
        // Trace with five images found: from page 4, Next makes the index 5, which reaches the
        // limit of 5 and calls EndTutorial. The two view calls then match no page branch, so the
        // last image and dot stay as they were. With three images found, the end comes when
        // leaving page 2, after the Tutorial3 page.
        ++_cur_tutorial_page;

        // The comparison is >=, so when no tutorial images were found the limit is 0 and the first
        // Next ends the tutorial.
        if (_cur_tutorial_page >= _max_tutoial)
        {
            // This is an explicit cast, so a current stage component of any other type throws
            // InvalidCastException.
            StageBattle stageBattle = (StageBattle)InGame._stage.GetCurComponent();
            stageBattle.EndTutorial();
        }

        // ViewPageTuto swaps the visible image and ViewPage moves the dot. Both read only
        // _cur_tutorial_page.
        ViewPageTuto();
        ViewPage();
    }

    public void ClickPrev()
    {
        // Clamped at 0 so that Prev on the first page redraws page 0 instead of leaving the index
        // negative.
        --_cur_tutorial_page;

        if (_cur_tutorial_page <= 0)
        {
            _cur_tutorial_page = 0;
        }

        ViewPageTuto();
        ViewPage();
    }


    /// <summary>
    /// Activates only the Tutorial child for the current page and deactivates the other four. Page
    /// values outside 0 to 4 change nothing.
    /// </summary>
    public void ViewPageTuto()
    {
        if (_cur_tutorial_page == 0)
        {
            if (_spr_Tuto[0] != null)
            {
                _spr_Tuto[0].SetActive(true);
            }
            if (_spr_Tuto[1] != null)
            {
                _spr_Tuto[1].SetActive(false);
            }
            if (_spr_Tuto[2] != null)
            {
                _spr_Tuto[2].SetActive(false);
            }
            if (_spr_Tuto[3] != null)
            {
                _spr_Tuto[3].SetActive(false);
            }
            if (_spr_Tuto[4] != null)
            {
                _spr_Tuto[4].SetActive(false);
            }
        }
        else if (_cur_tutorial_page == 1)
        {
            if (_spr_Tuto[0] != null)
            {
                _spr_Tuto[0].SetActive(false);
            }
            if (_spr_Tuto[1] != null)
            {
                _spr_Tuto[1].SetActive(true);
            }
            if (_spr_Tuto[2] != null)
            {
                _spr_Tuto[2].SetActive(false);
            }
            if (_spr_Tuto[3] != null)
            {
                _spr_Tuto[3].SetActive(false);
            }
            if (_spr_Tuto[4] != null)
            {
                _spr_Tuto[4].SetActive(false);
            }
        }
        else if (_cur_tutorial_page == 2)
        {
            if (_spr_Tuto[0] != null)
            {
                _spr_Tuto[0].SetActive(false);
            }
            if (_spr_Tuto[1] != null)
            {
                _spr_Tuto[1].SetActive(false);
            }
            if (_spr_Tuto[2] != null)
            {
                _spr_Tuto[2].SetActive(true);
            }
            if (_spr_Tuto[3] != null)
            {
                _spr_Tuto[3].SetActive(false);
            }
            if (_spr_Tuto[4] != null)
            {
                _spr_Tuto[4].SetActive(false);
            }
        }
        else if (_cur_tutorial_page == 3)
        {
            if (_spr_Tuto[0] != null)
            {
                _spr_Tuto[0].SetActive(false);
            }
            if (_spr_Tuto[1] != null)
            {
                _spr_Tuto[1].SetActive(false);
            }
            if (_spr_Tuto[2] != null)
            {
                _spr_Tuto[2].SetActive(false);
            }
            if (_spr_Tuto[3] != null)
            {
                _spr_Tuto[3].SetActive(true);
            }
            if (_spr_Tuto[4] != null)
            {
                _spr_Tuto[4].SetActive(false);
            }
        }
        else if (_cur_tutorial_page == 4)
        {
            if (_spr_Tuto[0] != null)
            {
                _spr_Tuto[0].SetActive(false);
            }
            if (_spr_Tuto[1] != null)
            {
                _spr_Tuto[1].SetActive(false);
            }
            if (_spr_Tuto[2] != null)
            {
                _spr_Tuto[2].SetActive(false);
            }
            if (_spr_Tuto[3] != null)
            {
                _spr_Tuto[3].SetActive(false);
            }
            if (_spr_Tuto[4] != null)
            {
                _spr_Tuto[4].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Gives the current page's dot the pagination_activated sprite and every other dot that was
    /// found the plain pagination sprite. Pages outside 0 to 4 leave all dots unchanged.
    /// </summary>
    public void ViewPage()
    {
        if (_cur_tutorial_page == 0)
        {
            if (_spr_Page[0] != null)
            {
                _spr_Page[0].GetComponent<UISprite>().spriteName = "pagination_activated";
            }
            if (_spr_Page[1] != null)
            {
                _spr_Page[1].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[2] != null)
            {
                _spr_Page[2].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[3] != null)
            {
                _spr_Page[3].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[4] != null)
            {
                _spr_Page[4].GetComponent<UISprite>().spriteName = "pagination";
            }
        }
        else if (_cur_tutorial_page == 1)
        {
            if (_spr_Page[0] != null)
            {
                _spr_Page[0].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[1] != null)
            {
                _spr_Page[1].GetComponent<UISprite>().spriteName = "pagination_activated";
            }
            if (_spr_Page[2] != null)
            {
                _spr_Page[2].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[3] != null)
            {
                _spr_Page[3].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[4] != null)
            {
                _spr_Page[4].GetComponent<UISprite>().spriteName = "pagination";
            }
        }
        else if (_cur_tutorial_page == 2)
        {
            if (_spr_Page[0] != null)
            {
                _spr_Page[0].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[1] != null)
            {
                _spr_Page[1].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[2] != null)
            {
                _spr_Page[2].GetComponent<UISprite>().spriteName = "pagination_activated";
            }
            if (_spr_Page[3] != null)
            {
                _spr_Page[3].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[4] != null)
            {
                _spr_Page[4].GetComponent<UISprite>().spriteName = "pagination";
            }
        }
        else if (_cur_tutorial_page == 3)
        {
            if (_spr_Page[0] != null)
            {
                _spr_Page[0].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[1] != null)
            {
                _spr_Page[1].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[2] != null)
            {
                _spr_Page[2].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[3] != null)
            {
                _spr_Page[3].GetComponent<UISprite>().spriteName = "pagination_activated";
            }
            if (_spr_Page[4] != null)
            {
                _spr_Page[4].GetComponent<UISprite>().spriteName = "pagination";
            }
        }
        else if (_cur_tutorial_page == 4)
        {
            if (_spr_Page[0] != null)
            {
                _spr_Page[0].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[1] != null)
            {
                _spr_Page[1].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[2] != null)
            {
                _spr_Page[2].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[3] != null)
            {
                _spr_Page[3].GetComponent<UISprite>().spriteName = "pagination";
            }
            if (_spr_Page[4] != null)
            {
                _spr_Page[4].GetComponent<UISprite>().spriteName = "pagination_activated";
            }
        }
    }
    
    /// <summary>
    /// Fills the arrays from children matched by exact name, the object itself included. Each
    /// Tutorial match adds one to _max_tutoial, so the limit counts the images found rather than
    /// their numbers. For example, if only Tutorial1 and Tutorial3 exist, the limit is 2, and
    /// ClickNext ends the tutorial when leaving page 1. GetComponentsInChildren without an argument
    /// does not return inactive children, so those are not counted.
    /// </summary>
    public void SettingObject()
    {
        Transform[] childObjArray = gameObject.GetComponentsInChildren<Transform>();

        for (int i = 0; i < childObjArray.Length; i++)
        {
            if (childObjArray[i].gameObject.name == "Spr_Page_1")
            {
                _spr_Page[0] = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Spr_Page_2")
            {
                _spr_Page[1] = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Spr_Page_3")
            {
                _spr_Page[2] = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Spr_Page_4")
            {
                _spr_Page[3] = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Spr_Page_5")
            {
                _spr_Page[4] = childObjArray[i].gameObject;
            }
            else if (childObjArray[i].gameObject.name == "Tutorial1")
            {
                _spr_Tuto[0] = childObjArray[i].gameObject;
                // If a name appears twice, for example two Tutorial1 children, the later one keeps
                // the slot but both are counted. The limit can then exceed the number of filled
                // slots.
                _max_tutoial++;
            }
            else if (childObjArray[i].gameObject.name == "Tutorial2")
            {
                _spr_Tuto[1] = childObjArray[i].gameObject;
                _max_tutoial++;
            }
            else if (childObjArray[i].gameObject.name == "Tutorial3")
            {
                _spr_Tuto[2] = childObjArray[i].gameObject;
                _max_tutoial++;
            }
            else if (childObjArray[i].gameObject.name == "Tutorial4")
            {
                _spr_Tuto[3] = childObjArray[i].gameObject;
                _max_tutoial++;
            }
            else if (childObjArray[i].gameObject.name == "Tutorial5")
            {
                _spr_Tuto[4] = childObjArray[i].gameObject;
                _max_tutoial++;
            }
            
        }
    }
}
