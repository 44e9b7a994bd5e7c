/*
 * Shows the CrazyGames banner on enable only when that sponsor is targeted and the game is in the
 * lobby, and hides it on disable. Each change asks CrazyAds to refresh the banners if that
 * singleton exists.
 */
using FENTEDOR;
using UnityEngine;

namespace Martian
{
public class CrazyBannerManager : MonoBehaviour
{
    public CrazyBanner crazyBanner;

    void OnEnable()
    {
        if (GameData.s.settings.targetSponsor == Sponsor.CrazyGames && Game.s.isInLobby)
        {
            Enable();
        }
        else
        {
            crazyBanner.gameObject.SetActive(false);
        }
    }

    void Enable()
    {
        crazyBanner.gameObject.SetActive(true);
        crazyBanner.MarkVisible(true);
        Singleton<CrazyGames.CrazyAds>.Instance?.updateBannersDisplay();
    }

    void OnDisable()
    {
        if (GameData.s.settings.targetSponsor == Sponsor.CrazyGames)
        {
            Disable();
        }
    }

    void Disable()
    {
        crazyBanner.MarkVisible(false);
        Singleton<CrazyGames.CrazyAds>.Instance?.updateBannersDisplay();
        crazyBanner.gameObject.SetActive(false);
    }
}

}
