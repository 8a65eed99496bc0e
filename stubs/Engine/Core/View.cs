// Stand-in for UnityEngine's Camera, Canvas and RectTransformUtility (orthographic projection onto a 1080x1920 screen).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Public fields named as the engine's properties, so prefab data and the cloner carry them.
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        // Half the view height at distance z in front of the camera.
        float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        // Screen pixels (z = distance in front of the camera) to world space.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = HalfHeight(p.z);
            var local = new Vector3((p.x / Screen.width - 0.5f) * 2f * hh * aspect, (p.y / Screen.height - 0.5f) * 2f * hh, p.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float hh = HalfHeight(local.z);
            if (hh == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
            return new Vector3((local.x / (2f * hh * aspect) + 0.5f) * Screen.width, (local.y / (2f * hh) + 0.5f) * Screen.height, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) { return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z)); }
        public Vector3 WorldToViewportPoint(Vector3 w) { var s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public float planeDistance = 100f;
        public bool overrideSorting;
        public int sortingOrder;
        public bool isRootCanvas { get { return (object)transform.parent == null || transform.parent.GetComponentInParent<Canvas>(true) == null; } }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; (object)t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) root = c; }
                return root;
            }
        }
    }

    public static class RectTransformUtility
    {
        // The screen point's ray (through the camera; straight along +z when cam is null) meets the rect's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Vector3 origin = screenPoint, dir = Vector3.forward;
            if (cam != null)
            {
                origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
                dir = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f)) - origin;
            }
            Vector3 n = rect.rotation * Vector3.forward;
            float d = Vector3.Dot(dir, n);
            if (Mathf.Abs(d) < 1e-8f) return false;
            worldPoint = origin + dir * (Vector3.Dot(rect.position - origin, n) / d);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 w;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out w)) return false;
            localPoint = rect.InverseTransformPoint(w);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 p;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out p) && rect.rect.Contains(p);
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }
}
