/*
 * Runs a bot-owned mech's turn as a coroutine, started by Mech.startNewTurn or by Wake. Each pass
 * selects the mech, picks the best visible client mech, and drives toward a point in front of it
 * while retargeting whenever it has line of sight. It then fires each gun in turn at the target's
 * best shot point. A pass ends the turn through Mech.finishTurn, which stops this component's
 * coroutines, when the mech is uncontrollable, the brain is asleep or no target is visible.
 * Otherwise it waits for LockTurnWhileAlive to unlock, pauses a second and starts another pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FENTEDOR;

namespace FENTEDOR {

    [RequireComponent(typeof(Mech))]
    [RequireComponent(typeof(MechControl))]
    public class MechBotBrain : MonoBehaviour {

        Mech mech;
        MechControl mechControl;
        Transform tf;
        /// <summary>
        /// Checked at the start of each pass, during travel and during shooting; a sleeping brain
        /// ends the turn at its next check.
        /// </summary>
        bool isSleeping;

        Coroutine takeTurnRoutine;

        public void Sleep() {
            isSleeping = true;
        }

        public void Wake() {
            // Waking restarts the turn routine immediately.
            isSleeping = false;
            startTakeTurn();
        }

        void Start() {
            tf = transform;
            mech = GetComponent<Mech>();
            mechControl = GetComponent<MechControl>();
        }

        public void startTakeTurn() {
            // Stopping the old routine first keeps a single pass running at a time.
            if (takeTurnRoutine != null)
                StopCoroutine(takeTurnRoutine);
            takeTurnRoutine = StartCoroutine(botTakeTurn());
        }

        IEnumerator botTakeTurn() {
            float distToTarget;

            if (mech.isControllable() == false || isSleeping) {
                mech.finishTurn();
                yield break;
            }

            // Makes this mech the active one; inserting the owner player here covers the case
            // where ownerSelect did not.
            mech.ownerSelect();

            if (!mech.hasPlayer) {
                // eject existing player
                if (mech.ownerPlayer.curMech != null && mech.ownerPlayer.curMech != mech)
                    mech.ownerPlayer.curMech.ejectPlayer();

                mech.insertPlayer(mech.ownerPlayer, false);
            }

            var idealEnemyTarget = getIdealEnemyTarget();

            if (idealEnemyTarget) {
                mech.targetEnemy(idealEnemyTarget);
            } else {
                // A bot with no client mech in sight ends its turn.
                mech.finishTurn();
                yield break;
            }

            if (mech.abilitySettings.canMove) {

                if (idealEnemyTarget != null) {

                    // The goal lies 20 world-scaled units along the target's forward direction;
                    // with worldScaleCoef 0.5, that is 10 units in front of it.
                    Vector3 inFrontOfEnemyPos = idealEnemyTarget.tf.position + idealEnemyTarget.tf.forward * 20f * GameManagerSquad.s.worldScaleCoef;

                    if (mechControl.setBestNavGoalPosNear(inFrontOfEnemyPos)) {

                        if (mechControl.tryStartTravelToDestination()) {

                            // Stopping distance is BotManager's minimum, or 6 when the mech has no
                            // enemyTarget.
                            distToTarget = BotManager.s.botMinDistToTarget;
                            if (mech.enemyTarget == null)
                                distToTarget = 6f;

                            // Travel stops when the mech arrives, exceeds maxTravelDist, or comes
                            // within stopping distance of the target, checked once per frame.
                            while (mech.isTravelingToGoal && mechControl.distTraveled < mech.abilitySettings.maxTravelDist && Vector3.Distance(tf.position, idealEnemyTarget.tf.position) > distToTarget) {

                                if (mech.isControllable() == false || isSleeping) {
                                    print(name + " is no longer controllable");
                                    break;
                                }

                                // Re-targets each frame the target is visible, so the aim follows
                                // it during travel.
                                if (idealEnemyTarget.isInLineOfSightFrom(mech)) {
                                    mech.targetEnemy(idealEnemyTarget);
                                    distToTarget = BotManager.s.botMinDistToTarget;
                                }

                                yield return null;
                            }

                            print(name + " REACHED DESTINATION!  BECAUSE .. \n" +
                                "isTravelingToGoal=" + mech.isTravelingToGoal + 
                                "\ndistTraveled=" + mechControl.distTraveled + " of maxTravelDist: " + mech.abilitySettings.maxTravelDist + 
                                "\ndistanceToTarget=" + Vector3.Distance(tf.position, idealEnemyTarget.tf.position) +"/" + distToTarget);
                            dbUpdateTravelInfo(idealEnemyTarget);
                            // reached destination!
                            mechControl.reachedDestination();

                        } else {
                            print(name + " Cannot StartTravelToDestination");
                            // If travel cannot start, energies are refilled instead.
                            mech.rechargeAllEnergies();
                        }

                    } else {
                        print(name + " Cannot setBestNavGoalPosNear: " + inFrontOfEnemyPos);
                    }
                }
            } else {
                print(name + "Cannot MOVE!");
            }

            // Shoots only with at least one gun and a target still in line of sight after moving.
            if (mech.gunventory.gunControllers.Count > 0 && idealEnemyTarget != null && idealEnemyTarget.isInLineOfSightFrom(mech)) {

                yield return new WaitForSeconds(.4f);
                
                for (int i = 0; i < mech.gunventory.gunControllers.Count; i++) {

                    // Before each gun, waits until the turn lock has been released for the
                    // configured gap between burst shots.
                    while (!LockTurnWhileAlive.hasBeenUnlockedFor(GameManagerSquad.s.settings.maxDurBetweenBurstShots)) {
                        yield return null;
                    
                    }



                    // Each gun is equipped, aimed at the target's current bestShotTF position and
                    // fired, followed by a 0.2 second pause.
                    if (mech.isControllable() && idealEnemyTarget.isAlive && isSleeping == false) {

                        mech.gunventory.equip(i);
                        mech.gunventory.getGun(i).aimPos = idealEnemyTarget.bestShotTF.position;
                        mech.gunventory.fire(i);
                        yield return new WaitForSeconds(.2f);

                        // The burst ends early on losing control, killing the target, hitting a
                        // friendly or being put to sleep.
                        if (!mech.isControllable() || !idealEnemyTarget.isAlive || mech.firedOnFriendlyThisTurn || isSleeping)
                            break;

                    } else {
                        break;
                    }
                }

            } else {
                var builder = name + " is choosing not to shoot because: ";

                if (mech.gunventory.gunControllers.Count == 0) {
                    builder += " has no guns!";
                }

                if (idealEnemyTarget == null) {
                    builder += " has no targettable enemy";
                } else if (!idealEnemyTarget.isInLineOfSightFrom(mech)) {
                    builder += "selected Enemy is not in Line Of Sight";
                }
            }

            // Waits out any turn lock, then pauses one second before the next pass.
            while (LockTurnWhileAlive.isLocked) {
                yield return null;
            }

            yield return new WaitForSeconds(1f);
            startTakeTurn();
        }

        /// <summary>
        /// Scores each living, visible client mech as 0.1 times its distance subtracted, plus
        /// damage received from it, plus 0.2 times its totalDmgDealt. At distance 50, with 12
        /// damage received and 30 dealt, the score is -5 + 12 + 6 = 13. Returns null when none
        /// qualify.
        /// </summary>
        Mech getIdealEnemyTarget() {
            Mech bestTarget = null;
            float bestScore = float.NegativeInfinity;

            foreach (Mech clientMech in GameManagerSquad.s.clientMechs) {
                if (clientMech.isAlive && clientMech.isInLineOfSightFrom(mech)) {
                    float score = 0f;
                    score -= Vector3.Distance(tf.position, clientMech.tf.position) * 0.1f;

                    if (mech.dmgFromPentities.ContainsKey(clientMech))
                        score += mech.dmgFromPentities[clientMech];

                    score += clientMech.totalDmgDealt * 0.2f;

                    // Strict comparison keeps the earlier mech on a tie.
                    if (score > bestScore) {
                        bestScore = score;
                        bestTarget = clientMech;
                    }
                }
            }

            return bestTarget;
        }

        void dbUpdateTravelInfo(PlayerEntity target) {
            Vector3.Distance(tf.position, target.tf.position);
        }

    }
}
