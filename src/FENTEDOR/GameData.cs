/*
 * Exposes shared game settings through a static reference kept by the first instance to wake;
 * later instances destroy their own game object.
 */
using UnityEngine;

namespace FENTEDOR
{
    public class GameData : MonoBehaviour
    {
        public static GameData s = null;
        public GameSettings settings;


        void Awake()
        {
            if(s)
            {
                Destroy(gameObject);
                return;
            }
            s = this;
        }
    }
}
