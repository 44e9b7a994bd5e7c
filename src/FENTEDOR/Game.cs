using UnityEngine;
using UnityEngine.SceneManagement;

namespace FENTEDOR
{
    public class Game : MonoBehaviour
    {
        public static Game s = null;
        [System.NonSerialized] public Camera cam = null;
        [System.NonSerialized] public Player client = null;
        [System.NonSerialized] public bool isMultiplayer = false;
        [System.NonSerialized] public bool isInGarage = false;

        public bool isSingleplayer => !isMultiplayer;

        void Awake()
        {
            // Each new level creates a new Game, so s always points at the latest one.
            s = this;

            Debug.ClearDeveloperConsole();

            // Don't cache tfs or GOs here, because new GameManagers are created when we go to new levels.
            cam = Camera.main;
            // Requires GameData.s to exist before this Awake runs, or the settings lookup throws.
            isInGarage = SceneManager.GetActiveScene().name == GameData.s.settings.garageSceneName;
        }
    }
}
