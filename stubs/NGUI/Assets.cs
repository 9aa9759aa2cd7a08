// Stand-in for NGUI's art holders: UIAtlas (the list of sprites it holds, by name and pixel size), UISpriteData
// (one sprite of an atlas) and UIFont (the engine font that its labels use). No images are kept.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    List<UISpriteData> mSprites = new List<UISpriteData>();

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
        set { mSprites = value ?? new List<UISpriteData>(); }
    }
}

public class UIFont : MonoBehaviour
{
    Font mDynamicFont;

    public Font dynamicFont
    {
        get { return mDynamicFont; }
        set { mDynamicFont = value; }
    }
}
