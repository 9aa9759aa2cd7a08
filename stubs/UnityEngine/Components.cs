// Stand-in for Unity's built-in components (UnityEngine): colliders, renderers, Rigidbody, Camera, Light and
// Projector. Headless there is no physics or rendering, so they keep the values set on them; Camera does the
// perspective math for WorldToScreenPoint and ScreenPointToRay.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
    }

    public class Renderer : Component
    {
        Material[] mats = new Material[0];

        public bool enabled { get; set; } = true;

        // As in Unity, the getter hands out a new array; assigning one replaces the renderer's materials.
        public Material[] materials
        {
            get => (Material[])mats.Clone();
            set => mats = value == null ? new Material[0] : (Material[])value.Clone();
        }

        public Material material
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length > 0) mats[0] = value; else mats = new[] { value }; }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        float TanHalfFov => (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        static float Aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        // Screen pixels from the bottom-left corner; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(p.z) < 1e-6f) return new Vector3(0, 0, p.z);
            float nx = p.x / (p.z * TanHalfFov * Aspect);
            float ny = p.y / (p.z * TanHalfFov);
            return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float nx = Screen.width > 0 ? position.x / Screen.width * 2 - 1 : 0;
            float ny = Screen.height > 0 ? position.y / Screen.height * 2 - 1 : 0;
            Vector3 dir = new Vector3(nx * TanHalfFov * Aspect, ny * TanHalfFov, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
    }

    public class Projector : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public int ignoreLayers { get; set; }
    }
}
