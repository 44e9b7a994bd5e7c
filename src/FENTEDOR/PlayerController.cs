/*
 * Feeds the local player's input to its PlayerEntity each frame, either steering and driving from
 * the horizontal and vertical axes or facing the mouse's point on walkable ground and driving
 * forward, after removing itself at start in multiplayer from avatars this client does not own.
 */
using UnityEngine;
using UnityEngine.Networking;
using Photon.Realtime;
using Photon.Pun;

namespace FENTEDOR {

[RequireComponent(typeof(Rigidbody),typeof(PlayerEntity),typeof(PhotonView))]
public class PlayerController : MonoBehaviour {
	private PlayerEntity pentity;
	private PhotonView photonView;

	[SerializeField] private LayerMask walkableArea;

	public enum NavType{Keys, Mouse};
	private NavType navType = NavType.Keys;

	void Start(){
		
		if(Game.s.isMultiplayer){
			photonView = GetComponent<PhotonView>();
			if(!photonView.isMine){ //is the enemy player's avatar
				print(photonView.viewID+" is not mine, so removing PlayerController");
				Destroy(this);
				return;
			}
		}

		pentity = GetComponent<PlayerEntity>();
		
		PlayerCamera.s.assignTarget(transform);
		if(navType == NavType.Mouse && walkableArea.value == 0){
			Debug.LogError("walkable area is not assigned!");
		}
	}

	void Update(){
		if(navType == NavType.Keys){
			steer(Input.GetAxis("Horizontal"), Input.GetAxisRaw("Horizontal"));
			drive(Input.GetAxis("Vertical"), Input.GetAxisRaw("Vertical"));
		}else if(navType == NavType.Mouse){
			
			RaycastHit hit;
			if(Physics.Raycast(PlayerCamera.s.cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, walkableArea)){
				Vector3 target = hit.point;
				// Flattening the target to the player's height keeps LookAt turning only about the
				// vertical axis.
				target.y = transform.position.y;

				transform.LookAt( target );
				
				pentity.drive(1f,1f);
			}
			
		}
	}

	private void steer(float amount, float amountRaw){
		pentity.steer(amount,amountRaw);
	}

	private void drive(float amount,float amountRaw){
		pentity.drive(amount,amountRaw);
	}
}

}
