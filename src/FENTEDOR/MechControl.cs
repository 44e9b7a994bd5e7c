/*
 * Turns the local client's mouse input into a move order for one mech, then runs and watches the
 * trip. Update picks goalPos from ground raycasts while a destination is dragged, previewing a
 * line and arrow for ClickAndDrag or the nav path for BlinkClick. tryStartTravelToDestination
 * gates on distance and motor energy, doTravelToDestination charges the motor and starts the
 * agent, and FixedUpdate checks motion, heat and stop conditions each physics step until
 * reachedDestination returns the mech to physics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine.Events;
using FENTEDOR;
using Photon.Realtime;
using Photon.Pun;

namespace FENTEDOR {

[RequireComponent(typeof(Mech), typeof(MechNav))]
public class MechControl : MonoBehaviour
{
	#region Public, Serialized and NonSerialized Variables

	[Header("UI")]
	[SerializeField] private GameObject destinationLine;
	[Space(10)]
	[SerializeField] private GameObject arrowDestination;

	[Space(20)]
	[SerializeField] private LayerMask groundLayers;
	[SerializeField] private LayerMask obstacleLayers;

	private GameSettingsMech gameSettings;

    private Mech mech;
	[System.NonSerialized] public MechNav mechNav;
	[System.NonSerialized] public NavMeshObstacle navObstacle;
    [System.NonSerialized] public Animator anim;
	private Transform tf;
	private Camera cam;
	private Transform destinationLineTF;
	/// <summary>
	/// Taken in init before the line is detached; Update adds it to the mech's position so the line
	/// follows the mech.
	/// </summary>
	private Vector3 destinationLineOffset;
	private float destinationLineSize;

	/// <summary>
	/// Vector3.zero means no ground point has been hit yet in the current drag;
	/// startDraggingDestination and tryStartTravelToDestination reset it.
	/// </summary>
	private Vector3 selectStartPos;
	
	[SerializeField] public Vector3 goalPos;
	private Vector3 goalDir;

	private float startTravelTime;
	private Vector3 prevTravelPos;
	private Vector3 apparentMotion;
	[System.NonSerialized] public Vector3 apparentTravelDir = Vector3.zero;

	/// <summary>
	/// Set only by reachedDestination and cleared when travel starts; FixedUpdate copies its
	/// negation into the mech's travel flag.
	/// </summary>
	private bool reachedPos;

	private Vector3 startTravelPos;
	private Vector3 travelTrajectory;

	[SerializeField] public float distTraveled;
	[SerializeField] private float animMultiplierForward = 5f;
	[SerializeField] private float animMultiplierTurn = 3f;

	[SerializeField] private float minTravelDist = 3;
	/// <summary>
	/// Bots end travel when the closest mech is nearer than this and they are moving toward it.
	/// </summary>
	[SerializeField] private float stoppingDist = 20;

	[System.NonSerialized] public NavType navType;

	private bool _isDraggingDestination = false;
	public bool isDraggingDestination{
		get{return _isDraggingDestination;}
		set{
			_isDraggingDestination = value;
		}
	}

	private bool _isHovering = false;
	public bool isHovering{
		get{return _isHovering;}
		set{
			_isHovering = value;
		}
	}

	[System.NonSerialized] public static UnityEvent OnStartedDraggingScreen = new UnityEvent();
	[System.NonSerialized] public static UnityEvent OnStoppedDraggingScreen = new UnityEvent();

	[Header("Path Line")]
	public Material pathMaterialBlue;
	public Material pathMaterialRed;

	[System.NonSerialized] public bool moveBtnClicked = false;
	private bool waitForDestinationConfirm = false;
	private bool isWaitingForDestinationConfirm = false;
	private int cWaitForConfirmRoutine = 0;

	private Coroutine prevDoWaitForDestinationConfirm = null;
	private List<GameObject> pathObjs = new List<GameObject>();
	public float pathlineThickness = 3f;

	private Vector3 lookAtPos;

	private Coroutine prevDoLookAtPos = null;

	#endregion
	#region Private Variables

	private Vector3 prevMouseDownPos = Vector3.zero;

	private float dragDistScreen;
	private bool isDragging = false;
	[System.NonSerialized] public bool hasDraggedSinceMouseDown = false;
	[System.NonSerialized] public bool hasDraggedMouseSinceSelecting = false;

	private Vector3 lastPressPos = Vector3.zero;
	[System.NonSerialized] public bool lastPressWasOnSelectable = false;

	#endregion
	#region Getters/Setters

	private bool isClientControllable{
		get{
			return (mech.hasPlayer && mech.player.playerType == PlayerType.Client && mech.isTakingTurn &&
			       CanvasMech.s.activeTurnPanel.GetActive());
		}
	}

	private Gun curGun{
		get{
			if(mech.gunventory.curEquippedGunController == null) return null;
			return mech.gunventory.curEquippedGunController.gun;
		}
	}

	#endregion
	void Awake(){
		// The as cast yields null when the global settings are another type, and the navType read
		// below would then throw.
		gameSettings = GameData.s.settings as GameSettingsMech;
		cam = Camera.main;
        tf = transform;
        anim = GetComponent<Animator>();
        mech = GetComponent<Mech>();
		mechNav = GetComponent<MechNav>();
		navObstacle = GetComponent<NavMeshObstacle>();
		navType = gameSettings.navType;
		anim.logWarnings = false;

		// init needs the inserted player to know whether to build the client's destination UI.
		mech.OnFirstTimePlayerInserted.AddListener(init);
	}

	void init(){
		if(mech.player.isClient){
			destinationLine = createDestinationLine();
			destinationLine.SetActive(false);

			destinationLineTF = destinationLine.transform;
			destinationLineSize = destinationLineTF.localScale.x * tf.localScale.x;
			destinationLineOffset = destinationLineTF.localPosition;
				
			// Detached so the mech's rotation and scale don't distort them; OnDestroy removes them
			// for that reason.
			destinationLineTF.parent = null;
			arrowDestination.transform.parent = null;
		}
	}
	
	void OnDestroy(){
		if(destinationLine){
			Destroy(destinationLine);
		}
		if(arrowDestination){
			Destroy(arrowDestination);
		}
	}
    
    bool IsPointerOverGameObject (){
		if(!GameManagerSquad.s.gameisRunning) return false;
		if(!isActiveAndEnabled) return false;

		return CanvasMech.s && CanvasMech.s.pressingUI;
	}

    void OnMouseOver() 
    {
		if(!GameManagerSquad.s.gameisRunning) return;
		if(!isActiveAndEnabled) return;
		if(IsPointerOverGameObject()) return;
		if(mech.isTravelingToGoal) return;
		isHovering = true;
	}

	void OnMouseExit()
	{
		if(!GameManagerSquad.s.gameisRunning) return;
		if(!isActiveAndEnabled) return;
		isHovering = false;
		if(!isDraggingDestination && destinationLine != null)
			destinationLine.SetActive(false);
	}

	public void startDraggingDestination(){
		selectStartPos = Vector3.zero;
		isDraggingDestination = true;
		destinationLine.transform.localScale = Vector3.zero;
		destinationLine.SetActive(true);
	}

	private GameObject createDestinationLine(){
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		// Without a collider, ground raycasts and mouse events pass through the line.
		Destroy(go.GetComponent<Collider>());
		go.name = "Destination Line";

		return go;
	}

    public void fireCurGun(){
		if(curGun == null){
			print("OOPS!  curGun is null!");
			return;
		}
		curGun.aimPos = mech.gunAimTarget.position;
        curGun.controller.fire();
    }

    public bool setBestNavGoalPosNear(Vector3 desiredPos){
        return mechNav.setNearestNavMeshPoint(desiredPos, out goalPos);
    }

	public void cleanUIObjs(){
		// A path preview still waiting for Move or C ends with the turn.
		if(prevDoWaitForDestinationConfirm != null)
			StopCoroutine(prevDoWaitForDestinationConfirm);
		foreach(GameObject go in pathObjs){
			Destroy(go);
		}
		CanvasMech.s.moveBtn.gameObject.SetActive(false);
	}

	/// <summary>
	/// StartCoroutine runs this body up to its first yield before the caller stores the new handle,
	/// so the field here still holds the previous preview, which is stopped.
	/// </summary>
	IEnumerator doWaitForDestinationConfirm(){
		if(prevDoWaitForDestinationConfirm != null)
			StopCoroutine(prevDoWaitForDestinationConfirm);

		cWaitForConfirmRoutine++;
		isWaitingForDestinationConfirm = true;

		mech.enableNavAgent(true);
		while(!mechNav.agent.enabled){
			yield return null;
		}

		mechNav.agent.SetDestination(goalPos);
		mechNav.agent.isStopped = true;


		foreach(GameObject go in pathObjs){
			Destroy(go);
		}
		pathObjs = new List<GameObject>();

		db.timeOut = 120;
		while(mechNav.agent.pathPending){ 
			yield return null;
		}
		Vector3 prev = tf.position; 
		float dist = 0;
		int linenum = 0;
		bool hasWarned = false;
		// This is the distance the remaining motor can pay for: with maxTravelDist 50 and
		// motorEnergy 0.6 it is 30.
		float motorMaxDist = mech.abilitySettings.maxTravelDist * mech.motorEnergy;
		int i=0;
		foreach(Vector3 corner in mechNav.agent.path.corners){
			i++;
			bool isLast = i == mechNav.agent.path.corners.Length;

			dist += Vector3.Distance(corner,prev);

			bool flagWarn = false;
			if(dist > motorMaxDist && !hasWarned){
				flagWarn = true;
				hasWarned = true;
				// On the first corner past the limit, goalPos moves back from that corner toward
				// prev by the overshoot: prev at 25, corner at 40 and limit 30 put goalPos 10
				// short of the corner, which is 30 along the path; the part beyond is drawn red
				// and the rest blue.
				goalPos = corner + (prev - corner).normalized * (dist - motorMaxDist);
				//draw more path
				GameObject go = db.line( corner, goalPos, pathlineThickness, "");
				pathObjs.Add(go);
				go.GetComponent<Renderer>().material = pathMaterialRed;

				GameObject go2 = db.line(goalPos, prev, pathlineThickness, "");
				pathObjs.Add(go2);
				go2.GetComponent<Renderer>().material = pathMaterialBlue;
			}
			if(isLast){
				pathObjs.Add(db.label(corner + Vector3.up * 6, Mathf.RoundToInt(dist).ToString()));
			}
			// Segments are drawn only once the running distance passes minTravelDist, and the
			// first one drawn begins 5 units along from prev; every segment after the limit is
			// red.
			if(!flagWarn && dist > minTravelDist){
				GameObject go;
				if(linenum == 0){
					Vector3 toNext = (corner - prev).normalized;
					go = db.line( corner, prev + toNext * 5, pathlineThickness, "");
				}else{
					go = db.line( corner, prev, pathlineThickness, "");
				}
				pathObjs.Add(go);
				go.GetComponent<Renderer>().material = hasWarned ? pathMaterialRed : pathMaterialBlue;
				linenum++;
			}
			prev = corner;
		}
		
			startLookingAt(goalPos);
		moveBtnClicked = false;
		CanvasMech.s.moveBtn.gameObject.SetActive(true);
		while(!Input.GetKey(KeyCode.C) && !moveBtnClicked){
			moveBtnClicked = false;
			yield return null;
		}
		cleanUIObjs();
		mechNav.agent.isStopped = false;
		waitForDestinationConfirm = false;
		isWaitingForDestinationConfirm = false;
		
		// goalPos may now be the capped point, and with the confirm flag cleared this call
		// re-checks distance and motor, then starts the actual trip.
		tryStartTravelToDestination();
	}

	public bool tryStartTravelToDestination(){
		isDraggingDestination = false;
		hasDraggedMouseSinceSelecting = false;
		
		float dist = (goalPos - tf.position).magnitude;
		selectStartPos = Vector3.zero;
		if(mech.player.isClient){
			destinationLine.SetActive(false);
		}

		if(dist < minTravelDist && mech.ownerPlayer.isClient){
			print(name+" distance to goal: "+dist+" is less than the mininum travel dist required: "+minTravelDist);
			return false;
		}

		// The gate charges only the minimum trip: with maxTravelDist 50 and minTravelDist 3 it
		// needs 0.06 motor, whatever distance was chosen.
		float motorUsed = getTravelCost(minTravelDist);
		if(mech.motorEnergy < motorUsed){
			mech.asrcMotor.Play();
			return false;
		}
		if(waitForDestinationConfirm){
			prevDoWaitForDestinationConfirm = StartCoroutine(doWaitForDestinationConfirm());
		}else{
			StartCoroutine(doTravelToDestination());
		}
		return true;
	}

	IEnumerator doTravelToDestination(){
		// Set before travel starts: FixedUpdate measures the distance, motion and time from them,
		// and keeps the travel flag from the previous trip's reachedPos, while the agent wakes.
		startTravelPos = prevTravelPos = tf.position;
		startTravelTime = Time.time;
		reachedPos = false;
		mech.isTravelingToGoal = true;
		mech.rb.isKinematic = true;
		mech.enableNavAgent(true);
		while(!mechNav.agent.enabled){
			yield return null;
		}

		mechNav.agent.SetDestination(goalPos);

		// These are reset again once the agent is enabled, since frames may pass in the wait
		// above, so measurements start from the real departure.
		startTravelPos = tf.position;
		prevTravelPos = tf.position;
		travelTrajectory = (goalPos - startTravelPos).normalized;
		mech.OnStartTravelingToGoal.Invoke();
		startTravelTime = Time.time;
		reachedPos = false;

		// The motor is charged on the straight-line distance to goalPos, not the path length: 20
		// units with maxTravelDist 50 costs 0.4, and a remainder under 0.1 is dropped to zero.
		float motorUsed = getTravelCost((goalPos - tf.position).magnitude);
		mech.motorEnergy -= motorUsed;
		if(mech.motorEnergy < 0.1){
			mech.motorEnergy = 0;
		}
			
			mech.hasMovedThisTurn = true;
		
	}

	float getTravelCost(float travelDist){
		return travelDist / mech.abilitySettings.maxTravelDist;
	}

	public void reachedDestination(){
		// Returns the mech to physics, parks the nav target on it and disables the agent;
		// reachedPos keeps the travel flag false at the end of the FixedUpdate step that called
		// this.
		mech.rb.isKinematic = false;
		mech.isTravelingToGoal = false;
		mech.OnStopTravelingToGoal.Invoke();
		mechNav.target.position = tf.position;
		mech.enableNavAgent(false);
		distTraveled = 0;
		reachedPos = true;
		if(mech.enemyTarget){
			startLookingAt(mech.enemyTarget.tf.position);
		}
	}

	public void startLookingAt(Vector3 pos){
		lookAtPos = pos.newY(tf.position.y);
		// As with the confirm preview, the new coroutine stops the previous turn before this line
		// stores its own handle.
		prevDoLookAtPos = StartCoroutine(doLookAtPos());
	}

	IEnumerator doLookAtPos(){
		if(prevDoLookAtPos != null)
			StopCoroutine(prevDoLookAtPos);
		float difference = 1f;
		while(true){
			// The horizontal angle to the target is taken as a fraction of 180 degrees: 90 degrees
			// gives 0.5, or Turn 1.5 with the default multiplier, and at or below 0.001 the turn
			// is done.
			difference = Vector3.Angle( (lookAtPos - tf.position).newY(0), tf.forward.newY(0) ) / 180f;
			if(difference <= .001f){
				break;
			}
			Quaternion oldBodyDir = tf.rotation;
			tf.LookAt(lookAtPos);
			// Each physics step covers steerSpeed × fixedDeltaTime of the remaining rotation, e.g.
			// 5 × 0.02 = 10%, so the turn slows as it closes.
			tf.rotation = Quaternion.Lerp( oldBodyDir, tf.rotation, mech.steerSpeed * Time.fixedDeltaTime);
			
			anim.SetFloat("Turn", difference * animMultiplierTurn, .2f, Time.fixedDeltaTime);
			yield return new WaitForFixedUpdate();
		}

		anim.SetFloat("Turn", 0);
	}

	void FixedUpdate()
	{
		if(mech.player == null) return;
		// Looking at a point level with the mech clears any pitch or roll every physics step.
		tf.LookAt((tf.position+tf.forward).newY(tf.position.y));
		if(mech.isTravelingToGoal){
			distTraveled = Vector3.Distance(startTravelPos,tf.position);
			apparentMotion = tf.position - prevTravelPos;
 			float apparentMotionMag = apparentMotion.magnitude;
			
			 if(apparentMotionMag > 0) {
				 GameManagerSquad.s.OnClientPositionChanged.Invoke();
			 }

			// Heat scales with the distance moved this step, and a false result from addHeat ends
			// the trip.
			if(!mech.addHeat(mech.abilitySettings.travelHeat * apparentMotionMag)){
				reachedDestination();
				return;
			}else{
				Mech enemyTarget = GameManagerSquad.s.getClosestMechTo(mech, out float closestDist, true, true);
				if(enemyTarget == null){
					reachedDestination();
					return;
				}

				// Only bots stop near the closest mech, and only while their last step moved
				// toward it.
				if(mech.player.isBot && 
					(closestDist < stoppingDist) && 
					isApproaching(enemyTarget.tf.position)){
				print(name+" Stopping Travel because too close to: "+enemyTarget);
					reachedDestination();
					return;
				}else{
					float travFor = Time.time - startTravelTime;

					if(!mechNav.agent.enabled){
						print("Nav Not Enabled yet");
						return;
					}
					
					// Arrival is not accepted during the first second of travel.
					if(travFor > 1f && mechNav.hasArrived()){
						reachedDestination();
					}else{
						goalDir = (goalPos.newY(0) - tf.position.newY(0)).normalized;
						anim.SetFloat("Forward", apparentMotionMag * animMultiplierForward, .2f, Time.fixedDeltaTime);
					}
					mech.isTravelingToGoal = !reachedPos;
				}

			}

		}else{
			anim.SetFloat("Forward",0,.1f, Time.fixedDeltaTime);
		}

		anim.SetBool("OnGround",true);

		// A stationary step normalizes to the zero vector, which makes isApproaching false.
		apparentTravelDir = (tf.position - prevTravelPos).normalized;
		prevTravelPos = tf.position;
		
	}

	public bool isApproaching(Vector3 pos){
		return Vector3.Dot(apparentTravelDir, (pos - tf.position)) > 0;
	}

	void Update()
    {
		// Input is handled only for client-owned mechs that are not travelling, during the client
		// squad's turn and outside aiming.
		if(!mech.hasPlayer) return;
		if(!mech.ownerPlayer.isClient) return;

		if(mech.isTravelingToGoal){
			return;
		}

		if(!GameManagerSquad.s.isClientSquadTurn) return;
		
		if(AimSelector.s.isAiming) return;

		
		if(isDragging && Input.GetMouseButtonUp(0)){
			isDragging = false;
			OnStoppedDraggingScreen.Invoke();
		}

		if(Input.GetMouseButtonDown(0)){
			hasDraggedSinceMouseDown = false;
			lastPressWasOnSelectable = false;
			lastPressPos = Input.mousePosition;
		}else if(lastPressWasOnSelectable){
			return;
		}
		if(navType == NavType.BlinkClick && 
			( IsPointerOverGameObject() || GameManagerSquad.s.isMouseHoveringAnySelectable )){
				hideDestinationUI();
				if(Input.GetMouseButtonDown(0)){
					
					lastPressWasOnSelectable = true;

				}
			return;
		}

		// A destination dragged from the mech (ClickAndDrag) is not a screen drag.
		if(Input.GetMouseButton(0) && !hasDraggedSinceMouseDown && !(navType == NavType.ClickAndDrag && isDraggingDestination)){
			// A press becomes a screen drag once the mouse is more than minDragScreenThresh pixels
			// from where it went down, e.g. 12 pixels against a threshold of 10.
			hasDraggedSinceMouseDown = (Input.mousePosition - lastPressPos).magnitude > gameSettings.minDragScreenThresh;
			if(hasDraggedSinceMouseDown){
				isDragging = true;
				hasDraggedMouseSinceSelecting = true;
				hideDestinationUI();
				CanvasMech.s.updateCharge(ChargeType.Motor, Mathf.Clamp(mech.motorEnergy,0,1) );
				OnStartedDraggingScreen.Invoke();
			}
		}

		if(navType == NavType.BlinkClick && hasDraggedSinceMouseDown ){
			return;
		}

        if(navType == NavType.BlinkClick && !isDraggingDestination && Input.GetMouseButton(0)){
			startDraggingDestination();
        }
		if(navType == NavType.ClickAndDrag && Input.GetMouseButtonDown(0))
		{
			
			
			if(IsPointerOverGameObject()){
				print("Click Ignored: Is Hovering Over Canvas UI");
			}else{
				prevMouseDownPos = Input.mousePosition;
				// Pressing the hovered mech starts a drag; pressing it again while already
				// dragging selects it instead, when allowed.
				if(isHovering){
					if(!isDraggingDestination){
						startDraggingDestination();
					}else if( gameSettings.allowClientClickSelect){
						mech.ownerSelect();
					}
				}
			}
		}
		// && binds tighter than ||, so this is either a ClickAndDrag release during a drag, or a
		// BlinkClick release that neither started on a selectable nor became a screen drag.
		if(navType == NavType.ClickAndDrag && 
			( isDraggingDestination && Input.GetMouseButtonUp(0) )
			|| 
			navType == NavType.BlinkClick && 
			!lastPressWasOnSelectable
			&& !hasDraggedSinceMouseDown && Input.GetMouseButtonUp(0)){
			
				isDraggingDestination = false;
				arrowDestination.SetActive(false);

			if(navType == NavType.ClickAndDrag){
				// A ClickAndDrag release travels only if the mouse moved past the threshold since
				// the press, so a plain click on the mech does not move it.
				if(dragDistScreen > gameSettings.minDragScreenThresh){
					tryStartTravelToDestination();
				}
				dragDistScreen = 0;
			}else if(navType == NavType.BlinkClick){
				waitForDestinationConfirm = true;
				tryStartTravelToDestination();
			}
			

		}else{
			if(isClientControllable){
				if(isDraggingDestination){
					if(navType == NavType.ClickAndDrag){
						destinationLineTF.position = tf.position + destinationLineOffset;
						
						arrowDestination.SetActive(destinationLine.activeInHierarchy);

						dragDistScreen = Vector2.Distance(Input.mousePosition,prevMouseDownPos);
					} else if(navType == NavType.BlinkClick && hasDraggedSinceMouseDown){
						return;
					}

					if(navType == NavType.ClickAndDrag && dragDistScreen < gameSettings.minDragScreenThresh){
					
						return;
					}
					RaycastHit hit;
					if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, cam.farClipPlane, groundLayers)) {

						// The first ground hit of a drag only seeds the goal; a hit exactly at the
						// world origin looks unset and seeds again.
						if(selectStartPos == Vector3.zero){
							selectStartPos = hit.point;
							goalPos = selectStartPos;
							return;
						}

						Vector3 navPoint;
						if(!mechNav.setNearestNavMeshPoint(hit.point,out navPoint)){
							return;
						}
						// Points within minTravelDist of the mech hide the preview and end the
						// drag.
						if(Vector3.Distance(navPoint, tf.position) > minTravelDist){

							float motorDistance = Vector3.Distance(navPoint, tf.position);
							// The depleted warning toggles only when its state changes; goalPos is
							// still updated even when the motor cannot pay.
							if(mech.motorEnergy < getTravelCost(motorDistance) ){
								if(!CanvasMech.s.showingMotorFail)
									CanvasMech.s.showEnergyDepleted(ChargeType.Motor,true);
							}else if(CanvasMech.s.showingMotorFail){
								CanvasMech.s.showEnergyDepleted(ChargeType.Motor,false);
							}

							// The bar previews what would remain: motor 0.8 and 20 units with
							// maxTravelDist 50 leave 0.4.
							CanvasMech.s.updateCharge(ChargeType.Motor, Mathf.Clamp(mech.motorEnergy - getTravelCost(motorDistance),0,1) );

							goalPos = navPoint;
							
							if(navType == NavType.ClickAndDrag){
								arrowDestination.transform.position = goalPos + Vector3.up*2;
								arrowDestination.transform.LookAt(goalPos);

								destinationLine.transform.position = goalPos;
								float lineRadius = 0.2f;
								float destinationLineLength = Vector3.Distance(tf.position, goalPos);
								Vector3 dirOfTravel = (goalPos - tf.position).normalized;

								// Centred on the goal, aimed along the travel direction and moved
								// back half its length, the cube spans from mech to goal: a length
								// of 20 puts its centre 10 units short of the goal.
								destinationLine.transform.localScale = new Vector3(lineRadius, lineRadius, destinationLineLength);
								destinationLine.transform.LookAt(goalPos + dirOfTravel);
								destinationLine.transform.Translate(0,0,-destinationLineLength/2f);
							}
						}else{
							hideDestinationUI();
						}
						
					}
				}
			}

		}
	}

	private void hideDestinationUI(){
		destinationLine.SetActive(false);
		arrowDestination.SetActive(false);
		isDraggingDestination = false;
	}
}

}
