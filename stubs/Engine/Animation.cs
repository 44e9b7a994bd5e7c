// Stand-in for the engine's Animator (keeps its parameters; triggers stay set until reset), written from the callers in src/.
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Behaviour {
        public bool logWarnings = true;
        [System.NonSerialized] Dictionary<string, float> floats = new();
        [System.NonSerialized] Dictionary<string, bool> bools = new();
        /// <summary>
        /// Any name is stored here; Unity warns and ignores parameters its controller lacks.
        /// </summary>
        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
        public void SetBool(string name, bool v) => bools[name] = v;
        public float GetFloat(string name) => floats.TryGetValue(name, out var f) ? f : 0;
        public void SetFloat(string name, float v) => floats[name] = v;
        public void SetFloat(string name, float v, float dampTime, float deltaTime) {
            float cur = GetFloat(name);
            floats[name] = dampTime <= 0 ? v : cur + (v - cur) * Mathf.Min(1, deltaTime / dampTime);
        }
    }
}
