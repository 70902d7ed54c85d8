using UnityEngine;
using System.Collections.Generic;
using Pathfinding;

public class AlienScript : MonoBehaviour {

	public UFOScript ufo;

	Seeker seeker;
	Rigidbody rBody;
	FireController fireController;
	UFOPickupScript pickupUFO;
	Transform healthBar;
	GameObject quickShield;
	float barWidth;
	float health;
	float maxHealth = 100f;
	float speed = 4f;
	Vector3 goal;
	List<Vector3> path = new List<Vector3>();
	int pathIndex;
	float nextPathTime;
	bool isWalking;
	bool isQueued;
	bool isPaused;

	// on game paused, stand still
	void OnPauseGame() {
		isPaused = true;
	}

	void OnResumeGame() {
		isPaused = false;
	}

	// look-ups only, the engine may call it again after Init
	public void Start () {
		seeker = GetComponent<Seeker>();
		rBody = GetComponent<Rigidbody>();
		fireController = GameObject.Find("Fire").GetComponent<FireController>();
		pickupUFO = GameObject.Find("UFOPickup").GetComponent<UFOPickupScript>();
		healthBar = transform.FindChild("Health");
		quickShield = transform.FindChild("QuickShield").gameObject;
		barWidth = healthBar.localScale.x;
	}

	// full health, goal on bottom edge of field
	public void Init (int seed) {
		health = maxHealth;
		UpdateHealthBar();
		goal = new Vector3(new System.Random(seed).Next(-30, 31), transform.position.y, -46f);
		path.Clear();
		nextPathTime = 0;
		isQueued = false;
		isPaused = false;
		isWalking = true;
	}

	void Update () {

		if (isPaused || !isWalking) {
			rBody.velocity = Vector3.zero;
			return;
		}

		// plan path again, so new smoke is walked round
		if (Time.time > nextPathTime) {
			nextPathTime = Time.time + 1f;
			seeker.StartPath(transform.position, goal, OnPathComplete);
		}

		// at bottom edge, wait for pickup
		Vector3 toGoal = goal - transform.position;
		toGoal.y = 0;
		if (toGoal.magnitude < 0.5f) {
			isWalking = false;
			rBody.velocity = Vector3.zero;
			if (!isQueued) {
				isQueued = true;
				pickupUFO.alienQueue.Add(gameObject);
			}
			return;
		}

		// walk to next point
		Vector3 dir = path[pathIndex] - transform.position;
		dir.y = 0;
		if (dir.magnitude < 0.5f && pathIndex < path.Count - 1) {
			pathIndex++;
		}
		rBody.velocity = dir.normalized * speed;
		transform.rotation = Quaternion.LookRotation(dir);
	}

	void OnPathComplete (Path p) {
		if (!p.error) {
			path = p.vectorPath;
			pathIndex = 0;
		}
	}

	void OnTriggerStay (Collider other) {

		if (isPaused) {
			return;
		}

		// smoke hurts, powerup smoke twice as much
		SmokeScript smoke = other.GetComponent<SmokeScript>();
		if (smoke != null) {
			health -= (smoke.isExtraDamage ? 100f : 50f) * Time.deltaTime;
			UpdateHealthBar();
			if (health <= 0) {
				Die();
			}
		}

		// fire shows quick shield
		if (other.GetComponent<FireController>() != null) {
			quickShield.SetActive(true);
		}
	}

	void UpdateHealthBar () {
		Vector3 s = healthBar.localScale;
		healthBar.localScale = new Vector3(barWidth * Mathf.Clamp01(health / maxHealth), s.y, s.z);
	}

	// points, then back to pool
	public void Die () {
		fireController.AddPoints(transform.position);
		AddToAlienPool();
	}

	// out of pickup queue, into pool
	public void AddToAlienPool () {
		pickupUFO.alienQueue.Remove(gameObject);
		ufo.alienPool.Add(gameObject);
		gameObject.SetActive(false);
	}
}
