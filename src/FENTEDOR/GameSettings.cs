// GAME: Instance this object and name it whatever the game is called. This contains common settings about the game.
//   Notes: I recommend creating a GameSettings script (like this one) that has something like "GameSettingsFP : GameSettings" for a game or game mode
//   Used by GameManager (and maybe for Multiplayer configuration) 

using UnityEngine;
using Martian;

namespace FENTEDOR {

    /// <summary>
    /// Settings asset shared by the game; GameManagerSquad reads it through GameData and casts it
    /// to GameSettingsMech, so the scene must hold that subtype.
    /// </summary>
    [CreateAssetMenu( fileName = "GameSettings", menuName = "FENTEDOR/GameSettings", order = 1 )]
    public class GameSettings : ScriptableObject {

        public string title;
        /// <summary>
        /// Shown to players where diacritics are wanted, while title stays plain.
        /// </summary>
        public string displayTitle;    // to support diacritic marks (which aren't support by photon)

        [Header( "Photon" )]
        public string gameVersion;                  // for photon, secifically for a build (therefore gameVersion can be updated most often or may include os like "MyGame_DROID_1.1"
        public string displayVersion;
        public bool isMultiplayer = true;

        [Header( "Guns" )]
        public LayerMask bulletLayerMask;

        public string garageSceneName = "Garage";
        public string lobbySceneName = "Lobby";
        public string phpFolder = "php";

        public int maxPlayersPerRoom = 10;

        [Header( "Nametags" )]
        public GameObject nametagPrefab;
        public bool hideBotNames;
        public bool alwaysShowNicknames;

        [Header( "PlayerEntities" )]
        public Color colorTeamRed = new Color( 1,0.3f,0.3f,1 );
        public Color colorTeamBlue = new Color( 0.3f,0.3f,1,1 );        

        [Header( "Difficulty" )]
        public float botDmgCoef = 0.5f;
        public bool alwaysShowBotNames = true;

        [Header( "Camera" )]
        public float dmgCamShakeCoef = 25;

        [Header( "Sponsor" )]
        public Sponsor targetSponsor;

        [Header( "Sounds" )]
        public SoundClips[] soundClips = new SoundClips[0];
    }
}
