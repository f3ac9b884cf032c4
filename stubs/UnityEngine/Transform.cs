// Stand-in for UnityEngine.Transform and RectTransform: parent/child bookkeeping with local and
// world position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentRef; } }
        public Transform root { get { return parentRef == null ? this : parentRef.root; } }

        internal void SetParent(Transform p)
        {
            parentRef?.children.Remove(this);
            parentRef = p;
            p?.children.Add(this);
        }

        public Quaternion rotation
        {
            get { return parentRef == null ? localRotation : parentRef.rotation * localRotation; }
            set { localRotation = parentRef == null ? value : Inverse(parentRef.rotation) * value; }
        }
        private Vector3 lossyScale { get { return parentRef == null ? localScale : Vector3.Scale(parentRef.lossyScale, localScale); } }
        public Vector3 position
        {
            get { return parentRef == null ? localPosition : parentRef.position + parentRef.rotation * Vector3.Scale(parentRef.lossyScale, localPosition); }
            set
            {
                if (parentRef == null) { localPosition = value; return; }
                Vector3 v = Inverse(parentRef.rotation) * (value - parentRef.position);
                Vector3 s = parentRef.lossyScale;
                localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
            }
        }
        private static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }
}
