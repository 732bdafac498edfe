// Receives the pointer events MouseEventProccessor finds for this object's collider.
using UnityEngine;

namespace EduUtils.Events
{
    public class MouseEventSystem : MonoBehaviour
    {
        public event GenericMouseEvent<GameObject>.MouseDelegate MouseEvent;

        void Awake()
        {
            // Makes sure a processor exists to send the events.
            MouseEventProccessor processor = MouseEventProccessor.Instance;
        }

        /// <summary>
        /// Raises MouseEvent for this object; a disabled component raises nothing.
        /// </summary>
        internal void RaiseMouseEvent(MouseEventType type)
        {
            if (!enabled)
            {
                return;
            }
            if (MouseEvent != null)
            {
                MouseEvent(gameObject, type);
            }
        }
    }
}
