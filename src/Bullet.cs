/*
 * A projectile: Start pushes it forward once, and it destroys itself after maxLiveTime seconds or
 * on its first collision, dealing strength damage to any HealthScript on the collider it hits.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	private float creationTime;

	public float speed = 100;
	public int strength = 40;

	public float maxLiveTime = 50f;

	void Start () {
		rigidbody.AddRelativeForce(Vector3.forward*speed);
		creationTime = Time.time;
	}

	void Update () {
		if(Time.time > creationTime + maxLiveTime){
			Object.Destroy(gameObject);
		}
	}

	void OnCollisionEnter (Collision   collision){
		HealthScript h = collision.collider.GetComponent<HealthScript>();
		if(h!=null){
			h.takeDamage(strength);
		}
		Object.Destroy(gameObject);
	}
}
