// Stand-in for the Unity engine's Camera and Screen (orthographic maths only, no rendering).
namespace UnityEngine {
    public static class Screen {
        static Screen() {
            Engine.resetting += () => {
                width = 1920;
                height = 1080;
            };
        }

        // Host-settable.
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public class Camera : Behaviour {
        public float orthographicSize { get; set; } = 5f;

        // The first enabled camera on an active object.
        public static Camera main {
            get {
                foreach (Camera camera in Engine.FindAll<Camera>()) {
                    if (camera.enabled) {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;

        // Screen (0,0) is bottom-left; rotation of the camera is ignored.
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            Vector3 origin = transform.position;
            float x = (position.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
            float y = (position.y / Screen.height - 0.5f) * 2f * orthographicSize;
            return new Vector3(origin.x + x, origin.y + y, origin.z + position.z);
        }
    }
}
