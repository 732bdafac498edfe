// Stand-in for the Unity engine: an orthographic Camera, mapping screen pixels to world units.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>
        /// Always orthographic and ignores the camera's rotation and viewport rect, both of which
        /// Unity's mapping applies.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * HalfWidth,
                               c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1f) / 2f * Screen.width,
                               ((p.y - c.y) / orthographicSize + 1f) / 2f * Screen.height, p.z - c.z);
        }
    }
}
