using UnityEngine;

public class GameManager : MonoBehaviour {
	public SpawnPoint[]  spawnPoints;

	public Vector3 getNewPos(){
		SpawnPoint sp =randomFreeSpawnpoint();
		return sp.spawn();
	}
	SpawnPoint randomFreeSpawnpoint(){
		if(spawnPoints.Length>0){
			int r=0;
			do {
				r = (int)(Random.value*spawnPoints.Length);
			}while(!spawnPoints[r].awalable());
			return spawnPoints[r];
		}
		return null;
	}
}
