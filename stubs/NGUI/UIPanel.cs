// Stand-in for NGUI's UIPanel and UIDrawCall: a panel keeps its depth, clipping kind, clip region, clip offset and
// softness, and the render queue it starts from; every enabled panel is in UIPanel.list. UIDrawCall only carries
// the Clipping kinds. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping { None, AlphaClip, SoftClip }
}

public class UIPanel : UIRect
{
    // The panels that are enabled now.
    public static List<UIPanel> list = new List<UIPanel>();

    public int startingRenderQueue = 3000;

    int mDepth;
    UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    Vector4 mClipRegion = new Vector4(0f, 0f, 300f, 200f);   // centre x, centre y, width, height
    Vector2 mClipOffset = Vector2.zero;
    Vector2 mClipSoftness = new Vector2(4f, 4f);

    public int depth { get { return mDepth; } set { mDepth = value; } }
    public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
    public Vector4 baseClipRegion { get { return mClipRegion; } set { mClipRegion = value; } }
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

    // The older form of the clip region: the region moved by the clip offset. Setting it sets the region and
    // clears the offset.
    public Vector4 clipRange
    {
        get { return new Vector4(mClipRegion.x + mClipOffset.x, mClipRegion.y + mClipOffset.y, mClipRegion.z, mClipRegion.w); }
        set { mClipRegion = value; mClipOffset = Vector2.zero; }
    }

    void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void OnDestroy()
    {
        list.Remove(this);
    }

    // The visible region in the panel's own space: the clip region when clipping, else the screen around the origin.
    internal override Vector4 OwnRect()
    {
        if (mClipping != UIDrawCall.Clipping.None)
        {
            float cx = mClipRegion.x + mClipOffset.x, cy = mClipRegion.y + mClipOffset.y;
            return new Vector4(cx - mClipRegion.z * 0.5f, cy - mClipRegion.w * 0.5f, cx + mClipRegion.z * 0.5f, cy + mClipRegion.w * 0.5f);
        }
        float w = Screen.width * 0.5f, h = Screen.height * 0.5f;
        return new Vector4(-w, -h, w, h);
    }
}
