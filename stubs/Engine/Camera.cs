// Stand-in for the engine's Camera (perspective projection between world, viewport and screen), written from the callers in src/.
namespace UnityEngine {
    public class Camera : Behaviour {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
        /// <summary>
        /// Here aspect is read-only and is always the screen's width over height; in Unity it can
        /// be set, which overrides the screen ratio.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main {
            get {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float TanHalf => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToViewportPoint(Vector3 p) {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z, th = TanHalf;
            return new Vector3(0.5f + l.x / (z * th * aspect) * 0.5f, 0.5f + l.y / (z * th) * 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        Vector3 ViewDir(Vector3 v) => new Vector3((v.x * 2 - 1) * TanHalf * aspect, (v.y * 2 - 1) * TanHalf, 1);
        public Ray ViewportPointToRay(Vector3 v) {
            Vector3 d = transform.rotation * ViewDir(v);
            return new Ray(transform.position + d * nearClipPlane, d);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }
}
