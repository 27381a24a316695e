/*
 * Adds drag-scrolling to a card layout: every card it controls gets the draggable object as its
 * input parent, and focusing a card scrolls the springy list to an x position clamped to the
 * list's length. The springy list is initialized before the base layout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class ScrollableCardLayout : CardLayout
{
    public SpringyList springyList;
    public SpringyListDraggableObject draggableObject;
  
    public override void TakeControlOfCards(Dictionary<int, CardUIEntry> cards, Transform cardParent, int focusCard)
    {
        // Runs after base so cardEntries already holds the new cards before each is wired to the
        // draggable object.
        base.TakeControlOfCards(cards, cardParent, focusCard);
        foreach(KeyValuePair<int, CardUIEntry> entry in cardEntries)
        {
            entry.Value.SetAndRegisterInputParent(draggableObject);
        }
    }

    public override void RefreshCards(bool refreshlayout)
    {
        base.RefreshCards(refreshlayout);
        foreach(KeyValuePair<int, CardUIEntry> entry in cardEntries)
        {
            entry.Value.SetAndRegisterInputParent(draggableObject);
        }
    }
    
    public override IEnumerator FocusCardIndex(int index, float speed)
    {
        // Only x changes; the layout's current y and z are kept in the scroll target.
        float newLocalXPos = CalculateLocalFocusPosition(index).x;
        Vector3 pos = transform.localPosition;
        pos.x = newLocalXPos;
        yield return StartCoroutine(springyList.ScrollTo(pos, speed, speed, speed, true));
    }
    
    public override void Initialize()
    {   
        if(initialized) { return; }
        springyList.InitializeSpringyList();
        base.Initialize();
    }

    protected override Vector3 CalculateLocalFocusPosition(int index)
    {
        Vector3 localPos = base.CalculateLocalFocusPosition(index);
        float minPos = 0f;
        float maxPos = springyList.listLength;
        // Keeps focus within the scrollable range from 0 to listLength.
        localPos.x = Mathf.Clamp(localPos.x, minPos, maxPos);
        return localPos;
    }
}
