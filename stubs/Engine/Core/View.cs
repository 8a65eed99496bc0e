// Stand-in for UnityEngine's Camera (orthographic only), Canvas and RectTransformUtility (1080x1920 screen).

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Public fields named as the engine's properties, so prefab data and the cloner carry them.
        public bool orthographic;
        public float orthographicSize = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Screen pixels (z = distance in front of the camera) to world space.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float hh = orthographicSize;
            var local = new Vector3((p.x / Screen.width - 0.5f) * 2f * hh * aspect, (p.y / Screen.height - 0.5f) * 2f * hh, p.z);
            return transform.position + transform.rotation * local;
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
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
    }
}
