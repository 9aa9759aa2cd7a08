/*
 * Scrolls the _Detail texture offset of every material on this object's renderer at a constant
 * velocity per second.
 */
using UnityEngine;

public class UVDetailAnimation : MonoBehaviour {
    public Vector2           velocity;
    Vector2 offset;

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        Renderer renderer=base.renderer;
        if (null != renderer) {
            offset += velocity * Time.deltaTime;
            // Wrapping at 32 keeps the offset small while leaving its fractional part, and so a
            // repeating texture's look, unchanged.
            offset.x = Mathf.Repeat (offset.x, 32);
            offset.y = Mathf.Repeat (offset.y, 32);

            foreach(Material m in renderer.materials) {
            	m.SetTextureOffset ("_Detail", offset);
            }
        }
    }
}
