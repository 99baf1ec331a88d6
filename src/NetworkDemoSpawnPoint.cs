/*
 * Creates a networked player at this object's position when this peer starts a server, connects,
 * or presses Fire2, and clears RPCs and objects when peers leave. The local copy gets input, hides
 * its own mesh, takes this object's GameManager for respawns and carries the main camera.
 */
using UnityEngine;

public class NetworkDemoSpawnPoint : MonoBehaviour {	
	public GameObject playerPrefab; 
	public Component playerT;

	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Fire2")){
			// Fire2 does not spawn while Network.player prints as -1.
			if(Network.player.ToString() != "-1"){
				SpawnPlayer();	
			}
		}
	}
	
	void OnServerInitialized(){
		SpawnPlayer();
		Debug.Log("Server Initialized");
	}
	
	void OnConnectedToServer(){
		SpawnPlayer();
		Debug.Log("Connected to Server");
	}
		 
	void OnPlayerDisconnected(NetworkPlayer player){
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}
	
	void OnDisconnectedFromServer(NetworkDisconnection info){
		Network.RemoveRPCs(Network.player);
		Network.DestroyPlayerObjects(Network.player);
		// Reloading the current level resets the scene after the local cleanup.
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
	[RPC]
	void SpawnPlayer(){
		GameObject newSpieler = (GameObject)Network.Instantiate(playerPrefab,transform.position,transform.rotation,0);
		
		// Input is switched off first and switched on again only when Network.player is not -1.
		newSpieler.GetComponent<FPSInputController>().enabled = false;
		if(Network.player.ToString() != "-1" ){
			newSpieler.GetComponent<FPSInputController>().enabled=true;
			newSpieler.GetComponent<MouseLook>().enabled=true;  
			newSpieler.GetComponent<CharacterMotor>().enabled=true;
			
			newSpieler.GetComponentInChildren<MeshRenderer>().enabled = false;
			Transform camPos=newSpieler.transform.Find("CamPos");
			newSpieler.GetComponent<HealthScript>().manager = GetComponent<GameManager>();

			Camera.mainCamera.transform.position =camPos.position;
			Camera.mainCamera.transform.rotation =camPos.rotation;
			// Parenting the camera to the new player makes it follow that player's movement.
			Camera.mainCamera.transform.parent = newSpieler.transform;
		}
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "net.png"); 
	}
}
