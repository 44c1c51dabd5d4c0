// Stand-in for UnityEngine.Camera (Unity engine, not available here): Camera.main (the first active,
// enabled camera tagged "MainCamera"), orthographic screen <-> world conversion from the camera's
// transform, orthographicSize and the Screen size. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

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

        public static Camera current { get { return main; } }

        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (GameObject go in Engine.Scene())
                {
                    if (!go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) list.Add(c);
                }
                return list.ToArray();
            }
        }

        public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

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

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3(Screen.width == 0 ? 0f : p.x / Screen.width, Screen.height == 0 ? 0f : p.y / Screen.height, p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            Vector3 s = WorldToScreenPoint(world);
            return new Vector3(Screen.width == 0 ? 0f : s.x / Screen.width, Screen.height == 0 ? 0f : s.y / Screen.height, s.z);
        }

        public void ResetProjectionMatrix() { }
        public void ResetAspect() { }
        public void Render() { }
    }
}
