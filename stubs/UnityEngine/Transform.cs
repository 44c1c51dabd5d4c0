// Stand-in for UnityEngine.Transform (Unity engine, not available here): local position, rotation and
// scale composed through the parent chain (translate * rotate * scale), parenting that keeps the world
// pose, children, Translate, Rotate, Find.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent_;
        Vector3 localPosition_ = Vector3.zero;
        Quaternion localRotation_ = Quaternion.identity;
        Vector3 localScale_ = Vector3.one;

        internal Transform() { }

        static Quaternion Normalized(Quaternion q)
        {
            float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            if (n < 1e-6f) return Quaternion.identity;
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        static float SafeDiv(float a, float b) { return b == 0f ? 0f : a / b; }

        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(SafeDiv(a.x, b.x), SafeDiv(a.y, b.y), SafeDiv(a.z, b.z)); }

        public Vector3 localPosition { get { Alive(); return localPosition_; } set { Alive(); localPosition_ = value; } }
        public Quaternion localRotation { get { return localRotation_; } set { localRotation_ = Normalized(value); } }
        public Vector3 localScale { get { return localScale_; } set { localScale_ = value; } }

        public Vector3 position
        {
            get { Alive(); return parent_ == null ? localPosition_ : parent_.TransformPoint(localPosition_); }
            set { Alive(); localPosition_ = parent_ == null ? value : parent_.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { Alive(); return parent_ == null ? localRotation_ : parent_.rotation * localRotation_; }
            set
            {
                Alive();
                Quaternion q = Normalized(value);
                localRotation_ = parent_ == null ? q : Normalized(Inverse(parent_.rotation) * q);
            }
        }

        public Vector3 lossyScale
        {
            get { return parent_ == null ? localScale_ : Mul(parent_.lossyScale, localScale_); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition_ + localRotation_ * Mul(localScale_, p);
            return parent_ == null ? v : parent_.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = parent_ == null ? p : parent_.InverseTransformPoint(p);
            return Div(Inverse(localRotation_) * (v - localPosition_), localScale_);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parent_; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parent_ != null) t = t.parent_;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Enumerates a snapshot of the children, so reparenting children inside a foreach reaches
        /// every one of them here. Unity's enumerator walks the live child list by index, so in
        /// Unity children moved out during the loop get skipped.
        /// </summary>
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == (object)parent_) return;
            for (Transform t = newParent; t != null; t = t.parent_)
                if (t == (object)this)
                {
                    Debug.LogError("Can't make a transform a child of itself or of its children.");
                    return;
                }
            GameObject go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale_ = parent_ == null ? scale : Div(scale, parent_.lossyScale);
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive) Engine.HierarchyActiveChanged(go, nowActive);
        }

        internal void AttachRaw(Transform p)
        {
            parent_ = p;
            p.children.Add(this);
        }

        internal void DetachRaw()
        {
            if (parent_ != null) parent_.children.Remove(this);
            parent_ = null;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray()) child.SetParent(null, true);
        }

        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform c in t.children)
                    if (c.gameObject_.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        // ---- movement ----

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position = position + translation;
            else position = position + TransformDirection(translation);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion e = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRotation = localRotation_ * e;
            else rotation = e * rotation;
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
    }
}
