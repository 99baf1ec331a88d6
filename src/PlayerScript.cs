/*
 * Base player behaviour that holds the fire-rate state, bullet prefab and muzzle for subclasses.
 * It turns the owned player to match the main camera and syncs position and heading over the
 * network.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerScript : MonoBehaviour {
	public float fireRate=0.5f;
	/// <summary>
	/// Earliest Time.time at which another shot may be fired; it is protected so subclasses share
	/// it.
	/// </summary>
	protected float nextFire;

	public GameObject bullet;
	public Transform shootFrom;
	
	private SwithAnimationByPosition animScript;

	void Start () {
		animScript = this.GetComponentInChildren<SwithAnimationByPosition>();
	}
	
	void crackFire(){
		if(Input.GetButton("Fire1") && Time.time > nextFire){
			nextFire = Time.time + fireRate;
		}
	}

	void Update () {
		if(networkView.isMine){
			this.transform.rotation = Camera.mainCamera.transform.rotation;
		}
	}
	
	void OnSerializeNetworkView( BitStream stream ,NetworkMessageInfo info){
		if(stream.isWriting){
			Vector3 pos = this.transform.position;
			Vector3 newHeadRotation = this.transform.rotation.eulerAngles;
			// Pitch is zeroed so other peers see the body rotate only around the vertical axis.
			newHeadRotation.x = 0;
			stream.Serialize(ref pos);
			stream.Serialize(ref newHeadRotation);
		}else{
			Vector3 pos = this.transform.position;
			Vector3 newHeadRotation = this.transform.rotation.eulerAngles;
			
			stream.Serialize(ref pos);
			stream.Serialize(ref newHeadRotation);
			
			this.transform.position = pos;
			this.transform.eulerAngles = newHeadRotation;
		}
	}
}
