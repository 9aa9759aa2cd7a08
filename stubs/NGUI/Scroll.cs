// Stand-in for NGUI's layout and scrolling pieces: UIGrid (lays out its active children in cells, in order or by
// name, when it starts and whenever repositionNow is set), UIScrollView (registry of scroll views, scroll bars,
// ResetPosition and UpdatePosition moving the content inside the clipped panel), UIProgressBar / UISlider /
// UIScrollBar (a value from 0 to 1 shown on the foreground widget), and UIDragScrollView / SpringPanel, which the
// code only adds, finds and switches off.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // How many cells a row (Horizontal) or a column (Vertical) holds before the next one starts; 0 = no limit.
    public int maxPerLine;

    bool mReposition;

    // Set to have the grid lay out its children on its next update.
    public bool repositionNow
    {
        get { return mReposition; }
        set { mReposition = value; }
    }

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (mReposition) Reposition();
    }

    // Places each active child in its cell: cell i of a Horizontal grid is column i % maxPerLine of row
    // i / maxPerLine, going right by cellWidth and down by cellHeight (a Vertical grid fills columns first).
    // Each child keeps its z.
    public void Reposition()
    {
        mReposition = false;
        List<Transform> children = new List<Transform>();
        foreach (Transform t in transform)
            if (t != null && t.gameObject.activeSelf) children.Add(t);
        if (sorting == Sorting.Alphabetic)
            children = children.OrderBy(t => t.name, StringComparer.Ordinal).ToList();

        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int across = maxPerLine > 0 ? i / maxPerLine : 0;
            int col = arrangement == Arrangement.Horizontal ? along : across;
            int row = arrangement == Arrangement.Horizontal ? across : along;
            Transform t = children[i];
            t.localPosition = new Vector3(cellWidth * col, 0f - cellHeight * row, t.localPosition.z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Custom }
    public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

    // The scroll views that are enabled now.
    public static BetterList<UIScrollView> list = new BetterList<UIScrollView>();

    public Movement movement = Movement.Horizontal;
    // With Movement.Custom: a non-zero x lets the content scroll sideways, a non-zero y up and down.
    public Vector2 customMovement = new Vector2(1f, 0f);
    public bool disableDragIfFits;
    public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
    public UIProgressBar horizontalScrollBar;
    public UIProgressBar verticalScrollBar;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    void OnEnable()
    {
        list.Remove(this);
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }

    // Scrolls back to the start: the content's left and top edges at the view's left and top edges.
    public void ResetPosition()
    {
        MoveTo(0f, 0f);
        if (horizontalScrollBar != null) horizontalScrollBar.value = 0f;
        if (verticalScrollBar != null) verticalScrollBar.value = 0f;
    }

    // Scrolls to where the scroll bars' values say (0 = left/top, 1 = right/bottom).
    public void UpdatePosition()
    {
        MoveTo(horizontalScrollBar != null ? horizontalScrollBar.value : 0f,
               verticalScrollBar != null ? verticalScrollBar.value : 0f);
    }

    bool ScrollsX => movement == Movement.Horizontal || (movement == Movement.Custom && customMovement.x != 0f);
    bool ScrollsY => movement == Movement.Vertical || (movement == Movement.Custom && customMovement.y != 0f);

    // Moves the panel's view over the content by the given amounts and the panel the other way, so that the
    // content moves on screen while the visible window stays put.
    void MoveTo(float x, float y)
    {
        UIPanel p = panel;
        if (p == null || p.clipping == UIDrawCall.Clipping.None) return;
        Vector4 b;
        if (!ContentBounds(p, out b)) return;
        Vector4 view = p.OwnRect();
        float dx = 0f, dy = 0f;
        if (ScrollsX)
        {
            float room = Math.Max(0f, (b.z - b.x) - (view.z - view.x));
            dx = b.x + room * x - view.x;
        }
        if (ScrollsY)
        {
            float room = Math.Max(0f, (b.w - b.y) - (view.w - view.y));
            dy = (b.w - room * y) - view.w;
        }
        if (dx == 0f && dy == 0f) return;
        p.clipOffset = p.clipOffset + new Vector2(dx, dy);
        Transform t = p.transform;
        Vector3 s = t.localScale;
        t.localPosition = t.localPosition - new Vector3(dx * s.x, dy * s.y, 0f);
    }

    // The rectangle (left, bottom, right, top) around the active widgets under the panel, in the panel's space.
    bool ContentBounds(UIPanel p, out Vector4 bounds)
    {
        bool any = false;
        float l = 0f, b = 0f, r = 0f, t = 0f;
        foreach (UIWidget w in p.GetComponentsInChildren<UIWidget>())
        {
            Vector4 rect = w.OwnRect();
            Vector3 min = NGUIMath.ToLocal(p.transform, NGUIMath.ToWorld(w.transform, new Vector3(rect.x, rect.y, 0f)));
            Vector3 max = NGUIMath.ToLocal(p.transform, NGUIMath.ToWorld(w.transform, new Vector3(rect.z, rect.w, 0f)));
            if (!any) { l = min.x; b = min.y; r = max.x; t = max.y; any = true; }
            else { l = Math.Min(l, min.x); b = Math.Min(b, min.y); r = Math.Max(r, max.x); t = Math.Max(t, max.y); }
        }
        bounds = new Vector4(l, b, r, t);
        return any;
    }
}

public class UIDragScrollView : MonoBehaviour
{
}

public class SpringPanel : MonoBehaviour
{
}

public class UIProgressBar : UIWidgetContainer
{
    public enum FillDirection { LeftToRight, TopToBottom }

    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;
    public FillDirection fillDirection = FillDirection.LeftToRight;

    float mValue = 1f;

    // From 0 to 1. A Filled foreground sprite shows it as its fill amount; any other foreground is sized to that
    // part of the background's width (LeftToRight) or height (TopToBottom).
    public float value
    {
        get { return mValue; }
        set
        {
            mValue = value < 0f ? 0f : value > 1f ? 1f : value;
            ShowValue();
        }
    }

    protected virtual void ShowValue()
    {
        UIBasicSprite sprite = foregroundWidget as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled)
        {
            sprite.fillAmount = mValue;
        }
        else if (foregroundWidget != null && backgroundWidget != null)
        {
            if (fillDirection == FillDirection.LeftToRight)
                foregroundWidget.width = (int)Math.Round(backgroundWidget.width * mValue);
            else
                foregroundWidget.height = (int)Math.Round(backgroundWidget.height * mValue);
        }
    }
}

public class UISlider : UIProgressBar
{
    // The older name of value.
    public float sliderValue
    {
        get { return value; }
        set { this.value = value; }
    }
}

public class UIScrollBar : UIProgressBar
{
    // The older name of value.
    public float scrollValue
    {
        get { return value; }
        set { this.value = value; }
    }

    // A scroll bar's value says where its scroll view is; the bar's own widgets keep their size.
    protected override void ShowValue()
    {
    }
}
