/*
 * Creates one Defend per non-null loadout template when it wakes, parents it here and gives it the
 * PlayerEntity found above, which in turn is given this container. Damage and healing calls then
 * fan out over every instance. Absorption compounds, with each shield multiplying the amount by
 * one minus its armor.
 */
using System.Collections.Generic;
using UnityEngine;
using FENTEDOR;

namespace FENTEDOR {
public class DefendContainer : MonoBehaviour {

	private PlayerEntity ownerEntity;

    private List<Defend> activeDefends = new List<Defend>();

	public Defend[] loadout;

	public bool canDefend{get{return activeDefends.Count > 0; }}

	void Awake(){
        ownerEntity = transform.GetComponentInParent<PlayerEntity>();
        ownerEntity.defendContainer = this;

        //instantiate the defends
		foreach(Defend defendTemplate in loadout){
			if(defendTemplate == null) continue;

			var defendObj = Instantiate(defendTemplate.gameObject);
			defendObj.transform.parent = this.transform;
            Defend defInst = defendObj.GetComponent<Defend>();
            defInst.assignOwnerEntity( ownerEntity );

            activeDefends.Add(defInst);
		}
    }

    public void absorbProjectile(ref float amount){
        foreach(Defend defend in activeDefends){
            // Two shields with armor 0.5 turn 40 into 10; with no instances the amount is
            // unchanged.
            amount = amount * (1 - defend.defendSettings.shieldArmorProjectile);
        }
    }

    public void absorbHeat(ref float amount){
        foreach(Defend defend in activeDefends){
            amount = amount * (1 - defend.defendSettings.shieldArmorHeat);
        }
    }

    public void rechargeAllDefends(){
      foreach(Defend defend in activeDefends){
        defend.rechargeOneTurn();
      }
    }

    public void addHealth(float amount){
      foreach(Defend defend in activeDefends){
        defend.addHealth(amount);
      }
    }

}

}
