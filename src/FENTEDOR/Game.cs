using UnityEngine;
using UnityEngine.SceneManagement;
using Martian;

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
        public bool hasClient => client != null && client.curEntity;
        public bool isInLobby => SceneManager.GetActiveScene().name == GameData.s.settings.lobbySceneName;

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

        // Shown and free when true, hidden and locked when false.
        public void setCursor(bool isVisible)
        {
            Cursor.visible = isVisible;
            Cursor.lockState = isVisible ? CursorLockMode.None : CursorLockMode.Locked;
        }

        // Plays one of the clips the settings hold for that type; a type without clips plays nothing.
        public void playRandomSoundtype(SoundType type, AudioSource source)
        {
            foreach (SoundClips sc in GameData.s.settings.soundClips)
            {
                if (sc.type == type && sc.clips.Length > 0)
                {
                    source.clip = sc.clips[Random.Range(0, sc.clips.Length)];
                    source.Play();
                    return;
                }
            }
        }
    }
}
