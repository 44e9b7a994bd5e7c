/*
 * A pickup object that records who holds it, plays a pickup sound, optionally heals the holder,
 * and hands itself to the holder's equipment. Items marked vanishOnPickup are hidden and made
 * non-physical while held and restored when dropped.
 */
using UnityEngine;

namespace FENTEDOR {

    public class Item : MonoBehaviour {

        public ItemSettings settings;
        public PlayerEntity owner { get; private set; }
        public AudioClip pickupSnd;
        public bool vanishOnPickup;
        public float healOnPickup;
        
        /// <summary>
        /// Owner is set before anything else so the equipment Pickup call sees it. The heal only
        /// runs for a positive healOnPickup; zero or negative values skip it.
        /// </summary>
        public virtual void Pickup( PlayerEntity owner ){
            this.owner = owner;

            if( pickupSnd ){
                GetComponent<AudioSource>().PlayOneShot( pickupSnd );
            }

            if( vanishOnPickup ) {
                setPhysical( !vanishOnPickup );
            }

            if( healOnPickup > 0 ) {
                owner.addHealth( healOnPickup, InjuryCause.None, null );
            }

            if( owner.equipment ) {
                owner.equipment.Pickup( this );
            }
        }


        /// <summary>
        /// Expects a current owner with equipment; the owner is cleared only after the equipment
        /// has been told to drop this item.
        /// </summary>
        public virtual void Drop() {
            print ("Item.drop()" );
            owner.equipment.Drop( this );
            owner = null;
            
            if( vanishOnPickup ) {
                setPhysical( vanishOnPickup );
            }
        }


        /// <summary>
        /// Toggles the item's visible and physical presence together: children, renderer, colliders
        /// and light follow b, while the rigidbody turns kinematic when hidden so it stops
        /// simulating.
        /// </summary>
        void setPhysical( bool b ) {
            foreach( Transform child in transform ) {
                child.gameObject.SetActive( b );
            }
            if( GetComponent<Renderer>() ) {
                GetComponent<Renderer>().enabled = b;
            }
            foreach( Transform child in transform ) {
                child.gameObject.SetActive( b );
            }
            GetComponent<Rigidbody>().isKinematic = !b;
            foreach( Collider coll in GetComponents<Collider>() ) {
                coll.enabled = b;
            }
            Light light = GetComponent<Light>();
            if( light ) {
                light.enabled = b;
            }
        }
        
    }
}
