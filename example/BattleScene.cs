// The Battle scene (build index 2): the client squad against two bots, turn by turn (FENTEDOR's GameManagerSquad).
using FENTEDOR;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
    public static class BattleScene {
        public static void Build() {
            var settings = Assets.settings;
            // The nametag prefab is made only once: the settings asset is kept across loads, so a
            // rebuilt scene reuses the prefab already stored there.
            if (!settings.nametagPrefab) settings.nametagPrefab = BattleParts.Nametag();
            // These two values are written into the shared settings asset on every build, not into
            // a copy.
            settings.dmgCamShakeCoef = 25;
            settings.alwaysShowNicknames = true;
            var game = Kit.Obj("Game");
            // GameData is added and given the settings before Game is added to the same object.
            Kit.Add<GameData>(game, g => g.settings = settings);
            Kit.Add<Game>(game);

            var canvasGo = Kit.UI("Canvas", null, new Vector3(640, 360, 0));
            var cv = Kit.Add<CanvasMech>(canvasGo);
            var canvas = canvasGo.transform;
            var cam = Kit.Obj("Main Camera", (Transform)null, new Vector3(-10, 12, -40));
            cam.tag = "MainCamera";
            Kit.Add<Camera>(cam);
            Kit.Add<AudioListener>(cam);
            Kit.Add<MechCam>(cam, c => { c.offsetPos = new Vector3(0, 12, -20); c.lookUp = 4; c.rotSens = 1; });

            var gmGo = Kit.Obj("GameManager");
            var gm = Kit.Add<GameManagerSquad>(gmGo, g => {
                g.gameMode = GameMode.Squad; g.gameTitle = GameManagerSquad.GameTitle.MechSquad;
                g.healthDropPrefab = BattleParts.HealthDrop(); g.healthDropHeight = 20;
            });
            BattleParts.Aim(gmGo);

            cv.roundTxt = Kit.Txt("Round Txt", canvas);
            cv.versionTxt = Kit.Txt("Version Txt", canvas);
            cv.upperRightTxt = Kit.Txt("Upper Right Txt", canvas);
            cv.middleBottomTxt = Kit.Txt("Middle Bottom Txt", canvas);
            cv.salvageCountTxt = Kit.Txt("Salvage Count Txt", canvas, "0");
            // The four bars stack 30 units apart at y = 40, 70, 100 and 130; each call returns its
            // fill, and the health bar keeps only the fill's object.
            cv.clientHealthbar = Bar("Health Bar", canvas, 40).gameObject;
            cv.temperaturRect = Bar("Temperature Bar", canvas, 70);
            // The temperature fill's anchorMax x is 0, like the nametag's Temp rect.
            cv.temperaturRect.anchorMax = new Vector2(0, 1);
            cv.weaponsChargeRect = Bar("Weapons Bar", canvas, 100);
            cv.motorChargeRect = Bar("Motor Bar", canvas, 130);
            // The Lobby button is created without a click action, unlike Menu and Quit below.
            cv.lobbyBtn = Kit.Btn("Lobby Btn", canvas, null, "Lobby");
            Kit.Btn("Menu Btn", canvas, gm.lobbyBtnPressed, "Menu");
            Kit.Btn("Quit Btn", canvas, gm.quitGame, "Quit");
            cv.sndChangeWeapon = new AudioClip("change weapon", 0.3f);

            var panel = Kit.UI("Turn Panel", canvas, new Vector3(640, 80, 0));
            cv.activeTurnPanel = panel;
            cv.moveBtn = Kit.Btn("Move Btn", panel.transform, null, "Move");
            cv.endTurnBtn = Kit.Btn("End Turn Btn", panel.transform, null, "End Turn");
            cv.defendBtn = Kit.Btn("Defend Btn", panel.transform, null, "Defend");
            cv.duckBtn = Kit.Btn("Crouch Btn", panel.transform, null, "Crouch");
            cv.healthDropBtn = Kit.Btn("Health Drop Btn", panel.transform, null, "Health Drop");
            cv.gunBtnsContainer = Kit.UI("Guns", panel.transform, new Vector3(640, 140, 0)).transform;
            // Three gun buttons, Gun 1 to Gun 3, matching the three gun holders of a mech; each
            // has a Recharge child at x = 540, 640 and 740 and a Stats child with Name, Cost and
            // Heat texts.
            for (int i = 0; i < 3; i++) {
                var b = Kit.Btn("Gun " + (i + 1), cv.gunBtnsContainer);
                Kit.UI("Recharge", b.transform, new Vector3(540 + 100 * i, 120, 0));
                var stats = Kit.Obj("Stats", b.transform);
                foreach (var n in new[] { "Name", "Cost", "Heat" }) Kit.Txt(n, stats.transform);
            }

            var bots = Kit.Obj("Bots");
            var botSquad = Kit.Obj("Enemies", bots);
            // Bots are parented to the Enemies child, which is the container BotManager is given.
            Kit.Add<BotManager>(bots, b => { b.enemiesContainer = botSquad; b.botMinDistToTarget = 20; });
            var squad = Kit.Obj("Client Squad");
            gm.clientSquadContainer = squad.transform;
            // Client mechs take their names from the mech settings (Scout, Brute) and stand at x =
            // -10 and 10, z = -20; the bots mirror them at z = 20, turned 180 degrees to face the
            // squad.
            for (int i = 0; i < 2; i++) BattleParts.Mech(Assets.mechSettings[i].nickname, squad.transform, new Vector3(-10 + 20 * i, 0, -20), 0, true, i);
            for (int i = 0; i < 2; i++) BattleParts.Mech("Bot " + (i + 1), botSquad.transform, new Vector3(-10 + 20 * i, 0, 20), 180, false, i);

            // Ground and Cover sit on the layers MechControl uses for ground and obstacles; the
            // CamBlocker stands at z = -30, between the camera at z = -40 and the squad at z =
            // -20.
            Wall("Ground", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200), "Ground");
            Wall("CamBlocker", new Vector3(-10, 5, -30), new Vector3(12, 10, 1), "Wall").tag = "CamBlocker";
            Wall("Cover", new Vector3(40, 5, -10), new Vector3(30, 10, 2), "Wall");
            var crate = Kit.Cube("Crate", null, new Vector3(10, 1, -60), new Vector3(2, 2, 2));
            Kit.Add<Rigidbody>(crate);
            BattleParts.Projectile("Projectile", new Vector3(10, 2, -100));
            BattleParts.Projectile("Stray Projectile", new Vector3(50, 2, -40));
        }

        /// <summary>
        /// The back image is fully transparent and the fill is created at the same position; only
        /// the fill's RectTransform is returned to the caller.
        /// </summary>
        static RectTransform Bar(string name, Transform parent, float y) {
            var back = Kit.UI(name, parent, new Vector3(120, y, 0));
            Kit.Add<Image>(back, i => i.color = new Color(0, 0, 0, 0));
            var fill = Kit.UI("Fill", back.transform, new Vector3(120, y, 0));
            Kit.Add<Image>(fill);
            return fill.GetComponent<RectTransform>();
        }

        static GameObject Wall(string name, Vector3 pos, Vector3 scale, string layer) {
            var go = Kit.Cube(name, null, pos, scale);
            go.layer = LayerMask.NameToLayer(layer);
            go.isStatic = true;
            return go;
        }
    }
}
