/*
 * Tracks hit points for a player or target. takeDamage lowers them and opens a short window that
 * isHit reports. At zero, takeDamage freezes the object and plays the death animation, and after
 * two seconds reSpawn restores health and moves the object to a position from manager.
 */
using UnityEngine;
using System.Collections;

public class HealthScript : MonoBehaviour {
	public GameManager manager;

	public int health = 100;
	public float seeHit=.2f;

	private int _inhealth;
	private SwithAnimationByPosition animScript;

	private float hitTime;

	void Start () {
		animScript = this.GetComponentInChildren<SwithAnimationByPosition>();
		reset();
	}
	void reset(){
		// Objects with a CharacterController get FPS input back, but only on the owning peer;
		// other objects get their collider re-enabled.
		if(this.collider is CharacterController){
			if(networkView.isMine)
				this.GetComponent<FPSInputController>().enabled=true;
		}else{
			this.collider.enabled =true;
		}
		_inhealth = health;
		animScript.reset();
	}
	
	public int getCurrentHealth(){
		return _inhealth;
	}

	public bool isHit(){
		return !( Time.time > hitTime+seeHit);
	}

	void preventMovment(){
		if(this.collider is CharacterController){
			this.GetComponent<FPSInputController>().enabled =false; 
		}else{
			this.collider.enabled =false; 
		}
	}

	IEnumerator reSpawn(){
		yield return new WaitForSeconds(2);
		
		reset();
		this.transform.position = manager.getNewPos();
		animScript.reset();
	}


	void kill(){
		_inhealth = 0;
	}
	bool isAlive(){
		return _inhealth > 0;
	}
	
	void playDeath(){
		animScript.playDeath();
	}
	
	public void takeDamage(int dmg){
		if(!isAlive())
			return;
		// Damage is subtracted only offline or on the owning peer, yet other peers still play the
		// hit animation. Example: from 100 health, three 40-damage bullets leave 60, then 20, then
		// -20, and the last hit triggers death.
		if(Network.peerType == NetworkPeerType.Disconnected || networkView.isMine)
			_inhealth -= dmg;
		
		
		if(isAlive()){
			animScript.playHit();
			hitTime = Time.time;
		}else{
			kill();
			preventMovment();
			playDeath();
			StartCoroutine("reSpawn");
		}
	}
}
