// Stand-in for Unity's Camera (no real engine here): an orthographic camera looking down +z, no rendering.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal const float NEAR = 0.3f;

        public float orthographicSize = 5.0f;
        public float farClipPlane = 1000.0f;

        /// The first active, enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                return Engine.SceneObjects.Where(g => g.IsActiveForUpdate && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        internal float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// Screen pixels (origin bottom left) to the world; z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 pPosition)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (pPosition.x / Screen.width * 2 - 1) * HalfWidth,
                               c.y + (pPosition.y / Screen.height * 2 - 1) * orthographicSize, c.z + pPosition.z);
        }
    }
}
