/*
 * Lays out child items along x by the number in each child's name, and keeps only the items near
 * the scroll panel's view active. Reposition places each child at cellWidth times its parsed
 * index, then consumes two one-shot flags: one springs the parent back to its start, the other
 * runs SetItemsActivity. On first use, SetItemsActivity also hooks the scroll view's drag-finished
 * callback. After that, each finished drag calls SetItems, which repeats the activity pass only
 * once the panel has moved more than one cell.
 */
using UnityEngine;

public class UIDeckGrid : UIGrid
{
    private float beforePosX;
    private Transform panelTrs;
    private Transform myTrans;
    private float checkWidth;

    // 화면에서 활성화시켜 놓을 아이템들의 개수
    public int activityCount = 20;

    private bool bSetItemsActivity = false;
    /// <summary>
    /// Write-only one-shot flag; the next Reposition runs SetItemsActivity and then clears it.
    /// </summary>
    public bool setItemsActivity
    {
        set
        {
            bSetItemsActivity = value;
        }
    }

    private bool mInitPositionNow = false;
    /// <summary>
    /// Write-only one-shot flag; the next Reposition springs the parent back to the origin and then
    /// clears it.
    /// </summary>
    public bool initPositionNow
    {
        set
        {
            mInitPositionNow = value;
        }
    }

    [ContextMenu("Execute")]
	override public void Reposition ()
	{
        // While playing, if the grid is active but not yet initialised, layout is deferred by
        // raising mReposition instead of running now.
        if (Application.isPlaying && !mInitDone && NGUITools.GetActive (this))
		{
			mReposition = true;
			return;
		}
		if (!mInitDone) Init ();
		mReposition = false;

        if (myTrans == null)
            myTrans = transform;

        int val = 0;
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            // Every child name must be an integer string, or int.Parse throws. A child named "3"
            // with cellWidth 100 goes to x = 300 and keeps its own z.
            val = int.Parse(t.name);

            float originalPosZ = t.localPosition.z;
            Vector3 realPos = new Vector3(cellWidth * val, 0f, originalPosZ);

            if (animateSmoothly && Application.isPlaying)
            {
                SpringPosition.Begin(t.gameObject, realPos, 15f);
            }
            else
            {
                t.localPosition = realPos;
            }
        }

		if (onReposition != null)
			onReposition();

        if (mInitPositionNow)
        {
            // Nudges the parent just off the origin and springs it back to zero, returning the
            // list to its start.
            transform.parent.localPosition = new Vector3(-0.1f, 0f, 0f);
            SpringPanel.Begin(transform.parent.gameObject, Vector3.zero, 10f);

            mInitPositionNow = false;
        }
        
        #region ★Deck한 리스트를 재정리한 후 할 일
        if (bSetItemsActivity == true)
        {
            SetItemsActivity();
            bSetItemsActivity = false;
        }
        #endregion
    }

    #region ★이 클래스 내에서 사용하는 함수들
    private void EndDrag()
    {
        SetItems();
    }

    private void SetItemsActivity()
    {
        if (panelTrs == null)
        {
            panelTrs = mPanel.transform;
            mPanel.GetComponent<UIScrollView>().onDragFinished = EndDrag;
            // Computed once, so later changes to activityCount or cellWidth are not picked up.
            // With cellWidth 100 and 20 items, the window is ±2000 around the panel offset.
            checkWidth = cellWidth * activityCount;
        }
        
        beforePosX = panelTrs.localPosition.x;
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform target = myTrans.GetChild(i);
            GameObject targetObject = target.gameObject;
            int val = int.Parse(target.name);

            // The item's x relative to the panel. With val 30, cellWidth 100 and the panel at
            // -500, this gives 2500, which is outside a 2000 window, so the item is hidden.
            float itemPosX = val * cellWidth + beforePosX;
            if (itemPosX > -(checkWidth) && itemPosX < checkWidth)
            {
                // Only inactive items with a positive _card_uniq are reactivated, and each is
                // snapped to its slot without animation first.
                if (targetObject.activeSelf == false && targetObject.GetComponent<UIDeckItem>()._card_uniq > 0)
                {
                    float originalPosZ = target.localPosition.z;
                    Vector3 realPos = new Vector3(cellWidth * val, 0f, originalPosZ);
                    target.localPosition = realPos;

                    targetObject.SetActive(true);
                }
            }
            else
            {
                targetObject.SetActive(false);
            }
        }
    }

    private void SetItems()
    {
        float currentPosX = panelTrs.localPosition.x;
        // Compares distances from the origin. With -500 before and -650 now, the difference is
        // 150, which exceeds a cellWidth of 100.
        float checkValue = Mathf.Abs(Mathf.Abs(currentPosX) - Mathf.Abs(beforePosX));

        if (checkValue > cellWidth)
        {
            SetItemsActivity();
        }
    }
    #endregion
}
