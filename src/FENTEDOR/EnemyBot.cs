/*
 * Moves a bot straight toward a target on a level plane each physics step, first the scene's first
 * Weapon and, once it picks up a weapon, the local client's current entity.
 */
using UnityEngine;

namespace FENTEDOR
{
    public class EnemyBot : PlayerEntity
    {
        public Transform target { get; private set; }
        public override bool canShoot { get; }


        protected override void Start()
        {
            base.Start();
            assignTarget(FindObjectOfType<Weapon>().transform);
        }


        public override void Pickup(Item item,GunHolder holder)
        {
            base.Pickup(item,holder);
            if(item.GetComponent<Weapon>())
            {
                assignTarget(Game.s.client.curEntity.transform);
            }
        }

        void assignTarget(Transform targetTrans)
        {
            target = targetTrans;
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            // The target's height is replaced by the bot's own so LookAt only yaws, and Translate
            // then moves along that facing at speed units per second.
            Vector3 levelTarget = target.position.newY(transform.position.y);
            transform.LookAt(levelTarget);
            transform.Translate(Vector3.forward * speed * Time.fixedDeltaTime);
        }
    }
}
