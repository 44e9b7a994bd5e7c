// Stand-in for Photon PUN (Photon.Pun, Photon.Realtime), written from the callers in src/. Offline only: no server
// is contacted and every view belongs to the local player.
using System;

namespace Photon.Pun {
    public class PhotonView : UnityEngine.MonoBehaviour {
        static int nextViewID = 1000;
        [NonSerialized] public int viewID = ++nextViewID;
        public bool isMine => true;
    }
    [AttributeUsage(AttributeTargets.Method)] public sealed class PunRPC : Attribute { }
    public struct PhotonMessageInfo { }
}

namespace Photon.Realtime {
    public static class NamespaceMarker { }
}
