using UnityEngine;

namespace Assets.valdaren.framework.ui
{
    /// <summary>
    /// Turns its object about an axis on the player loop: RotateTo turns it by an angle over a
    /// time, once or again and again.
    /// </summary>
    public class FCTRotation : MonoBehaviour
    {
        public enum CTRotationAxis
        {
            Rotate_Z_Axis
        }

        private Quaternion startRotation;
        private Vector3 axis;
        private float angle;
        private float time;
        private bool loop;
        private float elapsed;
        private bool running;

        /// <summary>
        /// Turns by angle degrees (negative turns the other way) over time seconds from the
        /// current rotation; with loop the turn starts over each time it ends.
        /// </summary>
        public void RotateTo(float angle, CTRotationAxis axis, float time, bool loop)
        {
            switch (axis)
            {
                case CTRotationAxis.Rotate_Z_Axis:
                    this.axis = Vector3.forward;
                    break;
            }
            this.angle = angle;
            this.time = time;
            this.loop = loop;
            startRotation = transform.localRotation;
            elapsed = 0f;
            running = true;
        }

        void Update()
        {
            if (!running)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= time)
            {
                if (loop)
                {
                    elapsed = time > 0f ? elapsed % time : 0f;
                }
                else
                {
                    elapsed = time;
                    running = false;
                }
            }
            float t = time > 0f ? elapsed / time : 1f;
            transform.localRotation = startRotation * Quaternion.Euler(axis * (angle * t));
        }
    }
}
