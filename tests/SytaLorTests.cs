/*
 * Plays the SytaLor mission end to end: arrow keys move the Drive object, destroyed bots raise the
 * Bots Destroyed count, and a bot projectile kills the client mech, after which a Mission Failed
 * panel appears while the scene stays loaded.
 */
using FENTEDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests {
    public class SytaLorTests {
        [Fact]
        public void ArrowsDriveBotsAreCountedAndTheMechsDeathFailsTheMission() {
            Play.Start("SytaLor");
            var errors = "";
            // Appends the text of every message that is not a plain Log, so the last assertion
            // fails on any logged warning, error or exception.
            Application.logMessageReceived += (c, st, t) => errors += t == LogType.Log ? "" : c;
            Play.Run("frames 3");
            Play.Run("key RightArrow", "frames 1", "key RightArrow", "key UpArrow", "hold LeftArrow", "frames 10", "let LeftArrow", "frames 1", "key DownArrow", "frames 1", "key DownArrow");
            Assert.Equal(new Vector3(1, 0, -4), Play.Find("Drive").transform.position);

            Object.Destroy(Play.Find("Borg 1"));
            Play.Run("frames 1");
            Object.Destroy(Play.Find("Borg 3"));
            // Two bots destroyed one frame apart must give a count of 2.
            Assert.Contains("\"Bots Destroyed: 2\"", Play.Run("frames 1", "show Canvas"));

            var mech = Play.Get<Mech>("Client Mech");
            Assert.Same(Game.s.client, mech.ownerPlayer);
            Assert.Null(Play.Find("Mission Failed Panel"));
            Play.Run("wait 2.5"); // Borg 2's projectile reaches the mech
            Assert.Null(Play.Find("Projectile"));
            Assert.False(mech.isAlive);
            Play.Run("wait 3");
            Assert.Equal("SytaLor", SceneManager.GetActiveScene().name);
            Assert.NotNull(Play.Find("Mission Failed Panel"));
            // The mech object still exists after its death; only isAlive turns false.
            Assert.True(mech);
            Assert.Equal("", errors);
        }
    }
}
