// Stand-in for NGUI's UICamera: the input state the code reads (hovered object, last touch position) and the
// driver that delivers a click as NGUI does: OnPress(true), OnPress(false), then OnClick, sent by name to the
// clicked object.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
    public static Vector2 lastTouchPosition;

    // Clicks target, if it is active in the hierarchy and its BoxCollider (when it has one) is enabled. Returns
    // whether the click was delivered.
    public static bool Click(GameObject target)
    {
        if (target == null || !target.activeInHierarchy) return false;
        BoxCollider box = target.GetComponent<BoxCollider>();
        if (box != null && !box.enabled) return false;
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        if (target == null) return true;
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (target == null) return true;
        target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
