/*
 * Exposes a ufo object slot and private spawn settings; Start and Update are empty.
 */
using UnityEngine;

public class UFOSpawnerScript : MonoBehaviour {
	
	public GameObject ufo;
	UFOScript ufoScript;
	float spawnDelay = 6f;
	bool willSpawn = true;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
}
