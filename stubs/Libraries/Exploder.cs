// Stand-in for the Exploder library's ExploderObject, written from the callers in src/: the exploded object
// vanishes as if it had shattered (no fragments are simulated).
using UnityEngine;

namespace Exploder {
    public class ExploderObject : MonoBehaviour {
        public void ExplodeObject(GameObject obj) { if (obj) obj.SetActive(false); }
    }
}
