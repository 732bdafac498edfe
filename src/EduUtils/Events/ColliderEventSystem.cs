// Passes this object's trigger entries on as an event.
using UnityEngine;

namespace EduUtils.Events
{
    public class ColliderEventSystem : MonoBehaviour
    {
        /// <summary>
        /// Handlers get the sender, so one handler can serve several triggers.
        /// </summary>
        public delegate void ColliderDelegate(ColliderEventSystem trigger, Collider2D other);

        public event ColliderDelegate TriggerEntered;

        /// <summary>
        /// With no subscriber the entry is dropped, not queued.
        /// </summary>
        void OnTriggerEnter2D(Collider2D other)
        {
            if (TriggerEntered != null)
            {
                TriggerEntered(this, other);
            }
        }
    }
}
