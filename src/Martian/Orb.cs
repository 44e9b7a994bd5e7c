/*
 * Pulls a pickup toward the game's live client and hands it over on contact. It starts with a
 * random velocity. Each physics step, while the client is in range, it is pulled toward the client
 * with damping. Once close, it plays a sound and passes itself to the client's current entity.
 * After deathDelay it is destroyed, or, with a positive respawnDelay, goes to BoostManager, which
 * can later call respawn.
 */
using FENTEDOR;
using UnityEngine;

namespace Martian
{
    public class Orb : MonoBehaviour
    {
        public float deathDelay = 1f;
        public float absorbSndVol = 1f;
        [Header("Audio")]
        public AudioClip[] absorbSnds;

        [Header("Forces")]
        public float explodeForce = 3500f;
        public float suckForce = 6000f;
        public float distThresh = 4000f;
        public float absorbDist = 50f;
        [Range(0,1)]
        public float damp = 0.2f;

        [Header("Benefits")]
        public float replenishHealth = 10f;
        public float replenishTurbo = 10f;

        bool alive = true;
        public float respawnDelay;

        Vector3 startPos;
        Rigidbody rb;
        Transform tf;

        void Start()
        {
            tf = transform;
            startPos = tf.position;
            // Squared once so FixedUpdate can compare it with sqrMagnitude; 4000 becomes
            // 16,000,000.
            distThresh *= distThresh; // sqr
            rb = GetComponent<Rigidbody>();
            // Each axis gets a value in -0.5..0.5 times explodeForce, so up to 1750 per axis at
            // the default.
            if(explodeForce > 0f) rb.velocity = new Vector3(Random.value-.5f, Random.value-.5f, Random.value-.5f) * explodeForce;
        }

        void FixedUpdate()
        {
            if(alive == false)
                return;

            if(Game.s.hasClient == false || Game.s.client.isAlive == false)
                return;

            Vector3 dir;
            try
            {
                dir = Game.s.client.tf.position - rb.position;
            }catch{
                return;
            }
            float sqrDist = dir.sqrMagnitude;

            if(sqrDist < distThresh)
            {
                rb.isKinematic = false;
                // absorbDist is compared with the squared distance, so 50 means about 7.07 units.
                if(sqrDist < absorbDist)
                {
                    if(absorbSnds.Length > 0)
                        Audio.Play(absorbSnds[Random.Range(0, absorbSnds.Length)], absorbSndVol);
                    Game.s.client.curEntity.suckOrb(this);
                    // Cleared at once so the orb is not absorbed again while waiting for die.
                    alive = false;
                    if(deathDelay > 0f) Invoke("die", deathDelay);
                    else die();
                } else {
                    rb.AddForce(dir.normalized * suckForce);
                    // With damp 0.2, each step keeps 80% of the velocity after the pull.
                    rb.velocity *= (1 - damp);
                }
            }
        }

        void die()
        {
            if(respawnDelay > 0)
            {
                BoostManager.s.absorb(this);
            }else{
                Destroy(gameObject);
            }
        }

        public void respawn()
        {
            alive = true;
            tf.position = startPos;
            rb.velocity = Vector3.zero;
            gameObject.SetActive(true);
        }
    }
}
