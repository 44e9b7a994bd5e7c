/*
 * Runs one squad mech: its per-turn flags, health and heat rules, targeting, crouch and shield,
 * and the hand-off to a bot brain. Every enabled mech is kept in the static mechs list. A turn
 * runs from startNewTurn to finishTurn. startNewTurn clears the per-turn flags, cools the mech,
 * recharges energy, guns and defends, drops the shield and starts the bot brain for bot owners.
 * finishTurn stops the bot's coroutines and passes control to BotManager. Health and heat changes
 * go through shield absorption and then armor before reaching the base class, while targetEnemy
 * and unSelectTarget keep enemyTarget, gunAimTarget and the target's select circle in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;


namespace FENTEDOR {

    public class Mech : PlayerEntity {
        /// <summary>
        /// Mechs join in OnEnable and leave in OnDisable, so the list holds only enabled mechs.
        /// </summary>
        public static List<Mech> mechs = new List<Mech>();

        [Header("Mech")]
        public MechAbilitySettings abilitySettings;
        public Transform torsoTF;
        public GameObject salvageContainer;
        public GameObject gunCollider;
        public GameObject fireFX;

        [System.NonSerialized] public UnityEvent OnNewTargetSelected = new UnityEvent();
        /// <summary>
        /// In Start, the travel events get listeners that switch gunCollider off while travelling
        /// and back on when stopped, but only when a GameManagerSquad exists.
        /// </summary>
        [System.NonSerialized] public UnityEvent OnStartTravelingToGoal = new UnityEvent();
        [System.NonSerialized] public UnityEvent OnStopTravelingToGoal = new UnityEvent();

        [Header("Debug")]
        public float motorEnergy = 1f;
        bool _isShielded = false, _isCrouching = false;
        Transform _gunAimTarget;

        /// <summary>
        /// These per-turn flags are reset by startNewTurn at the start of each turn.
        /// </summary>
        [System.NonSerialized] public bool isTakingTurn = false;
        [System.NonSerialized] public bool hasMovedThisTurn = false;
        [System.NonSerialized] public bool hasAttackedThisTurn = false;
        [System.NonSerialized] public bool hasCalledHealthDropThisTurn = false;

        public Transform aimForwardTarget;
        public Vector3 torsoAxis;

        [Header("Audio")]
        public AudioSource asrcMotor; // played while driving around

        // system
        [System.NonSerialized] public MechControl mechControl;
        [System.NonSerialized] public MechBotBrain botBrain;

        // referenced VARIABLES
        [System.NonSerialized] public PlayerEntity enemyTarget;
        /// <summary>
        /// Set by friendlyFire and cleared in startNewTurn; the bot brain ends its shooting burst
        /// once it is set.
        /// </summary>
        [System.NonSerialized] public bool firedOnFriendlyThisTurn = false;

        // accessors
        public override bool isShielded { get { return _isShielded; } set { 
                _isShielded = value;

                // The shield visual is optional, so the flag still changes when no object is
                // assigned.
                if (energyShieldObj)
                    energyShieldObj.SetActive(value);

            } }
        public override bool isCrouching { get { return _isCrouching; } set { 
                _isCrouching = value;
                // Drives the animator's Crouch parameter through mechControl, which is assigned in
                // Start.
                mechControl.anim.SetBool("Crouch", _isCrouching);
            } }
        public Transform gunAimTarget { get { return _gunAimTarget; } set { _gunAimTarget = value; } }
        /// <summary>
        /// Defending is ruled out once the mech has attacked this turn, or when there is no
        /// defendContainer or it reports it cannot defend.
        /// </summary>
        public bool canDefendThisTurn { get { return !hasAttackedThisTurn && defendContainer != null && defendContainer.canDefend; } }
        /// <summary>
        /// crouchMoveCost is a percent from 0 to 100, while motorEnergy is 0 to 1. A cost of 20
        /// needs motorEnergy of at least 0.2.
        /// </summary>
        public bool canToggleCrouch { get { return motorEnergy >= abilitySettings.crouchMoveCost / 100f; } }
        public bool canCallHealthDrop { get { return !hasCalledHealthDropThisTurn; } }
        public override float temperature { get => base.temperature; protected set {
                base.temperature = value;
            } }

        bool _isTravelingToGoal = false;
        public bool isTravelingToGoal {
            // Assigns only when the value actually changes.
            get => _isTravelingToGoal; set { if (_isTravelingToGoal != value) {
                    _isTravelingToGoal = value;
                }
            }
        }

        public override bool canShoot {
            // Shooting is blocked while the player is dragging a move destination or hovering.
            get { return !mechControl.isDraggingDestination && ! mechControl.isHovering; }
        }

        // privates
        bool mechInited = false;
        /// <summary>
        /// Counts calls to startNewTurn.
        /// </summary>
        int myTurnCount;

        public void Start() {
            // Set before base.Start runs, so base setup sees the configured maximum rather than
            // the field's default.
            maxHealth = abilitySettings.MaxHealth;
            base.Start();

            mechControl = GetComponent<MechControl>();
            botBrain = GetComponent<MechBotBrain>();

            // Event wiring happens only when a squad game manager exists; without one, the fire
            // effect and gun collider are never toggled by these events.
            if (GameManagerSquad.s) {
                GameManagerSquad.s.OnClientSelectedNewEntity.AddListener(handleClientSelectedNewMech);

                if (fireFX) {
                    // The fire effect shows while overheated and hides on cooling down or death.
                    OnOverheated.AddListener(() => {
                        fireFX.SetActive(true);
                    });
                    OnCooledDown.AddListener(() => {
                        fireFX.SetActive(false);
                    });
                    OnDeath.AddListener(() => {
                        fireFX.SetActive(false);
                    });
                }

                OnStartTravelingToGoal.AddListener(() => {
                    gunCollider.SetActive(false);
                });
                OnStopTravelingToGoal.AddListener(() => {
                    gunCollider.SetActive(true);
                });
            }
        }

        private void OnEnable() {
            // The Contains check keeps the mech from being listed twice across repeated enables.
            if (!mechs.Contains(this)) { mechs.Add(this); }
        }

        private void OnDisable() {
            if (mechs.Contains(this)) { mechs.Remove(this); }
        }

        /// <summary>
        /// Refuses until ownerPlayer is set. The base call always receives true. The caller's
        /// isOverriden only decides whether OnFirstTimePlayerInserted fires, and that happens only
        /// on the first insertion, because init sets mechInited.
        /// </summary>
        public override void insertPlayer(Player player, bool isOverriden) {
            if (ownerPlayer == null) {
                Debug.LogError("OOPS! Cannot insert player until owner is assigned!");
                return;
            }

            base.insertPlayer(player, true);
            player.curMech = this;

            if (!mechInited) {
                init();

                if (!isOverriden)
                    OnFirstTimePlayerInserted.Invoke();
            }
        }

        /// <summary>
        /// One-time setup: aim forward by default and subscribe to overheating once, however many
        /// times players are inserted.
        /// </summary>
        void init() {
            mechInited = true;
            gunAimTarget = aimForwardTarget;
            OnOverheated.AddListener(handleOverheated);
        }

        void handleOverheated() {
            print("handleOverheated");
            GameManagerSquad.s.mechOverheated(this);
        }

        /// <summary>
        /// Only positive heat on a shielded mech is reduced, first by HeatArmor and then by
        /// whatever the defend container absorbs. With HeatArmor 0.3, 10 heat becomes 7 before
        /// absorbHeat. Negative amounts, such as the per-turn cooldown, pass through unchanged.
        /// </summary>
        public override bool addHeat(float amount) {

            if (isShielded && amount > 0f) {
                amount *= 1f - abilitySettings.HeatArmor;
                print("Add Heat: " + amount);
                defendContainer.absorbHeat(ref amount);

                print(name + " Shield Adjusted Heat: " + amount);
            }

            return base.addHeat(amount);
        }

        public void Damage(float damage) {
            // Scales raw hit damage to 35 percent, so Damage(20) becomes addHealth(-7,
            // Projectile), which armor then reduces further.
            damage *= 0.35f;
            addHealth(-damage, InjuryCause.Projectile);
        }

        public void ReviveHealth() {
            // Adds a full maxHealth with cause None, so shield and armor are skipped; a dead mech
            // is unaffected because addHealth returns early.
            addHealth(maxHealth, InjuryCause.None);
        }

        public override void addHealth(float amount, InjuryCause injuryCause = InjuryCause.None, PlayerEntity causedByEntity = null) {
            // Dead mechs ignore every health change here.
            if (!isAlive)
                {

                return;
            }

            // If absorbProjectile raises amount from -10 to -4, absorbedAmount is 6 and the defend
            // container loses 6 health, so the shield pays for what it blocked.
            if (isShielded && injuryCause == InjuryCause.Projectile) {
                float prevAmount = amount;

                defendContainer.absorbProjectile(ref amount);
                
                print(name + " Shield Adjusted Damage: " + amount);
                float absorbedAmount = amount - prevAmount;
                defendContainer.addHealth(-absorbedAmount);
            }

            // Armor only applies to projectile and melee hits: with Armor 0.25, -4 becomes -3,
            // while other causes pass at full strength.
            if (injuryCause == InjuryCause.Projectile || injuryCause == InjuryCause.Melee) {
                amount *= 1f - abilitySettings.Armor;
            }

            base.addHealth(amount, injuryCause, causedByEntity);

            // Shake strength grows with damage and fades with camera distance. For example, -3
            // damage at distance 10 with coefficient 2 gives intensity 0.6; a zero distance clamps
            // to 1.
            if (amount < 0 && GameData.s.settings.dmgCamShakeCoef > 0) {
                float dist = Vector3.Distance(GameManagerSquad.s.cam.transform.position, tf.position);
                float intensity = Mathf.Clamp01(-amount / dist * GameData.s.settings.dmgCamShakeCoef);

                EZCameraShake.CameraShaker.Instance?.ShakeOnce(intensity, 8f, .1f, .8f);
            }

            // Only the client's current mech updates the on-screen health bar.
            if (CanvasMech.s.curClientMech == this && CanvasMech.s.clientHealthbar) {
                CanvasMech.s.updateHealth(health / maxHealth); // 1.0 = max health
            }
        }

        protected override void friendlyFire(PlayerEntity friendly) {
            base.friendlyFire(friendly);
            firedOnFriendlyThisTurn = true;
        }

        /// <summary>
        /// Motor energy returns to 1 and weapons energy to 100; the motor gauge is redrawn only for
        /// a client owner.
        /// </summary>
        public void rechargeAllEnergies() {
            motorEnergy = 1f;

            if (gunventory)
                gunventory.weaponsEnergy = 100f;

            if (ownerPlayer != null && ownerPlayer.isClient) {
                CanvasMech.s.updateCharge(ChargeType.Motor, motorEnergy);
            }
        }

        public void finishTurn() {
            // UI objects are cleaned on every call, even when no turn is in progress.
            mechControl.cleanUIObjs();

            // The isTakingTurn check lets only the first call in a turn do the hand-off.
            if (isTakingTurn) {
                isTakingTurn = false;

                if (ownerPlayer.isClient) {
                    print("CLIENT Finish Turn");

                } else if (ownerPlayer.isBot) {
                    // Stops the bot's running turn routine so it cannot keep acting after the turn
                    // is handed to BotManager.
                    botBrain.StopAllCoroutines();
                    BotManager.s.botFinishTurnWhenReady(this);

                }
            }
        }

        public void startNewTurn() {

            myTurnCount++;

            // Cools by cooldownRate. Because the amount is negative, addHeat skips the shield
            // reduction.
            addHeat(-abilitySettings.cooldownRate);

            hasAttackedThisTurn = false;
            hasMovedThisTurn = false;
            hasCalledHealthDropThisTurn = false;

            isTakingTurn = true;

            firedOnFriendlyThisTurn = false;

            rechargeAllEnergies();
            if (gunventory)
                gunventory.rechargeAllGuns();
            if (defendContainer)
                defendContainer.rechargeAllDefends();

            // A shield raised by defendThisTurn lasts only until the owner's next turn begins.
            isShielded = false;

            // The bot brain starts last, so it sees reset flags and full energies.
            if (ownerPlayer != null && ownerPlayer.isBot) {
                botBrain.startTakeTurn();
            }

        }

        /// <summary>
        /// Kept so a pending re-enable can be cancelled by a later call.
        /// </summary>
        Coroutine doDelayedEnableNavAgentCoroutine;

        /// <summary>
        /// The agent is always switched off at once and the obstacle set to the opposite of
        /// setEnabled. When enabling, the agent comes back one frame later through
        /// doDelayedEnableNavAgent, and any earlier pending re-enable is cancelled first.
        /// </summary>
        public void enableNavAgent(bool setEnabled) {
            if (mechControl == null) { return; }
            if (doDelayedEnableNavAgentCoroutine != null) { StopCoroutine(doDelayedEnableNavAgentCoroutine); }
            mechControl.navObstacle.enabled = !setEnabled;
            if (setEnabled) {
                doDelayedEnableNavAgentCoroutine = StartCoroutine(doDelayedEnableNavAgent());
            }
            mechControl.mechNav.agent.enabled = false;
        }

        IEnumerator doDelayedEnableNavAgent() {
            // Waits one frame before switching the agent back on.
            yield return null;
            mechControl.mechNav.agent.enabled = true;
        }

        public void ownerSelect() {
            // Every nav agent is disabled before this mech becomes active.
            GameManagerSquad.s.disableAllNavAgents();

            // A mech without a player takes its owner, first ejecting the owner from any other
            // mech.
            if (!hasPlayer) {
                // eject existing player
                if (ownerPlayer.curMech != null && ownerPlayer.curMech != this)
                    ownerPlayer.curMech.ejectPlayer();

                insertPlayer(ownerPlayer, false);
            }

            if (ownerPlayer.isClient) {

                if (selectCircle) {
                    selectCircle.SetActive(true);
                }
                GameManagerSquad.s.handleClientSelectedNewMech(this);
            }

            // cleanUIObjs runs only when the active turn mech changes.
            if (GameManagerSquad.s.activeTurnMech != this) { // was inactive before
                GameManagerSquad.s.activeTurnMech = this;
                GameManagerSquad.s.activeTurnMech.mechControl?.cleanUIObjs();
            }

            // Re-applies an existing target to restore its select circle and the aim point.
            if (enemyTarget) {
                targetEnemy(enemyTarget);
            }
        }

        public override void setAlive(bool _isAlive) {

            base.setAlive(_isAlive);

            Mech curMech = Game.s.client.curEntity as Mech;

            enemyTarget = null;

            // If the client's current mech was aiming at this mech, its target is cleared.
            if (curMech && curMech.enemyTarget == this) {
                curMech.unSelectTarget();
            }

            if (_isAlive)
                rechargeAllEnergies();

            if (!_isAlive) { 
                // On death, the salvage container is revealed and a client owner triggers
                // OnClientDeath.
                if (salvageContainer != null && salvageContainer) {
                    salvageContainer.SetActive(true);
                }

                if (ownerPlayer.isClient)
                    GameManagerSquad.s.OnClientDeath.Invoke();
            }
        }

        public void targetEnemy(PlayerEntity enemy) {

            // Hides the previous target's circle and resets aim before the new target is set.
            unSelectTarget();

            enemyTarget = enemy;

            if (enemyTarget.selectCircle)
                enemyTarget.selectCircle.SetActive(true);

            // The gun aims at the enemy's bestShotTF, and the mech turns toward the enemy's
            // position.
            gunAimTarget = enemyTarget.bestShotTF;
            if (mechControl) {
                mechControl.startLookingAt(enemyTarget.tf.position);
                mechControl.hasDraggedMouseSinceSelecting = false; // reset navmesh line rendering
            }

            OnNewTargetSelected.Invoke();

            // The game manager is told only when the inserted player is the client.
            if (player.isClient)
                GameManagerSquad.s.clientSelectedNewTarget(enemyTarget);
        }

        /// <summary>
        /// Clicking a non-client mech makes the client's current mech target it. Clicks are ignored
        /// in the garage, while aim-selecting, over UI, or while the client mech is travelling.
        /// </summary>
        void OnMouseDown() {

            if (Game.s.isInGarage) { return; }

            if (AimSelector.s.isAiming) {
                print("OnMouseDown Ignored: Is Target-Aiming (probly a grenade)");
                return;
            }

            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
                print("OnMouseDown Ignored: Is Hovering Over Canvas UI");
                return;
            }

            if (ownerPlayer.playerType != PlayerType.Client) {

                Mech curMech = Game.s.client.curEntity as Mech;

                if (curMech == null) {
                    print("Cannot target because No Client Mech Selected!");
                    return;
                }

                if (!curMech.isTravelingToGoal)
                    curMech.targetEnemy(this);
            }
        }

        public void callHealthDrop() {
            print(name + " callHealthDrop");
            // Only marks the flag; canCallHealthDrop then reports false until the next turn.
            hasCalledHealthDropThisTurn = true;
        }

        public void defendThisTurn() {
            print(name + " defendThisTurn");
            // The shield stays up until startNewTurn clears it.
            isShielded = true;
        }

        public void toggleCrouchAction() {

            // Same threshold as canToggleCrouch. With cost 20, motorEnergy 0.5 drops to 0.3 after
            // the toggle.
            if (motorEnergy < abilitySettings.crouchMoveCost / 100f) {
                Debug.LogError("OOPS! Not enough motor energy to crouch!");
                return;
            }

            isCrouching = !isCrouching;


            motorEnergy -= abilitySettings.crouchMoveCost / 100f;

            if (ownerPlayer.isClient)
                CanvasMech.s.updateCharge(ChargeType.Motor, motorEnergy);

        }

        void handleClientSelectedNewMech() {
            // A bot's target may be the client mech just selected, whose circle stays.
            if (enemyTarget && enemyTarget.selectCircle && enemyTarget != Game.s.client.curEntity) {
                enemyTarget.selectCircle.SetActive(false);
            }
        }

        public void unSelectTarget() {
            if (enemyTarget && enemyTarget.selectCircle) {
                enemyTarget.selectCircle.SetActive(false);
            }

            // Without a target, the gun aims back at aimForwardTarget.
            enemyTarget = null;
            gunAimTarget = aimForwardTarget;
        }


        public void unSelect() {
            if (selectCircle) {
                selectCircle.SetActive(false);
            }

        }
    }
}
