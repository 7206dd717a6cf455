// Stand-in for Unity's Transform (UnityEngine), not the engine itself: the hierarchy with real
// local/world position, rotation and scale maths.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent and child tree of transforms that store local position, rotation and scale,
    /// and works out world values on each read by combining them with the parent's matrices,
    /// rotation and scale.
    /// </summary>
    public enum Space { Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_UEParent;
        internal readonly List<Transform> m_UEChildren = new List<Transform>();
        Vector3 m_LocalPosition = Vector3.zero;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        public bool hasChanged { get; set; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_UEParent == null ? m_LocalPosition : m_UEParent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
            set { localPosition = m_UEParent == null ? value : m_UEParent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }

        public Quaternion rotation
        {
            get { return m_UEParent == null ? m_LocalRotation : m_UEParent.rotation * m_LocalRotation; }
            set { localRotation = m_UEParent == null ? value : Quaternion.Inverse(m_UEParent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_UEParent == null ? m_LocalScale : Vector3.Scale(m_UEParent.lossyScale, m_LocalScale); }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
                return m_UEParent == null ? m : m_UEParent.localToWorldMatrix * m;
            }
        }

        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_UEParent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_UEParent) return;
            for (var t = p; t != null; t = t.m_UEParent) if (t == this) return;
            var go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            if (m_UEParent != null) m_UEParent.m_UEChildren.Remove(this);
            m_UEParent = p;
            if (p != null) p.m_UEChildren.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                if (p != null)
                {
                    var ps = p.lossyScale;
                    localScale = new Vector3(ps.x != 0 ? ws.x / ps.x : 0, ps.y != 0 ? ws.y / ps.y : 0, ps.z != 0 ? ws.z / ps.z : 0);
                }
                else localScale = ws;
            }
            hasChanged = true;
            bool now = go.activeInHierarchy;
            if (was != now) go.ActiveChanged(now);
        }

        public Transform root
        {
            get { var t = this; while (t.m_UEParent != null) t = t.m_UEParent; return t; }
        }

        public int childCount { get { return m_UEChildren.Count; } }

        // A blank placeholder answers a child it lacks with a new blank placeholder, as the prefab held it.
        public Transform GetChild(int index)
        {
            // Unity throws for an index outside the children. Here, a placeholder object instead
            // adds blank children until the index exists, and any other transform fails in the
            // list indexer.
            while (index >= m_UEChildren.Count && index >= 0 && gameObject.m_UEPlaceholder)
                GameObject.NewPlaceholder(name + " " + m_UEChildren.Count, this);
            return m_UEChildren[index];
        }

        public IEnumerator GetEnumerator() { return new List<Transform>(m_UEChildren).GetEnumerator(); }

        public void SetSiblingIndex(int index)
        {
            if (m_UEParent == null) return;
            var l = m_UEParent.m_UEChildren;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }

        // Finds a child by name or path ("A/B"). A find that finds nothing answers a new blank placeholder
        // of that name under this transform, standing in for what the prefab held.
        public Transform Find(string name)
        {
            if (name == null) return null;
            var t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_UEChildren)
                    if (!c.m_UEDestroyed && c.m_UEGameObject.m_UEName == part) { next = c; break; }
                // Unity's Find returns null when a child is missing. This stub instead creates a
                // placeholder with that name and carries on down the rest of the path.
                if (next == null) next = GameObject.NewPlaceholder(part, t).transform;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        internal IEnumerable<Transform> AllInHierarchy()
        {
            var stack = new Stack<Transform>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                yield return t;
                for (int i = t.m_UEChildren.Count - 1; i >= 0; i--) stack.Push(t.m_UEChildren[i]);
            }
        }

        // ---- moving ----

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            var q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var dir = worldPosition - position;
            if (dir.sqrMagnitude < 1e-10f) return;
            rotation = Quaternion.LookRotation(dir, worldUp);
        }

        public Vector3 TransformPoint(Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4(position); }
    }
}
