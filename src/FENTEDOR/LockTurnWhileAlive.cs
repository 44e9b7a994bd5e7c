/*
 * Acts as a turn lock held while any instance is enabled, tracked by a static count across all
 * instances. The first enable sets isLocked and raises OnStartLock; the last disable raises
 * OnStopLock and stamps stopLockTime. GameManagerSquad separately waits, polling every 0.25
 * seconds, until no such objects are found before ending the client's turn.
 */
using UnityEngine;
using UnityEngine.Events;

namespace FENTEDOR{
    public class LockTurnWhileAlive : MonoBehaviour {

        private static int count;
        public static float stopLockTime;
        public static UnityEvent OnStartLock;
        public static UnityEvent OnStopLock;
        public static bool isLocked;

        /// <summary>
        /// Resets the static state and creates the events before any scene loads, so each play
        /// session starts unlocked with fresh listener lists.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]    // must single invoke for use with events
        static void Init() {
            count = 0;
            OnStartLock = new UnityEvent();
            OnStopLock = new UnityEvent();
            stopLockTime = Time.time;
        }


        void OnEnable() {
            count++;
            if( count == 0 ){
                Debug.LogError( "OOPS!  Something went horribly wrong!" );
            }
            if( count == 1 ) {
                isLocked = true;
                OnStartLock.Invoke();
            }
        }


        void OnDisable() {
            count--;
            if( count < 0 ){
                Debug.LogError( "OOPS!  Something went horribly wrong!" );
            }
            if( count == 0 ) {
                OnStopLock.Invoke();
                stopLockTime = Time.time;
                isLocked = false;
            }
        }


        /// <summary>
        /// True only when nothing holds the lock and more than dur seconds have passed since the
        /// last release. Example: released at 10.0, now 10.6, dur 0.5 gives true; a dur of 0.6
        /// gives false.
        /// </summary>
        public static bool hasBeenUnlockedFor( float dur ) {
            return count == 0 && Time.time - stopLockTime > dur;
        }
    }
}
