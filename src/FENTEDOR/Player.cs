/*
 * Holds one participant's identity and side. init fills in the player-type flags, network ID and
 * both team names, and curEntity is set and cleared by the PlayerEntity this player is inserted
 * into or ejected from.
 */
using UnityEngine;
using UnityEngine.Events;
using Photon.Pun;

namespace FENTEDOR
{
	public class Player
	{
		[System.NonSerialized] public PlayerEntity curEntity;
		[System.NonSerialized] public Mech curMech;

		public TeamName teamName { get; private set; }
		public TeamName enemyTeamName { get; private set; }

        [System.NonSerialized] public PlayerType playerType;
        [System.NonSerialized] public bool isClient;
        [System.NonSerialized] public bool isBot;
		[System.NonSerialized] public string nickname;
		[System.NonSerialized] public int photonID;

		[System.NonSerialized] public bool isInited;

		/// <summary>
		/// False while the player is not seated in an entity; Unity's bool check also treats a
		/// destroyed entity as absent.
		/// </summary>
		public bool isAlive => curEntity && curEntity.isAlive;
		public Transform tf => curEntity.tf;

        public void init(PlayerType playerType, TeamName teamName, int _photonID = 0)
        {
            isInited = true;

            this.playerType = playerType;

            isClient = playerType == PlayerType.Client;
            if (isClient) nickname = "You";
            
            isBot    = playerType == PlayerType.Bot;

            photonID = _photonID;

            this.teamName = teamName;

            // Only Blue maps to Red; every other team, Red included, gets Blue as its enemy.
            enemyTeamName = (teamName == TeamName.Blue) ? TeamName.Red : TeamName.Blue;
        }
	}
}
