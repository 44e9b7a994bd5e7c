/*
 * Base behaviour for a unit that a Player is seated in: it owns health, heat, items and a held
 * weapon, and reports changes through UnityEvents and the optional info panel. assignOwner must
 * come first, since its one-time init reads ownerPlayer's team and client flag; insertPlayer and
 * ejectPlayer then link and unlink the driver both ways. Damage and healing go through addHealth
 * into the clamping health setter, and reaching zero calls setAlive(false), which ejects the
 * driver and fires OnDeath. addHeat raises the temperature until it reaches 100, then latches
 * overheated, which blocks control and firing until the heat is brought back down to zero.
 */
using UnityEngine;
using UnityEngine.Events;
using Photon.Pun;
using System.Collections.Generic;
using System.Linq;

namespace FENTEDOR
{
	public abstract class PlayerEntity : MonoBehaviour
	{
		[System.NonSerialized] public UnityEvent OnFirstTimePlayerInserted = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnInsertedPlayer = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnDeath = new UnityEvent();

		[System.NonSerialized] public UnityEvent OnOverheated = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnCooledDown = new UnityEvent();

		[System.NonSerialized] public UnityEvent OnGunFired = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnGunFireFailed = new UnityEvent();

		public EquipmentSettings equipment;
		public MechAbilitySettings mechAbilities;
		public List <GunHolder> gunHolders = new List<GunHolder>();
		public GameObject explodePrefab;
		public Transform bestShotTF;
		[Tooltip("Line oF SphereCast uses the SphereCollider radius")]
		public Transform sightTF;
		public Collider bodyCol;
		public SimpleHealth simpleHealth;

		public GameObject[] clientOnlyObjs;
		public MonoBehaviour[] clientOnlyComps;
		public GameObject[] enableIfNotClient;
		public GameObject[] deactivateOnDeathObjs;
		public MonoBehaviour[] disableInGarage;

		[SerializeField] protected Renderer[] colorRenderers;
		[SerializeField] protected Material blueMat, redMat;

		[Space(15)] public GameObject selectCircle;

		[Space(15)]
		public float speed = 1f;
		public float steerSpeed = 10;
		public float turboCoef = 2;

		/// <summary>
		/// Changed only through setAlive; addHealth, addHeat and trigger pickups refuse to act
		/// while it is false.
		/// </summary>
		[System.NonSerialized] public bool isAlive = true;

		[System.NonSerialized] public Player ownerPlayer;

		/// <summary>
		/// Whoever is currently inserted, which may differ from ownerPlayer or be null; ownerPlayer
		/// decides the team and the client-only parts.
		/// </summary>
		[System.NonSerialized] public Player player;
		[System.NonSerialized] public bool hasPlayer;
		[System.NonSerialized] public PlayerInfoPanel infoPanel;
		[System.NonSerialized] public GunventoryContainer gunventory;
		[System.NonSerialized] public DefendContainer defendContainer;

		public List <Item> autoPickupItems;

		public Vector3 startPos;
		public Quaternion startRot;

		protected float steerInput;
		protected float driveInput;
		protected float steerInputRaw;
        protected float driveInputRaw;

		protected Weapon holdingWeapon;
		public Gun gun { get { return holdingWeapon as Gun; } }

		protected bool inited;
		/// <summary>
		/// Accumulates the negated amounts this entity passes to others' addHealth as the causer,
		/// so healing it causes lowers the total; it is reset on this entity's own death.
		/// </summary>
		[System.NonSerialized] public float totalDmgDealt;
		/// <summary>
		/// Damage taken, totalled per causing entity; replaced with a new dictionary on death.
		/// </summary>
		public Dictionary <PlayerEntity, float> dmgFromPentities = new Dictionary<PlayerEntity, float>();

		[System.NonSerialized] public float maxHealth = 100;
		private float _health;
		public List <Item> itemsOwned = new List<Item>();

        /// <summary>
        /// Latches on the first insertPlayer, even an overridden one, so OnFirstTimePlayerInserted
        /// can fire at most once.
        /// </summary>
        private bool hasFirstTimePlayerInserted;


        public Rigidbody rb { get; private set; }
        public PhotonView photonView { get; private set; }
        public Transform tf { get; private set; }

		public bool isFiringGun { get; protected set; }

		public abstract bool canShoot { get; }


		public bool isInCamView { get; protected set; }
		public virtual bool isShielded {get; set;}
		public virtual bool isCrouching {get; set;}

		public float health
		{
			get { return _health; }
			set 
			{
				// The delta is taken before clamping, so the panel shows the requested change: at
				// 10 health, setting -5 shows -15 while health becomes 0.
				float dmgDelta = value - _health;
				_health = Mathf.Clamp(value, 0, maxHealth); 

				if (infoPanel)
				{
					// Scales the bar's x to the health fraction, e.g. 25 of 100 gives 0.25;
					// simpleHealth below receives the same value as a percentage.
					infoPanel.healthRect.localScale = 
						infoPanel.healthRect.localScale.newX(_health / maxHealth);

					infoPanel.showDmg(dmgDelta);
				}

				if (simpleHealth)
				{
					simpleHealth.UpdateHealth((_health / maxHealth)*100);
				}
			}
		}

		protected virtual void Awake()
		{
			tf = this.transform;
			photonView	= this.GetComponent<PhotonView>();
			rb 			= this.GetComponent<Rigidbody>();

			// Entities shown in the garage keep the listed components switched off.
			if (Game.s.isInGarage)
			{
				foreach (var c in disableInGarage)
				{
					c.enabled = false;
				}
			}
		}

		protected virtual void Start()
		{
			// Captured here so that ResetToStartPos returns the entity to its scene placement.
			startPos = transform.position;
			startRot = transform.rotation;

			// Entities owned by another client in multiplayer get cheaper rigidbody settings.
			if (photonView && Game.s.isMultiplayer && !photonView.isMine)
			{
				print ("setting optimized physics parameters for entity not mine: " + tf);
				rb.collisionDetectionMode = CollisionDetectionMode.Discrete;
				rb.interpolation = RigidbodyInterpolation.None;
			}

			health 		= maxHealth;
			temperature = 0;
		}

		public void ResetToStartPos()
		{
			transform.position = startPos;
			transform.rotation = startRot;
		}

		public void assignOwner(Player owner)
		{
			ownerPlayer = owner;

			// The Nametag is optional; the team is applied to it on every call, while init below
			// runs only once.
			GetComponent<Nametag>()?.assignTeam(ownerPlayer.teamName, this);

			if (!inited)
				init();
		}

		public virtual void insertPlayer(Player player, bool isOverriden = false)
		{
			// Player.init must have run first; otherwise nothing is linked.
			if (!player.isInited)
			{
				Debug.LogError(this + " OOPS! Cannot insert player before it is inited: " + player);
				return;
			}

			// Links both ways so that Player.isAlive and Player.tf resolve through this entity.
			this.player = player;
			player.curEntity = this;
			hasPlayer = true;

			if (!hasFirstTimePlayerInserted)
			{
				hasFirstTimePlayerInserted = true;

				// An overridden first insertion still uses up the one-time flag without firing the
				// event.
				if (!isOverriden)
					OnFirstTimePlayerInserted.Invoke();
			}

			OnInsertedPlayer.Invoke();
		}

		/// <summary>
		/// One-time setup, reached only through assignOwner, so ownerPlayer is already set.
		/// </summary>
		void init()
		{
			inited = true;

			foreach (var autoItem in autoPickupItems)
			{
				// Each listed prefab is instantiated and picked up; a Weapon among them becomes
				// the held weapon.
				Pickup(Instantiate(autoItem).GetComponent<Item>());
			}

			foreach(var clientOnly in clientOnlyComps)
			{
				// Components meant for the local player are destroyed on entities owned by anyone
				// else.
				if (!ownerPlayer.isClient) Destroy(clientOnly);
			}

			assignTeam(ownerPlayer.teamName);

			setAlive(true);
			temperature = 0;
		}

		void assignTeam(TeamName newTeamNameEnum)
		{
			if (colorRenderers != null)
			{
				foreach (var rend in colorRenderers)
				{
					rend.material = (newTeamNameEnum == TeamName.Blue) ? blueMat : redMat;
				}
			}
		}

		public virtual void ejectPlayer()
		{
			// Without a driver this returns early, so repeated calls, such as the one from
			// setAlive, change nothing.
			if (!hasPlayer) return;

			if (player.isClient && selectCircle)
			{
				selectCircle.SetActive(false);
			}

			player.curEntity = null;
			player = null;
			hasPlayer = false;
		}

		#region HEAT
		float _temperature;
		/// <summary>
		/// Clamped to 0..100 on every set and redrawn; only this class and its subclasses can set
		/// it.
		/// </summary>
		public virtual float temperature
		{
			get { return _temperature; }
			protected set
			{
				_temperature = Mathf.Clamp(value, 0, 100);
				updateHeatUI();
			}
		}
		public GameObject energyShieldObj;

		/// <summary>
		/// Latches at 100 in addHeat and clears only when addHeat brings the temperature to exactly
		/// 0; while it is set, isControllable is false and the UI shows 100.
		/// </summary>
		internal bool overheated;

		// Returns true if the heat is transferred
		public virtual bool addHeat(float amount)
		{
			// Zero counts as transferred without touching any state.
			if (amount == 0)
				return true;
			
			bool heatTransferSuccessful = false;

			// An overheated entity still accepts negative amounts, which is how it cools down.
			if (!isAlive || (overheated && amount > 0))
			{
				if (player != null && player.isClient) print("ABORT: " + isAlive + ":" + overheated);
				return false;
			}

			if (infoPanel)
			{
				infoPanel.showHeat(amount);
			}

			// Below 100 the change applies, clamped at 0 by the setter. Example: overheated at
			// 100, adding -100 gives 0 and fires OnCooledDown, while adding -40 leaves 60 and the
			// entity stays overheated.
			if ((temperature + amount) < 100)
			{
				temperature += amount;

				if (temperature == 0 && overheated)
				{
					overheated = false;
					OnCooledDown.Invoke();
				}

				// Redrawn after overheated is cleared, because the setter's own redraw ran while
				// it was still set and showed 100.
				updateHeatUI();

				heatTransferSuccessful = true;
			}
			else
			{
				// A total of 100 or more, e.g. 80 plus 25, pins the temperature at 100, latches
				// overheated and returns false.
				temperature = 100;

				if (player != null && player.isClient) print("MAX TEMP");

				updateHeatUI();

				// OnOverheated fires once per overheat, not on each further push of heat.
				if (!overheated)
				{
					overheated = true;
					OnOverheated.Invoke();

					if (player != null && player.isClient) print("OnOverheated");
				}

				heatTransferSuccessful = false;

				if (player != null && player.isClient) print("heatTransferSuccessful=" + heatTransferSuccessful);
			}

			return heatTransferSuccessful;
		}

		void updateHeatUI()
		{
			if (hasPlayer && player.isClient)
			{
				CanvasMech.s.updateTemperature( (overheated) ? 100 : _temperature );
			}

			if (infoPanel)
			{
				// While overheated the bar shows full; its width is the temperature as a 0..1
				// fraction, e.g. 45 gives 0.45.
				float newTemp = (overheated) ? 100 : _temperature;

				infoPanel.tempRect.anchorMax = new Vector2((newTemp * 0.01f), 1);
			}
		}
		#endregion

		public bool isControllable()
		{
			return isAlive && !overheated;
		}
		
		public void gunFired(bool wasSuccessful)
		{
			if (wasSuccessful)
			{
				OnGunFired.Invoke();
			}
			else
			{
				OnGunFireFailed.Invoke();
			}
		}

		public Vector3 getVelocity()
		{
			return rb.velocity;
		}
		
		public int countItemsOwned <T>()
		{
			int cnt = 0; 

			foreach (var item in itemsOwned)
			{
				// Matches the exact runtime type, so subclasses of T are not counted.
				if (item.GetType() == typeof (T))
				{
					cnt += 1;
				}
			}

			return cnt;
		}

		public virtual void Pickup(Item item, GunHolder holder = null)
		{
			// With a holder, the item is reparented onto it and zeroed; without one, it stays
			// where it is.
			if (holder)
			{
                item.transform.parent           = holder.transform;
                item.transform.localPosition    = Vector3.zero;
            	item.transform.localRotation    = Quaternion.identity;
			}

			// The item's own Pickup runs before the item joins itemsOwned, so counts taken inside
			// that call miss this item.
			item.Pickup(this);

			if (item.GetComponent<Weapon>())
			{
				// The last Weapon picked up replaces any earlier held weapon; gun is null if that
				// weapon is not a Gun.
				holdingWeapon = (Weapon) item;
			}

			itemsOwned.Add(item);
		}

		public virtual void Drop(Item item)
		{
			item.Drop();
			itemsOwned.Remove(item);
		}

        bool isPlayerEntityLayer(int layer)
        {
            return 
                layer == LayerMask.NameToLayer("Player") || 
                layer == LayerMask.NameToLayer("EnergyShield");
        }
            

        public bool isInLineOfSightFrom(PlayerEntity pentity)
        {
        	// Casts from the other entity's sight point toward this entity's sight point.
        	return isInLineOfSightFrom(pentity.sightTF.position);
        }

		public bool isInLineOfSightFrom(Vector3 fromPos, float maxDist = 0)
		{
			// The sphere radius comes from a SphereCollider on sightTF, or is 0 without one, which
			// behaves like a ray.
			SphereCollider sightCol = sightTF.GetComponent<SphereCollider>();
			RaycastHit hit;
			// True when the first non-trigger collider hit, within maxDist or with no limit when
			// maxDist is 0, is on the Player or EnergyShield layer; that collider may belong to
			// any entity.
			return Physics.SphereCast(fromPos, sightCol ? sightCol.radius : 0, sightTF.position - fromPos, out hit,
					(maxDist > 0) ? maxDist : Mathf.Infinity, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore) &&
				isPlayerEntityLayer(hit.collider.gameObject.layer);
		}

		public void suckOrb(Martian.Orb orb)
		{
			// The healing follows addHealth's rules and is dropped at full health, while the turbo
			// gain is always added.
			addHealth(orb.replenishHealth);
			turboCoef += orb.replenishTurbo;
		}

		protected virtual void Update()
		{
			// A gun held without a gunventory (the client's car) fires while the mouse button is
			// held; after gun.reset() it waits for the button's release first.
			if (gun && Input.GetMouseButtonUp(0)) gun.waitForRelease = false;

			// Only the local player's entity without a gunventory fires from the mouse here, and
			// never while dead or overheated.
			isFiringGun = gun && !gunventory && hasPlayer && player.isClient && isControllable() &&
				Input.GetMouseButton(0) && !gun.waitForRelease;

			if (isFiringGun)
			{
				// Aims straight ahead at the gun's maximum range.
				gun.aimPos = tf.position + tf.forward * gun.gunSettings.maxRange;
				gun.controller.fire();
			}
		}

		protected void OnTriggerEnter (Collider other)
		{
			if (!isAlive) return;
			// No pickups while dead or in the Prototype game title.
			if (GameManagerSquad.s.gameTitle == GameManagerSquad.GameTitle.Prototype) return;

			// Searches parent objects so that an item's child collider still finds the item; only
			// unowned items are taken.
			var item = other.transform.GetComponentInParent <Item>();

			if (item && item.owner == null)
			{
				print("Pickup item=" + item);
				Pickup(item);
			}
		}

		/// <summary>
		/// Only stores the given and raw values for subclasses to read; nothing here applies
		/// movement.
		/// </summary>
		public void steer(float amount, float amountRaw)
		{
			steerInput = amount;
			steerInputRaw = amountRaw;
		}

		public void drive(float amount, float amountRaw)
		{
			driveInput = amount;
			driveInputRaw = amountRaw;
		}

		public virtual void onBoost()
		{
            
		}

		public virtual void setAlive(bool _isAlive)
		{
			isAlive = _isAlive;

			// The root collider is switched on and off with alive state, so a dead entity stops
			// colliding there.
			if (tf.root.GetComponent<Collider>() != null)
				tf.root.GetComponent<Collider>().enabled = _isAlive;

			foreach (var obj in deactivateOnDeathObjs)
			{
				if (obj)
				{
					// With no driver, every listed object follows alive state. With the client
					// driving, objects in enableIfNotClient are left alone; with anyone else
					// driving, objects in clientOnlyObjs are left alone.
					if (!hasPlayer ||
						    ((player.isClient || !clientOnlyObjs.Contains(obj)) &&
						    (!player.isClient || !enableIfNotClient.Contains(obj)))
						   )
					{
						obj.SetActive(_isAlive);
					}
				}
			}

			// Runs before ejectPlayer below, while player is still set.
			if (hasPlayer && player.isClient && player.curEntity == this && infoPanel)
			{
				infoPanel.gameObject.SetActive(_isAlive);
			}

			if (!_isAlive)
			{
				// Ejecting first means OnDeath listeners see hasPlayer as false.
				ejectPlayer();

				OnDeath.Invoke();

				// Damage records start over for the next life.
				dmgFromPentities = new Dictionary<PlayerEntity, float> ();
				totalDmgDealt = 0;

				print(this + "   " + ownerPlayer.nickname + " DIED!");

				// Enemy-tagged entities in the Prototype title are destroyed outright.
				if (GameManagerSquad.s.gameTitle == GameManagerSquad.GameTitle.Prototype && this.tag == "Enemy")
					Destroy(this.gameObject);
			}
		}

		/// <summary>
		/// Negative amounts are damage. Healing is ignored at full health, and nothing applies once
		/// dead (death ejects the player).
		/// </summary>
		public virtual void addHealth (float amount, InjuryCause injuryCause = InjuryCause.None, PlayerEntity causedByPentity = null)
		{
			if (amount > 0 && health >= maxHealth) return;
			// A dead entity ignores every amount. An alive entity with a driver is also ignored at
			// 0 health, while one without a driver still takes the change.
			if (hasPlayer || !isAlive)
			{
				if (!isAlive || health <= 0) return;
			}

			// The setter clamps to 0..maxHealth, so overkill is not stored: at 30 health, -50
			// leaves 0.
			health += amount;

			if (causedByPentity)
			{
				// The causer is credited with the full requested amount, 50 in that example, not
				// the 30 actually removed; healing with a causer subtracts from the totals.
				causedByPentity.totalDmgDealt += -amount;

				if (!dmgFromPentities.ContainsKey(causedByPentity))
					dmgFromPentities.Add(causedByPentity, -amount);
				else
					dmgFromPentities[causedByPentity] += -amount;
			}

			// Friendly fire
			if (causedByPentity != null && ownerPlayer != null && amount < 0 && ownerPlayer.teamName == causedByPentity.ownerPlayer.teamName)
			{
				// Only damage from a same-team entity reaches friendlyFire; damage to itself is
				// just logged.
				if (causedByPentity != this)
					causedByPentity.friendlyFire (this);
				else
					print (this.name + " Did damage to self: " + amount.ToString());
			}

			if (health > maxHealth)
			{
				health = maxHealth;
			}
			else if (health <= 0)
			{
				if (explodePrefab)
				{
					// The explosion spawns only for projectile or melee deaths, one unit above the
					// entity.
					if (injuryCause == InjuryCause.Projectile || injuryCause == InjuryCause.Melee)
						Instantiate (explodePrefab, transform.position + Vector3.up, transform.rotation);
				}

				setAlive(false);
			}
		}

		protected virtual void friendlyFire(PlayerEntity friendly)
		{
			print ("friendlyFire: " + friendly.ownerPlayer.nickname + " hit " + ownerPlayer.nickname);
		}

		public void updateHealth (float newHealth, InjuryCause injuryCause = InjuryCause.None)
		{
			if (newHealth != health)
			{
				// Converts an absolute value into a delta with no causer, e.g. 80 to 60 calls
				// addHealth(-20), so the same guards and death handling apply.
				addHealth (newHealth - health, injuryCause);
			}
		}
    	
		protected virtual void FixedUpdate()
		{
			// A positive camera-space z means the entity is in front of the camera plane; the
			// edges of the view are not checked.
			if (Game.s.cam.transform.InverseTransformPoint(tf.position).z > 0)
			{
				isInCamView = true;
				return;
			}

            isInCamView = false;
		}
	}
}
