/*
 * Moves a projectile forward each physics step and destroys it, with an optional effect, when it
 * hits a Player-tagged object or a static one; players also receive a Damage message.
 */
using UnityEngine;

public class SimpleProjectile : MonoBehaviour
{
    public float speed = 10f;
    public float damage = 20;
    public GameObject explodeFxPrefab;


    void FixedUpdate ()
    {
        //you can also use CharacterController.Move
        transform.Translate ( Vector3.forward * speed * Time.fixedDeltaTime, Space.Self );
    }

    //OnTriggerEnter requires Collider.isTrigger to be checked
    private void OnTriggerEnter ( Collider other )
    {
        if ( other.tag == "Player" )
        {
            // SendMessageUpwards calls Damage on the hit object and its parents, and
            // DontRequireReceiver avoids an error when none of them has that method.
            other.SendMessageUpwards ( "Damage", damage, SendMessageOptions.DontRequireReceiver );
            Explode ();
        }
        else if ( other.gameObject.isStatic )
        {
            Explode ();
        }
    }

    /// <summary>
    /// Handles non-trigger contacts the same way as the trigger handler does, so either collider
    /// setup works.
    /// </summary>
    private void OnCollisionEnter ( Collision col )
    {
        if ( col.transform.tag == "Player" )
        {
            col.transform.SendMessageUpwards ( "Damage", damage, SendMessageOptions.DontRequireReceiver );
            Explode ();
        }
        else if ( col.collider.gameObject.isStatic )
        {
            Explode ();
        }
    }

    //object needs rigidbody+iskinematic for OnCollision and RB+isTrigger for OnTrigger 
    private void Explode ()
    {
        if ( explodeFxPrefab )
        {
            Instantiate ( explodeFxPrefab, transform.position, Quaternion.identity );
        }

        Destroy ( this.gameObject );
    }
}
