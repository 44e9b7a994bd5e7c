/*
 * Drives the Battle scene with script lines handed to Play.Run and checks scene names, UI text and
 * mech fields. Most tests act as the player would; a few call mech methods directly to pin the
 * damage, heat and gun-refusal numbers. Nearly every test enters through Start(), which clears
 * static state an earlier test could leave behind. R, F, M, Txt and Press are thin wrappers over
 * Play.
 */
using System.Linq;
using Example;
using FENTEDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    // The Battle's client turn: a test per job, and its rules. Start() begins with the assets as shipped.
    public class BattleTests {
        /// <summary>
        /// The resets must come before Play.Start. Mech.mechs and LockTurnWhileAlive.isLocked are
        /// static, so mechs or a lock left by an earlier test would still be there when the new
        /// scene registers its own. The three frames let the scene's start-up run before the Scout
        /// is looked up.
        /// </summary>
        internal static Mech Start() {
            Assets.Reset();
            Mech.mechs.Clear();
            LockTurnWhileAlive.isLocked = false;
            Play.Start("Battle");
            R("frames 3");
            return M("Scout");
        }

        static string R(params string[] lines) => Play.Run(lines);
        static GameObject F(string path) => Play.Find(path);
        internal static Mech M(string name) => Play.Get<Mech>(name);
        internal static string Txt(string path) => Play.Get<Text>(path).text;
        /// <summary>
        /// Press(-10, 0, 2) runs 'point -10 0 0', 'press', 'frames 2', 'release', 'frames 3'; y is
        /// always 0, and hold is the number of frames the press lasts.
        /// </summary>
        internal static void Press(float x, float z, int hold = 1) => R($"point {x} 0 {z}", "press", $"frames {hold}", "release", "frames 3");
        static string Scene => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Index 0 is the first gun, so on the Scout Gun(scout, 0) is the Blaster and Gun(scout, 2)
        /// the Grenade; the cast needs that controller to be a GunControllerMech.
        /// </summary>
        static GunControllerMech Gun(Mech m, int i) => (GunControllerMech)m.gunventory.gunControllers[i];

        [Fact]
        public void ApplyLoadsTheGarageGuns() {
            Mech.mechs.Clear();
            GarageTests.Open();
            // Open has cleared every saved assignment, so the Cannon dropped in ScoutLeft0 is the
            // Scout's only gun, hence a single controller.
            R("drag \"Cannon Icon(Clone)\" ScoutLeft0", "click Apply", "frames 3");
            Assert.Equal("Battle", Scene);
            Assert.Equal("Cannon", Txt("Gun 1/Stats/Name"));
            Assert.Single(M("Scout").gunventory.gunControllers);
            // A Battle loaded again: the first canvas no longer hears the turn lock of a shot.
            var errors = "";
            // Warnings, errors, asserts and exceptions append their text and plain logs add
            // nothing, so an empty string at the end means none were raised after this point.
            Application.logMessageReceived += (c, st, t) => errors += t == LogType.Log ? "" : c;
            R("click Menu Btn", "frames 3", "click Play", "frames 3", "click Apply", "frames 3");
            R("point Bot 1", "press", "frames 1", "release", "frames 40", "click Gun 1", "wait 1");
            Assert.Equal("", errors);
        }

        [Fact]
        public void SquadTurn() {
            Start();
            Press(-10, 0, 2);
            R("click Move Btn", "wait 3");
            Assert.True(Txt("Round Txt") == "Round 1" && M("Scout").selectCircle.activeSelf);
            Assert.Equal("BlasterCannonGrenade", Txt("Gun 1/Stats/Name") + Txt("Gun 2/Stats/Name") + Txt("Gun 3/Stats/Name"));
            Assert.Equal("Cost: 25Heat: 40", Txt("Gun 2/Stats/Cost") + Txt("Gun 2/Stats/Heat"));
            // Choosing the Grenade starts aiming. End Turn must cancel the aim and pass selection
            // to the Brute, whose panel has one gun and a Crouch button, so no Gun 2 exists.
            R("click Gun 3", "click End Turn Btn");
            Assert.False(AimSelector.s.isAiming);
            Assert.True(M("Brute").selectCircle.activeSelf && !M("Scout").selectCircle.activeSelf);
            Assert.Equal("CannonCrouch", Txt("Gun 1/Stats/Name") + Txt("Crouch Btn/Text"));
            Assert.Null(F("Gun 2"));
            var errors = "";
            Application.logMessageReceived += (c, st, t) => errors += t == LogType.Log ? "" : c;
            Press(10, 0);
            // The Brute ending its turn is the last client action, so the Turn Panel closes and
            // the squad turn passes on; the key press afterwards must log nothing.
            R("click End Turn Btn", "key C", "wait 1");
            Assert.Equal("", errors);
            Assert.Equal(-20, M("Brute").tf.position.z, 1);
            Assert.True(!F("Turn Panel") && !GameManagerSquad.s.isClientSquadTurn);
        }

        [Fact]
        public void MoveByPressAndMoveBtn() {
            var scout = Start();
            Press(-10, -5, 2);
            // The label's 15 and the bar's 0.25 agree with a full motor reaching 20 units: 15
            // spent leaves a quarter, and the walk ends at z -5.
            Assert.Equal("15", Txt("db label"));
            Assert.Contains("scaleX=0.25", R("show Motor Bar"));
            R("click Move Btn", "wait 2");
            Assert.Equal(-5, scout.tf.position.z, 1);
            Assert.Equal(0.25f, scout.motorEnergy, 2);
            Assert.Equal(15, scout.temperature, 2);
            // The remaining 5 units fall short of z 10, so the path uses the red material and key
            // C walks only to z 0, emptying the motor.
            Press(-10, 10);
            Assert.Contains(Object.FindObjectsOfType<Renderer>(), r => r.sharedMaterial == scout.mechControl.pathMaterialRed);
            R("key C", "wait 1.5");
            Assert.NotNull(F("End Turn Btn"));
            Assert.Equal(0, scout.motorEnergy, 1);
            Assert.Equal(0, scout.tf.position.z, 1);
            Press(-15, 15);
            Assert.True(scout.asrcMotor.isPlaying && !F("Move Btn"));
        }

        [Fact]
        public void MoveByClickAndDrag() {
            // NAV is set only around Start and cleared at once, so later tests keep the default
            // press mode while this scene keeps click-and-drag.
            System.Environment.SetEnvironmentVariable("NAV", "ClickAndDrag");
            var scout = Start();
            System.Environment.SetEnvironmentVariable("NAV", null);
            R("point Scout", "frames 1", "press", "frames 1", "point -10 0 -8", "frames 3");
            // Dragged from the Scout to z -8, the line is 12 long; multiplying by 0 when no Arrow
            // exists makes the check fail unless both are drawn.
            Assert.Equal(12, F("Destination Line").transform.localScale.z * (F("Arrow") ? 1 : 0), 0);
            R("release", "wait 2");
            Assert.Equal(-8, scout.tf.position.z, 1);
        }

        [Fact]
        public void TargetAndFire() {
            Mech scout = Start(), bot = M("Bot 1");
            R("point Bot 2", "press", "frames 1", "release", "frames 40", "point Bot 1", "press");
            Assert.True(M("Bot 2").selectCircle.activeSelf && scout.tf.forward.x > 0.3f);
            R("frames 1", "release", "frames 40");
            Assert.True(scout.enemyTarget == bot && !M("Bot 2").selectCircle.activeSelf);
            R("click Gun 2");
            // The Cannon costs 25 of 100 weapons energy, leaving the bar at 0.75, and adds 40 heat
            // to the Scout and 20 to the target.
            Assert.Contains("scaleX=0.75", R("show Weapons Bar"));
            Assert.InRange(bot.health, 38, 39.5f);
            Assert.Equal((40f, 20f, 75f), (scout.temperature, bot.temperature, scout.gunventory.weaponsEnergy));
            Assert.True(LockTurnWhileAlive.isLocked && R("show Gun 2").Contains("[not interactable]"));
            R("wait 1", "click Gun 3");
            Assert.True(AimSelector.s.isAiming);
            // Firing the Grenade at -10,18 resets its charge to 0 and spends 30, taking weapons
            // energy from 75 to 45.
            Press(-10, 18);
            Assert.Equal((0f, 45f), (Gun(scout, 2).curCharge, scout.gunventory.weaponsEnergy));
            R("wait 1");
            scout.gunventory.weaponsEnergy = 0;
            Assert.Contains("color(1.00, 0.00, 0.00", R("press", "click Gun 1", "show Weapons Bar"));
        }

        [Fact]
        public void DefendCrouchHealthDrop() {
            Mech scout = Start(), brute = M("Brute");
            R("click Defend Btn");
            Assert.True(scout.energyShieldObj.activeSelf && brute.selectCircle.activeSelf);
            R("click Crouch Btn");
            Assert.Equal(("Stand", 0.7f), (Txt("Crouch Btn/Text"), brute.motorEnergy));
            brute.addHealth(-100);
            R("click Health Drop Btn");
            Press(10, -20);
            R("wait 3");
            // After the 100-point loss, the drop at 10,-20 leaves the Brute at exactly 130, and
            // the button is used up.
            Assert.True(brute.health == 130 && !F("Health Drop Btn"));
        }

        [Fact]
        public void Overheat() {
            var scout = Start();
            // 70 plus the Cannon's 40 passes the 100 ceiling shown in HeatRule, so the Scout
            // catches fire and loses control, and the turn moves to the Brute.
            scout.addHeat(70);
            R("click Gun 2");
            Assert.True(scout.fireFX.activeSelf && !scout.isControllable() && M("Brute").selectCircle.activeSelf);
        }

        [Fact]
        public void Leave() {
            foreach (var scene in new[] { "Lobby", "Menu" }) {
                Start();
                R($"click {scene} Btn", "frames 1");
                Assert.Equal(scene, Scene);
            }
            Start();
            R("click Quit Btn");
            Assert.True(Host.quit);
        }

        [Fact]
        public void Screen() {
            Mech scout = Start(), brute = M("Brute");
            Assert.Equal("You", Txt("Scout/NametagPos/Nametag(Clone)/Name"));
            Assert.Contains("color(1.00, 0.30, 0.30, 0.15)", R("show Bot 1/NametagPos"));
            Assert.Null(F("CamBlocker"));
            // F finds no CamBlocker, so it is taken from Host.Roots; moving it to the Enemy layer
            // must switch it on by the next frame.
            var blocker = Host.Roots().First(g => g.name == "CamBlocker");
            blocker.layer = LayerMask.NameToLayer("Enemy");
            R("frames 1");
            Assert.True(blocker.activeSelf);
            scout.addHealth(-50, InjuryCause.Projectile);
            Assert.Equal(0.6f, F("Canvas/Health Bar/Fill").transform.localScale.x, 3);
            Assert.Equal(0.6f, scout.infoPanel.healthRect.localScale.x, 3);
            Assert.True(EZCameraShake.CameraShaker.Instance.isShaking);
            // The canvas bar follows the selected mech, so the Brute's loss shows only once End
            // Turn selects it: 100 of 200 reads 0.5.
            brute.addHealth(-100);
            Assert.Equal(0.6f, F("Canvas/Health Bar/Fill").transform.localScale.x, 3);
            R("click End Turn Btn", "wait 2");
            Assert.Equal(0.5f, F("Canvas/Health Bar/Fill").transform.localScale.x, 3);
            var cam = Camera.main.transform;
            var before = cam.position;
            Assert.True(F("CamBlocker") && Mathf.Abs(brute.tf.position.x - before.x) < 0.5f);
            R("press");
            for (int x = 10; x < 50; x += 10) R($"point {x} 0 0", "frames 1");
            R("release", "frames 30");
            Assert.True((cam.position - before).magnitude > 1);
            GameData.s.settings.hideBotNames = true;
            R("wait 1");
            Assert.Equal("", Txt("Bot 1/NametagPos/Nametag(Clone)/Name"));
        }

        [Fact]
        public void DamageRule() {
            Mech scout = Start(), brute = M("Brute"), bot = M("Bot 1");
            bot.addHealth(-10, InjuryCause.Projectile);
            Assert.Equal(51, bot.health, 3);
            scout.defendThisTurn();
            scout.addHealth(-20, InjuryCause.Projectile);
            // With the shield up, a 20-point hit costs 8 health and leaves the private
            // _shieldHealth at 90, which is read through reflection. Bot 1 above lost 9 of its 60.
            Assert.Equal(92, scout.health, 3);
            Assert.Equal(90f, (float)typeof(Defend).GetField("_shieldHealth", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(scout.GetComponentInChildren<Defend>()), 3);
            scout.addHealth(-200, InjuryCause.Projectile);
            brute.addHealth(-10, InjuryCause.Projectile, scout);
            Assert.True(!scout.isShielded && scout.firedOnFriendlyThisTurn);
        }

        [Fact]
        public void HeatRule() {
            var scout = Start();
            // addHeat returns true for the 99 that stays under the limit and false for the 5 that
            // reaches it; temperature stops at 100, not 104.
            Assert.True(scout.addHeat(99) && !scout.addHeat(5) && scout.temperature == 100);
            // Cooling returns true, but at 50 the mech is still out of control and new heat is
            // refused; a second -50 restores control and puts out the fire.
            Assert.True(scout.addHeat(-50) && !scout.isControllable() && !scout.addHeat(10));
            scout.addHeat(-50);
            Assert.True(scout.isControllable() && !scout.fireFX.activeSelf);
        }

        [Fact]
        public void GunRefusalRule() {
            var scout = Start();
            var blaster = Gun(scout, 0);
            int fails = 0;
            scout.OnGunFireFailed.AddListener(() => fails++);
            blaster.curCharge = 0.5f; blaster.fire();
            blaster.curCharge = 1; scout.gunventory.weaponsEnergy = 10; blaster.fire();
            scout.gunventory.weaponsEnergy = 100; scout.addHeat(100); blaster.fire();
            // Half charge, 10 energy and full heat each cause one refusal; none of them spends
            // energy or hurts Bot 1, which keeps its 60.
            Assert.Equal((3, 100f, 60f), (fails, scout.gunventory.weaponsEnergy, M("Bot 1").health));
        }
    }
}
