/*
 * Closes the "UITutorialPopup" UI through OutGame._ui when OK is clicked.
 */
using UnityEngine;

public class UITutorialPopUp : MonoBehaviour 
{
    
	void Start () 
    {
	}

    void Update()
    {

	}

    void ClickOK()
    {
        OutGame._ui.DisableUI("UITutorialPopup", false, true);
    }
}
