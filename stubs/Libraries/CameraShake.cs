// Stand-in for EZCameraShake's CameraShaker, written from the callers in src/: shakes its own object's local position.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake {
    public class CameraShaker : MonoBehaviour {
        static CameraShaker inst;
        public static CameraShaker Instance { get => inst ? inst : null; set => inst = value; }
        [System.NonSerialized] List<float[]> shakes = new List<float[]>();
        Vector3 rest;
        void Awake() => Instance = this;
        // magnitude in units (scaled down as the position influence), roughness in shakes a second.
        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) {
            if (shakes.Count == 0) rest = transform.localPosition;
            shakes.Add(new[] { magnitude, roughness, fadeInTime, fadeOutTime, 0f });
        }
        public bool isShaking => shakes.Count > 0;
        void Update() {
            if (shakes.Count == 0) return;
            Vector3 off = Vector3.zero;
            foreach (var s in shakes) {
                s[4] += Time.deltaTime;
                float t = s[4], env = t < s[2] ? t / Mathf.Max(s[2], 1e-4f) : 1 - (t - s[2]) / Mathf.Max(s[3], 1e-4f);
                float ph = t * s[1] * 2 * Mathf.PI;
                off += new Vector3(Mathf.Sin(ph * 1.1f), Mathf.Sin(ph * 0.9f + 1), Mathf.Sin(ph * 1.3f + 2)) * (0.15f * s[0] * Mathf.Clamp01(env));
            }
            shakes.RemoveAll(s => s[4] >= s[2] + s[3]);
            transform.localPosition = shakes.Count == 0 ? rest : rest + off;
        }
    }
}
