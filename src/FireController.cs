using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class FireController : MonoBehaviour {
	
	public GameObject smoke;
	public GameObject fireBall;
	public ParticleSystem weedParticles;
	public ParticleSystem fireParticles;
	public ParticleSystem outOfFireEffect;
	public ParticleSystem bonusBarEffect;
	public GameObject powerBar;
	public GameObject asteroidBar;
	public GameObject bonusBar;
	public GameObject asteroid;
	public GameObject bonusNumber;
	public GUIText scoreText;
	public TextMesh asteroidCountText;
	public ParticleSystem sceneSmoke;
	public ParticleSystem starParticles;
	
	public CanvasGroup fadeInOut;

	Rigidbody rBody;
	ParticleSystem.Particle[] particles;
	bool isPaused;

	Vector3 lastSmokePos = Vector3.zero;
	public List<GameObject> smokePool = new List<GameObject>();
	List<Vector3> pathPoints = new List<Vector3>();
	Vector3 lastCollisionPos = Vector3.zero;
	
	// private instance vars
	Vector3 startPos;
	Vector3 currentTarget;
	int currentPathIndex = 0;
	WeedSpawnerScript weedSpawner;
	GameManagerScript gameManager;
	BlinkScript blinkScript;
	float fireDelayTime;
	float power;  
	float maxPower = 55f; 	
	float pBarOrigX;
	float pBarOrigWidth;
	bool isOutOfFire;
	float lastPowerBarUpdateTime = 0f;
	int asteroidCount = 1;
	float lastAlienKillTime = 0f;
	float bonus;
	int alienKillBonusCount = 1;
	AudioSource powerupEnabledSFX;
	AudioSource powerupDisabledSFX;
	AudioSource outOfFireSFX;
	float powerupTimer;
	bool canAddAsteroid;
	int count;
	int num;
	Color c;
	Vector3 moveDir = Vector3.zero;
	Vector3 spawnPosition = Vector3.zero;
	float dist;
	bool isFirstPointOnField;
	int tapCount = 0;
	float tapTime = 0f;
	bool didDrag;
	bool isOnField;
	Vector3 prevPoint = Vector3.zero;
	RaycastHit[] hits;
	Ray mouseRay;
	Vector3 point;

	// on game paused, set game pause vars
	void OnPauseGame() {
		isPaused = true;
	}
	 
	// on game resumed, set game pause vars
	void OnResumeGame(){
		isPaused = false;
	}

	// Use this for initialization
	void Start () {
		
		// get game manager
		if (GameObject.Find("GameMusic") != null) {
			// gameManager is only assigned when a "GameMusic" object exists, yet the rest of Start
			// reads it unguarded, so this scene expects to be entered with the game manager
			// already loaded.
			gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		}

		// quality settings
		if (gameManager.gameQuality == 3) {
			Destroy(sceneSmoke.gameObject);
			Destroy(starParticles.gameObject);
		}
		else if (gameManager.gameQuality == 2) {
			sceneSmoke.maxParticles = 20;
			Destroy(starParticles.gameObject);
		}
		else if (gameManager.gameQuality == 1) {
			sceneSmoke.maxParticles = 20;
			starParticles.maxParticles = 300;
		}

		// set fire rig body
		rBody = GetComponent<Rigidbody>();
		gameManager.gameMusic.StartMusic();
	
		// get audio
		powerupEnabledSFX = gameManager.gameMusic.transform.FindChild("powerupEnabled_SFX").GetComponent<AudioSource>();
		powerupDisabledSFX = gameManager.gameMusic.transform.FindChild("powerupDisabled_SFX").GetComponent<AudioSource>();
		outOfFireSFX = gameManager.gameMusic.transform.FindChild("outOfFire_SFX").GetComponent<AudioSource>();
		
		// get weed spawner
		weedSpawner = Camera.main.GetComponent<WeedSpawnerScript>();

		// get blink script
		blinkScript = bonusBar.GetComponent<BlinkScript>();

		// set fade transition
		fadeInOut.alpha = 1f;

		// initial drag power values
		power = pBarOrigWidth = powerBar.transform.localScale.x;
		// The first assignment only captures the bar's starting width in pBarOrigWidth; power
		// itself always starts full at maxPower.
		power = maxPower;
		pBarOrigX = powerBar.transform.position.x;

		// The bonus bar starts empty; UpdateBonusBar grows it toward pBarOrigWidth as bonus
		// approaches 100.
		bonusBar.transform.localScale = new Vector3(0f, transform.localScale.y, 1f);

		// initial targets
		currentTarget = transform.position;
		startPos = transform.position;
		
		// interface element font sizes based on resolution
		scoreText.GetComponent<GUIText>().fontSize = Screen.width/15;

		// initial asteroid count text
		asteroidCountText.text = asteroidCount.ToString() + " x";

		// initialze particle array
		particles = new ParticleSystem.Particle[weedParticles.particleCount];

		StartCoroutine(SpawnInitialSmoke());

	}

	// frame update
	void Update () {

		if (isPaused) {
			return;
		}

		// update meters and score
		scoreText.text = gameManager.displayScore.ToString("f0");
		// Counts down every unpaused frame; EndPowerup polls it, so the powerup clock stops while
		// paused.
		powerupTimer -= Time.deltaTime;

		// get mouse inputs
		GetMouse();

		// update power and bonus bars
		UpdatePowerBar();
		UpdateBonusBar();
		UpdateAsteroidBar();

	}

	// physics update
	void FixedUpdate () {

		// move fire
		Move();
		
	}

	// add points for alien kill with kill multiplier
	public void AddPoints(Vector3 pos) {

		if (gameManager.didEnd) {
			return;
		}

		// add alien kill bonus
		if (Time.time < lastAlienKillTime + 2f) {
			alienKillBonusCount++;
		}
		else {
			alienKillBonusCount = 1;
		}

		gameManager.score += 1000*alienKillBonusCount;
		gameManager.scoreLerp = 0f;

		// spawn bonus number
		Vector3 viewPortPos = Camera.main.WorldToViewportPoint(pos);
		GameObject bonusClone = Instantiate(bonusNumber, viewPortPos, Quaternion.identity) as GameObject;
		bonusClone.GetComponent<BonusNumbersScript>().text = "+"+(1000*alienKillBonusCount).ToString();
		bonusClone.GetComponent<GUIText>().fontSize = Screen.width/16;

		// spawn alien kill multiplier text
		if (alienKillBonusCount > 1) {
			StartCoroutine(SpawnBigText("x"+alienKillBonusCount, 0f));
		}

		// increase bonus bar
		if (bonus + 3*alienKillBonusCount < 100) {
			bonus += 3*alienKillBonusCount;
		}
		else if (gameManager.powerupIndex == 0) {

			// start powerup
			powerupEnabledSFX.Play();
			bonus = 100;
			gameManager.powerupIndex = 1;
			// An asteroid is granted only when none are left, so the count never exceeds 1 this
			// way.
			if (asteroidCount < 1) {
				asteroidCount++;
				asteroidCountText.text = asteroidCount.ToString() + " x";
				StartCoroutine(SpawnBigText("+1 Asteroid", 2f));
			}

			// start blink
			blinkScript.enabled = true;

			// spawn powerup text
			StartCoroutine(SpawnBigText("Power Up!", 1f));

			// Only reached when powerupIndex is 0, so only one EndPowerup coroutine runs at a
			// time.
			StartCoroutine(EndPowerup());
		}

		// set last alien kill time
		lastAlienKillTime = Time.time;

	}

	IEnumerator SpawnBigText(string text, float time) {
		
		yield return new WaitForSeconds(time);
			
		// Viewport coordinates: horizontally centred, a little below the middle of the screen.
		Vector3 pos = new Vector3(0.5f, 0.4f, 0f);
		GameObject clone = Instantiate(bonusNumber, pos, Quaternion.identity) as GameObject;
		clone.GetComponent<BonusNumbersScript>().text = text;
		clone.GetComponent<GUIText>().fontSize = Screen.width/6;
		clone.GetComponent<GUIText>().color = new Color(1f, 1f, 1f, 0.6f);

	}

	IEnumerator EndPowerup() {

		// Sets the countdown that Update decrements; the powerup lasts 15 unpaused seconds.
		powerupTimer = 15f;

		while (powerupTimer > 0f) {
			yield return null;
		}

		// stop powerup
		powerupDisabledSFX.Play();
		gameManager.powerupIndex = 0;
		bonus = 0;
		blinkScript.enabled = false;

	}

	// update bonus bar
	void UpdateBonusBar() {
		
		// Bonus is a percentage of the power bar's full width, e.g. bonus 50 gives half of
		// pBarOrigWidth.
		float width = pBarOrigWidth/100*bonus;
		bonusBar.transform.localScale = Vector3.Lerp(bonusBar.transform.localScale, new Vector3(width, 0.3f, 1f), 4f*Time.deltaTime);
		
	}

	// update power bar based on power variable
	void UpdatePowerBar() {

		// lerp power bar to max drag value
		float width = pBarOrigWidth/maxPower*power;
		// Refills 0.5 power per 0.04 s while not dragging, about 12.5 per second, so an empty bar
		// (55) refills in about 4.4 s.
		if (power < maxPower && Time.time > lastPowerBarUpdateTime+0.04f && !didDrag) {
			power += 0.5f;
			lastPowerBarUpdateTime = Time.time;
		}

		// Snaps small remainders to exactly 0 so the out-of-fire check below, which compares with
		// 0, can trigger.
		if (power < 0.5f) {
			power = 0f;
		}

		// if we ran out of fire
		if (power == 0 && !isOutOfFire) {
			outOfFireSFX.Play();
			isOutOfFire = true;

			// If the finger is already up there is no drag to block, so the flag is cleared at
			// once; otherwise it stays set until mouse-up in GetMouse.
			if (!Input.GetMouseButton(0)) {
				isOutOfFire = false;
			}

			// if valid points
			if (pathPoints.Count-1 >= currentPathIndex) {

				// spawn out of fire particles
				Vector3 pos = new Vector3(pathPoints[currentPathIndex].x, pathPoints[currentPathIndex].y+2, pathPoints[currentPathIndex].z);
				ParticleSystem clone = Instantiate(outOfFireEffect, pos, Quaternion.identity) as ParticleSystem;
				Destroy(clone.gameObject, 1f);

			}

			// reset privates
			ResetFire();



		}

		powerBar.transform.localScale = Vector3.Lerp(powerBar.transform.localScale, new Vector3(width, powerBar.transform.localScale.y, 1f), 7f*Time.deltaTime);
		
	}

	// update asteroid bar based on count
	void UpdateAsteroidBar() {

		if (asteroidCount == 1) {
			float width = Mathf.Lerp(asteroidBar.transform.localScale.x, pBarOrigWidth/2, 5f*Time.deltaTime);
			asteroidBar.transform.localScale = new Vector3(width, 0.3f, 1f);
		}
		if (asteroidCount == 0) {
			float width = Mathf.Lerp(asteroidBar.transform.localScale.x, 0, 7f*Time.deltaTime);
			asteroidBar.transform.localScale = new Vector3(width, 0.3f, 1f);
		}
		
	}

	// spawn asteroid at point
	void SpawnAsteroid(Vector3 point) {

		if (asteroidCount <= 0) {
			return;
		}

		// shake cams
		Camera.main.GetComponent<CamShakeScript>().Shake(0.005f, 0f);
		GameObject.Find("SkyCam").GetComponent<CamShakeScript>().Shake(0.002f, 0f);

		// update asteroid count
		asteroidCount--;
		asteroidCountText.text = asteroidCount.ToString() + " x";

		// clone asteroid prefab at offset point
		point.z -= 2f;
		// Always dropped from a random x across the top of the scene toward the tapped point.
		GameObject clone = Instantiate(asteroid, new Vector3(UnityEngine.Random.Range(-40,40), 36, 20), Quaternion.identity) as GameObject;
		clone.GetComponent<AsteroidScript>().target = point;
		clone.GetComponent<AsteroidScript>().speed = 60;

	}

	// move fire at speed
	void Move() {
		
		// check distance from target
		if (Vector3.Distance(transform.position, currentTarget) < 1 && pathPoints.Count > 0 && currentPathIndex != pathPoints.Count-1) {
			currentPathIndex++;
			currentTarget = pathPoints[currentPathIndex];
			currentTarget.y = transform.localScale.y/2;
		}

		// move toward target
		moveDir = Vector3.Normalize(currentTarget-transform.position)*40f;
		moveDir.y = 0;

		// set velocity
		rBody.velocity = moveDir;

	}

	// launch fire ball from off screen to first point
	void LaunchFireBall() {
		
		// temp point off screen
		Vector3 startPos = new Vector3(0, 0, -55f);
		Vector3 endPos = pathPoints[0];

		// get direction and look rotation
		Vector3 direction = endPos-startPos;
		Quaternion rotation = Quaternion.LookRotation(-direction);
		
		// spawn fireball, pass end point
		GameObject clone = Instantiate(fireBall, startPos, rotation) as GameObject;
		clone.GetComponent<FireBallScript>().endPos = endPos;
		
		// set delay time based on distance
		fireDelayTime = Vector3.Distance(startPos, endPos)/200f;
		
	}

	// delay movement and particle emition when fireball is in view
	IEnumerator DelayedStart(Vector3 point) {
		
		// wait for fireball
		yield return new WaitForSeconds(fireDelayTime);
		
		// start script and trail effect
		if (pathPoints.Count > 0) {
			currentTarget = pathPoints[0];
			transform.position = point;
			fireParticles.enableEmission = true;
		}
		
	}

	// on field trigger stay
	void OnTriggerStay(Collider hit) {

		if (hit.transform.tag == "FieldTrigger") {
			CheckWeedCollsion();
		}

	}

	// if fire did hit weed particles, burn
	void CheckWeedCollsion() {
		
		// check collsion distance so not to constantly burn same weed
		if (Vector3.Distance(lastCollisionPos, transform.position) > 2) {
			
			// get last collsion position
			lastCollisionPos = transform.position;
			
			// get particles
			num = weedParticles.GetParticles(particles);
			
			// loop through particles
			for (int i = 0; i < num; i++) {
				
				// matching x position
				if (Mathf.Abs(lastCollisionPos.x-particles[i].position.x) < 1) {
					
					// matching y position
					if (Mathf.Abs(lastCollisionPos.z-((particles[i].position.y+4)*-1)) < 1) {
						
						// has color, or not burned yet
						if (particles[i].color.a > 0) {
							
							// reduce power with every burn
							if (power > 0) {
								power--;
							}

							// remove weed particle
							c = particles[i].color;
							c.a = 0;
							particles[i].color = c;
							
							// add burned weed to list
							weedSpawner.burnedWeedIndexes.Add(i);

							// spawn position
							spawnPosition.x = particles[i].position.x;
							// Converts the particle's rotated coordinates back to world space,
							// then offsets the smoke.
							spawnPosition.y = particles[i].position.z-2;
							spawnPosition.z = -particles[i].position.y-5;

							// use pooling
							if (smokePool.Count < 1) {
								print("smoke instantiate");
								Instantiate(smoke, spawnPosition, Quaternion.identity);
							}
							else {
								smokePool[0].SetActive(true);
								smokePool[0].transform.position = spawnPosition;
								smokePool[0].GetComponent<SmokeScript>().Init();

								// add smoke in between if two stacks are to spread out
								CheckDistanceBetweenSmoke();

								// set last pos and remove from pool
								lastSmokePos = smokePool[0].transform.position;
								smokePool.RemoveAt(0);

							}

						}
						
					}
					
				}
				
			}
			
			// remove all burned particles
			weedParticles.SetParticles(particles, num);
			
		}
		
	}

	// spawn smoke particles in between 
	void CheckDistanceBetweenSmoke() {

		// check for last pos
		if (lastSmokePos != Vector3.zero) {
			
			// if distance is to far away
			dist = Vector3.Distance(smokePool[0].transform.position, lastSmokePos);
			
			// fill in
			dist /= 2.6f;
			
			// Fills gaps roughly every 2.6 units between the new and previous smoke stacks,
			// limited by what the pool holds.
			for (int j=Mathf.Min((int)dist, smokePool.Count-1); j>=1; j--) {
				
				// activate
				if (smokePool[j] != null) {
					
					// activate and set pos
					smokePool[j].SetActive(true);
					smokePool[j].transform.position = Vector3.Lerp(smokePool[0].transform.position, lastSmokePos, j/((int)dist+1f));
					smokePool[j].GetComponent<SmokeScript>().Init();
					
					// remove from pool
					smokePool.RemoveAt(j);
					
				}
				
			}
			
		}

	}

	// check if point is on field for initial drag point
	void CheckIfFirstPointOnField(Vector3 point) {
		
		// check if in field
		hits = Physics.RaycastAll(new Vector3(point.x, 50, point.z), Vector3.down, 100f);
		foreach (RaycastHit hit in hits) {
			if (hit.transform.name == "FieldTrigger") {
				
				// on the field
				isFirstPointOnField = true;
				prevPoint = point;
				
				return;
				
			}
		}
		
		// not on field
		isFirstPointOnField = false;
		return;
		
	}

	// when  clicking the mouse
	void GetMouse() {

		// get point
		mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Intersects the touch ray with the y = 0 plane: origin minus direction scaled by how far
		// origin.y is above it.
		point = mouseRay.origin-(mouseRay.direction/mouseRay.direction.y)*mouseRay.origin.y;

		// offset z so line appears under finger
		if (point.z > -25) {
			point.z -= 2;
		}

		// check for mouse input on screen
		if (Input.GetMouseButtonDown(0)) {

			// if fire is already dragging, reset
			if (isOnField) {
				ResetFire();
			}

			// check if in field
			CheckIfFirstPointOnField(point);
			
		}

		// check mouse button up
		if (Input.GetMouseButtonUp(0)) {

			// just a tap, save time
			if (!didDrag) {
				// A release without drag counts as a tap; two within 0.5 s on the field drop an
				// asteroid.
				CheckTapCount(point);
			}
			else {
				// reset count
				tapCount = 0;
				didDrag = false;
			}

			// reset if out of fire
			if (isOutOfFire) {
				isOutOfFire = false;
			}
				
			// stop if still dragging
			isFirstPointOnField = false;
			rBody.velocity = Vector3.zero;
				
		}
		
		// mouse down
		if (Input.GetMouseButton(0)) {
			CheckForDrag(point);
		}
		
		// reset if reached last point and no dragging
		if (currentPathIndex == pathPoints.Count-1 && !didDrag) {
			ResetFire();
		}

	}

	// taps for spawning asteroid
	void CheckTapCount(Vector3 point) {
		
		// is on field and taps are within time, spawn asteroid
		if (tapCount >= 1 && isFirstPointOnField && Time.time < tapTime+0.5f) {
			
			// spawn asteroid
			SpawnAsteroid(point);
	
			// reset tap
			tapCount = 0;
			
		}
		
		// first tap on field
		else {
			tapCount = 1;
			tapTime = Time.time;
		}
		

	}

	// drag path and spawn up ball
	void CheckForDrag(Vector3 newPoint) {
		
		// check distance before assigning new point
		if (Vector3.Distance(newPoint, prevPoint) > 0.7f && !isOutOfFire && isFirstPointOnField) {
		
			// set new point
			prevPoint = newPoint;

			// add new point
			pathPoints.Add(newPoint);
		
			// if we don't have a first point, get it to move and spawn fireball
			if (!didDrag) {
				didDrag = true;
				isOnField = true;
				LaunchFireBall();
				StartCoroutine(DelayedStart(pathPoints[0]));
			}
			
		}
		
	}

	// reset dragging ball
	void ResetFire() {
		
		// remove all targets
		rBody.velocity = Vector3.zero;
		currentPathIndex = 0;
		pathPoints.Clear();

		// reset last and current position
		lastSmokePos = Vector3.zero;
		transform.position = currentTarget = startPos;
		
		isOnField = false;
		
	}

	// spawn smoke particles on start
	IEnumerator SpawnInitialSmoke() {
		
		// spawn smoke to deal with lag
		for (int i=0; i<250; i++) {
			
			// spawn and get reference
			GameObject clone = Instantiate(smoke, Vector3.down*10, Quaternion.identity) as GameObject;
			smokePool.Add(clone);
			
		}
		
		// yield
		yield return new WaitForSeconds(0.1f);
		
		// change quality based on qualty
		foreach (GameObject smoke in smokePool) {
			
			// count
			count++;

			// low
			if (gameManager.gameQuality == 3 && count%2 == 1) {
				Destroy(smoke.transform.FindChild("SmokeParticles").gameObject);
			}
			
			smoke.SetActive(false);
			
		}

		// level transition
		StartCoroutine(gameManager.FadeTransition(fadeInOut));
		
	}	
		
}
