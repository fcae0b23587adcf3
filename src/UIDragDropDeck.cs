/*
 * Handles dragging deck-edit cards between the player's card table (named "EditDeck_Mine_Table"),
 * the deck and the enchant slots, keeping sibling order in sync. Each card's GameObject name is an
 * integer sort key among its siblings, and cards of the same card index stack under one shared
 * name. OnDragStart reparents the card to the drag root and SetBeforeDeckSort closes the gap or
 * shrinks the stack. OnDragDropRelease then either calls ReturnDeckSort and puts the card back
 * under mParent, or validates with CheckDropDeck or CheckDropEnchantSlot. After validation it
 * moves the card with DropCard or DropEnchantCard, which renumber the new parent through
 * SetDropDeckSort.
 */
using UnityEngine;

public class UIDragDropDeck : UIDragDropItem
{
    /// <summary>
    /// Result of a drop check: DONE lets the move go ahead, ERROR_POPUP returns the card and shows
    /// a warning, ERROR returns the card silently.
    /// </summary>
    private enum CHECK_DROP_CARD
    {
        DONE,
        ERROR_POPUP,
        ERROR,
    }

    /// <summary>
    /// Where a released card lands: MINE when the target is named "EditDeck_Mine_Table", otherwise
    /// DECK in edit mode 0 or ENCHANT in edit mode 1.
    /// </summary>
    public enum DECK_DROP_TYPE
    {
        MINE,
        DECK,
        ENCHANT,
    }

    //----------------------------------------------
    // 드래그 시 
    //----------------------------------------------
    int selectName;
    /// <summary>
    /// Stack size saved by SetBeforeDeckSort when a stack of more than one is picked up, and read
    /// back by ReturnDeckSort to rebuild it; it is not updated for single cards.
    /// </summary>
    int beforeCardCount;
    /// <summary>
    /// Cached UIDeckItem of this card, filled on first use through DeckItem.
    /// </summary>
    UIDeckItem _deckItem;

    private UIDeckItem DeckItem
    {
        get
        {
            if (_deckItem == null)
            {
                _deckItem = GetComponent<UIDeckItem>();
            }
            return _deckItem;
        }
    }


    //--------------------------------------------------
    // 드래그 놓을 때.
    //--------------------------------------------------
    protected override void OnDragDropRelease(GameObject surface)
    {
		UIDragDropContainer container = surface ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
        
        if (container != null)
        {
            var targetTransform = container.reparentTarget != null ? container.reparentTarget : container.transform;

            // 내 덱에 놓았을 때
            if (targetTransform.name.Equals(mParent.name))
            {
                // Dropped back on its own list, matched by name only. ReturnDeckSort runs before
                // the reparent so the dragged card is not among mParent's children while siblings
                // are renamed, and it keeps its saved name.
                ReturnDeckSort();
                mTrans.parent = mParent;
            }
            else
            {
                // The lobby's edit mode picks the flow: 0 is deck editing, 1 is enchant editing;
                // any other value leaves the card under the drag root.
                StageLobby ss = (StageLobby)OutGame._stage.GetCurComponent();
                if (ss.GetEditOrEnchantType() == 0)
                {
                    DECK_DROP_TYPE eckDropType = targetTransform.name.Equals("EditDeck_Mine_Table") ? DECK_DROP_TYPE.MINE : DECK_DROP_TYPE.DECK;
                    // Placement on the mine table always passes; placement in the deck can fail on
                    // the per-card limit or on a full deck.
                    CHECK_DROP_CARD eCheckDrop = CheckDropDeck(eckDropType);
                    
                    // On failure the card goes back exactly as when released over nothing; only
                    // ERROR_POPUP also shows the full-deck warning.
                    if (eCheckDrop != CHECK_DROP_CARD.DONE) // 드랍 실패.
                    {
                        ReturnDeckSort();
                        mTrans.parent = mParent;
                        if (eCheckDrop == CHECK_DROP_CARD.ERROR_POPUP)
                        {
                            ss.FullDeckWarnning();
                        }
                        return;
                    }
                    
                    DropCard(eckDropType, targetTransform);
                }
                else if (ss.GetEditOrEnchantType() == 1)
                {
                    DECK_DROP_TYPE eDeckDropType = (targetTransform.name.Equals("EditDeck_Mine_Table")) ? DECK_DROP_TYPE.MINE : DECK_DROP_TYPE.ENCHANT;
                    int index = 0;
                    // index receives the enchant slot under the card; for MINE it stays 0 because
                    // the check returns before assigning it.
                    CHECK_DROP_CARD eCheckDrop = CheckDropEnchantSlot(eDeckDropType, ref index);
                    if (eCheckDrop != CHECK_DROP_CARD.DONE) // 드랍 실패.
                    {
                        ReturnDeckSort();
                        mTrans.parent = mParent;
                        if (eCheckDrop == CHECK_DROP_CARD.ERROR_POPUP)
                        {
                            // Shown for a slot-grade mismatch; a missing or occupied slot gives
                            // ERROR and no popup.
                            ss.NotMatchEnchantGrade();
                        }
                        return;
                    }

                    DropEnchantCard(eDeckDropType, index, targetTransform);
                }
            }
        }
        else
        {
            // Released outside any UIDragDropContainer: restore the pickup changes and go home.
            ReturnDeckSort();
            mTrans.parent = mParent;
        }
    }

    /// <summary>
    /// Finishes a validated enchant-mode drop. A slot drop renames the card to the slot index
    /// instead of a sort key and does not renumber the slot parent; a drop on the mine table
    /// renumbers it like a deck drop.
    /// </summary>
    void DropEnchantCard(DECK_DROP_TYPE eDeckDropType, int index, Transform parent)
    {
        if (eDeckDropType == DECK_DROP_TYPE.ENCHANT)
        {
            mTrans.name = index.ToString();
            mTrans.parent = parent;
            Vector3 vPos = mTrans.localPosition;
            vPos.z = 0;
            mTrans.localPosition = vPos;
            // Each destination uses its own card scale: 1.1 by 1 for slots and the deck, 0.85 by
            // 0.77 for the mine table.
            transform.localScale = new Vector3(1.1f, 1f, 1f);
            StageLobby ss = (StageLobby)OutGame._stage.GetCurComponent();
            ss.DragEnchantMove(eDeckDropType, index, mTrans.gameObject);
            UIDeckEdit_Mine em = OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>();
            em.SetItemsActivity(true);
        }
        else if (eDeckDropType == DECK_DROP_TYPE.MINE)
        {
            // For MINE this is always 0, as CheckDropEnchantSlot leaves index untouched.
            Debug.Log(index);
            mTrans.parent = parent;
            Vector3 vPos = mTrans.localPosition;
            vPos.z = 0;
            mTrans.localPosition = vPos;
            transform.localScale = new Vector3(0.85f, 0.77f, 1f);
            SetDropDeckSort(vPos);
            StageLobby ss = (StageLobby)OutGame._stage.GetCurComponent();
            ss.DragEnchantMove(eDeckDropType, index, mTrans.gameObject);
        }
    }

    /// <summary>
    /// Finishes a validated deck-mode drop: reparent, rescale for the destination, re-enable the
    /// other list's items, tell the lobby, then renumber.
    /// </summary>
    void DropCard(DECK_DROP_TYPE eDeckDropType, Transform parent)
    {
        mTrans.parent = parent;
        // Setting Transform.parent keeps the world position, so this localPosition is now in the
        // new parent's space; SetDropDeckSort uses its x to find the insert point.
        Vector3 vBefPos = mTrans.localPosition;
        vBefPos.z = 0;
        mTrans.localPosition = vBefPos;
        if (eDeckDropType == DECK_DROP_TYPE.MINE)
        {
            this.transform.localScale = new Vector3(0.85f, 0.77f, 1f);
            UIDeck def;
            def = OutGame._ui.GetDeck().GetComponent<UIDeck>();
            def.SetItemsActivity(true);
        }
        else
        {
            this.transform.localScale = new Vector3(1.1f, 1f, 1f);
            UIDeckEdit_Mine em = OutGame._ui.GetEditDeckMine().GetComponent<UIDeckEdit_Mine>();
            em.SetItemsActivity(true);
        }
        StageLobby ss = (StageLobby)OutGame._stage.GetCurComponent();
        ss.DragMoveDeck(eDeckDropType, mTrans.gameObject);
        // Renumbering runs after DragMoveDeck, with the card already among the new parent's
        // children.
        SetDropDeckSort(vBefPos);
    }

    //--------------------------------------------------
    // 체크 
    //--------------------------------------------------
    CHECK_DROP_CARD CheckDropDeck(DECK_DROP_TYPE eDeckDropType)
    {
        // Returning to the mine table never fails.
        if (eDeckDropType == DECK_DROP_TYPE.MINE)
        {
            return CHECK_DROP_CARD.DONE;
        }

        if (eDeckDropType == DECK_DROP_TYPE.DECK)
        {
            int card_index = DeckItem._card_index;
            StageLobby ss = (StageLobby)OutGame._stage.GetCurComponent();
            // Per-card limit comes first, so an over-limit card warns even when the deck has room.
            if (ss.CheckDeckLimit(card_index) == false)
            {
                return CHECK_DROP_CARD.ERROR_POPUP;
            }

            // Example: with _DeckMax 30, a deck of 29 accepts the card and a deck of 30 gives
            // ERROR_POPUP.
            if (ss.GetDeckCount() < Registry._DeckMax)
            {
                return CHECK_DROP_CARD.DONE;
            }
            else
            {
                return CHECK_DROP_CARD.ERROR_POPUP;
            }
        }
        else
        {
            // ENCHANT is never valid for deck mode.
            return CHECK_DROP_CARD.ERROR;
        }
    }

    CHECK_DROP_CARD CheckDropEnchantSlot(DECK_DROP_TYPE eDeckDropType, ref int index)
    {
        if (eDeckDropType == DECK_DROP_TYPE.MINE)
        {
            return CHECK_DROP_CARD.DONE;
        }
        
        // Builds the card's area from its BoxCollider size, with y as the top edge. Example:
        // localPosition (100, 50) and size 80 by 120 give Rect(60, 110, 80, 120).
        Rect dropThis = new Rect(mTrans.localPosition.x - mTrans.GetComponent<BoxCollider>().size.x * 0.5f,
            mTrans.localPosition.y + mTrans.GetComponent<BoxCollider>().size.y * 0.5f,
            mTrans.GetComponent<BoxCollider>().size.x, mTrans.GetComponent<BoxCollider>().size.y);

        StageLobby ss = (StageLobby)OutGame._stage.GetCurComponent();
        // CheckAreaEnchant returns the slot index under that area, or -1 when none.
        index = ss.GetEditDeckWindowTransform().GetComponent<UIDeckEdit_Window>().CheckAreaEnchant(dropThis);
        if (index == -1)
        {
            return CHECK_DROP_CARD.ERROR;
        }

        // A drop needs fewer than 3 filled slots and a free target slot; otherwise it fails with
        // no popup.
        if (ss.GetEnchantSlotCount() < 3 && ss.EnchantSlotExist(index) == false)
        {
            if (ss.GetEnchantSlotCount() == 0)
            {
                // The first enchant card sets the grade and special that later ones must match.
                return CHECK_DROP_CARD.DONE;
            }
            else
            {
                int grade = Registry._cardinfo.GetGrade(DeckItem._card_index);
                string special = Registry._cardinfo.GetSpecial(DeckItem._card_index);

                print("grade : " + grade.ToString() + " spe : " + special);
                // Both grade and special must equal the first enchanted card's; any difference
                // gives ERROR_POPUP.
                if (ss.firstenchant_cardgrade == grade &&
                    ss.firstenchant_special == special)
                {
                    return CHECK_DROP_CARD.DONE;
                }
                else
                {
                    return CHECK_DROP_CARD.ERROR_POPUP;
                }
            }
        }
        else
        {
            return CHECK_DROP_CARD.ERROR;
        }
    }

    //--------------------------------------------------
    // Drag 시작 
    //--------------------------------------------------
    protected override void OnDragStart()
    {
        // Ignores a second drag while a touch already owns this card (mTouchID is int.MinValue
        // when idle).
        if (!enabled || mTouchID != int.MinValue) return;
        
        // Check for the drag restriction
        if (restriction != Restriction.None)
        {
            if (restriction == Restriction.Horizontal)
            {
                Vector2 totalDelta = UICamera.currentTouch.totalDelta;
                if (Mathf.Abs(totalDelta.x) < Mathf.Abs(totalDelta.y)) return;
            }
            else if (restriction == Restriction.Vertical)
            {
                Vector2 totalDelta = UICamera.currentTouch.totalDelta;
                if (Mathf.Abs(totalDelta.x) > Mathf.Abs(totalDelta.y)) return;
            }
            else if (restriction == Restriction.PressAndHold)
            {
                // PressAndHold only starts after the press has lasted at least one second.
                if (mPressTime + 1f > RealTime.time) return;
            }
        }

        // Disable the drag scroll view
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        
        // Disable the collider so it doesn't catch mouse events
        if (mCollider != null) mCollider.enabled = false;
        
        // Remember the touch ID
        mTouchID = UICamera.currentTouchID;
        
        // mParent is the home list used by ReturnDeckSort and by the name checks in
        // OnDragDropRelease.
        mParent = mTrans.parent;
		mRoot   = NGUITools.FindInParents<UIRoot>(mParent);
        mGrid   = NGUITools.FindInParents<UIGrid>(mParent);
        mTable  = NGUITools.FindInParents<UITable>(mParent);
        
        // need to parent on top and with UIPanel so each drag item can be in front
        if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
        
        // Flattens z after moving to the drag root; the name read next must parse as an integer.
        Vector3 vBefPos = mTrans.localPosition;
        vBefPos.z = 0;
        mTrans.localPosition = vBefPos;
        NGUITools.MarkParentAsChanged(gameObject);
        
        // select name
        selectName = int.Parse(mTrans.name);

        // 아이템 이동을 위해 처리.

        StageLobby ss = (StageLobby)OutGame._stage.GetCurComponent();
        // In enchant mode only cards taken from the mine table are unstacked or renumbered; cards
        // lifted from slots keep their slot-index names.
        if (ss.GetEditOrEnchantType() == 1)
        {
            // 인챈트를 원하는 이미지 위치 수정을 위해서.
            if (mParent.name.Equals("EditDeck_Mine_Table"))
            {
                SetBeforeDeckSort();
            }
        }
        else
        {
            SetBeforeDeckSort();
        }

        // Base pickup handling runs after the sibling names are adjusted.
        OnDragDropStart();
    }


    /// <summary>
    /// Undoes SetBeforeDeckSort on mParent's children before the card is reparented there. It does
    /// nothing in enchant mode for cards not taken from the mine table, matching the pickup.
    /// </summary>
    void ReturnDeckSort()
    {
        // 인챈트 에디션일때. 
        StageLobby ss = (StageLobby)OutGame._stage.GetCurComponent();
        if(ss.GetEditOrEnchantType() == 1 && mParent.name.Equals("EditDeck_Mine_Table") == false)
            return;

        // 해당 카드의 마지막 장일때 원본사이즈 복구.
        if (DeckItem.CardCount == 0)
        {
            // The dragged card gets the full count back, with beforeCardCount - 1 as its own
            // position.
            DeckItem.SetCardCount(beforeCardCount, beforeCardCount - 1);

            // CardCount 0 으로 만들어줬으니, NAME수를 뺴고 순서를 내려준다.
            int index = 0;
            // Stack mates sharing the saved name, skipping entries whose _card_uniq is 0, get the
            // full count with positions 0, 1, 2 in child order.
            for (int i = 0; i < mParent.childCount; ++i)
            {
                Transform item = mParent.GetChild(i);
                int nName = int.Parse(item.name);
                if (nName == selectName)
                {
                    UIDeckItem _syncBase = item.GetComponent<UIDeckItem>();
                    if (_syncBase._card_uniq != 0)
                        _syncBase.SetCardCount(beforeCardCount, index++);
                }
            }
        }
        else
        {
            // Reopens the gap closed at pickup. Example: names 0,1,2,3 with 1 dragged became
            // 0,1,2; with selectName 1 they become 0,2,3 and the card keeps 1.
            for (int i = 0; i < mParent.childCount; ++i)
            {
                Transform item = mParent.GetChild(i);
                int nName = int.Parse(item.name);
                if (nName >= selectName)
                {
                    nName = nName + 1;
                    item.name = nName.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Adjusts the home list at pickup; every item name must parse as an integer, as int.Parse
    /// throws otherwise. Stacks shrink by one, and single cards close their gap.
    /// </summary>
    void SetBeforeDeckSort()
    {
        int nCurName = int.Parse(mTrans.name);
        // 해당 카드가 1장 이상일 때 축소조절 변경.
        if (DeckItem.CardCount > 1)
        {
            this.beforeCardCount = DeckItem.CardCount;
            // The lifted card's count becomes 0, which ReturnDeckSort checks to know this branch
            // ran.
            DeckItem.SetCardCount(0, 0);

            // 해당카드를 집으면, 이름이 -1씩 당겨지고, CardCount 를 집은 개수로 바꿔준다.
            // 그 후 0,0 으로 변경 라벨을 숨겨준다.
            int index = 0;
            // The card is already under the drag root, so only the remaining stack mates sharing
            // its name are found. Each gets the reduced count and positions 0, 1, 2.
            for (int i = 0; i < mParent.childCount; ++i)
            {
                Transform item = mParent.GetChild(i);
                int nName = int.Parse(item.name);
                if (nName == nCurName)
                {
                    UIDeckItem _syncBase = item.GetComponent<UIDeckItem>();
                    if (_syncBase._card_uniq != 0)
                        _syncBase.GetComponent<UIDeckItem>().SetCardCount(beforeCardCount - 1, index++);
                }
            }
        }
        else
        {
            // Example: names 0,1,2,3 with card 1 lifted become 0,1,2 as 2 and 3 move down.
            for (int i = 0; i < mParent.childCount; ++i)
            {
                Transform item = mParent.GetChild(i);
                int nName = int.Parse(item.name);
                if (nName > nCurName)
                {
                    nName = nName - 1;
                    item.name = nName.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Gives the dropped card a sort name in its new parent from its drop x and renumbers siblings.
    /// If a sibling has the same card index, the whole stack moves to the drop point and the card
    /// takes its name.
    /// </summary>
    void SetDropDeckSort(Vector3 pos)
    {
        bool isSort = false;
        int maxChild = mTrans.parent.childCount;
        int minSortNum = maxChild;
        int maxSearchNum = 0;
        int realCount = 0;
        int dupleSearchNum = -1;
        // First pass skips the card itself and entries with _card_uniq 0. It finds the stack name
        // (dupleSearchNum), the largest name and the smallest name among siblings to the right of
        // the drop.
        for (int i = 0; i < maxChild; ++i)
        {
            Transform item = mTrans.parent.GetChild(i);
            UIDeckItem _syncBase = item.GetComponent<UIDeckItem>();
            if (item.Equals(mTrans) || _syncBase._card_uniq == 0)
                continue;
            realCount++;

            int nItemName = int.Parse(item.name);

            if (dupleSearchNum == -1 && _syncBase._card_index == DeckItem._card_index)
            {
                dupleSearchNum = nItemName;
            }

            if (maxSearchNum < nItemName)
            {
                maxSearchNum = nItemName;
            }

            // Only siblings lying right of the drop x count toward the insert point.
            if (item.localPosition.x > pos.x && nItemName < minSortNum)
            {
                minSortNum = nItemName;
                isSort = true;
            }
        }

        if (isSort)
        {
            // Inserting before minSortNum.
            mTrans.name = minSortNum.ToString();
            if (dupleSearchNum == -1)
            {
                // No stack: shift names at or after the insert point up. Example: siblings 0,1,2
                // at x 0,100,200, drop at x 150: the card becomes 2 and the old 2 becomes 3.
                for (int i = 0; i < maxChild; ++i)
                {
                    Transform item = mTrans.parent.GetChild(i);
                    if (item.Equals(mTrans))
                        continue;
                    int nItemName = int.Parse(item.name);
                    if (nItemName >= minSortNum)
                    {
                        nItemName = nItemName + 1;
                        item.name = nItemName.ToString();
                    }
                }
            }
            else if (dupleSearchNum != minSortNum) // 중복이다. 
            {
                // Stack lies before the insert point; its old slot closes, so the target drops by
                // one. Example: names 0,1,2,3, stack 1, insert before 3: the card becomes 2, the
                // old 2 becomes 1 and the stack becomes 2.
                if (minSortNum > dupleSearchNum)
                {
                    minSortNum -= 1;
                    mTrans.name = minSortNum.ToString();

                    // If the target moves onto the stack's own name, nothing else changes.
                    if (minSortNum != dupleSearchNum)
                    {
                        for (int i = 0; i < maxChild; ++i)
                        {
                            Transform item = mTrans.parent.GetChild(i);
                            if (item.Equals(mTrans))
                                continue;

                            int nItemName = int.Parse(item.name);
                            if (nItemName > dupleSearchNum && nItemName <= minSortNum)
                            {
                                nItemName = nItemName - 1;
                                item.name = nItemName.ToString();
                            }
                            else if (nItemName == dupleSearchNum)
                            {
                                nItemName = minSortNum;
                                item.name = nItemName.ToString();
                            }
                        }
                    }
                }
                else
                {
                    // Stack lies after the insert point: names from the insert point up to the
                    // stack shift up and the stack takes the insert name. Example: stack 3, insert
                    // at 1: 1 becomes 2, 2 becomes 3, 3 becomes 1.
                    for (int i = 0; i < maxChild; ++i)
                    {
                        Transform item = mTrans.parent.GetChild(i);
                        if (item.Equals(mTrans))
                            continue;

                        int nItemName = int.Parse(item.name);
                        if (nItemName >= minSortNum && nItemName < dupleSearchNum)
                        {
                            nItemName = nItemName + 1;
                            item.name = nItemName.ToString();
                        }
                        else if (nItemName == dupleSearchNum)
                        {
                            nItemName = minSortNum;
                            item.name = nItemName.ToString();
                        }
                    }
                }
            }
        }
        else
        {
            // Dropped right of every counted sibling.
            if (dupleSearchNum == -1)
            {
                if (realCount != 0)
                {
                    // Appends after the largest name; with no counted siblings the card gets 0.
                    maxSearchNum += 1;
                }
                mTrans.name = maxSearchNum.ToString();
            }
            else
            {
                // Stack moves to the end. Example: names 0,1,2 with stack 1: the card and the
                // stack become 2, and the old 2 becomes 1.
                minSortNum = maxSearchNum;
                mTrans.name = minSortNum.ToString();

                for (int i = 0; i < maxChild; ++i)
                {
                    Transform item = mTrans.parent.GetChild(i);
                    if (item.Equals(mTrans))
                        continue;

                    int nItemName = int.Parse(item.name);
                    if (nItemName == dupleSearchNum)
                    {
                        nItemName = minSortNum;
                        item.name = nItemName.ToString();
                    }
                    else if (nItemName > dupleSearchNum) 
                    {
                        nItemName = nItemName - 1;
                        item.name = nItemName.ToString();
                    }
                }
            }
        }
    }
}
