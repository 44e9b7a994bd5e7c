// The MissionConcluded scene: the end of a mission, with a button back to the Menu (FENTEDOR's LoadScene).
using UnityEngine;

namespace Example {
    public static class MissionConcludedScene {
        public static void Build() {
            Common.GameAndData(Assets.settings);
            var load = Common.Loader();
            var canvas = Kit.Obj("Canvas");
            Kit.Txt("Title", canvas.transform, "Mission Concluded");
            Kit.Btn("Menu", canvas.transform, () => load.loadScene(0), "Menu");
        }
    }
}
