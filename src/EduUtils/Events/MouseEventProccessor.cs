// Finds the collider under the pointer each frame and sends DOWN, UP, CLICKED, OVER and EXIT to
// the MouseEventSystem components of its object. Runs before the games' Update.
using UnityEngine;
using EduUtils.Visual;

namespace EduUtils.Events
{
    /// <summary>
    /// The low order runs this Update before scripts with default order, so mouse events from a
    /// frame's input reach handlers before their own Update runs.
    /// </summary>
    [DefaultExecutionOrder(-1000)]
    public class MouseEventProccessor : MonoBehaviour
    {
        private static MouseEventProccessor instance;

        /// <summary>
        /// Reuses a processor found in the scene, else makes one; either way callers always get a
        /// processor.
        /// </summary>
        public static MouseEventProccessor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<MouseEventProccessor>();
                }
                if (instance == null)
                {
                    instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();
                }
                return instance;
            }
        }

        /// <summary>
        /// OVER and EXIT are sent only while this is on.
        /// </summary>
        public bool captureMouseMouveEvents;

        /// <summary>
        /// Tracked only while captureMouseMouveEvents is on; it is the object that last got OVER.
        /// </summary>
        private GameObject hovered;
        /// <summary>
        /// The object under the pointer at button down, or null when the press hit nothing.
        /// </summary>
        private GameObject pressed;

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        void Update()
        {
            GameObject hit = findHit();

            // When hovered was destroyed, Unity's null check skips its EXIT, but the new hit still
            // gets OVER.
            if (captureMouseMouveEvents && !ReferenceEquals(hit, hovered))
            {
                GameObject previous = hovered;
                hovered = hit;
                if (previous != null)
                {
                    raise(previous, MouseEventType.EXIT);
                }
                if (hit != null)
                {
                    raise(hit, MouseEventType.OVER);
                }
            }

            // If down and up fall in one frame over object A, DOWN sets pressed to A, then UP and
            // CLICKED both go to A.
            if (Input.GetMouseButtonDown(0))
            {
                pressed = hit;
                if (hit != null)
                {
                    raise(hit, MouseEventType.DOWN);
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                GameObject pressedBefore = pressed;
                // Cleared on every release, so each CLICKED needs a fresh DOWN.
                pressed = null;
                if (hit != null)
                {
                    raise(hit, MouseEventType.UP);
                }
                // Releasing over another object sends UP to that object and no CLICKED to either.
                if (hit != null && ReferenceEquals(hit, pressedBefore))
                {
                    raise(hit, MouseEventType.CLICKED);
                }
            }
        }

        /// <summary>
        /// The object of the enabled collider under the pointer; where several overlap, the one
        /// nearest the camera (smallest z), then the one made last.
        /// </summary>
        private GameObject findHit()
        {
            EDUCam cam = EDUCam.Instance;
            // Without a camera there is no hit, so no events are raised.
            if (cam == null || cam.attachedCamera == null)
            {
                return null;
            }
            Vector3 world = cam.attachedCamera.ScreenToWorldPoint(cam.mousePosition);
            Vector2 point = new Vector2(world.x, world.y);

            Collider2D best = null;
            foreach (Collider2D c in FindObjectsOfType<Collider2D>())
            {
                if (c == null || !c.enabled || !c.OverlapPoint(point))
                {
                    continue;
                }
                if (best == null || isNearer(c, best))
                {
                    best = c;
                }
            }
            return best == null ? null : best.gameObject;
        }

        /// <summary>
        /// For example, z -1 beats z 0; with equal z the larger instance ID wins.
        /// </summary>
        private static bool isNearer(Collider2D a, Collider2D b)
        {
            float za = a.transform.position.z;
            float zb = b.transform.position.z;
            if (za != zb)
            {
                return za < zb;
            }
            return a.GetInstanceID() > b.GetInstanceID();
        }

        private static void raise(GameObject target, MouseEventType type)
        {
            if (target == null)
            {
                return;
            }
            // Every MouseEventSystem on the object is raised, and each disabled one returns
            // without raising its event.
            MouseEventSystem[] systems = target.GetComponents<MouseEventSystem>();
            foreach (MouseEventSystem system in systems)
            {
                if (system != null)
                {
                    system.RaiseMouseEvent(type);
                }
            }
        }
    }
}
