/*
 * Third-person camera that follows the client's mech, or the mech taking its turn during another
 * squad's turn, around an aimTarget that copies the mech's position and, until the player drags,
 * its rotation or the direction to its enemy. Start reparents the camera under a shaker object and
 * waits for game start, when init creates aimTarget and enables per-frame updates. Each frame a
 * ray toward the camera either grows the offset (adjust mode) or hides blocking objects, then the
 * camera moves toward its goal and mouse drags rotate aimTarget about the vertical axis.
 */
using System.Collections.Generic;
using UnityEngine;
using EZCameraShake;

namespace FENTEDOR
{
    [RequireComponent(typeof(Camera))]
    public class MechCam : MonoBehaviour {
        [System.NonSerialized]
        public Transform aimTarget;
        public float verticalFOV = 80;
        public float horizontalFOV = 55;

        public float offsetY = 0;

        [Header("Adjust Pos")]
        public bool adjustPosEnabled = false;
        public float adjustPosHeightSpeed = 0.1f;
        public float adjustPosDistSpeed = 0.1f;
        public float adjustPosDistSpeedRestore = 0.1f;
        public float adjustPosStartRayDist = 0.1f;

        [Space(15)]
        public Vector3 offsetPos;
        /// <summary>
        /// Extra offset added to offsetPos in adjust mode; it grows while the view is blocked and
        /// eases back to zero once clear.
        /// </summary>
        private Vector3 offsetPosTemp;

        //handle mouse input
        public float speed = 4;
        public float rotSens = .01f;
        private float timeSinceDrag { get { return Time.time - timeOfLastDrag; } }
        private float timeOfLastDrag;
        private bool isDragging = true;
        private Vector2 prevMousePos;
        private Vector3 prevAimTargetPos = Vector3.zero;
        public float lookUp = 8;
        public float maxRotSpeed = 10;
        public float snapToGoalThresh = 20;

        /// <summary>
        /// Objects hidden for blocking the view; they are shown again at the start of every update
        /// and the list is cleared when nothing blocks.
        /// </summary>
        private List<Renderer> hitRends = new List<Renderer>();
        private List<GameObject> hitObjs = new List<GameObject>();

        private Transform tf;
        private Mech targetMech; //The mech that the player has selected
        private Camera cam; //a reference to the camera itself
        private bool isInited = false;
        private Vector2 mousePos { get { return Input.mousePosition-new Vector3(Screen.width/2,Screen.height/2, 0); } }

        void Awake()
        {
            cam = GetComponent<Camera>();
            CanvasMech.s.OnOrientationChanged.AddListener(handleOrientationChanged);
        }

        // Start is called before the first frame update
        void Start()
        {
            tf = transform;
            GameObject obj = new GameObject("Camera Holder");
            obj.AddComponent<CameraShaker>();
            // The new parent takes the camera's place in the hierarchy and carries the
            // CameraShaker, so shakes move the parent.
            obj.transform.SetSiblingIndex(tf.GetSiblingIndex());

            tf.parent = obj.transform;

            GameManagerSquad.s.OnGameStarted.AddListener(init);
            GameManagerSquad.s.OnClientSelectedNewEntity.AddListener(()=> {
                // When the player picks another entity the orbit direction resets to that mech's
                // facing.
                aimTarget.rotation = Game.s.client.curMech.tf.rotation;
                    });
        }

        void init()
        {
            if(aimTarget==null)
            {
                aimTarget = new GameObject("aimTarget").transform;
            }

            isInited = true;
            // A blend factor of 1 makes the Slerp in update land on the goal, so the camera starts
            // in place.
            update(1);
        }

        void handleOrientationChanged()
        {
            cam.fieldOfView = CanvasMech.s.isVerticalOrientation ? verticalFOV : horizontalFOV;
        }

        // Update is called once per frame
        void Update()
        {
            if (!isInited)
            {
                return;
            }

            // Blend factor per frame, e.g. speed 4 at 60 fps gives about 0.067, closing that share
            // of the gap to the goal.
            update(speed * Time.deltaTime);
        }

        void update(float amount)
        {
            targetMech = Game.s.client.curMech;
            if (!GameManagerSquad.s.isClientSquadTurn)
            {//other player's squad turn, set target to active turn guy
                targetMech = GameManagerSquad.s.activeTurnMech;
            }

            if (targetMech==null)
            {
                return;
            }

            Mech enemyTarget = (Mech)targetMech.enemyTarget;

            aimTarget.position = targetMech.tf.position;
            if (enemyTarget == null && !targetMech.mechControl.hasDraggedMouseSinceSelecting)
            { //keep camera away from player
                aimTarget.rotation = targetMech.tf.rotation;
            }

            Vector3 aimTargetForward = aimTarget.forward;
            if (targetMech.enemyTarget != null && !targetMech.mechControl.hasDraggedMouseSinceSelecting)
            {
                aimTargetForward = (enemyTarget.tf.position - aimTarget.position).newY(0).normalized;
            }

            // Shows last frame's hidden blockers again so only objects still in the way this frame
            // end up hidden.
            foreach(GameObject hitObj in hitObjs)
            {
                hitObj.SetActive(true);
            }

            Vector3 dirToCam = (tf.position - aimTarget.position).normalized;
            

            //Impose Offset
            RaycastHit hit;
            // The ray starts adjustPosStartRayDist beyond the aim target toward the camera and
            // tests only the bullet layers; any hit means something lies on that line.
            if (Physics.Raycast(aimTarget.position+(dirToCam*adjustPosStartRayDist), dirToCam, out hit, Mathf.Infinity, GameData.s.settings.bulletLayerMask))
            {
                if (adjustPosEnabled)
                {
                    // While blocked, y rises and z falls by amount*adjustPosDistSpeed, then z is
                    // floored at 4 and y capped 50 above the aim target.
                    offsetPosTemp += new Vector3(0, amount, -amount)*adjustPosDistSpeed;
                    if (offsetPosTemp.z < 4) offsetPosTemp.z = 4;
                    if (offsetPosTemp.y - aimTarget.position.y > 50) offsetPosTemp.y = aimTarget.position.y + 50;
                    prevAimTargetPos = aimTarget.position;
                }
                else
                {
                    GameObject camBlockerFound = null;
                    GameObject hitObj = hit.collider.transform.gameObject;
                    Renderer rend = hitObj.GetComponent<Renderer>();
                    // A blocker is an object tagged CamBlocker, hidden itself, or one whose
                    // material name contains CamBlocker, in which case its parent is hidden.
                    if (hitObj.tag== "CamBlocker")
                    {
                        camBlockerFound = hitObj.gameObject;
                    } else if(rend!=null && rend.material.name.Contains("CamBlocker"))
                    {
                        camBlockerFound = hitObj.transform.parent.gameObject;
                    }
                    
                    
                    if (camBlockerFound!=null)
                    {
                        camBlockerFound.SetActive(false);
                        if (!hitObjs.Contains(camBlockerFound))
                        {
                            hitObjs.Add(camBlockerFound);
                        }
                    }
                }
            }
            else
            {
                if (adjustPosEnabled)
                {
                    // The offset only eases back once the target has moved more than one unit
                    // since it was last blocked, or while the user drags.
                    if(Vector3.Distance(aimTarget.position,prevAimTargetPos) > 1 || isDragging)
                    offsetPosTemp = Vector3.Lerp(offsetPosTemp, Vector3.zero, amount * adjustPosDistSpeedRestore);
                }
                else
                {
                    foreach (Renderer rend in hitRends)
                    {
                        rend.enabled = true;
                    }
                    foreach (GameObject hitObj in hitObjs)
                    {
                        hitObj.SetActive(true);
                    }
                    hitRends = new List<Renderer>();
                    hitObjs = new List<GameObject>();
                }
            }

            // Only z and y of the offset are used: z along the aim direction from the target, y
            // above the mech's root.
            Vector3 offsetGoal = offsetPos + offsetPosTemp;
            Vector3 goalPos = aimTarget.position + aimTargetForward * offsetGoal.z;
            float goalY = aimTarget.root.position.y + offsetGoal.y;
            goalPos = goalPos.newY(goalY);

            // Jumps to the goal when it is farther than snapToGoalThresh and no drag happened in
            // the last half second; otherwise Slerps by amount.
            if (timeSinceDrag>.5f && Vector3.Distance(tf.position,goalPos)>snapToGoalThresh)
            {
                tf.position = goalPos;
            }
            else
            {
                tf.position = Vector3.Slerp(tf.position, goalPos, amount);
            }
            // Height is forced to goalY, so only horizontal position is smoothed.
            tf.position = tf.position.newY(goalY);
            tf.LookAt(aimTarget.position + Vector3.up * lookUp);

            isDragging = false;
            // Only a held button counts, not the frame it was pressed, so the first click does not
            // rotate the view.
            if(Input.GetMouseButton(0)==true && Input.GetMouseButtonDown(0)==false)
            {
                if(targetMech.mechControl.navType!=NavType.ClickAndDrag ||
                    !targetMech.mechControl.isDraggingDestination)
                {
                    if(targetMech.mechControl.hasDraggedSinceMouseDown)
                    {
                        timeOfLastDrag = Time.time;
                        Vector2 mouseOffset = (mousePos - prevMousePos) * amount;
                        mouseOffset.x = Mathf.Clamp(mouseOffset.x, -maxRotSpeed, maxRotSpeed);
                        Vector3 mechScreenPoint = cam.WorldToScreenPoint(targetMech.tf.position);
                        // mousePos is centred, so adding half the screen height gives screen y;
                        // the sign is +1 with the cursor above the mech on screen and -1 below,
                        // flipping the rotation direction.
                        int isInFront = ((mousePos.y + Screen.height / 2) > mechScreenPoint.y) ? 1 : -1;
                        if (mouseOffset.sqrMagnitude>0)
                        {
                            isDragging = true;
                            // Example: a 100 pixel move with amount 0.067 gives 6.7, under a
                            // maxRotSpeed of 10, and with rotSens 0.01 turns aimTarget by -0.067
                            // degrees with the cursor above the mech.
                            aimTarget.Rotate(0, -mouseOffset.x * isInFront * rotSens, 0);
                        }
                    }
                    else if(!targetMech.mechControl.hasDraggedMouseSinceSelecting)
                    {
                        aimTarget.rotation = targetMech.tf.rotation;
                    }
                }
            }

            prevMousePos = mousePos;
        }
    }
}
