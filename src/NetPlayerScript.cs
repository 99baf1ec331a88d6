/*
 * Drives the player's view, shooting and HUD, and syncs its transform over the network. Input,
 * firing and the GUI run only offline or on the peer that owns the networkView. Firing is limited
 * by fireRate and blocked at zero health. OnSerializeNetworkView sends position and heading from
 * the owner and applies them on other peers.
 */
using UnityEngine;


public class NetPlayerScript : MonoBehaviour {

	private Rect guiPos = new Rect(0,0,Screen.width,Screen.height);
	public Texture2D normalHand;
	public Texture2D firelHand;
	public Texture2D hitTexture;
	public Texture2D deathTexture;
	public Rect healthpos;
	public GUISkin style;

	private HealthScript healthScript;

	public float fireRate=0.5f;
	protected float nextFire;

	public GameObject bullet;
	public Transform shootFrom;
	

	private SwithAnimationByPosition animScript;

	void Start () {
		animScript = this.GetComponentInChildren<SwithAnimationByPosition>();
		healthScript = GetComponent<HealthScript>();
	}
	
	void crackFire(){
		if(Input.GetButton("Fire1") && Time.time > nextFire){
			nextFire = Time.time + fireRate;
		}
	}

	void Update () {
		if(Network.peerType == NetworkPeerType.Disconnected || networkView.isMine){
			this.transform.rotation = Camera.mainCamera.transform.rotation;
			
			// nextFire is set before shooting, so with fireRate 0.5 the next shot is possible just
			// over half a second later.
			if(Input.GetButton("Fire1") && Time.time > nextFire && healthScript.getCurrentHealth()>0){
				nextFire = Time.time + fireRate;
				shoot();
			}
		}
	}

	[RPC]
	void shoot(){
		if(Network.peerType == NetworkPeerType.Disconnected){
				Object.Instantiate(bullet,shootFrom.position,shootFrom.rotation);
		}else{
				Network.Instantiate(bullet,shootFrom.position,shootFrom.rotation,0);
		}
		animScript.playShoot();

	}



	void OnGUI(){
		if(Network.peerType == NetworkPeerType.Disconnected || networkView.isMine){
			
			GUI.skin = style;
			int hp = healthScript.getCurrentHealth();
			// Overkill damage can push health below zero, so the label is clamped to 0.
			hp=(hp<0)?0:hp;
			GUI.Label(new Rect(healthpos.x*Screen.width,
			                        healthpos.y*Screen.height,
			                        healthpos.width*Screen.width,
			                        healthpos.height*Screen.height),  hp+"%" );
			
			// The firing hand shows for fireRate minus 0.1 seconds after a shot, which is 0.4
			// seconds at the default rate.
			if(nextFire-.1f > Time.time ){
				GUI.DrawTexture(guiPos, firelHand);
			}else{
				GUI.DrawTexture(guiPos, normalHand);
			}
			
			// The death overlay takes priority over the hit flash.
			if(healthScript.getCurrentHealth()<=0){
				GUI.DrawTexture(guiPos, deathTexture);
			}else if(healthScript.isHit()){
				GUI.DrawTexture(guiPos, hitTexture);
			}
			
		}
	}

	
	void OnSerializeNetworkView( BitStream stream ,NetworkMessageInfo info){
		if(stream.isWriting){
			Vector3 pos = this.transform.position;
			Vector3 newHeadRotation = this.transform.rotation.eulerAngles;
			// Pitch is dropped so remote copies turn only around the vertical axis.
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
