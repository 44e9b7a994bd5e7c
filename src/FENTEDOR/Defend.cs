/*
 * Keeps one shield's health clamped between zero and the settings' maximum and, on every write,
 * tints the owner's energy-shield material and drops the owner's shielded flag at zero, so the
 * owner must be assigned, as DefendContainer does right after instantiating it, before Start fills
 * the shield.
 */
using Photon.Realtime;
using Photon.Pun;
using UnityEngine;
using FENTEDOR;

namespace FENTEDOR {
public class Defend : Item {

	[Space(20)]
	public DefendSettings defendSettings;
	private PlayerEntity ownerEntity;
	private float _shieldHealth;

	private float shieldHealth{
		get{
			return _shieldHealth;
		}
		set{
			_shieldHealth = Mathf.Clamp( value, 0, defendSettings.maxShieldHealth);
          Material mat = ownerEntity.energyShieldObj.transform.GetChild(0).GetComponent<Renderer>().material;

          Color c = mat.GetColor("_MainColor");
          // Red rises as health falls on a fixed scale of 100: health 75 gives red 0.25, and
          // health 0 gives red 1.
          Color newColor = new Color(1 - _shieldHealth/100f, c.g, c.b, c.a);
          mat.SetColor("_MainColor", newColor);

          if(ownerEntity.isShielded){
            print(name+"  _shieldHealth: "+_shieldHealth+"  clr="+newColor);
          }
          
          if(ownerEntity.isShielded && _shieldHealth == 0){
            ownerEntity.isShielded = false;
          }
        }
	}

  private void Start(){
    shieldHealth = defendSettings.maxShieldHealth;
  }

	public void assignOwnerEntity(PlayerEntity pentity){
        ownerEntity = pentity;
    }

	public void rechargeOneTurn(){
        if(ownerEntity){
            shieldHealth += defendSettings.shieldRecoveryRate;
        }
    }

    public void addHealth(float amount){
      shieldHealth += amount;
    }
}

}
