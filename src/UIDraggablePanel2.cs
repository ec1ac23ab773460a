/*
 * Scrolls a long list through a small pool of reused row objects, instead of one object per item.
 * Init creates enough TemplatePrefab copies to fill the clip area plus two spare lines. It links
 * them as UIListItem nodes in mList order and through Prev/Next, and hands each one to the
 * caller's callback to fill by index. MoveRelative, SetDragAmount and the spring's finish callback
 * all end in UpdateCurrentPosition. That method moves rows from one end of the pool to the other,
 * renumbers them and places them by index. Two hidden template objects make the bounds cover the
 * whole list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIDraggablePanel2 : UIDraggablePanel
{
	/// <summary>
	/// Called whenever a pooled row gets a data index, so the caller can redraw that row for it.
	/// </summary>
	public delegate void ChangeIndexDelegate(UIListItem item, int index);

	public UIGrid Grid;
	public GameObject TemplatePrefab;
	public int ItemCount;
	/// <summary>
	/// Pooled rows in display order, head first. The Prev/Next links on each item mirror this
	/// order.
	/// </summary>
	private List<UIListItem> mList = new List<UIListItem>();
	private List<int> tempList = new List<int>();
	/// <summary>
	/// Items per line across the scroll direction. Index steps and pool sizes are multiplied by it.
	/// </summary>
	public int mLineCount = 1;
	/// <summary>
	/// Hidden prefab copies placed at the first and last cell. They are used only to compute the
	/// scroll bounds.
	/// </summary>
	private Transform mFirstTemplate;
	private Transform mLastTemplate;
	private Vector3 mStartPosition;
	private Vector3 mFirstPosition;
	private Vector3 mPrevPosition;
	private int mMinMakeCount;
	private int mMaxViewCount;
	/// <summary>
	/// Head and tail indices derived from the scroll offset. CalculateIndex records the Prev values
	/// so the next update can tell a one-line step from a jump.
	/// </summary>
	private int mHeadIndex;
	private int mTailIndex;
	private int mPrevHeadIndex;
	private int mPrevTailIndex;
	private UIDraggablePanel2.ChangeIndexDelegate mCallback;
	public List<UIListItem> List
	{
		get
		{
			return this.mList;
		}
	}
	public UIListItem Head
	{
		get
		{
			return (this.mList.Count <= 0) ? null : this.mList[0];
		}
	}
	public UIListItem Tail
	{
		get
		{
			return (this.mList.Count <= 0) ? null : this.mList[this.mList.Count - 1];
		}
	}
	/// <summary>
	/// Moves the last pooled row to the front of mList and links it before the old head, without
	/// changing its index. The caller sets the index next.
	/// </summary>
	public void TailToHead()
	{
        Tail.Target.SetActive(true);
		UIListItem tail = this.Tail;
		if (tail == null)
		{
			return;
		}
		if (tail == this.Head)
		{
			return;
		}
		if (tail.Prev != null)
		{
			tail.Prev.Next = null;
		}
		tail.Next = this.Head;
		tail.Prev = null;
		this.Head.Prev = tail;
		this.mList.RemoveAt(this.mList.Count - 1);
		this.mList.Insert(0, tail);
	}
	/// <summary>
	/// Pairs with TailToHead: gives the moved head its index and redraws it through the callback
	/// that Init stored.
	/// </summary>
	public void SetIndexHeadtoTail(int headIndex)
	{
		this.Head.SetIndex(headIndex);
		this.mCallback(this.Head, this.Head.Index);
	}
	/// <summary>
	/// Mirror of TailToHead: detaches the first row and appends it after the tail. A pool of 0 or 1
	/// rows is left as it is.
	/// </summary>
	public void HeadToTail()
	{
		UIListItem head = this.Head;
		if (head == null)
		{
			return;
		}
		if (head == this.Tail)
		{
			return;
		}
		head.Next.Prev = null;
		head.Next = null;
		head.Prev = this.Tail;
		this.Tail.Next = head;
		this.mList.RemoveAt(0);
		this.mList.Add(head);
	}
	public void SetIndexTailtoHead(int tailIndex)
	{
		this.Tail.SetIndex(tailIndex);
        // When the last line is partial, indices past the end are hidden instead of drawn. For
        // example, 10 items in lines of 3 hide indices 10 and 11.
        if (mLineCount != 1 && ItemCount % mLineCount != 0 && tailIndex >= ItemCount)
            Tail.Target.SetActive(false);
        else
            this.mCallback(this.Tail, this.Tail.Index);
	}
	public void RefreshItem()
	{
		for (int i = 0; i < this.mList.Count; i++)
		{
			if (this.mList[i].Target.activeInHierarchy == true)
			{
				this.mCallback(this.mList[i], this.mList[i].Index);
			}
		}
	}
	/// <summary>
	/// Bounds come from the two hidden templates, not the pooled children, so the drag range
	/// matches the full item count. They are cached until mCalculatedBounds is cleared.
	/// </summary>
	public override Bounds bounds
	{
		get
		{
			if (!this.mCalculatedBounds)
			{
				this.mCalculatedBounds = true;
				this.mBounds = NGUIMath.CalculateRelativeWidgetBounds2(this.mTrans, this.mFirstTemplate, this.mLastTemplate);
			}
			return this.mBounds;
		}
	}
	public override void Awake()
	{
		base.Awake();
	}
	public override void Start()
	{
		base.Start();
		// Init copies this position into mFirstPosition, so Start has to run before the first
		// Init.
		this.mStartPosition = this.mTrans.localPosition;
	}
	/// <summary>
	/// Single-line setup. It clears the old pool, sizes the bounds for count cells, then builds and
	/// draws min(count, visible + 2) rows. For example, a clip height of 400 with cells of 100
	/// gives 4 + 2 = 6 rows. A count of 0 returns after clearing, before the callback is stored.
	/// </summary>
	public void Init(int count, UIDraggablePanel2.ChangeIndexDelegate callback)
	{
		this.mLineCount = 1;
		this.RemoveAll();
		if (count == 0)
		{
			return;
		}
		this.mCallback = callback;
		this.mFirstPosition = this.mStartPosition;
		this.mPrevPosition = this.mStartPosition;
		this.ItemCount = count;
		this.SetTemplate(count);
		if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			this.mMinMakeCount = (int)(this.panel.clipRange.z / this.Grid.cellWidth);
		}
		else
		{
			this.mMinMakeCount = (int)(this.panel.clipRange.w / this.Grid.cellHeight);
		}
		this.mMaxViewCount = this.mMinMakeCount;
		this.mMinMakeCount += 2;
		int num = Mathf.Min(count, this.mMinMakeCount);
		GameObject target = null;
		UIListItem uIListItem = null;
		for (int i = 0; i < num; i++)
		{
			target = NGUITools.AddChild(this.Grid.gameObject, this.TemplatePrefab);
            target.AddComponent<UIDragPanelContents>().draggablePanel = this;
			UIListItem uIListItem2 = new UIListItem();
			uIListItem2.Target = target;
			uIListItem2.SetIndex(i);
			this.mList.Add(uIListItem2);
			uIListItem2.Prev = uIListItem;
			uIListItem2.Next = null;
			if (uIListItem != null)
			{
				uIListItem.Next = uIListItem2;
			}
			uIListItem = uIListItem2;
			if (uIListItem2.Index >= this.ItemCount)
            {
                uIListItem2.Target.SetActive(false);
            }
            else
            {
                this.mCallback(uIListItem2, uIListItem2.Index);
            }
		}
		this.Grid.repositionNow = true;
		this.UpdatePosition();
	}

	/// <summary>
	/// Multi-line setup: the pool holds whole lines. For example, a clip height of 400, cells of
	/// 100 and 3 per line give 4 × 3 + 2 × 3 = 18 rows.
	/// </summary>
	public void Init(int count, UIDraggablePanel2.ChangeIndexDelegate callback, int lineCount)
    {
        this.mLineCount = lineCount;
        this.RemoveAll();
        if (count == 0)
        {
            return;
        }
        this.mCallback = callback;
        this.mFirstPosition = this.mStartPosition;
        this.mPrevPosition = this.mStartPosition;
        this.ItemCount = count;
        this.SetTemplate((int)(count / lineCount + 0.5f));
        if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.z / this.Grid.cellWidth) * mLineCount;
        }
        else
        {
            this.mMinMakeCount = (int)(this.panel.clipRange.w / this.Grid.cellHeight) * mLineCount;
        }
        this.mMaxViewCount = this.mMinMakeCount;
        this.mMinMakeCount += 2 * mLineCount;
        int num = Mathf.Min(count, this.mMinMakeCount);
        GameObject target = null;
        UIListItem uIListItem = null;
        for (int i = 0; i < num; i ++)
        {
            target = NGUITools.AddChild(this.Grid.gameObject, this.TemplatePrefab);
            target.AddComponent<UIDragPanelContents>().draggablePanel = this;
            UIListItem uIListItem2 = new UIListItem();
            uIListItem2.Target = target;
            uIListItem2.SetIndex(i);
            this.mList.Add(uIListItem2);
            uIListItem2.Prev = uIListItem;
            uIListItem2.Next = null;
            if (uIListItem != null)
            {
                uIListItem.Next = uIListItem2;
            }
            uIListItem = uIListItem2;
            this.mCallback(uIListItem2, uIListItem2.Index);
        }
        this.Grid.repositionNow = true;
        this.UpdatePosition();
    }

	/// <summary>
	/// Places the first template at the origin and the last at the final line's cell, so the bounds
	/// span count lines. It then springs the panel back inside those bounds and updates the pool
	/// when the spring ends. With whole lines, count 10 puts the last template at 9 × cellWidth
	/// horizontally. With a partial last line, temp is 0 and the last template sits one line
	/// further out.
	/// </summary>
	public void SetTemplate(int count)
	{
		if (this.mFirstTemplate == null)
		{
			GameObject gameObject = NGUITools.AddChild(this.Grid.gameObject, this.TemplatePrefab);
			gameObject.SetActive(false);
			this.mFirstTemplate = gameObject.transform;
		}
		if (this.mLastTemplate == null)
		{
			GameObject gameObject2 = NGUITools.AddChild(this.Grid.gameObject, this.TemplatePrefab);
			gameObject2.SetActive(false);
			this.mLastTemplate = gameObject2.transform;
		}
		this.mFirstTemplate.localPosition = Vector3.zero;
        int temp = 1;
        if (ItemCount % mLineCount != 0)
            temp = 0;

        mLastTemplate.localPosition = (this.Grid.arrangement == UIGrid.Arrangement.Horizontal) ? new Vector3(this.Grid.cellWidth * (count-temp), -this.Grid.cellHeight * (mLineCount - 1)) : new Vector3(this.Grid.cellWidth * (mLineCount - 1), -this.Grid.cellHeight * (count-temp));
		this.mCalculatedBounds = true;
		this.mBounds = NGUIMath.CalculateRelativeWidgetBounds2(this.mTrans, this.mFirstTemplate, this.mLastTemplate);
		Vector3 vector = this.panel.CalculateConstrainOffset(this.bounds.min, this.bounds.max);
		SpringPanel.Begin(this.panel.gameObject, this.mTrans.localPosition + vector, 13f, new SpringPanel.OnFinished(this.UpdateCurrentPosition));
	}
	/// <summary>
	/// Returns true when the panel was more than 0.001 out of bounds and was moved back. The move
	/// is a spring unless it is instant or the drag effect differs; an instant move also clears
	/// momentum and scroll.
	/// </summary>
	public override bool RestrictWithinBounds(bool instant)
	{
		Vector3 vector = this.panel.CalculateConstrainOffset(this.bounds.min, this.bounds.max);
		if (vector.magnitude > 0.001f)
		{
			if (!instant && this.dragEffect == UIDraggablePanel.DragEffect.MomentumAndSpring)
			{
				SpringPanel.Begin(this.panel.gameObject, this.mTrans.localPosition + vector, 13f, new SpringPanel.OnFinished(this.UpdateCurrentPosition));
			}
			else
			{
				this.MoveRelative(vector);
				this.mMomentum = Vector3.zero;
				this.mScroll = 0f;
			}
			return true;
		}
		return false;
	}
	/// <summary>
	/// Recomputes the pool after every scrollbar-driven move. MoveRelative below does the same for
	/// drags.
	/// </summary>
	public override void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		base.SetDragAmount(x, y, updateScrollbars);
		this.UpdateCurrentPosition();
	}
	/// <summary>
	/// Core recycling step. vector is how far the content has moved from its first position, and
	/// comparing it with the last stored value picks a direction. Moving toward the start sends
	/// tail rows to the head; moving away sends head rows to the tail, one line at a time. If the
	/// index moved by anything but exactly one line, ResetIndex renumbers the whole pool instead.
	/// </summary>
	public void UpdateCurrentPosition()
	{
		Vector3 vector = this.mFirstPosition - this.mTrans.localPosition;
		if (this.Grid.arrangement == UIGrid.Arrangement.Horizontal)
		{
			bool flag = vector.x < this.mPrevPosition.x;
			if (flag)
            {
                // For example, cellWidth 100 and vector.x 350 give (int)(250 / 100) = 2,
                // multiplied by mLineCount and then clamped to the item range.
                int num = (int)((vector.x - this.Grid.cellWidth) / this.Grid.cellWidth) * mLineCount;
				num = Mathf.Clamp(num, 0, this.ItemCount - 1);
				this.mHeadIndex = num;
				// Rows move only when the head changed and a pool starting at that head still fits
				// before the last item.
				if (this.Head != null && this.Head.Index != num && num <= this.ItemCount - this.mList.Count)
				{
                    for (int i = 0; i < mLineCount; i ++) 
                    {
                        this.TailToHead();
                        // The moved rows get num + mLineCount - 1 down to num, each one prepended,
                        // so the head ends up ordered num, num + 1 and so on.
                        this.SetIndexHeadtoTail(num + (mLineCount - 1 - i));
                    }
					if (this.mHeadIndex - this.mPrevHeadIndex != (-1 * mLineCount))
					{
						this.ResetIndex(true);
					}
					this.UpdatePosition();
				}
			}
			else
			{
				int num2 = -1;
				// Counts cells up to the far clip edge: vector.x 350, clip width 400 and cellWidth
				// 100 give (int)(750 / 100) = 7, multiplied by mLineCount.
				num2 = (int)((vector.x + this.panel.clipRange.z) / this.Grid.cellWidth) * mLineCount;
				num2 = ClampTailIndex(num2);
				this.mTailIndex = num2;
				bool flag2 = true;
                if (ItemCount % mLineCount != 0)
                {
                    flag2 = (this.Tail != null && this.Tail.Index != (num2 + (mLineCount - 1))) ? true : false;
                }
                else
                {
                    flag2 = (this.Tail != null && this.Tail.Index != (num2 + (mLineCount - 1))) ? true : false;
                }
				// Rows move to the tail only once the tail index has passed the pool's first
				// range, 0 to mList.Count - 1.
				if (this.Tail != null && flag2 && num2 >= this.mList.Count)
                {
                    for (int i = 0; i < mLineCount; i++)
                    {
                        this.HeadToTail();
                        this.SetIndexTailtoHead(num2 + i);
                    }
					if (this.mTailIndex - this.mPrevTailIndex != (1 * mLineCount))
					{
						this.ResetIndex(false);
					}
					this.UpdatePosition();
				}
			}
		}
		else
		{
			bool flag3 = vector.y > this.mPrevPosition.y;
			if (flag3)
			{
                // For example, a vector.y of -250 with cellHeight 100 gives (int)2.5 = 2,
                // multiplied by mLineCount.
                int num3 = (int)(-vector.y / this.Grid.cellHeight) * mLineCount;
				num3 = Mathf.Clamp(num3, 0, this.ItemCount - 1);
				this.mHeadIndex = num3;
				if (this.Head != null && this.Head.Index != num3 && num3 <= this.ItemCount - this.mList.Count)
                {
                    for (int i = 0; i < mLineCount; i++)
                    {
                        this.TailToHead();
                        this.SetIndexHeadtoTail(num3 + (mLineCount - 1 - i));
                    }
					if (this.mHeadIndex - this.mPrevHeadIndex != -1)
					{
						this.ResetIndex(true);
					}
					this.UpdatePosition();
				}
			}
			else
			{
				// The extra cellHeight reaches one cell past the clip edge: -vector.y 250, clip
				// height 400 and cellHeight 100 give (int)(750 / 100) = 7.
				int num4 = (int)((-vector.y + this.panel.clipRange.w + this.Grid.cellHeight) / this.Grid.cellHeight) * mLineCount;
				num4 = ClampTailIndex(num4);
				this.mTailIndex = num4;
				if (this.Tail != null && this.Tail.Index != num4 + (mLineCount - 1) && num4 >= this.mList.Count)
				{
					for (int i = 0; i < mLineCount; i++)
					{
						this.HeadToTail();
						this.SetIndexTailtoHead(num4 + i);
					}
					if (this.mTailIndex - this.mPrevTailIndex != 1)
					{
						this.ResetIndex(false);
					}
					this.UpdatePosition();
				}
			}
		}
		// Runs even when no row moved, so the next call has a fresh baseline.
		this.CalculateIndex(vector);
	}
	/// <summary>
	/// Renumbers the whole pool after a jump. Head mode numbers consecutively from mHeadIndex,
	/// first pulled back so the pool ends at the last item: with 6 rows and 20 items, a head of 17
	/// becomes 14 and the rows take 14 to 19. Tail mode counts down from the last index of the tail
	/// line and hides indices past a partial last line.
	/// </summary>
	private void ResetIndex(bool isHeadReset)
	{
		if (isHeadReset)
		{
			if (this.mHeadIndex > this.ItemCount - this.mList.Count)
			{
				this.mHeadIndex = this.ItemCount - this.mList.Count;
				this.mPrevHeadIndex = this.mHeadIndex;
			}
			for (int i = 0; i < this.mList.Count; i++)
			{
				this.mList[i].SetIndex(this.mHeadIndex + i);
				this.mCallback(this.mList[i], this.mList[i].Index);
			}
		}
		else
		{
			// Raising the tail to at least mList.Count - 1 keeps every index at 0 or above.
			if (this.mTailIndex < this.mList.Count - 1)
			{
				this.mTailIndex = this.mList.Count - 1;
				this.mPrevTailIndex = this.mTailIndex;
			}
            int plus = mTailIndex;
            if (mLineCount != 1)
                plus = mTailIndex + mLineCount - 1;

			for (int i = 0; i < this.mList.Count; i++)
			{
                this.mList[this.mList.Count - i - 1].SetIndex(plus - i);
                if (mLineCount != 1 && ItemCount % mLineCount != 0 && (plus - i) >= this.ItemCount)
                    this.mList[this.mList.Count - i - 1].Target.SetActive(false);
				else
                    this.mCallback(this.mList[this.mList.Count - i - 1], this.mList[this.mList.Count - i - 1].Index);
			}
		}
	}
	private bool ContainsIndex(int index)
	{
		for (int i = 0; i < this.mList.Count; i++)
		{
			if (this.mList[i].Index == index)
			{
				return true;
			}
		}
		return false;
	}
	public override void MoveRelative(Vector3 relative)
	{
		base.MoveRelative(relative);
		this.UpdateCurrentPosition();
	}
	/// <summary>
	/// Places each row from its index: along the scroll axis at index / mLineCount cells, across it
	/// at slot i % mLineCount. Horizontally with 3 per line, slot 4 holding index 10 goes to x =
	/// (10 - 1) / 3 = 3 cells and y = -1 cell. This needs the head index to be a multiple of
	/// mLineCount.
	/// </summary>
	public void UpdatePosition()
	{
		for (int i = 0; i < this.mList.Count; i++)
		{
			Transform transform = this.mList[i].Target.transform;
			float z = transform.localPosition.z;
            transform.localPosition = (this.Grid.arrangement == UIGrid.Arrangement.Horizontal) ? new Vector3(this.Grid.cellWidth * ((this.mList[i].Index - i % mLineCount) / mLineCount), -this.Grid.cellHeight * (i%mLineCount) , z) : new Vector3(this.Grid.cellWidth * (i % mLineCount), -this.Grid.cellHeight * ((this.mList[i].Index - i % mLineCount) / mLineCount), z);
		}
	}
	/// <summary>
	/// Unlinks a row and pulls the later rows up one index each, so 3, 4, 5, 6 without 4 become 3,
	/// 4, 5, each redrawn. The freed row is destroyed when the list fits in the pool. Otherwise it
	/// is reused before the head or after the tail. ItemCount is not changed here.
	/// </summary>
	public void RemoveItem(UIListItem item)
	{
		if (item.Prev != null)
		{
			item.Prev.Next = item.Next;
		}
		if (item.Next != null)
		{
			item.Next.Prev = item.Prev;
		}
		UIListItem next = item.Next as UIListItem;
		int num = item.Index;
		while (next != null)
		{
			int index = next.Index;
			next.Index = num;
			this.mCallback(next, next.Index);
			num = index;
			next = (next.Next as UIListItem);
		}
		UIListItem tail = this.Tail;
		this.mList.Remove(item);
		if (this.ItemCount < this.mMinMakeCount)
		{
			UnityEngine.Object.DestroyImmediate(item.Target);
		}
		else if ((item == tail && this.Head.Index > 0) || (this.Tail.Index >= this.ItemCount - 1))
		{
			this.Head.Prev = item;
			item.Next = this.Head;
			item.Prev = null;
            item.Index = this.Head.Index - 1;
			this.mList.Insert(0, item);
			this.mCallback(item, item.Index);
			Vector3 vector = this.panel.CalculateConstrainOffset(this.bounds.min, this.bounds.max);
			SpringPanel.Begin(this.panel.gameObject, this.mTrans.localPosition + vector, 13f, new SpringPanel.OnFinished(this.UpdateCurrentPosition));
		}
		else
		{
			this.Tail.Next = item;
			item.Prev = this.Tail;
			item.Next = null;
            item.Index = this.Tail.Index + 1;
			this.mList.Add(item);
			this.mCallback(item, item.Index);
		}
		this.SetTemplate((int)(this.ItemCount / mLineCount + 0.5f));
		this.UpdatePosition();
	}
	/// <summary>
	/// Destroys only the pooled rows; the two bound templates stay and are reused by the next Init.
	/// </summary>
	public void RemoveAll()
	{
		UIListItem uIListItem = null;
		for (int i = 0; i < this.mList.Count; i++)
		{
			uIListItem = this.mList[i];
			UnityEngine.Object.DestroyImmediate(uIListItem.Target);
		}
		this.mList.Clear();
		this.Grid.repositionNow = true;
	}
	/// <summary>
	/// Maps a data index to its slot in mList. It logs an error and returns -1 when that index is
	/// not pooled.
	/// </summary>
	public int FindListIndex(int key)
	{
		for (int i = 0; i < this.mList.Count; i++)
		{
			if (this.mList[i].Index == key)
			{
				return i;
			}
		}
		Debug.LogError("mList Index Not Found");
		return -1;
	}
	/// <summary>
	/// Keeps a tail index in the list: with whole lines it stops at the last line's first index, with a part
	/// line at the last item.
	/// </summary>
	private int ClampTailIndex(int index)
	{
		// For example, 12 items in lines of 3 stop at 9, and 10 items also stop at 9, the last
		// item.
		if (ItemCount % mLineCount == 0)
		{
			return Mathf.Clamp(index, 0, this.ItemCount - mLineCount);
		}
		return Mathf.Clamp(index, 0, this.ItemCount - 1);
	}
	/// <summary>
	/// Applies UpdateCurrentPosition's formulas, clamps the results and stores them with the offset
	/// as the baseline for direction and step checks.
	/// </summary>
	private void CalculateIndex(Vector3 currentPos)
	{
		this.mHeadIndex = ((this.Grid.arrangement == UIGrid.Arrangement.Horizontal) ? ((int)((currentPos.x - this.Grid.cellWidth) / this.Grid.cellWidth) * mLineCount) : ((int)(-currentPos.y / this.Grid.cellHeight) * mLineCount));
		this.mTailIndex = ((this.Grid.arrangement == UIGrid.Arrangement.Horizontal) ? ((int)((currentPos.x + this.panel.clipRange.z) / this.Grid.cellWidth) * mLineCount) : ((int)((-currentPos.y + this.panel.clipRange.w + this.Grid.cellHeight) / this.Grid.cellHeight) * mLineCount));
		this.mHeadIndex = Mathf.Clamp(this.mHeadIndex, 0, this.ItemCount - 1);
		this.mTailIndex = ClampTailIndex(this.mTailIndex);
		this.mPrevHeadIndex = this.mHeadIndex;
		this.mPrevTailIndex = this.mTailIndex;
		this.mPrevPosition = currentPos;
	}
	/// <summary>
	/// Redraws after a data change. If all items fit in the pool, slots are numbered from 0 and the
	/// extras hidden. With whole lines, the pool is renumbered from the tail and the offset checked
	/// again. Otherwise, slots past the end are hidden and active rows are redrawn from the slot
	/// holding index onward.
	/// </summary>
	public void RefreshData(int index)
	{
		if (this.ItemCount <= this.mMinMakeCount)
		{
			for (int i = 0; i < this.mList.Count; i++)
			{
				if (i < ItemCount)
				{
					this.mList[i].Target.SetActive(true);
					this.mList[i].SetIndex(i);
					this.mCallback(this.mList[i], this.mList[i].Index);
				}
                else
                {
                    this.mList[i].Target.SetActive(false);
                }
			}
		}
        else if (ItemCount % mLineCount == 0)
        {
            Tail.Target.SetActive(true);
            Vector3 vector = this.mFirstPosition - this.mTrans.localPosition;
            this.ResetIndex(false);
            this.UpdateCurrentPosition();
        }
        else
        {
            if (Tail.Index == ItemCount)
            {
                Tail.Target.SetActive(false);
            }
            bool flag = false;
            for (int i = 0; i < this.mList.Count; i++)
            {
                if (this.mList[i].Index == index)
                {
                    flag = true;
                }
                if (this.mList[i].Index >= ItemCount)
                {
                    this.mList[i].Target.SetActive(false);
                }
                if (flag && this.mList[i].Target.activeInHierarchy == true)
                {
                    this.mCallback(this.mList[i], this.mList[i].Index);
                }
            }
        }
        this.UpdatePosition();
    }
    /// <summary>
    /// Sets ItemCount and moves the bound templates to match, without touching the pooled rows.
    /// </summary>
    public void ReCalculteBound(int count)
    {
        ItemCount = count;
        this.SetTemplate((int)(count / mLineCount + 0.5f));
    }
}
