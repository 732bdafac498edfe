// The game camera: gives the pointer position and the camera it is read through.
using UnityEngine;

namespace EduUtils.Visual
{
    public class EDUCam : MonoBehaviour
    {
        private static EDUCam instance;

        /// <summary>
        /// The alive EDUCam; when there is none, one is added to the main camera's object.
        /// </summary>
        public static EDUCam Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<EDUCam>();
                }
                if (instance == null && Camera.main != null)
                {
                    instance = Camera.main.gameObject.AddComponent<EDUCam>();
                }
                return instance;
            }
        }

        private Camera cam;

        public Vector3 mousePosition
        {
            get { return Input.mousePosition; }
        }

        public Camera attachedCamera
        {
            get
            {
                if (cam == null)
                {
                    cam = GetComponent<Camera>();
                }
                return cam;
            }
        }

        void Awake()
        {
            instance = this;
        }
    }
}
