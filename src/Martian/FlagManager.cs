/*
 * Singleton, set in Awake, holding the blue and red flags, each a Flag wrapper around a Transform
 * filled in the Inspector.
 */
using UnityEngine;

namespace Martian
{
    public class FlagManager : MonoBehaviour
    {
        [System.Serializable]
        public class Flag
        {
            public Transform tf;
        }

        public static FlagManager s;

        public Flag flagBlue = new Flag();
        public Flag flagRed = new Flag();

        void Awake()
        {
            s = this;
        }
    }
}
