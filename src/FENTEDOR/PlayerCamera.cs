/*
 * Follow camera for a single target: assignTarget records the target and starts the per-frame
 * step, which places the camera at a settings offset in the target's own axes, snaps or lerps
 * toward it faster as the target moves faster, and aims at the target. Awake publishes the
 * instance as s.
 */
using UnityEngine;
using Martian;

namespace FENTEDOR
{
    [RequireComponent(typeof(Camera))]
    public class PlayerCamera : MonoBehaviour
    {
        [SerializeField]
        private FENTEDOR.CameraSO settings;
        public static PlayerCamera s;
        public Camera cam { get; private set; }

        private Transform target;

        private float offsetDistScroll=1;

        private float targetApparentVel = 0;  //used to lag as we move faster
        private Vector3 targetPrevPos;

        private Vector2 mousePos,prevMousePos;
        private float rotateX;
        private bool inited = false;


        private Transform tf;

        void Awake() { s = this;cam = GetComponent<Camera>(); tf = transform; }

        public void assignTarget(Transform target)
        {
            this.target = target;

            targetPrevPos = target.transform.position;

            mousePos = Input.mousePosition;
            prevMousePos = mousePos;

            inited = true;
        }

        void step()
        {
            Vector3 targetPos = target.transform.position;


            // Speed in units per second from the last frame's move.
            targetApparentVel = (targetPos - targetPrevPos).magnitude / Time.deltaTime;

            Vector3 scaledOffset = settings.posOffset * offsetDistScroll;
            // Offset z follows the target's forward, x its right and y the world up, so the camera
            // turns with the target but keeps its height.
            Vector3 offsetPos = target.forward * scaledOffset.z + Vector3.up * scaledOffset.y + target.right * scaledOffset.x;
            Vector3 goalPos = targetPos + offsetPos;

            // Comparing squared distance with the squared threshold avoids a square root.
            if ((goalPos - tf.position).sqrMagnitude > settings.snapThresholdMeters * settings.snapThresholdMeters)
            {
                tf.position = goalPos;
            }
            else
            {
                // The rate rises 1% per unit of speed, e.g. stiffness 5 at 20 units/s gives 6, a
                // blend of 0.1 at 60 fps.
                tf.position = Vector3.Lerp(tf.position, goalPos, Time.deltaTime * (settings.stiffness * (1 + targetApparentVel * 0.01f)));
            }

            tf.LookAt(targetPos + settings.lookAtOffset);

                targetPrevPos = targetPos;
        }

        bool mouseIsOutsideWindow()
        {
            // Viewport coordinates run 0 to 1 across the camera's view, so anything outside means
            // the cursor left it.
            Vector3 viewportPos = cam.ScreenToViewportPoint(Input.mousePosition);

            if (viewportPos.x < 0 || viewportPos.x > 1 || viewportPos.y < 0 || viewportPos.y > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (!inited)
            {
                return;
            }

            step();
        }
    }
}
