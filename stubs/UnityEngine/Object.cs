// Stand-in for Unity's Object (UnityEngine): base of every engine object. Keeps a name, follows Unity's rule that a
// destroyed object compares equal to null, and offers Destroy (delayed to the end of the frame or after t seconds),
// DestroyImmediate, DontDestroyOnLoad and Instantiate (deep clone of a GameObject subtree and its components).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;
        internal bool destroying;

        public virtual string name
        {
            get => objectName;
            set => objectName = value ?? "";
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            PlayerLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored and the object is torn down at once. Unity's
        /// DestroyImmediate refuses to destroy an asset unless this argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        // Only one scene is ever loaded in the stand-in, so nothing is unloaded; the object is just kept.
        public static void DontDestroyOnLoad(Object target) { }

        // Tears the object down at once (overridden by GameObject and Component).
        internal virtual void DestroyNow() { destroyed = true; }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go);
            if (original is Component c)
            {
                GameObject clone = CloneTree(c.gameObject);
                int index = c.gameObject.components.IndexOf(c);
                return clone.components[index];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CloneTree(GameObject original)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Transform src = original.transform;
            GameObject root = CloneObject(original, null, map);
            root.name = original.name + "(Clone)";
            Transform t = root.transform;
            t.SetLocal(src.position, src.rotation, src.localScale);
            foreach (var kv in map)
                if (kv.Value is Component comp) Remap(comp, map);
            root.StartLifecycle();
            return root;
        }

        static GameObject CloneObject(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, false);
            go.layer = original.layer;
            go.activeSelfFlag = original.activeSelf;
            go.isPlaceholder = original.isPlaceholder;
            map[original] = go;
            Transform st = original.transform;
            map[st] = go.transform;
            go.transform.SetLocal(st.localPosition, st.localRotation, st.localScale);
            if (parent != null) go.transform.AttachTo(parent);
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field, including private and non-serialized ones,
                // and Remap later points them into the clone. Unity's Instantiate copies only
                // serialized fields, so the other fields start at their defaults.
                var copy = (Component)c.MemberwiseClone();
                copy.ResetForClone(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children.ToArray())
                CloneObject(child.gameObject, go.transform, map);
            return go;
        }

        // Points references into the original subtree at their clones, and gives each clone its own arrays and lists.
        static void Remap(Component comp, Dictionary<Object, Object> map)
        {
            for (Type type = comp.GetType(); type != null && type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(comp);
                    if (value is Object o)
                    {
                        if (map.TryGetValue(o, out Object mapped)) f.SetValue(comp, mapped);
                    }
                    else if (value is Array arr && arr.Rank == 1)
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
                        f.SetValue(comp, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType &&
                             value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                            copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        f.SetValue(comp, copy);
                    }
                }
            }
        }
    }
}
