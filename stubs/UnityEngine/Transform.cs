// Stand-in for the Unity engine: the Transform hierarchy (local and world position, rotation and scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal override void CopyTo(Component target, Func<object, object> remap)
        {
            Transform t = (Transform)target;
            t.localPosition = localPosition;
            t.localRotation = localRotation;
            t.localScale = localScale;
        }

        public Transform parent
        {
            get { return parentT; }
            // This stub puts back only the world position and rotation after reparenting, while
            // Unity's parent setter also changes localScale so that the world scale stays the
            // same.
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentKeepLocal(value);
                position = p;
                rotation = r;
            }
        }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            if (worldPositionStays) parent = value;
            else SetParentKeepLocal(value);
        }

        internal void SetParentKeepLocal(Transform value)
        {
            bool was = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            else Engine.roots.Remove(go);
            parentT = value;
            if (value != null) value.children.Add(this);
            else if (!go.asset) Engine.roots.Add(go);
            bool now = go.activeInHierarchy;
            if (was != now) Engine.HierarchyActivationChanged(go, now);
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.go.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }

    }
}
