/*
 * Drives the in-game HUD for the client player's own mech: button clicks are turned into
 * UnityEvents for other code to handle, and the selected mech's guns, charge, temperature and
 * health are shown on bars. Start wires the fixed buttons and one click handler per child of
 * gunBtnsContainer, filling gunBtns and gunRechargeRects in the same child order so one gun index
 * addresses both. The first clientSelectNewMech call runs init, which subscribes to
 * GameManagerSquad turn events; each later call moves the per-mech listeners from the previous
 * mech to the new one. Gun buttons stay untouched until
 * LockTurnWhileAlive.hasBeenUnlockedFor(maxDurBetweenBurstShots) is true, polled by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using FENTEDOR;
using System.Linq;
using UnityEngine.AddressableAssets;



namespace FENTEDOR {
	// Control the CanvasClient when in-game as the CLIENT player is on their oen device (ex: mobile)
	public class CanvasMech : MonoBehaviour {
		/// <summary>
		/// Set in Awake, so the most recently awakened canvas is the one reached through s.
		/// </summary>
		public static CanvasMech s;
		private RectTransform canvasRect;
		public bool isVerticalOrientation;
		/// <summary>
		/// Null until the first clientSelectNewMech call, which is the only place that assigns it.
		/// </summary>
		[System.NonSerialized] public Mech curClientMech;
		public Text roundTxt;
		public Text versionTxt;
		public Text upperRightTxt;
		public Text middleBottomTxt;
		public Text salvageCountTxt;
		public GameObject clientHealthbar;
		[System.NonSerialized] public UnityEvent OnClientMoveBtnClicked = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnClientEndTurnBtnClicked = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnOrientationChanged = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnClientDefendBtnClicked = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnClientCrouchBtnClicked = new UnityEvent();
		[System.NonSerialized] public UnityEvent OnClientHealthDropBtnClicked = new UnityEvent();
		public GameObject activeTurnPanel;
		public Button moveBtn;
		public Button endTurnBtn;
		public Button defendBtn;
		public Button duckBtn;
		public Button healthDropBtn;
		public Button lobbyBtn;
		/// <summary>
		/// Filled in Start from the children of gunBtnsContainer; position i is the button for
		/// gunventory.getGun(i).
		/// </summary>
		private List<Button> gunBtns = new List<Button>();
		[Space(20)]
		public Transform gunBtnsContainer;
		/// <summary>
		/// Parallel to gunBtns: entry i is the "Recharge" child of button i.
		/// </summary>
		[System.NonSerialized] public List<RectTransform> gunRechargeRects = new List<RectTransform>();
		public RectTransform weaponsChargeRect;
		public RectTransform motorChargeRect;
		public RectTransform temperaturRect;
		/// <summary>
		/// Fully transparent; showEnergyDepleted puts it back on a charge bar's parent Image after
		/// it was red.
		/// </summary>
		Color origClr = new Color(0,0,0,0);

		[Header("Audio")]
		public AudioClip sndChangeWeapon;

		/// <summary>
		/// Keeps init from running twice, so the GameManagerSquad listeners are added only once.
		/// </summary>
		bool inited;
		[System.NonSerialized] public bool pressingUI;

		/// <summary>
		/// Each lambda is kept in a field so the same delegate instance can later be passed to
		/// RemoveListener.
		/// </summary>
		private UnityAction OnStartTravelingToGoalHandler;
		private UnityAction OnStopTravelingToGoalHandler;
		private UnityAction OnGunFiredHandler;
		private UnityAction OnGunFireFailedHandler;
		private UnityAction OnStartLockHandler, OnStopLockHandler, OnStartedDraggingScreenHandler, OnStoppedDraggingScreenHandler;
		/// <summary>
		/// Index of the last gun equipped; clientGunFired disables this button after a successful
		/// shot.
		/// </summary>
		private int curGunIndex;

		private void Awake () {
			CanvasMech.s = this;
			// Also serves as the readiness check in OnRectTransformDimensionsChange, which skips
			// work until this is cached.
			canvasRect = transform.GetComponent<RectTransform>();
		}

		void OnDestroy () {
			// The lock and screen drag events are static: a Battle loaded again must not reach this canvas.
			LockTurnWhileAlive.OnStartLock.RemoveListener(OnStartLockHandler);
			LockTurnWhileAlive.OnStopLock.RemoveListener(OnStopLockHandler);
			MechControl.OnStartedDraggingScreen.RemoveListener(OnStartedDraggingScreenHandler);
			MechControl.OnStoppedDraggingScreen.RemoveListener(OnStoppedDraggingScreenHandler);
		}

		void Start () {
			versionTxt.text = "v" + GameData.s.settings.displayVersion;
			moveBtn.onClick.AddListener(() => {
				OnClientMoveBtnClicked.Invoke();
			});

			endTurnBtn.onClick.AddListener(() => {
				OnClientEndTurnBtnClicked.Invoke();
			});

			defendBtn.onClick.AddListener(() => {
				OnClientDefendBtnClicked.Invoke();
			});

			duckBtn.onClick.AddListener(() => {
				OnClientCrouchBtnClicked.Invoke();
				// Listeners run synchronously inside Invoke, so the label is refreshed after the
				// crouch state has already changed.
				updateCrouchBtn();
			});

			healthDropBtn.onClick.AddListener(() => {
				OnClientHealthDropBtnClicked.Invoke();
				updateHealthDropBtn();
			});

			lobbyBtn.onClick.AddListener(() => {
				SceneManager.LoadScene("Lobby");
			});

			// Init Things
			int i =0;
			foreach (Transform item in gunBtnsContainer) {
				var btn = item.GetComponent<Button>();
				gunBtns.Add(btn);
				// Every child of gunBtnsContainer needs a Button and a child named "Recharge", or
				// Start throws here.
				gunRechargeRects.Add(item.Find("Recharge").GetComponent<RectTransform>());
				// Each lambda captures its own copy; capturing i would give every button the final
				// count.
				int j = i;
				btn.onClick.AddListener(() => {
					equipGun(j, true);
				});
				i ++;
			}

			// The handler is assigned inside the call so OnDestroy can remove this exact delegate.
			LockTurnWhileAlive.OnStartLock.AddListener(OnStartLockHandler = () => {
				if (GameManagerSquad.s.isClientSquadTurn) {
					disableAllGunBtns();
				}
			});

			LockTurnWhileAlive.OnStopLock.AddListener(OnStopLockHandler = () => {
				if (GameManagerSquad.s.isClientSquadTurn) {
					// Each stop lock starts its own coroutine, and each one calls
					// updateAvailableGunBtns once the unlock delay has passed.
					StartCoroutine(reviveGunBtnsWhenReady());
				}
			});

			activeTurnPanel.SetActive(false);
			// Runs last so OnOrientationChanged listeners receive the starting orientation.
			updateOrientation();
		}

		public void updateCrouchBtn () {
			duckBtn.GetComponentInChildren<Text>(true).text = GameManagerSquad.s.activeTurnMech.isCrouching ? "Stand" : "Crouch";
			duckBtn.gameObject.SetActive(GameManagerSquad.s.activeTurnMech.canToggleCrouch);
		}

		public void updateHealthDropBtn () {
			healthDropBtn.gameObject.SetActive(GameManagerSquad.s.activeTurnMech.canCallHealthDrop);
		}

		void updateOrientation () {
			// A 1080x1920 screen gives true; a square or landscape screen gives false.
			isVerticalOrientation = Screen.width < Screen.height;
			OnOrientationChanged.Invoke();
		}

		void OnRectTransformDimensionsChange () {
			if (canvasRect) {
				updateOrientation();
			}
		}

		void mouseDown () {
			// The call without an argument checks the mouse pointer and the one with 0 checks
			// pointer id 0, so a touch on UI also counts.
			pressingUI = (EventSystem.current.IsPointerOverGameObject () || EventSystem.current.IsPointerOverGameObject (0));
		}

		void mouseUp () {
			pressingUI = false;
		}

		void Update () {
			if (Input.GetMouseButtonDown (0)) mouseDown ();

			// Setting this in mouseUp() causes issues getting it to set false, better done manually
			if (!Input.GetMouseButton (0)) {
				// While the button is not held, any red depleted warning is cleared every frame,
				// so it shows only while the press lasts.
				if (showingGunFail) showEnergyDepleted(ChargeType.Weapons, false);
				if (showingMotorFail) showEnergyDepleted(ChargeType.Motor, false);
			}
		}

		void LateUpdate () {
			// Done in LateUpdate so pressingUI stays true for the whole frame of the release,
			// letting Update readers still see it.
			if (Input.GetMouseButtonUp (0)) mouseUp ();
		}

		void init () {
			inited = true;
			// Deferred to the first mech selection so GameManagerSquad.s is used only once a match
			// is running.
			OnClientEndTurnBtnClicked.AddListener(GameManagerSquad.s.clientSelectNextControllableMech);
			GameManagerSquad.s.OnClientStartedSquadTurn.AddListener(clientStartSquadTurn);
			GameManagerSquad.s.OnClientFinishedSquadTurn.AddListener(clientEndSquadTurn);
			GameManagerSquad.s.OnClientSelectedNewTarget.AddListener(updateAvailableGunBtns);
			GameManagerSquad.s.OnClientPositionChanged.AddListener(updateAvailableGunBtns);
			// Hide the personal UI whenever the modelrotator is spinning the camera
			MechControl.OnStartedDraggingScreen.AddListener(OnStartedDraggingScreenHandler = () => {
				activeTurnPanel.SetActive(false);
			});
			MechControl.OnStoppedDraggingScreen.AddListener(OnStoppedDraggingScreenHandler = () => {
				// The panel returns only if it is still the client squad's turn.
				activeTurnPanel.SetActive(GameManagerSquad.s.isClientSquadTurn);
			});
		}

		// Enable TurnPanel associated with a current client mech
		public void clientSelectNewMech (Mech newMech) {
			// Slot i with no gun hides its button; a filled slot shows its name, heat, cost and
			// recharge level.
			if (newMech.gunventory) {
				int i = 0;
				foreach (Button item in gunBtns) {
					Gun gun = newMech.gunventory.getGun(i);
					if (gun) {
						item.gameObject.SetActive(true);
						// The cast throws if the gun's controller is not a GunControllerMech.
						GunControllerMech mechgun = (GunControllerMech)gun.gunController;
						updateGunRecharge(i, mechgun.curCharge);
						// Set stats
						GunSettings stats = gun.gunSettings;
						Transform statsTrans = item.transform.Find("Stats");
						statsTrans.Find("Name").GetComponent<Text>().text = stats.nickname;

						Text cost = statsTrans.Find("Cost").GetComponent<Text>();
						// The cost line is hidden when energyCost is zero or less.
						if (stats.energyCost > 0) {
							cost.gameObject.SetActive(true);
							cost.text = "Cost: " + stats.energyCost.ToString();
						} else {
							cost.gameObject.SetActive(false);
						}
						statsTrans.Find("Heat").GetComponent<Text>().text = "Heat: " + stats.heatOnUse.ToString();
					} else {
						item.gameObject.SetActive(false);
					}
					i ++;
				}
			}
			
			// Detaches from the previous mech so its events no longer drive this panel.
			if (curClientMech) {
				curClientMech.OnStartTravelingToGoal.RemoveListener(OnStartTravelingToGoalHandler);
				curClientMech.OnStopTravelingToGoal.RemoveListener(OnStopTravelingToGoalHandler);
				curClientMech.OnGunFired.RemoveListener(OnGunFiredHandler);
				curClientMech.OnGunFireFailed.RemoveListener(OnGunFireFailedHandler);
			}
			

			curClientMech = newMech;
			OnStartTravelingToGoalHandler = () => showEndTurnBtns(false);
			curClientMech.OnStartTravelingToGoal.AddListener(OnStartTravelingToGoalHandler);

			OnStopTravelingToGoalHandler = () => {
				showEndTurnBtns(true);
				updateAvailableGunBtns();
			};
			curClientMech.OnStopTravelingToGoal.AddListener(OnStopTravelingToGoalHandler);

			OnGunFiredHandler = () => clientGunFired(true);
			curClientMech.OnGunFired.AddListener(OnGunFiredHandler);
			OnGunFireFailedHandler = () => clientGunFired(false);
			curClientMech.OnGunFireFailed.AddListener(OnGunFireFailedHandler);

			activeTurnPanel.SetActive(true);
			updateTemperature(newMech.temperature);
			updateCharge(ChargeType.Motor, newMech.motorEnergy);
			// weaponsEnergy is divided by 100 to get a fraction, so 50 shows as a half bar;
			// motorEnergy is passed through as is.
			if (newMech.gunventory) updateCharge(ChargeType.Weapons, newMech.gunventory.weaponsEnergy / 100f);
			// Health 30 of 120 gives 0.25, a quarter-width bar.
			updateHealth(newMech.health / newMech.maxHealth);
			if (!inited) init();
			updateAvailableGunBtns();
		}

		private void updateAvailableGunBtns () {
			// Too soon after a lock: retry from a coroutine instead of enabling buttons now.
			if (!LockTurnWhileAlive.hasBeenUnlockedFor(GameManagerSquad.s.settings.maxDurBetweenBurstShots)) {
				StartCoroutine(reviveGunBtnsWhenReady());
				return;
			}
			if (curClientMech.gunventory) {
				int i = 0;
				foreach (Button item in gunBtns) {
					Gun gun = curClientMech.gunventory.getGun(i);
					// Stops at the first empty slot, so buttons after a gap are left as they were.
					if (!gun) {
						return;
					}
					GunControllerMech mechgun = (GunControllerMech)gun.gunController;
					// Only visible, enabled buttons change, and each becomes clickable just when
					// its gun can fire.
					if (gun && item.isActiveAndEnabled) item.interactable = mechgun.canFire;
					i ++;
				}
			}
		}

		private void disableAllGunBtns () {
			int i = 0;
			foreach (Button item in gunBtns) {
				Gun gun = curClientMech.gunventory.getGun(i);
				if (!gun) return;
				if (gun && item.isActiveAndEnabled) item.interactable = false;
				i ++;
			}
		}

		IEnumerator reviveGunBtnsWhenReady () {
			// Polls once per frame until the lock has been released long enough.
			while (!LockTurnWhileAlive.hasBeenUnlockedFor(GameManagerSquad.s.settings.maxDurBetweenBurstShots)) {
				yield return null;
			}
			updateAvailableGunBtns();
		}

		void showEndTurnBtns (bool toggle) {
			endTurnBtn.gameObject.SetActive(toggle);
			// Each extra action button appears only when toggle is true and the active mech allows
			// that action.
			defendBtn.gameObject.SetActive(toggle && GameManagerSquad.s.activeTurnMech.canDefendThisTurn);
			duckBtn.gameObject.SetActive(toggle && GameManagerSquad.s.activeTurnMech.canToggleCrouch);
			healthDropBtn.gameObject.SetActive(toggle && GameManagerSquad.s.activeTurnMech.canCallHealthDrop);
		}

		void clientStartSquadTurn () {
			roundTxt.text = "Round " + GameManagerSquad.s.roundNum.ToString();
			showEndTurnBtns(true);
			// Reads Game.s.client.curMech, not curClientMech, and equips slot 0 at each turn
			// start.
			if (Game.s.client.curMech.gunventory && Game.s.client.curMech.gunventory.gunControllers.Count > 0) equipGun(0);
		}

		void clientEndSquadTurn () {
			activeTurnPanel.SetActive(false);
		}

		void equipGun (int index, bool andShoot = false) {
			print(name + " Client > equipGun(): " + index + "  andShoot=" + andShoot);
			curGunIndex = index;
			// When equip returns no gun, nothing is played or fired.
			Gun gun = Game.s.client.curMech.gunventory.equip(curGunIndex);
			if (gun) {
				AudioSource.PlayClipAtPoint(sndChangeWeapon, Camera.main.transform.position);
				// Grenades enter the aiming mode and return before firing, even when andShoot is
				// true.
				if (gun.gunController.isGrenade) {
					AimSelector.s.startClientAimingMode(gun, null);
					return;
				}
				if (andShoot) Game.s.client.curMech.mechControl.fireCurGun();
			}
		}

		void clientGunFired (bool wasSuccessful) {
			if (wasSuccessful) {
				// A successful shot disables that gun's button and takes away defending for the
				// rest of the turn.
				disableGunBtn(curGunIndex);
				defendBtn.gameObject.SetActive(false);
			} else {
				// show that our mech is out of energy
				if (!showingGunFail) showEnergyDepleted(ChargeType.Weapons, true);
			}
		}

		// Remove when a gun runs out of ammo/energy or we run out of energy
		public void disableGunBtn (int index) {
			gunBtns[index].interactable = false;
		}

		[System.NonSerialized] public bool showingGunFail;
		[System.NonSerialized] public bool showingMotorFail;
		public void showEnergyDepleted (ChargeType type, bool toggle) {
			RectTransform rect = null;
			if (type == ChargeType.Motor) {
				rect = motorChargeRect;
			} else if (type == ChargeType.Weapons) {
				rect = weaponsChargeRect;
			}
			// The warning colours the parent Image of the bar, not the bar itself.
			rect.parent.GetComponent<Image>().color = toggle ? Color.red : origClr;

			if (type == ChargeType.Weapons) {
				showingGunFail = toggle;
			} else if (type == ChargeType.Motor) {
				showingMotorFail = toggle;
			}
		}

		public void updateTemperature (float newTempPerc) {
			// Takes a 0 to 100 value: 75 sets anchorMax.x to 0.75, so the bar fills three quarters
			// of its parent.
			temperaturRect.anchorMax = new Vector2(newTempPerc * 0.01f, 1);
		}

		// The health bar x scale is the fraction of max health, clamped to 0..1.
		public void updateHealth (float perc) {
			clientHealthbar.transform.localScale = new Vector3(Mathf.Clamp01(perc), 1f, 1f);
		}

		// Set recharge bar
		public void updateGunRecharge (int index, float perc) {
			// Indexes past the recharge list are logged and skipped rather than throwing.
			if (index >= gunRechargeRects.Count) {
				print("TODO: somehow this gun ID is not within range of the gunRechargeRects!");
				return;
			}
			RectTransform rt = gunRechargeRects[index];
			// perc is used as the x scale, so 1 is a full bar and 0 an empty one.
			rt.localScale = rt.localScale.newX(perc);
		}

		// Set recharge bar
		public void updateCharge (ChargeType type, float perc) {
			RectTransform rt = null;
			switch (type) {
				case ChargeType.Motor: rt = motorChargeRect;
					break;
				case ChargeType.Weapons: rt = weaponsChargeRect;
					break;
			}
			// An unchanged value returns early, so the red warning is not set again on every call.
			if (rt.localScale.x == perc) return;
			rt.localScale = rt.localScale.newX(perc);
			// Zero charge turns the background red; any other value, such as 0.4, resets it to
			// origClr.
			showEnergyDepleted(type, perc == 0);
		}
	}
}
