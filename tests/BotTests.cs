/*
 * Covers the bots' side of the Battle. Each test starts from BattleTests.Start and ends the client
 * turn with two End Turn clicks, one per client mech. It then waits in game time for the bot turn,
 * the mission end or a projectile's flight to play out. Private methods of the bot brain and
 * GameManagerSquad are reached through reflection with instance non-public flags, so renaming them
 * breaks these tests at run time, not at compile time.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using FENTEDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests {
    // The Battle's bots' turn, mission end, salvage and stray projectiles, and the rules of target choice and mech lists.
    public class BotTests {
        static Mech M(string name) => BattleTests.M(name);
        static object Call(object o, string method, object arg) =>
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, new[] { arg });
        static string Scene => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Move("Scout", new Vector3(3.456f, 1, -2)) gives 'move Scout 3.46 0 -2.00': y is forced
        /// to 0, and the invariant culture keeps a decimal point whatever the machine's locale.
        /// </summary>
        static string Move(string name, Vector3 p) => $"move {name} {p.x.ToString("0.00", CultureInfo.InvariantCulture)} 0 {p.z.ToString("0.00", CultureInfo.InvariantCulture)}";

        [Fact]
        public void BotsWalkAndShootTheMechInSightThenTheNextRoundStarts() {
            BattleTests.Start();
            Mech scout = M("Scout"), brute = M("Brute"), bot = M("Bot 1"), bot2 = M("Bot 2");
            // The Brute is moved to 40,0,-16 before the turn ends, and the test later expects it
            // to have taken no damage at all.
            Play.Run("move Brute 40 0 -16", "click End Turn Btn", "click End Turn Btn");
            Assert.False(GameManagerSquad.s.isClientSquadTurn);
            Play.Run("wait 15");
            Assert.Equal("Round 2", BattleTests.Txt("Round Txt"));
            Assert.True(GameManagerSquad.s.isClientSquadTurn);
            Assert.InRange(bot.tf.position.z, 4, 6);
            Assert.Equal(15, Vector3.Distance(bot2.tf.position, new Vector3(10, 0, 20)), 0);
            Assert.True(scout.selectCircle.activeSelf);
            // Damage is recorded per attacker, so the Scout's entry for Bot 1 is positive while
            // the Brute's record stays empty.
            Assert.True(scout.dmgFromPentities[bot] > 0);
            Assert.True(scout.health < 100);
            Assert.Equal(200, brute.health);
            Assert.Empty(brute.dmgFromPentities);
            // A new round restores the Scout's motor to 1 and its weapons energy to 100.
            Assert.Equal(1, scout.motorEnergy);
            Assert.Equal(100, scout.gunventory.weaponsEnergy);
            float dealt = bot2.totalDmgDealt;
            Play.Run("click End Turn Btn", "click End Turn Btn", "wait 20");
            Assert.Equal("Round 3", BattleTests.Txt("Round Txt"));
            Assert.True(bot2.totalDmgDealt > dealt);
        }

        [Fact]
        public void LastBotDeadSucceedsAndLastClientMechDeadReloads() {
            BattleTests.Start();
            M("Bot 1").addHealth(-1000, InjuryCause.Projectile);
            M("Bot 2").addHealth(-1000, InjuryCause.Projectile);
            // The switch to MissionConcluded falls between 1.9 and 2.1 seconds after the last bot
            // dies.
            Play.Run("wait 1.9");
            Assert.Equal("Battle", Scene);
            Play.Run("wait 0.2");
            Assert.Equal("MissionConcluded", Scene);
            BattleTests.Start();
            // Here the client mechs die without a projectile cause; after 2.1 seconds the Battle
            // is reloaded with a living Scout instead of concluding.
            M("Brute").addHealth(-1000);
            M("Scout").addHealth(-1000);
            Assert.False(M("Scout").isAlive);
            Play.Run("wait 2.1");
            Assert.Equal("Battle", Scene);
            Assert.True(M("Scout").isAlive);
        }

        [Fact]
        public void ADeadMechFlingsSalvageThatOnlyAClientMechPicksUp() {
            BattleTests.Start();
            M("Bot 1").addHealth(-1000, InjuryCause.Projectile);
            Play.Run("wait 2");
            var parts = Object.FindObjectsOfType<Salvage>();
            Assert.Equal(2, parts.Length);
            Assert.All(parts, p => Assert.Null(p.transform.parent));
            // A bot standing on a part picks nothing up. Bot 2 is moved away before the Scout
            // steps onto part 0, which then names the Scout as owner, and the counter shows its
            // total.
            Play.Run(Move("Bot 2", parts[1].transform.position), "frames 2");
            Assert.All(parts, p => Assert.Null(p.owner));
            Play.Run("move Bot 2 30 0 30", Move("Scout", parts[0].transform.position), "frames 2");
            Assert.Same(M("Scout"), parts[0].owner);
            Assert.Equal(M("Scout").countItemsOwned<Salvage>().ToString(), BattleTests.Txt("Salvage Count Txt"));
        }

        [Fact]
        public void AProjectileDamagesAPlayerMechAndExplodesOnlyOnStaticObjects() {
            BattleTests.Start();
            Play.Get<SimpleProjectile>("Projectile").speed = 40;
            Play.Run("wait 1.2");
            Assert.True(Play.Find("Projectile").transform.position.z > -59);
            Assert.NotNull(Play.Find("Crate"));
            Play.Run("wait 1");
            Assert.Null(Play.Find("Projectile"));
            Assert.NotNull(Play.Find("Projectile Explosion(Clone)"));
            // At speed 40 the projectile has passed z -59 after 1.2 s. By 2.2 s it has exploded
            // and taken 4.2 from the Brute's 200; the label rounds to 98 and has faded to alpha 0
            // two seconds later.
            Assert.Equal(195.8f, M("Brute").health, 2);
            Assert.Contains("\"98\"", Play.Run("show Brute/Health"));
            Play.Run("wait 2.1");
            Assert.Contains("alpha=0.00", Play.Run("show Brute/Health"));
            Assert.Null(Play.Find("Stray Projectile"));
            Assert.NotNull(Play.Find("Stray Projectile Explosion(Clone)"));
        }

        [Fact]
        public void BotsChooseTheBestScoredClientMechInSight() {
            BattleTests.Start();
            Mech scout = M("Scout"), brute = M("Brute"), bot = M("Bot 1");
            object Best() => bot.botBrain.GetType().GetMethod("getIdealEnemyTarget", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bot.botBrain, null);
            Assert.Same(scout, Best());
            // Damage the bot took from the Brute outweighs the Scout's default lead, and 30 damage
            // dealt by the Scout outweighs that again.
            bot.dmgFromPentities[brute] = 5;
            Assert.Same(brute, Best());
            scout.totalDmgDealt = 30;
            Assert.Same(scout, Best());
            // Once it is out of Bot 1's line of sight, the Scout is no longer a candidate.
            Play.Run("move Scout 45 0 -16");
            Assert.False(scout.isInLineOfSightFrom(bot));
            Assert.Same(brute, Best());
            Play.Run("move Projectile 150 2 -100", "move Brute 35 0 -20", "click End Turn Btn", "click End Turn Btn", "wait 5");
            Assert.Equal("Round 2", BattleTests.Txt("Round Txt"));
        }

        [Fact]
        public void NextControllableMechWrapsAroundAndSkipsMechsThatCannotAct() {
            BattleTests.Start();
            Mech scout = M("Scout"), brute = M("Brute");
            Mech Next(Mech m) => (Mech)Call(GameManagerSquad.s, "getNextControllableClientMech", m);
            // Null starts from the first client mech, and the Brute wraps back to the Scout.
            Assert.Same(scout, Next(null));
            Assert.Same(brute, Next(scout));
            Assert.Same(scout, Next(brute));
            // The overheated Brute is skipped, so the Scout follows itself; once the Scout is dead
            // too, nothing is left and the result is null.
            brute.addHeat(100);
            Assert.Same(scout, Next(scout));
            scout.addHealth(-1000);
            Assert.Null(Next(brute));
        }

        [Fact]
        public void GetAllMechsLeavesOutTheExcludedMechTeamDeadAndShielded() {
            BattleTests.Start();
            var gm = GameManagerSquad.s;
            Mech scout = M("Scout"), brute = M("Brute"), b1 = M("Bot 1"), b2 = M("Bot 2");
            // All four come back in the order Scout, Brute, Bot 1, Bot 2; passing a mech leaves
            // only that one out.
            Assert.Equal(4, gm.getAllMechs().Count);
            Assert.Equal(new[] { brute, b1, b2 }, gm.getAllMechs(scout));
            // The team argument keeps that team: Red yields the client mechs, Blue the bots.
            Assert.Equal(new[] { scout, brute }, gm.getAllMechs(null, TeamName.Red));
            b1.addHealth(-1000, InjuryCause.Projectile);
            Assert.Equal(new[] { b2 }, gm.getAllMechs(null, TeamName.Blue));
            // The third argument lets the dead Bot 1 back in, and false as the fourth drops the
            // shielded Brute.
            Assert.Equal(new[] { b1, b2 }, gm.getAllMechs(null, TeamName.Blue, true));
            brute.defendThisTurn();
            Assert.Equal(new[] { scout }, gm.getAllMechs(b2, TeamName.Red, false, false));
        }
    }
}
