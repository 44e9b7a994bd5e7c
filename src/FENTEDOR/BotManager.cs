using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace FENTEDOR
{
	public class BotManager : MonoBehaviour
	{
		public static BotManager s = null;

		public float botMinDistToTarget = 20;

		public GameObject enemiesContainer = null;

		[System.NonSerialized] public PlayerEntity[] bots;

		public UnityEvent OnBotsFinishedTurn = new UnityEvent();
		public UnityEvent OnBotDied = new UnityEvent();
		int cCurBotTurn;



		void Awake ()
		{
			if(!enemiesContainer)
			{
				// Without a container there are no bots to manage, so this component removes
				// itself and leaves s unset.
				Destroy(this);
				return;
			}
			s = this;

			// Collected before unparenting, so every child bot is found even after its parent link
			// is cleared.
			bots = enemiesContainer.GetComponentsInChildren<PlayerEntity>(); // Drag and drop just the parent instead of each entity
			foreach(PlayerEntity bot in bots)
			{
				bot.transform.parent = null; // Unparent all bots
			}

			// Subscribe to events
			GameManagerSquad.s.OnClientInited.AddListener(spawnBots);
			GameManagerSquad.s.OnClientFinishedSquadTurn.AddListener(startBotsTakeTurns);
		}

		void spawnBots ()
		{
			Player botPlayer = new Player();
			botPlayer.init(PlayerType.Bot, Game.s.client.enemyTeamName, 0);
			botPlayer.nickname = "Bot";
			int botSpawnPointIndex = 0;

			foreach(PlayerEntity e in bots)
			{
				botSpawnPointIndex++;

				e.assignOwner(botPlayer);
				e.tf.SetAsLastSibling();

				e.OnDeath.AddListener(()=>{
					OnBotDied.Invoke();
				});
			}
		}

		void startBotsTakeTurns ()
		{
			print("startBotsTakeTurns");
			cCurBotTurn = 0;
			if(bots.Length == 0)
			{
				allBotsFinishedTurn();
				return;
			}

			// The bots share one Player, so they take their turns one after another: the first
			// starts here and botFinishTurn starts each next one.
			nextBotTakeTurn();
		}

		void nextBotTakeTurn ()
		{
			(bots[cCurBotTurn] as Mech).startNewTurn();
		}

		/// <summary>
		/// The bot argument is not read; whichever bot's turn index is current gets advanced.
		/// </summary>
		public void botFinishTurnWhenReady (Mech bot)
		{
			StartCoroutine(GameManagerSquad.s.playerFinishSquadTurnWhenReady(botFinishTurn));
		}

		void botFinishTurn ()
		{
			cCurBotTurn++;

			// Ends the round once every bot has had a turn; a dead or overheated bot ends its own
			// turn at once.
			if(cCurBotTurn >= bots.Length)
				allBotsFinishedTurn();
			else
				nextBotTakeTurn();
		}

		PlayerEntity getClosestBot (Vector3 pos, out float closestDist)
		{
			PlayerEntity target = null;
			float targetDist = Mathf.Infinity;

			foreach(PlayerEntity bot in bots)
			{
				float botDist = Vector3.Distance(pos, bot.tf.position);
				// A distance of zero is skipped, so a bot at exactly pos is never returned. With
				// no match the result is null and closestDist is Infinity.
				if(botDist < targetDist && botDist > 0)
				{
					target = bot;
					targetDist = botDist;
				}
			}
			closestDist = targetDist;
			return target;
		}

		void allBotsFinishedTurn ()
		{
			if(GameManagerSquad.s.gameTitle != GameManagerSquad.GameTitle.BlackMarket) // Don't wait at black market
			{
				StartCoroutine(doAllBotsFinishedTurn());
			}
		}

		IEnumerator doAllBotsFinishedTurn ()
		{
			// Invoked at end of frame so listeners run after this frame's turn updates.
			yield return new WaitForEndOfFrame();
			OnBotsFinishedTurn.Invoke();
		}
	}
}
