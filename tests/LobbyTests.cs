/*
 * Drives the Lobby scene through the Play harness to check map buying, loading an owned map, the
 * CrazyGames banner and the GameDistribution ad pause. Each test starts the scene, runs frames or
 * waits with Play.Run commands, then asserts on UI text, ClientData.s, PlayerPrefs and the active
 * scene name.
 */
using Example;
using Martian;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    public class LobbyTests {
        static string Scene => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Reads the caption of the Text child under a button path, so Label("Map 10") reads "Map
        /// 10/Text".
        /// </summary>
        static string Label(string btn) => Play.Get<Text>(btn + "/Text").text;

        [Fact]
        public void BuyingAMapDeductsItsPriceAndLoadsTheFarmASecondLater() {
            Play.Start("Lobby");
            // The labels are read only after one frame has run.
            Play.Run("frames 1");
            Assert.Equal("You have $1,000", Play.Get<Text>("Bucks Txt").text);
            Assert.Equal("_Net Worth_\n$1,000", Play.Get<Text>("Net Worth Txt").text);
            Assert.Equal("5 Acres\n", Label("Map 5"));
            Assert.Equal("10 Acres\n$750", Label("Map 10"));
            // At $1,000 the $2,500 map cannot be bought, so its button is disabled and its caption
            // red, while the owned 5-acre map shows no price.
            Assert.Equal("25 Acres\n$2,500", Label("Map 25"));
            Assert.False(Play.Get<Button>("Map 25").interactable);
            Assert.Equal(Color.red, Play.Get<Text>("Map 25/Text").color);
            Play.Run("click Map 10");
            // $1,000 minus the $750 price leaves 250.
            Assert.Equal(250, ClientData.s.Bucks);
            Assert.True(ClientData.s.isOwned(10));
            Assert.Equal(2, PlayerPrefs.GetInt("ChosenMap"));
            Assert.Equal("You Purchased\n10 Acres!", Play.Get<Text>("Purchased Txt").text);
            // The bought map's button is gone from the scene right after the click.
            Assert.Null(Play.Find("Map 10"));
            // The waits of 0.9 and then 0.2 seconds bracket the load delay: the scene is still
            // Lobby at 0.9 s and is Farm by 1.1 s.
            Play.Run("wait 0.9");
            Assert.Equal("Lobby", Scene);
            Play.Run("wait 0.2");
            Assert.Equal("Farm", Scene);
        }

        [Fact]
        public void AnOwnedMapLoadsTheFarmAtOnce() {
            Play.Start("Lobby");
            // Ownership is recorded after a first start, then the scene restarts with prefs kept
            // so the 25-acre map shows as owned.
            ClientData.s.ownMap(25);
            Play.Start("Lobby", clearPrefs: false);
            Play.Run("frames 1");
            Assert.Equal("25 Acres\n", Label("Map 25"));
            Assert.True(Play.Get<Button>("Map 25").interactable);
            Play.Run("click Map 25");
            Assert.Equal("Farm", Scene);
            // An owned map costs nothing, so the balance stays at 1,000, and the Farm loads in the
            // same step as the click.
            Assert.Equal(1000, ClientData.s.Bucks);
            Assert.Equal(5, PlayerPrefs.GetInt("ChosenMap"));
        }

        [Fact]
        public void CrazyGamesBannerIsVisibleInTheLobbyAndHiddenOnLeaving() {
            Play.Start("Lobby");
            var banner = Play.Get<CrazyBanner>("Crazy Banner");
            var ads = Play.Get<CrazyGames.CrazyAds>("CrazyAds");
            Assert.True(banner.isVisible);
            Assert.Equal(new[] { banner }, ads.displayedBanners);
            Play.Run("frames 1", "click Map 5");
            Assert.Equal("Farm", Scene);
            Assert.False(banner.isVisible);
            Assert.Empty(ads.displayedBanners);
        }

        [Fact]
        public void GameDistributionAdPausesTheGameUntilItEnds() {
            // The sponsor is a static setting, so the finally block restores CrazyGames for the
            // tests that follow.
            LobbyScene.sponsor = Sponsor.GameDistribution;
            try {
                Play.Start("Lobby");
                Play.Run("frames 1");
                // While the ad runs, time scale and volume are both zero; they are back at 1
                // within 2.1 seconds.
                Assert.Equal(0, Time.timeScale);
                Assert.Equal(0, AudioListener.volume);
                Assert.Null(Play.Find("Crazy Banner"));
                Play.Run("wait 2.1");
                Assert.Equal(1, Time.timeScale);
                Assert.Equal(1, AudioListener.volume);
            } finally { LobbyScene.sponsor = Sponsor.CrazyGames; }
        }
    }
}
