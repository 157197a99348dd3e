// Stand-in for UnityEngine.Camera and Screen (the engine is not available here): nothing is drawn, but each enabled camera sends OnPreRender and OnPostRender after LateUpdate; a plain perspective projection.
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Settable here; in Unity these are read-only and come from the window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = -2;
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get => m_Origin; set => m_Origin = value; }
        public Vector3 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int targetDisplay;
        public RenderTexture targetTexture { get; set; }

        static Camera() => Engine.OnGUIBegin(() =>
        {
            foreach (var cam in allCameras.OrderBy(c => c.depth))
                foreach (var message in new[] { "OnPreRender", "OnPostRender" })
                    foreach (var b in cam.GetComponents<MonoBehaviour>()) if (b.isActiveAndEnabled) Engine.Call(b, message);
        });

        public static Camera main => Engine.FindObjects(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Engine.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray();

        float Scale => orthographic ? Screen.height * 0.5f / orthographicSize : Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = orthographic ? Scale : (p.z == 0f ? 0f : Scale / p.z);
            return new Vector3(Screen.width * 0.5f + p.x * k, Screen.height * 0.5f + p.y * k, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = orthographic ? 1f / Scale : position.z / Scale;
            var p = new Vector3((position.x - Screen.width * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, position.z);
            return transform.position + transform.rotation * p;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
            // The ray starts at the camera's position; Unity's starts on the near clip plane.
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }
    }
}
