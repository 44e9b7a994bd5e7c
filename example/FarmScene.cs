// The Farm scene: the empty map the lobby's map shop loads, with a button back to the Lobby (the previous scene).
using UnityEngine;

namespace Example {
    public static class FarmScene {
        public static void Build() {
            Common.GameAndData(LobbyScene.Settings());
            var load = Common.Loader();
            var cam = Kit.Obj("Main Camera", (Transform)null, new Vector3(0, 10, -20));
            cam.tag = "MainCamera";
            Kit.Add<Camera>(cam);
            Kit.Cube("Ground", null, Vector3.zero, new Vector3(100, 1, 100)).layer = LayerMask.NameToLayer("Ground");
            Kit.Btn("Back", Kit.Obj("Canvas").transform, () => load.loadPreviousScene(1), "Lobby");
        }
    }
}
