/*
 * Records when it was last used and stays unavailable for blockedTime seconds. Used at t=10 with
 * blockedTime 1, it becomes available once Time.time passes 11.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
	public float blockedTime = 1;
	private float lastTimeSpawnd = 0;

	public Vector3 spawn(){
		lastTimeSpawnd = Time.time;
		return this.transform.position;
	}

	public bool awalable(){
		return Time.time > lastTimeSpawnd + blockedTime;
	}

	void OnDrawGizmos() {
		if(awalable()){
			Gizmos.DrawIcon(transform.position, "spownOn.png"); 
		}else{
			Gizmos.DrawIcon(transform.position, "spownOff.png"); 
		}
		
	}
}
