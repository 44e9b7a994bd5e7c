// Stand-in for the engine's audio (AudioClip, AudioSource playing for a clip's length, AudioListener), written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine {
    public class AudioClip : Object {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public AudioClip(string name, float length) { this.name = name; this.length = length; samples = (int)(length * frequency); }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0) { samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1, pitch = 1, spatialBlend;
        public bool loop, playOnAwake = true, mute;
        [System.NonSerialized] float left;
        [System.NonSerialized] bool paused;
        [System.NonSerialized] internal bool temporary;
        [System.NonSerialized] List<(AudioClip clip, float left)> shots = new();
        public bool isPlaying => (left > 0 && !paused) || shots.Count > 0;
        public float time => clip != null && left > 0 ? clip.length - left : 0;
        internal AudioClip playingClip => left > 0 && !paused ? clip : shots.Count > 0 ? shots[shots.Count - 1].clip : null;
        public void Play() { paused = false; left = clip != null ? Mathf.Max(clip.length, 1e-4f) : 0; }
        public void Stop() { left = 0; paused = false; shots.Clear(); }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c != null) shots.Add((c, Mathf.Max(c.length, 1e-4f))); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1) {
            if (c == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var s = go.AddComponent<AudioSource>();
            s.clip = c; s.volume = volume; s.temporary = true;
            s.Play();
        }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
        void Update() {
            float dt = Time.unscaledDeltaTime;
            if (left > 0 && !paused && (left -= dt) <= 0) left = loop && clip != null ? clip.length + left : 0;
            for (int i = shots.Count - 1; i >= 0; i--) if ((shots[i] = (shots[i].clip, shots[i].left - dt)).left <= 0) shots.RemoveAt(i);
            if (temporary && !isPlaying) Destroy(gameObject);
        }
    }

    public class AudioListener : Behaviour {
        public static float volume = 1;
        public static bool pause;
    }
}
