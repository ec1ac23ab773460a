/*
 * Pairs a pooled list GameObject with its data index and the Prev/Next links that
 * UIDraggablePanel2 rewires when it recycles rows.
 */
using System;
using UnityEngine;
public class ListItemBase
{
    public ListItemBase Prev;
    public ListItemBase Next;

    public ListItemBase()
    {
        this.Prev = this.Next = null;
    }
}
public class UIListItem : ListItemBase
{
    public int Index;
    public GameObject Target;
    public UIListItem()
    {
        this.Index = -1;
        this.Target = null;
    }

    public void SetIndex(int index)
    {
        // On a changed index, stores this wrapper on the target's cUIScrollListBase, which the
        // prefab must carry.
        if (Index != index)
        {
            Index = index;
            if (Target != null)
            {
                cUIScrollListBase cListBase = Target.GetComponent<cUIScrollListBase>();
                cListBase.ListItem = this;
            }
        }
    }
}
