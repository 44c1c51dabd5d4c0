// Stand-in for UnityEngine.Camera (Unity engine, not available here): Camera.main (the first active,
// enabled camera tagged "MainCamera"), orthographic screen <-> world conversion from the camera's
// transform, orthographicSize and the Screen size. Nothing is rendered.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Defaults to orthographic in this stub, whereas a new Unity camera starts in perspective
        /// mode.
        /// </summary>
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Scene())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

        float HalfHeight(float distance)
        {
            if (orthographic) return orthographicSize;
            return distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = HalfHeight(p.z), hw = hh * aspect;
            float x = (Screen.width == 0 ? 0f : p.x / Screen.width * 2f - 1f) * hw;
            float y = (Screen.height == 0 ? 0f : p.y / Screen.height * 2f - 1f) * hh;
            return transform.position + transform.rotation * new Vector3(x, y, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float hh = HalfHeight(local.z), hw = hh * aspect;
            float sx = (hw == 0f ? 0f : local.x / hw + 1f) * 0.5f * Screen.width;
            float sy = (hh == 0f ? 0f : local.y / hh + 1f) * 0.5f * Screen.height;
            return new Vector3(sx, sy, local.z);
        }

        /// <summary>
        /// Does nothing in this stub; in Unity it makes the projection follow the camera's own
        /// settings again.
        /// </summary>
        public void ResetProjectionMatrix() { }
    }
}
