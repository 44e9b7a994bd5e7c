// Stand-in for the engine's ParticleSystem (live particle count from an emission rate and a lifetime), written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine {
    public class ParticleSystem : Component {
        public bool playOnAwake = true, loop = true;
        public float emissionRate = 10, startLifetime = 5, duration = 5;
        public int maxParticles = 1000;
        [System.NonSerialized] List<float> ages = new();
        [System.NonSerialized] bool playing, paused;
        [System.NonSerialized] float time, pending;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing && ages.Count == 0;
        public bool isEmitting => isPlaying;
        public int particleCount => ages.Count;
        public void Play() { if (!playing) { time = 0; pending = 0; } playing = true; paused = false; }
        public void Stop() => playing = paused = false;
        public void Pause() => paused = true;
        public void Clear() => ages.Clear();
        public void Emit(int count) { for (int i = 0; i < count && ages.Count < maxParticles; i++) ages.Add(0); }
        void OnEnable() { if (playOnAwake) Play(); }
        void Update() {
            if (paused) return;
            float dt = Time.deltaTime;
            for (int i = ages.Count - 1; i >= 0; i--) if ((ages[i] += dt) >= startLifetime) ages.RemoveAt(i);
            if (!playing) return;
            time += dt;
            if (!loop && time > duration) { playing = false; return; }
            pending += emissionRate * dt;
            int n = (int)pending;
            pending -= n;
            Emit(n);
        }
    }
}
