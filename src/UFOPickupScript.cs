/*
 * Flies a UFO to each alien placed in alienQueue and beams it back into the alien pool, then
 * wanders off when the queue is empty. Update aims at the head of the queue. Once the UFO hovers
 * within 0.2 units, it turns on the beam, calls AddToAlienPool on that alien and starts
 * PickupDelay. PickupDelay clears the pickup flag after 0.6 s, so the next queued alien can be
 * targeted. The hover and pass sounds follow these phases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UFOPickupScript : MonoBehaviour {
	
	GameManagerScript gameManager;
	Vector3 target;
	public GameObject beam;
	GameObject outsideMesh;
	GameObject insideMesh;
	bool isPickingup;
	Vector3 lastPickupPos = Vector3.zero;
	
	AudioSource hoveringSFX;
	AudioSource passSFX;
	
	public List<GameObject> alienQueue = new List<GameObject>();
	
	void Start() {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		
		outsideMesh = transform.FindChild("default").gameObject;
		insideMesh = transform.FindChild("inside").gameObject;
		
		target = transform.position;
		
		hoveringSFX = this.GetComponent<AudioSource>();
		passSFX = gameManager.gameMusic.transform.FindChild("UFOPass_SFX").GetComponent<AudioSource>();
	}
	
	void Update () {
		CheckTransparent();
		
		if (alienQueue.Count > 0 && !isPickingup) {
			isPickingup = true;
			
			// The UFO hovers 20 units up and 2 units further along z than the alien.
			target = new Vector3(alienQueue[0].transform.position.x, 20f, alienQueue[0].transform.position.z + 2f);
			
			lastPickupPos = target;
			
			passSFX.Stop();
			passSFX.Play();
			
			hoveringSFX.Play();
			
		}
		
		// The beam check stops this from firing again during the 0.6 s that PickupDelay keeps the
		// beam on.
		if (isPickingup && Vector3.Distance(transform.position, target) < 0.2f && !beam.activeSelf) {
			
			passSFX.Stop();
			
			beam.SetActive(true);
			
			alienQueue[0].GetComponent<AlienScript>().AddToAlienPool();
			
			StartCoroutine(PickupDelay());
			
		}
		
		transform.Rotate(new Vector3(0f, 200f * Time.deltaTime, 0f));
		transform.position = Vector3.Lerp(transform.position, target, 5f * Time.deltaTime);
	}
	
	void CheckTransparent() {
		// Beyond z -30 both meshes fade toward half alpha; elsewhere they return toward opaque,
		// aiming at 1.1 so that alpha passes 0.99 and the fade stops.
		if (transform.position.z < -30f) {
			float colorAlpha = Mathf.Lerp(outsideMesh.GetComponent<Renderer>().material.color.a, 0.5f, Time.deltaTime * 1f);
			
			Color c = outsideMesh.GetComponent<Renderer>().material.color;
			c.a = colorAlpha;
			outsideMesh.GetComponent<Renderer>().material.color = c;
			
			c = insideMesh.GetComponent<Renderer>().material.color;
			c.a = colorAlpha;
			insideMesh.GetComponent<Renderer>().material.color = c;
			
		} else if (outsideMesh.GetComponent<Renderer>().material.color.a < .99f) {
			float colorAlpha = Mathf.Lerp(outsideMesh.GetComponent<Renderer>().material.color.a, 1.1f, Time.deltaTime * 1f);
			
			Color c = outsideMesh.GetComponent<Renderer>().material.color;
			c.a = colorAlpha;
			outsideMesh.GetComponent<Renderer>().material.color = c;
			
			c = insideMesh.GetComponent<Renderer>().material.color;
			c.a = colorAlpha;
			insideMesh.GetComponent<Renderer>().material.color = c;
		}
	}
	
	IEnumerator PickupDelay() {
		yield return new WaitForSeconds(0.6f);
		
		passSFX.Play();
		
		isPickingup = false;
		
		beam.SetActive(false);
		
		if (alienQueue.Count == 0) {
			target = new Vector3(Random.Range(-100f, 100f), 60f, Random.Range(0f, 140f));
		}
		
		yield return new WaitForSeconds(0.6f);
		
		// If a pickup begins during the second wait, the hover sound keeps playing.
		if (!isPickingup) hoveringSFX.Stop();
	}
	
}
