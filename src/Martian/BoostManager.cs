/*
 * Singleton, set in Awake, that takes orbs out of play and brings each back after its own
 * respawnDelay. The wait runs as a coroutine on this manager, not on the orb, whose object is
 * already inactive and could not run one.
 */
using System.Collections;
using UnityEngine;

namespace Martian
{
    public class BoostManager : MonoBehaviour
    {
        public static BoostManager s;

        void Awake()
        {
            s = this;
        }

        // Hides the orb, then respawns it after its respawnDelay.
        public void absorb(Orb orb)
        {
            orb.gameObject.SetActive(false);
            StartCoroutine(respawn(orb));
        }

        IEnumerator respawn(Orb orb)
        {
            yield return new WaitForSeconds(orb.respawnDelay);
            orb.respawn();
        }
    }
}
