/*
 * Checks the menu flow through the Play harness: the guest nickname saved on first start and later
 * replaced by a typed name, scene changes that drop the previous scene's objects, the Quit button
 * setting Host.quit, and a delayed scene load that has not yet fired.
 */
using System.Text.RegularExpressions;
using FENTEDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    public class MenuTests {
        static string Scene => SceneManager.GetActiveScene().name;

        [Fact]
        public void GuestNameIsSavedThenTypedNameIsShownAtTheNextStart() {
            Play.Start("Menu");
            // Two frames pass before the generated guest name is read.
            Play.Run("frames 2");
            var guest = Play.Get<Text>("Nickname/Text").text;
            var m = Regex.Match(guest, @"^Guest (\d+)$");
            Assert.True(m.Success, guest);
            // The guest number must lie between 1000 and 9998.
            Assert.InRange(int.Parse(m.Groups[1].Value), 1000, 9998);
            Assert.Equal(guest, PlayerPrefs.GetString("nickname"));
            Play.Run("type Nickname/Text Ann", "click OK", "frames 1");
            Assert.Equal("Ann", PlayerPrefs.GetString("nickname"));
            // Restarting with prefs kept shows the saved name as the placeholder and leaves the
            // input text empty.
            Play.Start("Menu", clearPrefs: false);
            Play.Run("frames 1");
            Assert.Equal("Ann", Play.Get<Text>("Nickname/Placeholder").text);
            Assert.Equal("", Play.Get<Text>("Nickname/Text").text);
        }

        [Fact]
        public void ScenesReplaceEachOtherAndQuitEndsTheHost() {
            Play.Start("Menu");
            LoadScene.s.loadSceneName("MissionConcluded");
            Play.Run("frames 1");
            Assert.Equal("MissionConcluded", Scene);
            // Find returning null shows the previous scene's objects were removed, not kept
            // alongside the new scene.
            Assert.Null(Play.Find("MainMenu"));
            Assert.Contains("Mission Concluded", Play.Run("show"));
            Play.Run("click Menu");
            Assert.Equal("Menu", Scene);
            Assert.Null(Play.Find("Title"));
            Play.Run("click Play");
            Assert.Equal("Garage", Scene);
            Assert.Null(Play.Find("MainMenu"));
            Play.Start("Menu");
            Play.Run("click Quit");
            Assert.True(Host.quit);
        }

        [Fact]
        public void ADelayNotYetPassedLeavesTheSceneUnchanged() {
            Play.Start("Farm");
            // Back loads Lobby after a delay that lies between 0.9 and 1.1 seconds.
            Play.Run("click Back", "wait 0.9");
            Assert.Equal("Farm", Scene);
            Play.Run("wait 0.2");
            Assert.Equal("Lobby", Scene);
        }
    }
}
