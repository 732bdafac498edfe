// Shows one child at a time: the child at CurrentChildIndex.
using UnityEngine;

namespace EduUtils.Visual
{
    public class ObjectSequence : MonoBehaviour
    {
        [SerializeField]
        private uint currentChildIndex;

        private bool awake;

        /// <summary>
        /// Once Awake has run, setting it shows only that child; an index past the last child hides
        /// them all.
        /// </summary>
        public uint CurrentChildIndex
        {
            get { return currentChildIndex; }
            set
            {
                currentChildIndex = value;
                if (awake)
                {
                    showCurrent();
                }
            }
        }

        /// <summary>
        /// The child at CurrentChildIndex, or null when the index is past the last child.
        /// </summary>
        public GameObject CurrentChild
        {
            get
            {
                if (currentChildIndex >= (uint)transform.childCount)
                {
                    return null;
                }
                return transform.GetChild((int)currentChildIndex).gameObject;
            }
        }

        void Awake()
        {
            awake = true;
            showCurrent();
        }

        private void showCurrent()
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive((uint)i == currentChildIndex);
            }
        }
    }
}
