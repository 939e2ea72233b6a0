// Stand-in for Unity's Transform, RectTransform and RectTransformUtility: the hierarchy and TRS math.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal readonly List<Transform> m_children = new List<Transform>();
        [NonSerialized] internal Vector3 m_localPosition = Vector3.zero;
        [NonSerialized] internal Quaternion m_localRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 m_localScale = Vector3.one;

        protected Transform() { }

        // ---- hierarchy
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount { get { return m_children.Count; } }
        public bool hasChanged { get; set; }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }
        public IEnumerator GetEnumerator() { return m_children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or of its descendants."); return; }
            var go = m_gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
            var oldScene = go.scene;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) { p.m_children.Add(this); go.m_ddol = false; }
            else { go.m_scene = oldScene; go.m_ddol = oldScene == SceneManagement.SceneManager.s_ddolScene; }
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive) { if (nowActive) Engine.Activate(go); else Engine.Deactivate(go); }
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }
        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.m_parent) if (t == parent) return true;
            return false;
        }
        public void DetachChildren() { foreach (var c in m_children.ToList()) c.SetParent(null, true); }
        public int GetSiblingIndex() { return m_parent == null ? Engine.RootIndex(this) : m_parent.m_children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place unchanged. Unity reorders root objects within their
            // scene for this call.
            if (m_parent == null) return;
            var list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Finds a child by name or "a/b/c" path, inactive ones included. On an object a scene build
        /// or view file made, a missing child is created blank (the placeholder rule).</summary>
        public Transform Find(string n)
        {
            if (n == null) return null;
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.m_children) if (c.m_gameObject.m_name == part) { next = c; break; }
                if (next == null)
                {
                    // Unity's Find never creates a child and gives null for any missing part of
                    // the path. Here only objects outside the placeholder scope do so.
                    if (!t.m_gameObject.m_placeholderScope) return null;
                    next = Placeholders.NewBlankChild(t, part).transform;
                }
                t = next;
            }
            return t;
        }
        [Obsolete] public Transform FindChild(string n) { return Find(n); }

        // ---- local TRS
        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value.Normalized(); hasChanged = true; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        // ---- world TRS: world = parent world composed with local
        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        /// <summary>
        /// This matrix is built from world position, rotation and lossyScale, as TransformPoint and
        /// InverseTransformPoint are. So the shear that Unity's full matrix keeps under a rotated,
        /// non-uniformly scaled parent is lost here.
        /// </summary>
        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
        public Vector3 TransformVector(Vector3 v) { return rotation * Vector3.Scale(lossyScale, v); }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Translate(Vector3 translation, Transform relativeTo) { position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation; }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { if (target != null) LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
    }

    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }
        public enum Axis { Horizontal, Vertical }
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f), m_anchorMax = new Vector2(0.5f, 0.5f), m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100, 100);

        public RectTransform() { }
        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
        /// <summary>
        /// This maps straight to local x and y, ignoring anchors and the parent's rect. In Unity it
        /// is the pivot's offset from the anchor reference point, so the two agree only when that
        /// point sits at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_localPosition.x, m_localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return m_localPosition; } set { localPosition = value; } }
        Vector2 ParentSize { get { var p = m_parent as RectTransform; return p == null ? Vector2.zero : p.rect.size; } }
        public Rect rect
        {
            get
            {
                var ps = ParentSize;
                var size = new Vector2(m_sizeDelta.x + (m_anchorMax.x - m_anchorMin.x) * ps.x, m_sizeDelta.y + (m_anchorMax.y - m_anchorMin.y) * ps.y);
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
            set { var d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
            set { var d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var ps = ParentSize; var sd = m_sizeDelta;
            if (axis == Axis.Horizontal) sd.x = size - (m_anchorMax.x - m_anchorMin.x) * ps.x;
            else sd.y = size - (m_anchorMax.y - m_anchorMin.y) * ps.y;
            m_sizeDelta = sd;
        }
        /// <summary>
        /// Edge and inset are ignored, and only the size along that edge's axis changes. Unity also
        /// moves the anchors to that edge and places the rect the inset away from it.
        /// </summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            SetSizeWithCurrentAnchors(edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical, size);
        }
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = new Vector3(r.xMin, r.yMin); fourCornersArray[1] = new Vector3(r.xMin, r.yMax);
            fourCornersArray[2] = new Vector3(r.xMax, r.yMax); fourCornersArray[3] = new Vector3(r.xMax, r.yMin);
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) { return RectangleContainsScreenPoint(rect, screenPoint, null); }
        /// <summary>
        /// The camera is ignored, and the screen point is taken as a world point at z 0. Unity
        /// projects it through the camera, and uses it as is only when the camera is null for an
        /// overlay canvas.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null) return false;
            var local = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            return rect.rect.Contains(new Vector2(local.x, local.y));
        }
        /// <summary>
        /// This always returns true, and the camera is ignored. Unity returns false when the screen
        /// ray cannot meet the rectangle's plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var l = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, 0));
            localPoint = new Vector2(l.x, l.y);
            return true;
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x, worldPoint.y); }
    }
}
