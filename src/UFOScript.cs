/*
 * Runs a UFO that first fills a pool of 60 aliens and then loops. Each cycle it flies in from a
 * random high point, drops aliens below itself via a raycast, flies away and waits before Init
 * restarts the cycle. Drop size and wait shrink as unpaused play time grows. The timer field is
 * decremented only in unpaused Update, and it drives the waits in both DropOffAliens and
 * DropOffTimer, so pausing holds them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UFOScript : MonoBehaviour {

	GameManagerScript gameManager;
	public GameObject alien;
	public GameObject beam;
	Vector3 target;
	public List<GameObject> alienPool = new List<GameObject>();
	
	AudioSource hoveringSFX;
	AudioSource passSFX;
	
	bool isDroppingOff;
	bool canDropOff;
	
	float timer;
	
	bool isPaused;
	
	float delayTime = 6f;
	
	bool didDropOffThree;
	
	void OnPauseGame() {
		isPaused = true;
	}
	
	void OnResumeGame() {
		isPaused = false;
	}
	
	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		
		hoveringSFX = this.GetComponent<AudioSource>();
		passSFX = gameManager.gameMusic.transform.FindChild("UFOPass_SFX").GetComponent<AudioSource>();
		
		StartCoroutine(SpawnInitialAliens());
		
		Init ();
	}
	
	void Init() {
		passSFX.Stop();
		passSFX.Play();
		
		hoveringSFX.Play();
		
		transform.position = new Vector3(Random.Range(-100f, 100f), 60f, Random.Range(0f, 140f));
		
		target = new Vector3(Random.Range(-30f, 30f), 20f, 69f);
		
		canDropOff = true;
		isDroppingOff = false;
	}

	void Update () {
		if (isPaused) return;
		
		timer -= Time.deltaTime;
		
		
		// canDropOff stays false from here until Init runs, so arriving triggers only one drop-off
		// per cycle.
		if (Vector3.Distance(transform.position, target) < 1f && !isDroppingOff && canDropOff) {
			canDropOff = false;
			isDroppingOff = true;
			StartCoroutine(DropOffAliens());
		}
		
		transform.Rotate(new Vector3(0f, 200f * Time.deltaTime, 0f));
	}
	
	void FixedUpdate() {
		if (isPaused) return;
		
		transform.position = Vector3.Lerp(transform.position, target, 3f * Time.deltaTime);
	}
	
	IEnumerator SpawnInitialAliens() {
		
		// Clones start 40 units below the origin and are deactivated only after 0.1 s, so at least
		// one frame passes while they are active.
		for (int i = 0; i < 60; i++) {
			GameObject clone = Instantiate(alien, Vector3.down * 40f, Quaternion.identity) as GameObject;
			clone.GetComponent<AlienScript>().ufo = this;
			
			alienPool.Add(clone);
		}
		
		yield return new WaitForSeconds(0.1f);
		
		foreach (GameObject o in alienPool) {
			o.SetActive(false);
		}
	}
	
	IEnumerator DropOffAliens() {
		passSFX.Stop();
		
		beam.SetActive(true);
		
		int alienCount = 2;
		
		float realTime = Time.timeSinceLevelLoad - gameManager.totalPauseTime;
		
		// Example: 70 s of unpaused play gives a 3 s wait and two aliens. From 300 to 600 s the
		// count alternates between three and two per drop, and beyond that it is always three.
		if (realTime < 20f) {
			delayTime = 5f;
		} else if (realTime < 60f) {
			delayTime = 4f;
		} else if (realTime < 80f) {
			delayTime = 3f;
		} else if (realTime < 100f) {
			delayTime = 2f;
		} else if (realTime < 150f) {
			delayTime = 1.5f;
		} else if (realTime < 300f) {
			delayTime = 1f;
		} else if (realTime < 600f) {
			delayTime = 1f;
			if (!didDropOffThree) {
				alienCount = 3;
				didDropOffThree = true;
			} else {
				didDropOffThree = false;
			}
		} else {
			delayTime = 1f;
			alienCount = 3;
		}
		
		RaycastHit hit;
		if (Physics.Raycast(transform.position, Vector3.down, out hit)) {
			for (int i = 0; i < alienCount; i++) {
				// Aliens line up 10 units apart along x, 4 units above the ground hit; if the ray
				// hits nothing, no alien spawns.
				Vector3 spawnPos = new Vector3(transform.position.x + i * 10, hit.point.y + 4f, hit.point.z);
				SpawnAlien(spawnPos, i);
			}
		}
		
		timer = 1f;
		while (timer > 0f) {
			yield return null;
		}
		
		passSFX.Play();
		
		beam.SetActive(false);
		
		target = new Vector3(Random.Range(-100f, 100f), 60f, Random.Range(0f, 140f));
		
		isDroppingOff = false;
		
		hoveringSFX.Stop();
		
		StartCoroutine(DropOffTimer());
	}
	
	void SpawnAlien(Vector3 pos, int i) {
		if (gameManager.didEnd) return;
		
		if (alienPool.Count == 0) {
			print ("alien instance");
			GameObject newAlien = Instantiate(alien, pos, Quaternion.Euler(new Vector3(0, 180f, 0f))) as GameObject;
			AlienScript alienScript = newAlien.GetComponent<AlienScript>();
			
			alienScript.Start();
			
			alienScript.ufo = this;
			
			// Adding i gives aliens from the same drop-off different seeds even when the tick
			// count has not changed.
			alienScript.Init ((int)System.DateTime.Now.Ticks + i);
		} else {
			alienPool[0].SetActive(true);
			alienPool[0].transform.position = pos;
			alienPool[0].GetComponent<AlienScript>().Init((int)System.DateTime.Now.Ticks + i);
			
			alienPool.RemoveAt(0);
		}
	}
	
	IEnumerator DropOffTimer() {
		timer = delayTime;
		// Together the two loops wait delayTime seconds of unpaused time.
		while (timer > delayTime - 1f) {
			yield return null;
		}
		while (timer > 0f) {
			yield return null;
		}
		
		// Init moves the UFO at once to a new random start point.
		Init();
	}
}
