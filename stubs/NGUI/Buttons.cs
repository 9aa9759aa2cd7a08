// Stand-in for NGUI's buttons: UIImageButton (its sprite names and target sprite; isEnabled switches the collider
// that takes clicks and shows the normal or the disabled sprite), UIButtonColor / UIButton (the object they act on
// and UIButton's sprite names), UIButtonScale (its hover and pressed scales) and UIStretch (its stretch style).
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap;

    // Whether the button takes clicks: its BoxCollider is on. Setting it switches the collider and shows the
    // normal or the disabled sprite on the target.
    public bool isEnabled
    {
        get
        {
            Collider col = gameObject == null ? null : GetComponent<Collider>();
            return col != null && col.enabled;
        }
        set
        {
            Collider col = gameObject == null ? null : GetComponent<Collider>();
            if (col != null) col.enabled = value;
            if (target != null)
            {
                target.spriteName = value ? normalSprite : disabledSprite;
                if (pixelSnap) target.MakePixelPerfect();
            }
        }
    }
}

public class UIButtonColor : UIWidgetContainer
{
    // The object whose look the button changes; its own object unless set.
    public GameObject tweenTarget;

    void Awake()
    {
        if (tweenTarget == null) tweenTarget = gameObject;
    }
}

public class UIButton : UIButtonColor
{
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    public bool pixelSnap;
}

public class UIButtonScale : MonoBehaviour
{
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
}

public class UIStretch : MonoBehaviour
{
    public enum Style { None, BasedOnHeight }

    public Style style = Style.None;
}
