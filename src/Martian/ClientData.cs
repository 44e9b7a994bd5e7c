/*
 * Lazily created singleton that keeps the Bucks balance, the NetWorth total, which map sizes are
 * owned and the chosen map index. Every read and write goes straight to PlayerPrefs, so the
 * instance itself holds no state.
 */
using UnityEngine;

namespace Martian
{
    /// <summary>
    /// The client's money and maps, kept in PlayerPrefs. netWorth is every Buck ever had:
    /// spending (buying a map) lowers Bucks only, earning raises both.
    /// </summary>
    public class ClientData
    {
        public const int startBucks = 1000;

        static ClientData _s;
        public static ClientData s
        {
            get
            {
                if (_s == null)
                {
                    _s = new ClientData();
                }
                return _s;
            }
        }

        public int Bucks
        {
            get
            {
                return PlayerPrefs.HasKey("Bucks") ? PlayerPrefs.GetInt("Bucks") : startBucks;
            }
            set
            {
                // NetWorth is written first because the rise is measured against the old Bucks: at
                // 1000 Bucks, setting 1300 makes NetWorth 1000 + 1300 - 1000 = 1300, while then
                // setting 800 changes Bucks only.
                if (value > Bucks)
                {
                    PlayerPrefs.SetInt("NetWorth", netWorth + value - Bucks);
                }
                PlayerPrefs.SetInt("Bucks", value);
            }
        }

        public int netWorth
        {
            get
            {
                return PlayerPrefs.HasKey("NetWorth") ? PlayerPrefs.GetInt("NetWorth") : startBucks;
            }
        }

        public bool isOwned(int size)
        {
            // A size never bought has no key, which GetInt reads as 0, so it counts as not owned.
            return PlayerPrefs.GetInt("OwnedMap" + size) == 1;
        }

        public void ownMap(int size)
        {
            PlayerPrefs.SetInt("OwnedMap" + size, 1);
        }

        public void chooseMap(int index)
        {
            PlayerPrefs.SetInt("ChosenMap", index);
        }
    }
}
