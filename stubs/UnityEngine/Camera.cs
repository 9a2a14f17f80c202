// Stand-in for UnityEngine.Camera: renders nothing, but knows which camera is the main one and
// maps screen points to the viewport (virtual Screen size).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first enabled Camera on an active GameObject tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                GameObject[] tagged = GameObject.FindGameObjectsWithTag("MainCamera");
                if (tagged == null)
                {
                    return null;
                }
                for (int i = 0; i < tagged.Length; i++)
                {
                    GameObject go = tagged[i];
                    if (go == null || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }
}
