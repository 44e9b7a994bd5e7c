/*
 * Extends the shared game settings asset with mech-specific options. GameManagerSquad reads the
 * GameData settings with an `as` cast, so its settings field is null unless the asset assigned
 * there is a GameSettingsMech.
 */
using UnityEngine;


namespace FENTEDOR {

    [CreateAssetMenu( fileName = "GameSettingsMech", menuName = "FENTEDOR/GameSettingsMech", order = 1 )]
    public class GameSettingsMech : GameSettings {
        
        public NavType navType;
        public bool allowClientClickSelect;

        [Header( "Upgrades / Progress" )]
        public int startSkillPoints = 20;

        [Header( "Mech Squad" )]
        public float minDragScreenThresh = 35;
        
        [Header( "Guns" )]
        [Tooltip("How much time should pass before we can safely assume a weapon has finished firing bullets into the scene")]
        public float maxDurBetweenBurstShots = 0.5f;
    }
}
