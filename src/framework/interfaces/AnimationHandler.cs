using UnityEngine;

namespace Assets.valdaren.framework.interfaces
{
    /// <summary>
    /// Told by an FSpriteAnimation when it shows its last frame.
    /// </summary>
    public interface AnimationHandler
    {
        void lastFrame(GameObject o);
    }
}
