// Stand-in for NGUI's art holders: UIAtlas (the list of sprites it holds, by name and pixel size), UISpriteData
// (one sprite of an atlas) and UIFont (the engine font that its labels use). No images are kept. An atlas starts
// with the sprites that the text resource Atlas/<its name> lists, one name a line (blank art: the frames of the
// sprite animations that the code plays).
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
    List<UISpriteData> mSprites;

    public List<UISpriteData> spriteList
    {
        get
        {
            if (mSprites == null)
            {
                mSprites = new List<UISpriteData>();
                TextAsset names = Resources.Load<TextAsset>("Atlas/" + name);
                if (names != null)
                    foreach (string line in names.text.Split('\n'))
                        if (line.Trim().Length > 0) mSprites.Add(new UISpriteData { name = line.Trim(), width = 1, height = 1 });
            }
            return mSprites;
        }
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
