/*
 * Player subclass that fires on Fire1 without an ownership check, spawning bullets locally when
 * offline or over the network when connected. It draws the health, weapon and damage HUD from the
 * required HealthScript.
 */
using UnityEngine;

[RequireComponent(typeof(HealthScript))]
public class UserScript : PlayerScript {


	private Rect guiPos = new Rect(0,0,Screen.width,Screen.height);
	public Texture2D normalHand;
	public Texture2D firelHand;
	public Texture2D hitTexture;
	public Texture2D deathTexture;
	public Rect healthpos;
	public GUISkin style;
	
	private HealthScript healthScript;

	void Start () {
		healthScript = GetComponent<HealthScript>();
	}

	void Update () {
		
		// Firing stops at zero health, and the inherited nextFire spaces shots by fireRate.
		if(Input.GetButton("Fire1") && Time.time > nextFire && healthScript.getCurrentHealth()>0){
			nextFire = Time.time + fireRate;
			shoot();
		}
	}
	[RPC]
	void shoot(){
		if(Network.peerType == NetworkPeerType.Disconnected){
			Object.Instantiate(bullet,shootFrom.position,shootFrom.rotation);
		}else{
			Network.Instantiate(bullet,shootFrom.position,shootFrom.rotation,0);
		}
	}

	void OnGUI(){
		
		GUI.skin = style;
		int hp = healthScript.getCurrentHealth();
		// Overkill damage can leave health negative, so the displayed value is clamped at 0.
		hp=(hp<0)?0:hp;
		GUI.Label(new Rect(healthpos.x*Screen.width,
		                        healthpos.y*Screen.height,
		                        healthpos.width*Screen.width,
		                        healthpos.height*Screen.height),  hp+"%" );
		
		if(nextFire-.1f > Time.time ){
			GUI.DrawTexture(guiPos, firelHand);
		}else{
			GUI.DrawTexture(guiPos, normalHand);
		}
		
		if(healthScript.getCurrentHealth()<=0){
			GUI.DrawTexture(guiPos, deathTexture);
		}else if(healthScript.isHit()){
			GUI.DrawTexture(guiPos, hitTexture);
		}
	}
}
