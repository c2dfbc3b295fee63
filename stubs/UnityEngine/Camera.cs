// Stand-in for UnityEngine.Camera: its projection settings and viewport; nothing is rendered.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;

        public float orthographicSize = 5;

        public int cullingMask = -1;

        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>
        /// The first enabled camera tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }

        public bool isOrthoGraphic
        {
            get { return orthographic; }
            set { orthographic = value; }
        }

        /// <summary>
        /// Width over height of the camera's part of the screen.
        /// </summary>
        public float aspect
        {
            get { return Screen.width * rect.width / (Screen.height * rect.height); }
        }
    }
}
