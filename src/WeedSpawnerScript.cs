/*
 * Keeps a weed field drawn as particles. After a short startup wait it lays the system's particles
 * out on a grid, then regrows burned weeds one at a time. Indexes of burned particles arrive in
 * burnedWeedIndexes, and Update calls Respawn whenever unpaused game time passes nextRespawnTime.
 * Respawn restores the first index's color and schedules the next one, speeding up between
 * respawns and inserting longer pauses chosen by ChooseRestartRespawnTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeedSpawnerScript : MonoBehaviour {
	
	public GameObject weed;
	
	public ParticleSystem particleSystem;
	public bool respawnWholeField;
	
	public List<int> burnedWeedIndexes = new List<int>();
	
	float yPos;
	
	int totalParticleCount;
	
	int totalParticleIndex;
	
	ParticleSystem.Particle[] spawnedWeedParticles = new ParticleSystem.Particle[2000];
	
	float gameTime;
	
	bool isPaused;
	
	bool shouldRestartTimer;
	float longDelayTime;
	
	float nextRespawnTime;
	
	int xMax = 39;
	float xDist = 1.6f;
	
	int zMax = 47;
	float zDist = 1.9f;
	
	float bottom = -42f;
	
	float xPos = -30f;
	float zPos = 1.8f;
	
	float delayTime = 0.2f;
	
	void OnPauseGame() {
		isPaused = true;
	}
	
	void OnResumeGame() {
		isPaused = false;
	}
	
	void Start () {
		zPos = bottom;
		
		StartCoroutine(StartDelay());
		
		particleSystem.GetComponent<Renderer>().material.renderQueue = 2800;
	}
	
	void Respawn() {
		// With nothing burned, this returns at once without moving nextRespawnTime, so the first
		// burned weed regrows on the next unpaused frame.
		if (burnedWeedIndexes.Count <= 0) return;
		
		// A gap of more than 15 units to the next burned weed ends the quick run with a long
		// pause.
		if (burnedWeedIndexes.Count > 1 && Vector3.Distance(spawnedWeedParticles[burnedWeedIndexes[1]].position, spawnedWeedParticles[burnedWeedIndexes[0]].position) > 15f) {
			shouldRestartTimer = true;
		}
		
		totalParticleCount = particleSystem.GetParticles(spawnedWeedParticles);
		
		ParticleSystem.Particle p = spawnedWeedParticles[burnedWeedIndexes[0]];
		float randColor = Random.Range(0f, 1f);
		p.color = new Color(randColor, randColor, randColor, 1f);
		
		spawnedWeedParticles[burnedWeedIndexes[0]] = p;
		
		burnedWeedIndexes.RemoveAt(0);
		
		particleSystem.SetParticles(spawnedWeedParticles, totalParticleCount);
		
		delayTime -= 0.01f;
		if (delayTime < 0f) {
			delayTime = 0f;
		}
		
		// Example: when a gap triggers this with 15 indexes left, the pause is 5 s; with one or
		// none left it is 10 s. In either case delayTime restarts at 0.2.
		if (shouldRestartTimer || burnedWeedIndexes.Count <= 1) {
			shouldRestartTimer = false;
			longDelayTime = ChooseRestartRespawnTime();
		
			delayTime = 0f;
		
			nextRespawnTime = gameTime + delayTime + longDelayTime;
		
			delayTime = 0.2f;
		} else {
			nextRespawnTime = gameTime + delayTime;
		}
	}
	
	void Update() {
		if (isPaused) return;
		
		gameTime += Time.deltaTime;
		
		if (gameTime > nextRespawnTime) {
			Respawn();
		}
	}
	
	/// <summary>
	/// The grid is 39 by 47, or 1833 particles, within the 2000-entry buffer. x runs from -30 in
	/// steps of 1.6, zPos fills the position's y component from -42 in steps of 1.9, and yPos
	/// supplies z.
	/// </summary>
	void SnapToGrid() {
		for (int x = 0; x < xMax; x++) {
			for (int z = 0; z < zMax; z++) {
				float ranFloat = Random.Range(-0.2f, 0.2f);
				
				Quaternion rot = Quaternion.Euler(new Vector3(Random.Range(-25f, 25f), Random.Range(-25, 25), Random.Range(-16f, 16f)));
				
				spawnedWeedParticles[totalParticleIndex].position = new Vector3(xPos + ranFloat, zPos, yPos);
				spawnedWeedParticles[totalParticleIndex].axisOfRotation = Vector3.down;
				spawnedWeedParticles[totalParticleIndex].rotation = Random.Range(-25, 25);
				
				zPos += zDist;
				totalParticleIndex++;
			}
			
			xPos += xDist;
			zPos = bottom;
		}
		
		// Only the first totalParticleCount entries, as read in StartDelay, are written back, so
		// the grid covers only the particles the system had emitted.
		particleSystem.SetParticles(spawnedWeedParticles, totalParticleCount);
	}
	
	float ChooseRestartRespawnTime() {
		float returnNum = 0;
		if (burnedWeedIndexes.Count < 10) {
			returnNum = 10f;
		} else if (burnedWeedIndexes.Count < 20) {
			returnNum = 5f;
		} else if (burnedWeedIndexes.Count < 30) {
			returnNum = 3f;
		} else if (burnedWeedIndexes.Count < 70) {
			returnNum = 1f;
		} else if (burnedWeedIndexes.Count < 120) {
			returnNum = 0.5f;
		} else if (burnedWeedIndexes.Count >= 120) {
			returnNum = 0.05f;
		}
		return returnNum;
	}
	
	IEnumerator StartDelay() {
		yield return new WaitForSeconds(0.01f);
		
		totalParticleCount = particleSystem.GetParticles(spawnedWeedParticles);
		
		SnapToGrid();
	}
	
}
