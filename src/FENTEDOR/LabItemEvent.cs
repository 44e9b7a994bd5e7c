/*
 * A UnityEvent that passes a LabItem, made serializable so listeners can be wired in the
 * inspector.
 */
using UnityEngine.Events;

namespace FENTEDOR {

    [System.Serializable]
    public class LabItemEvent : UnityEvent<LabItem> {
    }
}
