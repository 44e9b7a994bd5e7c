/*
 * Contract for launching at a target Transform or a Vector3 aim position.
 */
using UnityEngine;

namespace FENTEDOR {
    public interface ILauncher {
        Transform target { get; set; }
        
        void Launch(Transform target);

        void Launch(Vector3 aimPos);
    }
}
