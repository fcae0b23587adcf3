using UnityEngine;

/// <summary>
/// Spins the "loadingball" child about Z while this object is active.
/// </summary>
public class UILoadingRatate : MonoBehaviour 
{
    // 함수명 : UILoadingRatate
    // 함수 설명: 로딩 중에 돌아가는 공 화면에 표시
    float rotateX = 0f;
    float rotateY = 0;
    float rotateZ = 90f;

    GameObject _loadingball = null;


	// Use this for initialization
	void Start () 
    {
        SetGameObejct();
	}

    public void SetGameObejct()
    {
        Transform[] _panes = this.GetComponentsInChildren<Transform>();

        foreach (Transform _pane in _panes)
        {
            if(_pane.gameObject.name == "loadingball")
            {
                _loadingball = _pane.gameObject;
            }
        }   
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Retries the lookup every frame until the child exists; if it never appears, Rotate
        // throws.
        if (_loadingball == null)
        {
            SetGameObejct();
        }

        // Turns -270 degrees per second about Z (90 times 3).
        _loadingball.transform.Rotate(new Vector3(rotateX, rotateY,-rotateZ) * Time.deltaTime * 3.0f);
	}
}
