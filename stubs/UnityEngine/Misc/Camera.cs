// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera looking along +z at the fixed Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>
        /// Takes the first enabled camera under the roots and checks no MainCamera tag, unlike
        /// Unity's Camera.main.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject root in Engine.Roots)
                    foreach (Camera camera in root.transform.GetComponentsInChildren<Camera>())
                        if (camera.enabled)
                            return camera;
                return null;
            }
        }

        private float WorldUnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(
                eye.x + (position.x - Screen.width / 2f) * WorldUnitsPerPixel,
                eye.y + (position.y - Screen.height / 2f) * WorldUnitsPerPixel,
                eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(
                (position.x - eye.x) / WorldUnitsPerPixel + Screen.width / 2f,
                (position.y - eye.y) / WorldUnitsPerPixel + Screen.height / 2f,
                position.z - eye.z);
        }
    }
}
