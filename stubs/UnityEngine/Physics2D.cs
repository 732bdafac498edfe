// Stand-in for the Unity engine's 2D physics, kept plain: bodies move by velocity and gravity,
// colliders are world-aligned boxes, triggers are reported when two colliders begin to overlap.
// No collision response and no joints are simulated.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public sealed class Rigidbody2D : Component
    {
        public const float FixedStep = 0.02f;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>The z angle in degrees, from -180 to 180.</summary>
        public float rotation
        {
            get { float a = transform.eulerAngles.z; return a > 180f ? a - 360f : a; }
            set { transform.eulerAngles = new Vector3(0, 0, value); }
        }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force / mass * (mode == ForceMode2D.Force ? FixedStep : 1f);
        }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            velocity += new Vector2(0, -9.81f * gravityScale * dt);
            position += velocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal abstract Vector2[] LocalCorners();

        /// <summary>World-aligned box around the collider, at z 0.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2[] corners = LocalCorners();
                if (corners.Length == 0) return new Bounds(new Vector3(transform.position.x, transform.position.y, 0), Vector3.zero);
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                foreach (Vector2 c in corners)
                {
                    Vector3 w = transform.TransformPoint(new Vector3(c.x + offset.x, c.y + offset.y, 0));
                    minX = Math.Min(minX, w.x); maxX = Math.Max(maxX, w.x);
                    minY = Math.Min(minY, w.y); maxY = Math.Max(maxY, w.y);
                }
                return new Bounds(new Vector3((minX + maxX) / 2f, (minY + maxY) / 2f, 0), new Vector3(maxX - minX, maxY - minY, 0));
            }
        }

        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }

        public bool OverlapPoint(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }

        public bool IsTouching(Collider2D other)
        {
            return other != null && isActiveAndEnabled && other.isActiveAndEnabled && bounds.Intersects(other.bounds);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2[] LocalCorners()
        {
            float x = size.x / 2f, y = size.y / 2f;
            return new[] { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        internal override Vector2[] LocalCorners() { return points; }
    }

    public sealed class HingeJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
    }
}
