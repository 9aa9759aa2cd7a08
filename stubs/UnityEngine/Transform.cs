// Stand-in for Unity's Transform (UnityEngine): a real parent/child tree with local position, rotation and scale;
// world values are composed through the parents. Setting `parent` keeps the world position, rotation and scale, as
// Unity does. Children can be found by name or path ("a/b") and enumerated with foreach.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal Transform() { }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }

        internal void SetLocal(Vector3 pos, Quaternion rot, Vector3 scale)
        {
            localPos = pos;
            localRot = rot;
            localScl = scale;
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        /// <summary>
        /// Multiplies the scales down the parent chain axis by axis and ignores the parents'
        /// rotations. Unity reads lossyScale from the world matrix, so under a rotated parent with
        /// non-uniform scale the two can differ.
        /// </summary>
        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
            v = Quaternion.Inverse(localRot) * (v - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        // Space.Self, as Unity's default.
        public void Rotate(Vector3 eulerAngles) => localRot = localRot * Quaternion.Euler(eulerAngles);
        public void Translate(Vector3 translation) => position = position + rotation * translation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                if (value == parentTransform) return;
                if (value != null && value.IsChildOf(this))
                {
                    Debug.LogError("Cannot make '" + name + "' a child of its own descendant '" + value.name + "'");
                    return;
                }
                Vector3 worldPos = position;
                Quaternion worldRot = rotation;
                Vector3 worldScale = lossyScale;
                bool wasActive = go.activeInHierarchy;
                Detach();
                if (value != null) AttachTo(value);
                position = worldPos;
                rotation = worldRot;
                if (parentTransform != null)
                {
                    Vector3 ps = parentTransform.lossyScale;
                    localScl = new Vector3(ps.x == 0 ? localScl.x : worldScale.x / ps.x,
                                           ps.y == 0 ? localScl.y : worldScale.y / ps.y,
                                           ps.z == 0 ? localScl.z : worldScale.z / ps.z);
                }
                else localScl = worldScale;
                if (go.activeInHierarchy != wasActive) go.ActivationChanged();
            }
        }

        internal void Detach()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        internal void AttachTo(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.go.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        [Obsolete("FindChild has been deprecated. Use Find instead.")]
        public Transform FindChild(string name) => Find(name);

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
                if (t == parent) return true;
            return false;
        }

        // Enumerates a snapshot of the children, so that the loop body may reparent or destroy them.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
