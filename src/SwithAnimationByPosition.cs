/*
 * Picks the character's animation clip from where the main camera stands relative to the
 * character's parent and from a timed action state. Each Update builds direction bit flags from
 * the camera's local position. While the action timer runs, it plays the hit, shoot or death clip
 * for that direction; otherwise it plays the walk clip, unless dead. reset returns to walking, and
 * OnSerializeNetworkView shares the action and its remaining time with other peers.
 */
using UnityEngine;


public class SwithAnimationByPosition : MonoBehaviour {

	/// <summary>
	/// Direction bits combine with OR, so diagonals are sums: FRONT plus LEFT is 3, and BEHIND plus
	/// RIGHT is 12.
	/// </summary>
	private const int FRONT = 1;
	private const int LEFT = 2;
	private const int BEHIND = 4;
	private const int RIGHT = 8;

	private const int FRONT_LEFT = 3;
	private const int FRONT_RIGHT = 9;
	private const int BEHIND_LEFT = 6;
	private const int BEHIND_RIGHT = 12;

	/// <summary>
	/// Values held in playAnimation; the timer never ends DEATH, only reset does.
	/// </summary>
	private const int WALK = 0;
	private const int DEATH = 1;
	private const int SHOOT = 2;
	private const int HIT = 3;

	private float hitAnimationTime = .5f;
	private float shootAnimationTime = .2f;
	private float deathAnimationTime = 2;


	/// <summary>
	/// Dead zone in local units: a camera offset within plus or minus angleDif on an axis adds no
	/// bit for that axis.
	/// </summary>
	public float angleDif;
	
	/// <summary>
	/// Time.time at which the current timed action ends.
	/// </summary>
	private float lastTime;
	private int direction = 0;

	public int playAnimation;

	void Start () {
		lastTime = Time.time;
	}

	public void reset(){
		playAnimation = WALK;
	}
	public void playDeath(){
		playAnimation = DEATH;
		// The death clip is driven for 2 seconds; after that, Turning starts nothing new until
		// reset.
		lastTime = Time.time+deathAnimationTime;
	}

	public void playShoot(){
		playAnimation = SHOOT;
		lastTime = Time.time+shootAnimationTime;
	}
	
	public void playHit(){
		playAnimation = HIT;
		lastTime = Time.time+hitAnimationTime;
	}
	
	void Update () {
		if(Camera.mainCamera!= null)
			Turning(Camera.mainCamera.transform.position);
	}



	//--------------------------------------------------------------------------
	#region animation
	void AddValue(int value){
		direction = direction | value;
	}
	void DebungDirection(Vector3 relativePosition){
		switch(direction){
		case FRONT:
			Debug.Log("FRONT x"+relativePosition.x+" z"+ relativePosition.z);
			break;
		case LEFT: 
			Debug.Log("LEFT z"+relativePosition.z+ " x"  + relativePosition.x);
			break;
		case BEHIND: 
			Debug.Log("BEHIND x"+relativePosition.x+ " z"  + relativePosition.z);
			break;
		case RIGHT: 
			Debug.Log("RIGHT z"+relativePosition.z+ " x"  + relativePosition.x);
			break;
			
		case FRONT_LEFT: 
			Debug.Log("FRONT_LEFT");
			break;
		case FRONT_RIGHT: 
			Debug.Log("FRONT_RIGHT");
			break;
		case BEHIND_LEFT: 
			Debug.Log("BEHIND_LEFT");
			break;
		case BEHIND_RIGHT: 
			Debug.Log("BEHIND_RIGHT");
			break;
		}
	}
	
	void WalkAnimation(){
		switch(direction){
		case FRONT:
			this.animation.Play("Forward");
			break;
		case LEFT:
			this.animation.Play("Left");
			break;
		case BEHIND:
			this.animation.Play("Behind");
			break;
		case RIGHT: 
			this.animation.Play("Right");
			break;
			
		case FRONT_LEFT: 
			this.animation.Play("ForwardLeft");
			break;
		case FRONT_RIGHT: 
			this.animation.Play("ForwardRight");
			break;
		case BEHIND_LEFT: 
			this.animation.Play("BehindLeft");
			break;
		case BEHIND_RIGHT: 
			this.animation.Play("BehindRight");
			break;
		}
	}
	
	void ShootAnimation(){
		switch(direction){
		case FRONT:
			this.animation.Play("ForwardShoot");
			break;
		case LEFT:
			this.animation.Play("LeftShoot");
			break;
		case BEHIND:
			this.animation.Play("BehindShoot");
			break;
		case RIGHT: 
			this.animation.Play("RightShoot");
			break;
			
		case FRONT_LEFT: 
			this.animation.Play("ForwardLeftShoot");
			break;
		case FRONT_RIGHT: 
			this.animation.Play("ForwardRightShoot");
			break;
		case BEHIND_LEFT: 
			this.animation.Play("BehindLeftShoot");
			break;
		case BEHIND_RIGHT: 
			this.animation.Play("BehindRightShoot");
			break;
		}
	}
	
	void HitAnimation(){
		switch(direction){
		case FRONT:
			this.animation.Play("ForwardHit");
			break;
		case LEFT:
			this.animation.Play("LeftHit");
			break;
		case BEHIND:
			this.animation.Play("BehindHit");
			break;
		case RIGHT: 
			this.animation.Play("RightHit");
			break;
			
		case FRONT_LEFT: 
			this.animation.Play("ForwardLeftHit");
			break;
		case FRONT_RIGHT: 
			this.animation.Play("ForwardRightHit");
			break;
		case BEHIND_LEFT: 
			this.animation.Play("BehindLeftHit");
			break;
		case BEHIND_RIGHT: 
			this.animation.Play("BehindRightHit");
			break;
		}
	}
	[RPC]
	void DeathAnimation(){
		Debug.Log("Kill");
		this.animation.Play("Death");
		
	}
	
	void Turning(Vector3 position) {
		
		// direction is rebuilt from zero each frame so old flags do not linger.
		direction = 0;

		// The camera position is converted into the parent's local frame, so this object must have
		// a parent. Example: with angleDif 1, x = -2 and z = 3 set LEFT and FRONT, giving
		// direction 3 and the ForwardLeft clip.
		Vector3 relativePosition = this.transform.parent.InverseTransformPoint(position);

		if(relativePosition.x  > angleDif)
			AddValue(RIGHT);
		else if(relativePosition.x  < -angleDif)
			AddValue(LEFT);

		if(relativePosition.z  > angleDif)
			AddValue(FRONT);
		else if(relativePosition.z  < -angleDif)
			AddValue(BEHIND);
		
		// If both offsets fall inside the dead zone, direction is 0, no case matches, and no new
		// clip starts.
		if(Time.time < lastTime){
			switch(playAnimation){
			case HIT:
				HitAnimation();
				break;
			case SHOOT:
				ShootAnimation();
				break;
			case DEATH:
				DeathAnimation();
				break;
			}
		}else if(playAnimation != DEATH){
			WalkAnimation();
		}

	}
	#endregion

	void OnSerializeNetworkView( BitStream stream ,NetworkMessageInfo info){
		if(stream.isWriting){
			int playAnimation = this.playAnimation;
			// The remaining time is sent rather than the end time, so each peer rebuilds it
			// against its own Time.time. The read order must match this write order.
			float lastTime = this.lastTime-Time.time;
			stream.Serialize(ref lastTime);
			stream.Serialize(ref playAnimation);
		}else{
		float lastTime=0;
		int playAnimation = 0;
		stream.Serialize(ref lastTime);
			stream.Serialize(ref playAnimation);
		this.lastTime = lastTime+Time.time;
		this.playAnimation = playAnimation;
	}
	}
}
