// Stand-in for the CrazyGames ad SDK (CrazyBanner, Singleton, CrazyAds), written from the callers in src/.
// No ad service is contacted and no ad is shown: it only keeps which banners are marked visible.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
    static T instance;
    // The live instance, or null when there is none.
    public static T Instance { get { if (!instance) instance = FindObjectOfType<T>(); return instance ? instance : null; } }
}

public class CrazyBanner : MonoBehaviour {
    public bool isVisible { get; private set; }
    public void MarkVisible(bool visible) => isVisible = visible;
}

namespace CrazyGames {
    public class CrazyAds : Singleton<CrazyAds> {
        [System.NonSerialized] public List<CrazyBanner> displayedBanners = new List<CrazyBanner>();
        public void updateBannersDisplay() => displayedBanners = FindObjectsOfType<CrazyBanner>().Where(b => b.isVisible).ToList();
    }
}
