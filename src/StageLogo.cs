/*
 * Shows logo UI panels from coroutines that each make one UI call and yield one frame. Start shows
 * UILogo3, and Logo2Next hides UILogo1 and switches to StageLogin.
 */
using UnityEngine;
using System.Collections;

public class StageLogo : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(LogoUC());
    }

    void Update()
    {

    }

    public IEnumerator LogoUC()
    {
        FirstGame._ui.VisibleUI("UILogo3", false);

        yield return null;
    }

    public IEnumerator LogoPellarex()
    {
        FirstGame._ui.VisibleUI("UILogo2", false);

        yield return null;
    }

    public IEnumerator LogoNext()
    {
        FirstGame._ui.VisibleUI("UILogo1", false);

        yield return null;
    }

    public void Logo2Next()
    {
        FirstGame._ui.DisableUI("UILogo1", false, true);
        FirstGame._stage.ChangeStage("StageLogin");
    }

}
