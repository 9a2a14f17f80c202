// Stand-in for UnityEngine.Camera: renders nothing, but knows which camera is the main one and
// projects points with a plain perspective (camera looks along its +Z, virtual Screen size).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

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

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>x, y in 0..1 across the view (0.5, 0.5 = centre), z = depth along the view in world units.
        /// A point is in view when both x and y are in 0..1 and z &gt; 0.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * aspect;
            float z = local.z;
            return new Vector3(
                local.x / (z * halfWidth) * 0.5f + 0.5f,
                local.y / (z * halfHeight) * 0.5f + 0.5f,
                z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }

        /// <summary>The ray from the near plane through a viewport point (0..1, 0..1).</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            float halfHeight = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfWidth, (position.y - 0.5f) * 2f * halfHeight, 1f);
            Vector3 origin = transform.position + transform.rotation * (local * nearClipPlane);
            Vector3 direction = (transform.rotation * local).normalized;
            return new Ray(origin, direction);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
