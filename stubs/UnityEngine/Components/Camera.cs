// Stand-in for UnityEngine (Unity engine): Camera (main, orthographicSize, aspect).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Unlike Unity's, aspect here is fixed, not taken from the screen.
        /// </summary>
        public float aspect = 9f / 16f;

        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }
    }
}
