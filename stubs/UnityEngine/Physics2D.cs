// Stand-in for the Unity engine's 2D physics, kept plain: bodies move by velocity and gravity (a
// kinematic one by its velocity alone), bodies joined by hinges move as one, a body's solid
// colliders come to rest on top of solid colliders that have no body, colliders are world-aligned
// boxes, and triggers are reported when two colliders, one of them with a body, begin to overlap.
// No rotation, friction, bounce or collision between two bodies is simulated.
using System;
using System.Collections.Generic;
using System.Linq;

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

        /// <summary>How far a resting collider sinks into the one under it, so that the two touch.</summary>
        const float Slop = 0.005f;

        /// <summary>
        /// Moves the kinematic bodies by their velocity, then the others one step. Bodies joined by
        /// hinges, directly or through others, share one velocity from their momentum and their
        /// weight. A group coming down stops on top of a solid collider that has no body, under any
        /// of its solid colliders.
        /// </summary>
        internal static void StepAll(float dt)
        {
            Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>();
            foreach (Rigidbody2D k in bodies.Where(b => b.isKinematic)) k.position += k.velocity * dt;
            var groups = bodies.Where(b => !b.isKinematic).ToDictionary(b => b, b => new List<Rigidbody2D> { b });
            foreach (HingeJoint2D joint in Object.FindObjectsOfType<HingeJoint2D>())
            {
                Rigidbody2D a = joint.GetComponent<Rigidbody2D>(), b = joint.connectedBody;
                if (!joint.enabled || a == null || b == null || !groups.ContainsKey(a) || !groups.ContainsKey(b) || groups[a] == groups[b]) continue;
                List<Rigidbody2D> joined = groups[b];
                groups[a].AddRange(joined);
                foreach (Rigidbody2D m in joined) groups[m] = groups[a];
            }
            Collider2D[] solid = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToArray();
            Bounds[] ground = solid.Where(c => c.attachedRigidbody == null).Select(c => c.bounds).ToArray();
            foreach (List<Rigidbody2D> group in groups.Values.Distinct())
            {
                Vector2 momentum = Vector2.zero;
                float mass = 0f, weight = 0f;
                foreach (Rigidbody2D b in group)
                {
                    momentum += b.velocity * b.mass;
                    mass += b.mass;
                    weight += b.mass * b.gravityScale;
                }
                Vector2 v = (momentum + new Vector2(0, -9.81f * weight * dt)) / mass;
                Vector2 move = v * dt;
                float lift = 0f;
                if (move.y < 0)
                    foreach (Collider2D c in solid.Where(c => group.Contains(c.attachedRigidbody)))
                    {
                        Bounds from = c.bounds;
                        foreach (Bounds g in ground)
                        {
                            float top = g.max.y - Slop;
                            if (from.min.x + move.x < g.max.x && from.max.x + move.x > g.min.x && from.min.y >= top - Slop && from.min.y + move.y < top)
                                lift = Math.Max(lift, top - from.min.y - move.y);
                        }
                    }
                if (lift > 0f)
                {
                    move.y += lift;
                    v.y = 0f;
                }
                foreach (Rigidbody2D b in group)
                {
                    b.velocity = v;
                    b.position += move;
                }
            }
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
