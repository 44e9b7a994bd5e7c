// The Lobby scene: the map shop (Martian's BuyMapsPanel, BuyMapBtn, ClientData) and the sponsors' ads.
using System;
using FENTEDOR;
using Martian;
using Martian.UI;
using UnityEngine;

namespace Example {
    public static class LobbyScene {
        /// <summary>
        /// Parsed case-sensitively from the SPONSOR environment variable, by name or number; when
        /// the variable is unset or matches nothing, CrazyGames is used.
        /// </summary>
        public static Sponsor sponsor = Enum.TryParse(Environment.GetEnvironmentVariable("SPONSOR"), out Sponsor s) ? s : Sponsor.CrazyGames;

        public static GameSettings Settings() => Kit.Asset<GameSettings>("GameSettings", g => {
            g.title = g.displayTitle = "Martian"; g.gameVersion = "1"; g.displayVersion = "1.0";
            g.isMultiplayer = false; g.targetSponsor = sponsor;
        });

        public static void Build() {
            Common.GameAndData(Settings());
            Common.Loader();
            var canvas = Kit.Obj("Canvas").transform;
            var purchased = Kit.Obj("Purchased Panel", canvas);
            Kit.Txt("Purchased Txt", purchased.transform);
            // Hidden at start and passed to BuyMapsPanel as purchasedPanel.
            purchased.SetActive(false);
            var shop = Kit.Obj("Buy Maps Panel", canvas);
            Kit.Add<BuyMapsPanel>(shop, p => {
                p.playerBucksTxt = Kit.Txt("Bucks Txt", shop.transform);
                p.playerNetWorthTxt = Kit.Txt("Net Worth Txt", shop.transform);
                p.purchasedPanel = purchased;
            });
            // Map sizes 5, 10 and 25 cost 0, 750 and 2500 Bucks: the first is free and the second
            // fits the 1000 Bucks ClientData starts with.
            Map(shop.transform, 5, 0);
            Map(shop.transform, 10, 750);
            Map(shop.transform, 25, 2500);
            // The ad objects of both sponsors are built whatever sponsor is chosen; only
            // targetSponsor carries the choice.
            Kit.Add<CrazyGames.CrazyAds>(Kit.Obj("CrazyAds"));
            var banner = Kit.Add<CrazyBanner>(Kit.Obj("Crazy Banner", canvas));
            Kit.Add<CrazyBannerManager>(Kit.Obj("Crazy Banner Manager", canvas), m => m.crazyBanner = banner);
            Kit.Add<GameDistributionLobbyAd>(Kit.Obj("GameDistribution Lobby Ad"));
        }

        /// <summary>
        /// Each map is a button whose BuyMapBtn holds its size and price.
        /// </summary>
        static void Map(Transform shop, int size, int price) {
            var go = Kit.Btn("Map " + size, shop, null, "").gameObject;
            Kit.Add<ButtonTextPointer>(go);
            Kit.Add<BuyMapBtn>(go, b => { b.size = size; b.price = price; });
        }
    }
}
