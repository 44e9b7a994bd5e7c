// The SytaLor scene: GameManagerSquad with the SytaLor title in Single mode and its client mech, the mech HUD, SytaLorManager, a Drive object, EnemyBotBorg bots and a bot's projectile.
using FENTEDOR;
using UnityEngine;
using UnityEngine.UI;

namespace Example {
    public static class SytaLorScene {
        public static void Build() {
            // Camera 10 up and 10 back from the origin, tagged MainCamera so Camera.main finds it.
            Kit.Add<Camera>(Kit.Obj("Main Camera", (Transform)null, new Vector3(0, 10, -10))).gameObject.tag = "MainCamera";
            Common.GameAndData(Kit.Asset<GameSettingsMech>("SytaLor Settings", s => {
                s.title = s.displayTitle = "SytaLor"; s.gameVersion = "1"; s.displayVersion = "1.0"; s.isMultiplayer = false;
            }));
            // The HUD comes first so the bot counter and failure panel can be placed on its
            // canvas.
            var canvas = Hud().transform;
            var gm = Kit.Add<GameManagerSquad>(Kit.Obj("GameManager"), g => { g.gameMode = GameMode.Single; g.gameTitle = GameManagerSquad.GameTitle.SytaLor; });
            var panel = Kit.Obj("Mission Failed Panel", canvas);
            Kit.Txt("Text", panel.transform, "MISSION FAILED");
            // Hidden until SytaLorManager.MissionFailed activates it.
            panel.SetActive(false);
            // The starting text matches the format countBotDestroyed writes.
            Kit.Add<SytaLorManager>(Kit.Obj("SytaLorManager"), m => { m.botsDestroyedTxt = Kit.Txt("Bots Destroyed Txt", canvas, "Bots Destroyed: 0"); m.missionFailedPanel = panel; });

            var mech = Kit.Cube("Client Mech", null, new Vector3(0, 1, 0), new Vector3(1, 2, 1));
            mech.tag = "Player";
            // Assigned as singleClientMech with its own ability asset; Kit.Fill runs after that
            // asset is set.
            gm.singleClientMech = Kit.Add<Mech>(mech, m => {
                m.abilitySettings = Kit.Asset<MechAbilitySettings>("SytaLor Mech", a => {
                    a.nickname = "SytaLor"; a.MaxHealth = 100; a.Armor = 0.2f; a.HeatArmor = 0.1f; a.cooldownRate = 25; a.crouchMoveCost = 20;
                });
                Kit.Fill(m);
            });
            Kit.Add<SytaLor.Drive>(Kit.Cube("Drive", null, new Vector3(0, 1, -4), Vector3.one));
            // i * 3 - 6 puts Borgs 1 to 3 at x -3, 0 and 3, at z 8, each tagged Enemy.
            for (int i = 1; i <= 3; i++) Kit.Add<EnemyBotBorg>(Kit.Cube("Borg " + i, null, new Vector3(i * 3 - 6, 1, 8), Vector3.one)).gameObject.tag = "Enemy";
            // Borg 2's shot, flying at the client mech with damage enough to destroy it.
            var shot = BattleParts.Projectile("Projectile", new Vector3(0, 1, 6.5f));
            // A 180-degree turn about y points its forward along -z, from z 6.5 toward the mech at
            // the origin.
            shot.transform.rotation = Quaternion.Euler(0, 180, 0);
            shot.speed = 2.5f; shot.damage = 1000;
        }

        /// <summary>
        /// No HUD button gets a listener here; all but Lobby sit in the active-turn panel, and
        /// Lobby sits on the canvas root.
        /// </summary>
        static CanvasMech Hud() {
            var c = Kit.Add<CanvasMech>(Kit.Obj("Canvas"));
            var t = c.transform;
            c.versionTxt = Kit.Txt("Version Txt", t);
            c.activeTurnPanel = Kit.Obj("Active Turn Panel", t);
            var p = c.activeTurnPanel.transform;
            c.moveBtn = Kit.Btn("Move", p, null, "Move"); c.endTurnBtn = Kit.Btn("End Turn", p, null, "End Turn");
            c.defendBtn = Kit.Btn("Defend", p, null, "Defend"); c.duckBtn = Kit.Btn("Crouch", p, null, "Crouch");
            c.healthDropBtn = Kit.Btn("Health Drop", p, null, "Health Drop"); c.lobbyBtn = Kit.Btn("Lobby", t, null, "Lobby");
            c.gunBtnsContainer = Kit.Obj("Gun Btns", p).transform;
            // Bar returns the inner RectTransform for the three charge bars; the health bar keeps
            // only its GameObject.
            c.motorChargeRect = Bar("Motor", t); c.weaponsChargeRect = Bar("Weapons", t); c.temperaturRect = Bar("Heat", t);
            c.clientHealthbar = Bar("Health", t).gameObject;
            return c;
        }

        /// <summary>
        /// Each bar is a background Image with a child holding the RectTransform that is returned.
        /// </summary>
        static RectTransform Bar(string name, Transform parent) {
            var bg = Kit.Obj(name + " Bar", parent);
            Kit.Add<Image>(bg);
            return Kit.Obj(name, bg).AddComponent<RectTransform>();
        }
    }
}
