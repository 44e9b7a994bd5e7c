// The Menu scene: the login panel with its guest nickname, and the Play and Quit buttons (FENTEDOR's MainMenu, LoadScene).
using FENTEDOR;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
    public static class Common {
        /// <summary>
        /// Puts GameData and Game on one object, setting GameData.settings in the same step that
        /// adds it; the Lobby and SytaLor scenes build their core through it too.
        /// </summary>
        public static GameObject GameAndData(GameSettings settings) {
            var go = Kit.Obj("Game");
            Kit.Add<GameData>(go, d => d.settings = settings);
            Kit.Add<Game>(go);
            return go;
        }

        public static LoadScene Loader() => Kit.Add<LoadScene>(Kit.Obj("LoadScene"));
    }

    public static class MenuScene {
        public static void Build() {
            Common.GameAndData(Assets.settings);
            var load = Common.Loader();
            var canvas = Kit.Obj("Canvas");
            var menu = Kit.Add<MainMenu>(Kit.Obj("MainMenu", canvas));
            var panel = Kit.Obj("Login Panel", canvas);
            // The nickname field is an Image with Text and Placeholder children.
            var field = Kit.Obj("Nickname", panel);
            Kit.Add<Image>(field);
            // Kit.Set takes field names as strings, so these must match MainMenu's fields exactly.
            Kit.Set(menu, "panelLogin", panel);
            Kit.Set(menu, "tNickname", Kit.Txt("Text", field.transform));
            Kit.Set(menu, "tNicknamePlaceholder", Kit.Txt("Placeholder", field.transform));
            Kit.Btn("OK", panel.transform, () => menu.updateClientNickname(), "OK");
            // Play passes 0 to loadNextScene and Quit passes -1 to loadScene.
            Kit.Btn("Play", canvas.transform, () => load.loadNextScene(0), "Play");
            Kit.Btn("Quit", canvas.transform, () => load.loadScene(-1), "Quit");
        }
    }
}
