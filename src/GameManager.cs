/*
 * Hands out respawn positions by picking a random spawn point, preferring one whose block time has
 * expired; if every point is blocked, any point may be picked.
 */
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
			bool free=false;
			foreach(SpawnPoint s in spawnPoints) free |= s.awalable();
			do {
				r = Random.Range(0,spawnPoints.Length);
			}while(free && !spawnPoints[r].awalable());
			return spawnPoints[r];
		}
		return null;
	}
}
