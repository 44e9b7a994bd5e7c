using FENTEDOR;
using UnityEngine;

namespace Martian
{
    /// <summary>
    /// Starts the Martian world: the client Player is made if there is none and put into its car,
    /// so Game.s.client.curEntity is set; each EnemyBot is given a bot Player as its owner.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static GameManager s;

        public Car clientCar;
        public TeamName clientTeamName = TeamName.Blue;

        [System.NonSerialized] public bool isRecording;

        void Awake()
        {
            s = this;
        }

        void Start()
        {
            if (Game.s.client == null)
            {
                Game.s.client = new Player();
                Game.s.client.init(PlayerType.Client, clientTeamName);
            }
            clientCar.assignOwner(Game.s.client);
            clientCar.insertPlayer(Game.s.client);

            Player bot = new Player();
            bot.init(PlayerType.Bot, Game.s.client.enemyTeamName);
            bot.nickname = "Bot";
            foreach (var e in FindObjectsOfType<EnemyBot>()) e.assignOwner(bot);
        }
    }
}
