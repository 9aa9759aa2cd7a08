// Stand-in for NGUI's widgets: UIWidget (colour, size, depth, pivot, aspect keeping, box collider sizing),
// UIBasicSprite (type, fill), UISprite (atlas, sprite name, native size from the atlas) and UILabel (text, font and
// text settings; with ResizeFreely/ResizeHeight its size follows the text, measured simply). Nothing is drawn.
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
    public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

    Color mColor = Color.white;
    Pivot mPivot = Pivot.Center;
    protected int mWidth = 100;
    protected int mHeight = 100;
    int mDepth;
    AspectRatioSource mKeep = AspectRatioSource.Free;
    float mAspect = 1f;

    // When set, every size change resizes the object's BoxCollider to the widget.
    public bool autoResizeBoxCollider;

    public Color color { get { return mColor; } set { mColor = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }

    public int width
    {
        get { return mWidth; }
        set
        {
            mWidth = value;
            if (mKeep == AspectRatioSource.BasedOnWidth) mHeight = (int)Math.Round(mWidth / mAspect);
            SizeChanged();
        }
    }

    public int height
    {
        get { return mHeight; }
        set
        {
            mHeight = value;
            if (mKeep == AspectRatioSource.BasedOnHeight) mWidth = (int)Math.Round(mHeight * mAspect);
            SizeChanged();
        }
    }

    // Free lets width and height change apart; otherwise the current width:height ratio is kept and the other
    // side follows the named one.
    public AspectRatioSource keepAspectRatio
    {
        get { return mKeep; }
        set
        {
            mKeep = value;
            if (value != AspectRatioSource.Free && mWidth > 0 && mHeight > 0) mAspect = (float)mWidth / mHeight;
        }
    }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
        SizeChanged();
    }

    // Fits the object's BoxCollider, if any, to the widget's rectangle.
    public void ResizeCollider()
    {
        if (gameObject == null) return;
        BoxCollider box = GetComponent<BoxCollider>();
        if (box == null) return;
        Vector4 r = OwnRect();
        box.center = new Vector3((r.x + r.z) * 0.5f, (r.y + r.w) * 0.5f, 0f);
        box.size = new Vector3(r.z - r.x, r.w - r.y, box.size.z);
    }

    protected virtual void SizeChanged()
    {
        if (autoResizeBoxCollider) ResizeCollider();
    }

    // 0 at the left/bottom edge, 0.5 in the middle, 1 at the right/top edge.
    Vector2 PivotOffset()
    {
        float x = mPivot == Pivot.TopLeft || mPivot == Pivot.Left || mPivot == Pivot.BottomLeft ? 0f
                : mPivot == Pivot.TopRight || mPivot == Pivot.Right || mPivot == Pivot.BottomRight ? 1f : 0.5f;
        float y = mPivot == Pivot.BottomLeft || mPivot == Pivot.Bottom || mPivot == Pivot.BottomRight ? 0f
                : mPivot == Pivot.TopLeft || mPivot == Pivot.Top || mPivot == Pivot.TopRight ? 1f : 0.5f;
        return new Vector2(x, y);
    }

    internal override Vector4 OwnRect()
    {
        Vector2 po = PivotOffset();
        float x0 = -po.x * mWidth, y0 = -po.y * mHeight;
        return new Vector4(x0, y0, x0 + mWidth, y0 + mHeight);
    }

    protected override void SetRect(float left, float bottom, float right, float top)
    {
        Vector3 s = transform.localScale;
        float sx = s.x == 0f ? 1f : s.x, sy = s.y == 0f ? 1f : s.y;
        mWidth = (int)Math.Round((right - left) / sx);
        mHeight = (int)Math.Round((top - bottom) / sy);
        Vector2 po = PivotOffset();
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(left + po.x * mWidth * sx, bottom + po.y * mHeight * sy, p.z);
        SizeChanged();
    }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Filled }
    public enum FillDirection { Horizontal, Vertical, Radial90 }

    float mFillAmount = 1f;

    public Type type = Type.Simple;
    public FillDirection fillDirection = FillDirection.Horizontal;

    // The visible part of a Filled sprite, from 0 to 1.
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
    }
}

public class UISprite : UIBasicSprite
{
    public UIAtlas atlas;
    string mSpriteName = "";

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }

    // Gives a Simple or Filled sprite the pixel size its atlas records for it.
    public void MakePixelPerfect()
    {
        if (type == Type.Sliced || atlas == null || atlas.spriteList == null) return;
        foreach (UISpriteData d in atlas.spriteList)
        {
            if (d != null && d.name == mSpriteName)
            {
                mWidth = d.width;
                mHeight = d.height;
                SizeChanged();
                return;
            }
        }
    }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    static readonly Regex Markup = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-)\]");

    string mText = "";
    int mFontSize = 16;
    Overflow mOverflow = Overflow.ShrinkContent;
    int mMaxLines;
    int mSpacingX;
    int mSpacingY;

    public UIFont font;
    public Effect effectStyle = Effect.None;

    public string text { get { return mText; } set { mText = value ?? ""; Fit(); } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; Fit(); } }
    public Overflow overflowMethod { get { return mOverflow; } set { mOverflow = value; Fit(); } }
    public int maxLineCount { get { return mMaxLines; } set { mMaxLines = value; Fit(); } }
    public int spacingX { get { return mSpacingX; } set { mSpacingX = value; Fit(); } }
    public int spacingY { get { return mSpacingY; } set { mSpacingY = value; Fit(); } }

    // The older name of width.
    public int lineWidth { get { return width; } set { width = value; } }

    protected override void SizeChanged()
    {
        if (mOverflow == Overflow.ResizeHeight) Fit();
        else base.SizeChanged();
    }

    // With ResizeFreely the label takes the size of its text; with ResizeHeight its height follows the number of
    // lines the text wraps into at the current width. A character is half the font size wide when ASCII, and the
    // full size otherwise; colour codes such as [ff0000] and [-] take no room.
    void Fit()
    {
        if (mOverflow != Overflow.ResizeFreely && mOverflow != Overflow.ResizeHeight) return;
        string[] lines = Markup.Replace(mText, "").Replace("\r\n", "\n").Split('\n');
        float widest = 0f;
        int count = 0;
        foreach (string line in lines)
        {
            float w = 0f;
            int wrapped = 1;
            foreach (char c in line)
            {
                float cw = (c < 128 ? mFontSize * 0.5f : mFontSize) + mSpacingX;
                if (mOverflow == Overflow.ResizeHeight && w > 0f && w + cw > mWidth)
                {
                    wrapped++;
                    w = 0f;
                }
                w += cw;
            }
            widest = Math.Max(widest, w);
            count += wrapped;
        }
        if (mMaxLines > 0 && count > mMaxLines) count = mMaxLines;
        if (mOverflow == Overflow.ResizeFreely) mWidth = (int)Math.Ceiling(widest);
        mHeight = count * (mFontSize + mSpacingY);
        base.SizeChanged();
    }
}
