// Stand-in for NGUI's UIRect: the base of widgets and panels. Keeps the four edge anchors (target, relative position
// on the target, pixel offset) and, on UpdateAnchors, moves and resizes the rectangle so its edges sit on the
// anchored edges of the target. Rotation is ignored: UI transforms here are translated and scaled only.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // One edge anchor: the target, where on the target (0 = left/bottom edge, 1 = right/top edge) and a pixel offset.
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public void Set(float relative, float absolute)
        {
            this.relative = relative;
            this.absolute = (int)System.Math.Floor(absolute + 0.5f);
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    // The nearest UIRect above this one in the hierarchy.
    public UIRect parent
    {
        get
        {
            Transform p = transform.parent;
            return p == null ? null : NGUITools.FindInParents<UIRect>(p.gameObject);
        }
    }

    // Anchors all four edges to go's edges (left/bottom at 0, right/top at 1, no offset); null removes the anchors.
    public void SetAnchor(GameObject go)
    {
        Transform t = go == null ? null : go.transform;
        leftAnchor.target = t; leftAnchor.Set(0f, 0);
        rightAnchor.target = t; rightAnchor.Set(1f, 0);
        bottomAnchor.target = t; bottomAnchor.Set(0f, 0);
        topAnchor.target = t; topAnchor.Set(1f, 0);
    }

    // Anchors the edges to go's edges with the given pixel offsets.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        SetAnchor(go);
        leftAnchor.absolute = left;
        bottomAnchor.absolute = bottom;
        rightAnchor.absolute = right;
        topAnchor.absolute = top;
    }

    // Places the anchored edges on their targets; edges without a target keep their place.
    public void UpdateAnchors()
    {
        Vector4 own = LocalRect();   // x = left, y = bottom, z = right, w = top, in the parent's space
        Transform myParent = transform.parent;
        float left = AnchoredEdge(leftAnchor, true, myParent, own.x);
        float right = AnchoredEdge(rightAnchor, true, myParent, own.z);
        float bottom = AnchoredEdge(bottomAnchor, false, myParent, own.y);
        float top = AnchoredEdge(topAnchor, false, myParent, own.w);
        SetRect(left, bottom, right, top);
    }

    float AnchoredEdge(AnchorPoint a, bool horizontal, Transform myParent, float current)
    {
        if (a == null || a.target == null) return current;
        Vector4 r = TargetRect(a.target);
        // Both corners are carried into this rect's parent space.
        Vector3 min = NGUIMath.ToLocal(myParent, NGUIMath.ToWorld(a.target, new Vector3(r.x, r.y, 0f)));
        Vector3 max = NGUIMath.ToLocal(myParent, NGUIMath.ToWorld(a.target, new Vector3(r.z, r.w, 0f)));
        float lo = horizontal ? min.x : min.y;
        float hi = horizontal ? max.x : max.y;
        return lo + (hi - lo) * a.relative + a.absolute;
    }

    // The rectangle of an anchor target in its own space: a widget's rect, a clipped panel's clip region, an
    // unclipped panel's screen, or the point at the target's origin.
    static Vector4 TargetRect(Transform target)
    {
        UIRect rect = target.GetComponent<UIRect>();
        if (rect != null) return rect.OwnRect();
        return new Vector4(0f, 0f, 0f, 0f);
    }

    // This rect in its own space (left, bottom, right, top).
    internal abstract Vector4 OwnRect();

    // This rect in its parent's space (left, bottom, right, top).
    Vector4 LocalRect()
    {
        Vector4 r = OwnRect();
        Vector3 p = transform.localPosition;
        Vector3 s = transform.localScale;
        return new Vector4(p.x + r.x * s.x, p.y + r.y * s.y, p.x + r.z * s.x, p.y + r.w * s.y);
    }

    // Moves and resizes this rect so it covers the given edges of its parent's space.
    protected virtual void SetRect(float left, float bottom, float right, float top) { }
}

// Point conversions between a transform's space and the scene, using position and scale only.
internal static class NGUIMath
{
    public static Vector3 ToWorld(Transform t, Vector3 p)
    {
        for (; t != null; t = t.parent)
        {
            Vector3 s = t.localScale;
            p = new Vector3(p.x * s.x, p.y * s.y, p.z * s.z) + t.localPosition;
        }
        return p;
    }

    public static Vector3 ToLocal(Transform t, Vector3 world)
    {
        if (t == null) return world;
        world = ToLocal(t.parent, world);
        Vector3 s = t.localScale;
        Vector3 d = world - t.localPosition;
        return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
    }

    static float Div(float a, float b) => b == 0f ? 0f : a / b;
}
