/*
 * Runs xUnit scenarios against the Arena scene: each test calls Play.Start, then drives the game
 * with Play.Run scripts (frames, wait, hold and let keys, press and release the mouse, move
 * objects, type and click UI, show state) and asserts on components fetched by name. The helpers
 * below call Play.Get or Play.Find again on every use. Static state such as phpLogin.isAdmin
 * outlives a test, so the admin test restores it in a finally block.
 */
using FENTEDOR;
using Martian;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    public class ArenaTests {
        static Car Car => Play.Get<Car>("Car");
        static Vector3 Pos(string name) => Play.Find(name).transform.position;
        /// <summary>
        /// Counts the Orb components FindObjectsOfType returns; the asteroid and orb tests compare
        /// totals with it.
        /// </summary>
        static int Orbs => Object.FindObjectsOfType<Orb>().Length;

        [Fact]
        public void KeysDriveAndSteerTurboDoublesForceSpeedIsCappedCameraFollows() {
            Play.Start("Arena");
            var car = Car; var cam = Camera.main.transform;
            Play.Run("frames 60");
            // After 60 frames the camera must sit at the car's position plus (0, 4, -10), within
            // 0.05.
            Assert.True((car.transform.position + new Vector3(0, 4, -10) - cam.position).magnitude < 0.05f);
            Play.Run("hold W", "frames 30");
            float v0 = car.rb.velocity.magnitude;
            Play.Run("frames 10");
            float v1 = car.rb.velocity.magnitude;
            Play.Run("hold LeftShift", "frames 10");
            // v1 - v0 is the gain over 10 frames of W alone; the next 10 frames with LeftShift
            // must gain turboCoef times as much, to two decimals, so turbo multiplies the
            // acceleration.
            Assert.Equal(car.turboCoef, (car.rb.velocity.magnitude - v1) / (v1 - v0), 2);
            Play.Run("frames 100");
            // After 100 more boosted frames the speed must be capped, between MaxSpeed - 0.5 and
            // MaxSpeed + 0.81.
            Assert.InRange(car.rb.velocity.magnitude, car.MaxSpeed - 0.5f, car.MaxSpeed + 0.81f);
            Play.Run("let W", "let LeftShift", "hold RightArrow", "frames 5");
            float w = car.rb.angularVelocity.y;
            Assert.Equal(car.steerSpeed, w, 1);
            Play.Run("let RightArrow", "frames 5");
            // Five frames after RightArrow is let go, the yaw rate must have decayed to 50-70
            // percent of w, not stopped.
            Assert.InRange(car.rb.angularVelocity.y, 0.5f * w, 0.7f * w);
            Assert.True(Vector3.Angle(cam.forward, car.transform.position + Vector3.up - cam.position) < 0.5f);
        }

        [Fact]
        public void TheBotHeadsForTheWeaponPicksItUpThenChasesTheCar() {
            Play.Start("Arena");
            var bot = Play.Get<EnemyBot>("EnemyBot"); var weapon = Play.Get<Weapon>("Weapon");
            var errors = "";
            // Collects every Error or Exception message, so the final assert fails if anything
            // logs one.
            Application.logMessageReceived += (c, st, t) => errors += t == LogType.Log ? "" : c;
            Play.Run("move Car 40 0.5 5", "frames 1");
            Assert.Same(weapon.transform, bot.target);
            Play.Run("wait 2");
            Assert.Same(bot, weapon.owner);
            Assert.Same(Car.transform, bot.target);
            float d = Vector3.Distance(bot.transform.position, Car.transform.position);
            Play.Run("frames 20");
            // If a frame lasts 0.02 s, 20 frames are 0.4 s, and closing the gap by 4 units means
            // the bot approaches at about 10 units per second.
            Assert.Equal(d - 4, Vector3.Distance(bot.transform.position, Car.transform.position), 1);
            // Shot dead by the car (the first click closes the pause panel), the bot dies as its owner's.
            Play.Run("press", "frames 1", "release", "frames 1", "press", "wait 2");
            Assert.False(bot.isAlive || bot.GetComponent<Collider>().enabled);
            Assert.Equal("", errors);
            int deaths = 0;
            bot.OnDeath.AddListener(() => deaths++);
            // Damage after death must not fire OnDeath again.
            bot.addHealth(-10);
            Assert.Equal(0, deaths);
        }

        [Fact]
        public void CarPicksUpAndHealsByMedkitAndDroppedItemIsBack() {
            Play.Start("Arena");
            var car = Car; var kit = Play.Get<Item>("Medkit");
            Play.Run("frames 1");
            // Taking 20 off first makes the heal visible: health must be back at 100 after pickup.
            car.addHealth(-20);
            Play.Run("move Car 0 0.5 14");
            Assert.Same(car, kit.owner);
            Assert.Contains(kit, car.itemsOwned);
            Assert.Equal(100, car.health);
            Assert.Contains("playing:Medkit Pickup", Play.Run("show Medkit"));
            Assert.False(kit.GetComponent<Renderer>().enabled || kit.GetComponent<Collider>().enabled);
            Play.Run("move Car 0 0.5 0");
            // The drop shows only after one frame: owner, inventory and the re-enabled renderer
            // and collider are checked after frames 1.
            car.Drop(kit);
            Play.Run("frames 1");
            Assert.Null(kit.owner);
            Assert.DoesNotContain(kit, car.itemsOwned);
            Assert.True(kit.GetComponent<Renderer>().enabled && kit.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void ChatTogglesAndClearsConsoleAndAdminTeleportsAndRecords() {
            Play.Start("Arena");
            Play.Run("frames 1", "type Chat /c", "click Send");
            Assert.NotNull(Play.Find("DebugPanel"));
            Debug.Log("hello");
            Assert.Contains("hello", Play.Get<Text>("Console").text);
            Play.Run("type Chat /cc", "click Send");
            Assert.Equal("", Play.Get<Text>("Console").text);
            Play.Run("type Chat /c", "click Send");
            Assert.Null(Play.Find("DebugPanel"));
            // isAdmin is static, so the finally block resets it even when an assert fails, keeping
            // later tests from running as admin.
            phpLogin.isAdmin = true;
            try {
                Play.Run("type Chat /tbr", "click Send");
                Assert.Equal(Pos("spawnPos_red").x, Car.transform.position.x, 1);
                Assert.Null(Play.Find("ForceField-red"));
                Play.Run("type Chat /tfb", "click Send");
                Assert.Equal(Pos("FlagBlue").x, Car.transform.position.x, 1);
                Assert.Equal(Pos("FlagBlue").z, Car.transform.position.z, 1);
                Play.Run("type Chat /rec", "click Send");
                Assert.True(Martian.GameManager.s.isRecording);
            } finally { phpLogin.isAdmin = false; }
        }

        [Fact]
        public void EveryAdminCommandIsRefusedWithoutSignIn() {
            Play.Start("Arena");
            Play.Run("frames 2");
            var at = Car.transform.position;
            // Called directly, processChatCmd must return false for every admin command while not
            // signed in.
            foreach (var cmd in new[] { "/tbr", "/tbb", "/tfr", "/tfb", "/rec" }) Assert.False(Admin.s.processChatCmd(cmd));
            Play.Run("type Chat /tbb", "click Send");
            Assert.True((Car.transform.position - at).magnitude < 0.01f);
            Assert.True(Play.Find("ForceField-red") && Play.Find("ForceField-blue"));
            Assert.False(Martian.GameManager.s.isRecording);
        }

        [Fact]
        public void HeldFireHeatsAsteroidUntilItShattersIntoOrbsTheCarAbsorbs() {
            Play.Start("Arena");
            var a = Play.Get<Asteroid>("Asteroid");
            // The first click only closes the pause panel; the second press, held one frame, must
            // bring Heat to 2.
            Play.Run("frames 1", "press", "frames 1", "release", "frames 1", "press", "frames 1");
            Assert.Equal(2, a.Heat, 3);
            Play.Run("wait 1", "release");
            Assert.False(a.gameObject.activeSelf);
            // The shattered asteroid is inactive and the orb count goes from 1 to 11, while
            // FindObjectOfType finds another Asteroid instance.
            Assert.Equal(11, Orbs);
            Assert.NotSame(a, Object.FindObjectOfType<Asteroid>());
            Play.Run("move Car 0 0.5 32", "wait 2");
            // Two seconds at (0, 0.5, 32) must absorb ten orbs, leaving one, and set turboCoef to
            // 3.
            Assert.Equal(1, Orbs);
            Assert.Equal(3, Car.turboCoef, 3);
        }

        [Fact]
        public void AnAsteroidAtExactlyHeatExplodeDoesNotExplode() {
            Play.Start("Arena");
            Play.Run("frames 1");
            var a = Play.Get<Asteroid>("Asteroid");
            // Heat exactly at heatExplode must leave the asteroid active and add no orbs, so
            // exploding needs Heat strictly above it.
            a.Heat = a.heatExplode;
            Assert.True(a.gameObject.activeSelf);
            Assert.Equal(1, Orbs);
        }

        [Fact]
        public void OrbsNearTheCarAreAbsorbedThenRespawn() {
            Play.Start("Arena");
            Play.Run("frames 1");
            var car = Car; var orb = Play.Get<Orb>("Orb");
            car.addHealth(-50);
            Play.Run("frames 10");
            // From the origin the orb at (-40, 0.5, 0) is out of reach: health stays 50 and the
            // orb has not moved.
            Assert.Equal(50, car.health);
            Assert.Equal(new Vector3(-40, 0.5f, 0), orb.transform.position);
            Play.Run("move Car -35 0.5 0", "wait 1");
            // Five units away, the orb is absorbed within a second and adds 10 health.
            Assert.Equal(60, car.health);
            Assert.Contains("playing:Absorb", Play.Run("show"));
            Assert.False(orb.gameObject.activeSelf);
            Play.Run("move Car 0 0.5 0", "wait 2");
            Assert.True(orb.gameObject.activeSelf);
            Assert.True((orb.transform.position - new Vector3(-40, 0.5f, 0)).magnitude < 0.1f);
        }

        [Fact]
        public void AnOrbIsAbsorbedOnlyWithinTheSquareRootOfAbsorbDist() {
            Play.Start("Arena");
            Play.Run("frames 1");
            var car = Car; var orb = Play.Get<Orb>("Orb");
            // With suckForce 0 the orb stays put and only distance counts: 2.5 units at x = -37.5
            // (no absorb), 1.9 at x = -38.1 (absorb), so the square root of absorbDist must lie
            // between 1.9 and 2.5.
            orb.suckForce = 0;
            car.addHealth(-50);
            Play.Run("move Car -37.5 0.5 0", "frames 5");
            Assert.Equal(50, car.health);
            Play.Run("move Car -38.1 0.5 0", "frames 1");
            Assert.Equal(60, car.health);
        }

        [Fact]
        public void PausePanelShowsAfterFirstFrameAndAClickHidesItWithoutAShot() {
            Play.Start("Arena");
            Assert.Null(Play.Find("PausePanel"));
            Play.Run("frames 1");
            Assert.NotNull(Play.Find("PausePanel"));
            Assert.True(Cursor.visible);
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Play.Run("press", "frames 1", "release", "frames 1");
            Assert.Null(Play.Find("PausePanel"));
            Assert.False(Cursor.visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            // The click that hides the panel fires no shot, so Heat stays 0.
            Assert.Equal(0, Play.Get<Asteroid>("Asteroid").Heat);
        }

        [Fact]
        public void RandomSoundPlaysItsTypeAndCombineChildrenMergesMatchingChildren() {
            Play.Start("Arena");
            Play.Run("frames 1");
            Assert.Matches("Thunder .* playing:Boom[12]", Play.Run("show Thunder"));
            var mesh = Play.Get<MeshFilter>("Rocks").sharedMesh;
            // If both rocks use the stub's 8-vertex unit Cube, 16 vertices are the two merged, and
            // x bounds of -0.5 to 2.5 fit cubes centred at x 0 and 2.
            Assert.Equal(16, mesh.vertexCount);
            Assert.Equal(-0.5f, mesh.bounds.min.x, 3);
            Assert.Equal(2.5f, mesh.bounds.max.x, 3);
            // The merged Rock1 and Rock2 children are gone, while Crystal remains.
            Assert.Null(Play.Find("Rocks/Rock1"));
            Assert.Null(Play.Find("Rocks/Rock2"));
            Assert.NotNull(Play.Find("Rocks/Crystal"));
        }
    }
}
