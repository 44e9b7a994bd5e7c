/*
 * Loads the Building scene and checks its scripted props by moving objects with 'move' lines and
 * waiting game time. It covers the elevator cycle, the door managers and their event logs, and the
 * rotator, glow and particle-sound effects. X reads a world x position, so sliding doors are
 * checked by where their panels end up.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    public class BuildingTests {
        static float X(string name) => Play.Find(name).transform.position.x;

        [Fact]
        public void ElevatorButtonSendsTheCarUpThenDownWithTheDoorClosedBetween() {
            Play.Start("Building");
            Play.Run("frames 2");
            var em = Play.Get<ElevatorManager>("Elevator");
            var door = Play.Get<FrontDoor>("Front Door");
            var anim = door.GetComponent<Animator>();
            var car = Play.Find("Car").transform;
            var player = Play.Find("Player").transform;
            Assert.True(anim.GetBool("MoveDown"));
            Play.Run("move Player -20 0.5 0", "wait 2.2");
            // After 2.2 seconds the car has risen to y 4 carrying the player, still 0.5 above it;
            // the front door sits at 5.5, the floor is 2, and the animator is on MoveUp.
            Assert.Equal(4, car.position.y, 2);
            Assert.Equal(4.5f, player.position.y, 2);
            Assert.Equal(5.5f, door.transform.position.y, 2);
            Assert.Equal(2, em.currentFloor);
            Assert.True(anim.GetBool("MoveUp"));
            Assert.False(anim.GetBool("MoveDown"));
            // The door stays shut for 4.6 more seconds and is open by 5.0, when em.isDoorClosed
            // reads false.
            Play.Run("wait 4.6");
            Assert.False(door.isDoorOpen);
            Play.Run("wait 0.4");
            Assert.True(door.isDoorOpen);
            Assert.False(em.isDoorClosed);

            // Stepping out to -21.5 and back to -20 calls the car again. It waits at y 4 with
            // MoveDown set and the door closes within 0.4 s; 2.2 s later car and player are at 0
            // and 0.5 on floor 1.
            Play.Run("move Player -21.5 4.5 0", "move Player -20 4.5 0", "wait 4.8");
            Assert.True(anim.GetBool("MoveDown"));
            Assert.Equal(4, car.position.y, 2);
            Play.Run("wait 0.4");
            Assert.True(em.isDoorClosed);
            Assert.False(door.isDoorOpen);
            Play.Run("wait 2.2");
            Assert.Equal(0, car.position.y, 2);
            Assert.Equal(0.5f, player.position.y, 2);
            Assert.Equal(1, em.currentFloor);
            Assert.True(anim.GetBool("MoveUp"));
            Play.Run("wait 5");
            Assert.True(door.isDoorOpen);
        }

        [Fact]
        public void DoorManagersOpenForTheirOpenersOnly() {
            Play.Start("Building");
            Play.Run("frames 2");
            var log = Play.Get<Text>("HDoor Events");
            Assert.Equal("start ", log.text);
            // The Player opens HDoor: its panels slide apart to x -9.5 and -6.5 within a second.
            Play.Run("move Player -8 0.5 0", "wait 1");
            Assert.Equal(-9.5f, X("HDoor 1"), 2);
            Assert.Equal(-6.5f, X("HDoor 2"), 2);
            // The Visitor arriving as the Player leaves keeps HDoor 2 open at -6.5.
            Play.Run("move Visitor -8 0.5 0.2", "move Player -4 0.5 -8", "wait 1");
            Assert.Equal(-6.5f, X("HDoor 2"), 2);
            // The DoorOpener does not hold HDoor open: once the Visitor leaves, the panels close
            // to -8.5 and -7.5. The log adds one word and a space per event.
            Play.Run("move DoorOpener -8 0.5 -0.2", "move Visitor -2 0.5 -8", "wait 1");
            Assert.Equal(-8.5f, X("HDoor 1"), 2);
            Assert.Equal(-7.5f, X("HDoor 2"), 2);
            Assert.Equal("start open open close ", log.text);

            Play.Run("move Player 0 0.5 0", "wait 1");
            // HoriDoor ignores the Player and leaves panel 2 at its closed 0.5; only the
            // DoorOpener parts the panels to -1.5 and 1.5, and they close when it walks away.
            Assert.Equal(0.5f, X("HoriDoor 2"), 2);
            Play.Run("move DoorOpener 0 0.5 0.2", "move Player -4 0.5 -8", "wait 1");
            Assert.Equal(-1.5f, X("HoriDoor 1"), 2);
            Assert.Equal(1.5f, X("HoriDoor 2"), 2);
            Play.Run("move DoorOpener 2 0.5 -8", "wait 1");
            Assert.Equal(0.5f, X("HoriDoor 2"), 2);
            Assert.Equal("start open close ", Play.Get<Text>("HoriDoor Events").text);

            var vdoor = Play.Find("VDoor").transform;
            Assert.Equal(1, vdoor.position.y, 2);
            // The DoorOpener is moved to x 8 and then away; 1.5 seconds later the door stands at y
            // 3, two above its start.
            Play.Run("move DoorOpener 8 0.5 0", "move DoorOpener 2 0.5 -8", "wait 1.5");
            Assert.Equal(3, vdoor.position.y, 2);
        }

        [Fact]
        public void RotatorGlowAndParticleSoundDoTheirEffects() {
            Play.Start("Building");
            Play.Run("frames 1");
            Assert.Contains("Spinner (16.00, 1.00, 0.00) rot(29.98, 2.08, 1.04)", Play.Run("show Spinner"));
            var spin = Play.Find("Spinner").transform;
            Quaternion start = spin.rotation;
            Vector3 up = spin.up;
            var ps = Play.Get<ParticleSystem>("Sparks");
            var audio = Play.Get<AudioSource>("Sparks");
            int rises = 0;
            // Each of 50 frames compares the particle count before and after: the sound must play
            // on exactly the frames where the count rose, and at least 8 rises must occur.
            for (int i = 0; i < 50; i++) {
                int before = ps.particleCount;
                Play.Run("frames 1");
                bool rose = ps.particleCount > before;
                Assert.Equal(rose, audio.isPlaying);
                if (rose) rises++;
            }
            Assert.True(rises >= 8);
            // start * Euler(0, 90, 0) turns in the spinner's own frame, so the check is 90 degrees
            // about its tilted up axis within half a degree, with the up vector unchanged.
            Assert.True(Quaternion.Angle(spin.rotation, start * Quaternion.Euler(0, 90, 0)) < 0.5f);
            Assert.True(Vector3.Distance(up, spin.up) < 0.01f);

            var mat = Play.Get<Renderer>("Glow").material;
            Assert.True(mat.IsKeywordEnabled("_EMISSION"));
            // Emission components above 1, here (4, 2, 1), are kept as set, and the show line
            // prints the same values.
            Assert.Equal(new Color(4, 2, 1, 1), mat.GetColor("_EmissionColor"));
            Assert.Contains("Glow (20.00, 1.00, 0.00) emission(4.00, 2.00, 1.00, 1.00)", Play.Run("show Glow"));
        }
    }
}
