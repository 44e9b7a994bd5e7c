/*
 * Drives a physics-based car entity: in FixedUpdate the owning client turns steering input into
 * yaw spin, pushes the rigidbody forward with optional turbo, caps its speed and keeps it upright.
 * Respawn, callable over the network, restores the collider, control and engine trail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

using Martian;

namespace FENTEDOR
{
    public class Car : PlayerEntity
    { 
        public float MaxSpeed = 100;
        public override bool canShoot { get; }

        [Range(0, 1)]
        [SerializeField]
        private float dampAngVel = 0.1f;

        public bool alwaysThrottle;
        
        public GameObject EngineTrail;

        /// <summary>
        /// FixedUpdate skips all input and physics while this is false; Respawn sets it back to
        /// true.
        /// </summary>
        private bool controllable = true;


        // Start is called before the first frame update
        public void Start()
        {
            base.Start();
        }

        public void FixedUpdate()
        {
            // In multiplayer only the instance this client owns runs the physics below.
            if (Game.s.isMultiplayer && !photonView.isMine)
            {
                return;
            }

            if (!controllable)
            {
                return;
            }

            if (steerInputRaw != 0)
            {
                rb.angularVelocity = Vector3.up * (steerInputRaw * steerSpeed);
            }
            else
            {
                // With no steering, yaw spin decays by the dampAngVel fraction each physics step
                // and pitch and roll spin are dropped, e.g. 2 rad/s at 0.1 becomes 1.8, then 1.62.
                rb.angularVelocity = new Vector3(0, rb.angularVelocity.y * (1 - dampAngVel), 0);
            }

            if (alwaysThrottle)
            {
                driveInput = 1;
            }

            // Force is speed times 1000, times turboCoef while turbo is held, then times
            // driveInput and the fixed timestep.
            float actualSpeed = 1000 * speed;
            if (InputManager.s.GetTurbo())
            {
                actualSpeed *= turboCoef;
            }

            rb.AddRelativeForce(Vector3.forward * driveInput * actualSpeed * Time.fixedDeltaTime);
            
            // Clamps the whole velocity, vertical part included, to MaxSpeed while keeping its
            // direction.
            if (rb.velocity.magnitude > MaxSpeed)
            {
                rb.velocity = rb.velocity.normalized * MaxSpeed;
            }

            //DO NOT ALLOW EULER ROTATION ON X or Z
            transform.localEulerAngles = new Vector3(0, transform.localEulerAngles.y, 0);
        }

        IEnumerator WaitForRespawn()
        {
            yield return new WaitForSeconds(3f);
        }

        [PunRPC]
        public void Fire(Vector3 position, Quaternion rotation, PhotonMessageInfo info)
        {
            print("TODO:  move Car.Fire to gun!");
        }

        [PunRPC]
        public void Respawn()
        {
            //Set these to be active so they can be seen and used by the player
            bodyCol.enabled = true;
            controllable = true;
            EngineTrail.SetActive(true);
        }

    }
}
