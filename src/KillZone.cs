/*
 * Anything entering this trigger with a HealthScript takes 10000 damage, enough to kill it.
 */
using UnityEngine;

public class KillZone : MonoBehaviour {

	void OnTriggerEnter (Collider collider){
		HealthScript healthObject  = collider.GetComponent<HealthScript>();
		if(healthObject != null){
			healthObject.takeDamage(10000);
		}
	}
}
