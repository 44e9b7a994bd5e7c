// Stand-in for the engine's ParticleSystem (live particle count from an emission rate and a lifetime), written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine {
    public class ParticleSystem : Component {
        public float emissionRate = 10, startLifetime = 5;
        [System.NonSerialized] List<float> ages = new();
        [System.NonSerialized] float pending;
        public int particleCount => ages.Count;
        void Update() {
            float dt = Time.deltaTime;
            for (int i = ages.Count - 1; i >= 0; i--) if ((ages[i] += dt) >= startLifetime) ages.RemoveAt(i);
            pending += emissionRate * dt;
            int n = (int)pending;
            pending -= n;
            for (int i = 0; i < n && ages.Count < 1000; i++) ages.Add(0);
        }
    }
}
