// Stand-in for the Unity engine: Transform. 2D only: position, z rotation and scale, through the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 localPos = Vector3.zero;
        Vector3 localScl = Vector3.one;
        float localAngle;

        public Transform parent { get { return parentTransform; } }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position; float angle = WorldAngle(); Vector3 scale = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                localAngle = angle - (newParent != null ? newParent.WorldAngle() : 0f);
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!was && gameObject.activeInHierarchy) Scene.Activate(gameObject);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentTransform != null ? parentTransform.lossyScale : Vector3.one;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform != null ? parentTransform.TransformPoint(localPos) : localPos; }
            set { localPos = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
        }

        internal float WorldAngle() { return localAngle + (parentTransform != null ? parentTransform.WorldAngle() : 0f); }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(localAngle, 360f)); }
            // Only the z angle is kept and x and y are dropped, whereas Unity keeps all three.
            set { localAngle = value.z; }
        }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Mathf.Repeat(WorldAngle(), 360f)); }
            set { localAngle = value.z - (parentTransform != null ? parentTransform.WorldAngle() : 0f); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle()); }
            // Only the rotation about z survives, because Quaternion.eulerAngles here reads z
            // alone, whereas Unity applies the full 3D rotation.
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 v = new Vector3(point.x * localScl.x, point.y * localScl.y, point.z * localScl.z);
            v = Rotate(v, localAngle) + localPos;
            return parentTransform != null ? parentTransform.TransformPoint(v) : v;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 v = parentTransform != null ? parentTransform.InverseTransformPoint(point) : point;
            v = Rotate(v - localPos, -localAngle);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            if (degrees == 0f) return v;
            double r = degrees * Math.PI / 180.0;
            float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }
}
