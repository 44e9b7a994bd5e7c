// Stand-in for the engine's audio (AudioClip, AudioSource playing for a clip's length, AudioListener), written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine {
    public class AudioClip : Object {
        public float length { get; private set; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        [System.NonSerialized] float left;
        [System.NonSerialized] bool temporary;
        [System.NonSerialized] List<(AudioClip clip, float left)> shots = new();
        public bool isPlaying => left > 0 || shots.Count > 0;
        public void Play() => left = clip != null ? Mathf.Max(clip.length, 1e-4f) : 0;
        public void Stop() { left = 0; shots.Clear(); }
        /// <summary>
        /// volumeScale is ignored in this stub; Unity scales the one-shot's volume by it.
        /// </summary>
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
            if (left > 0) left -= dt;
            for (int i = shots.Count - 1; i >= 0; i--) if ((shots[i] = (shots[i].clip, shots[i].left - dt)).left <= 0) shots.RemoveAt(i);
            if (temporary && !isPlaying) Destroy(gameObject);
        }
    }

    public class AudioListener : Behaviour {
        public static float volume = 1;
    }
}
