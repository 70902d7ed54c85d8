using UnityEngine;

public class AsteroidScript : MonoBehaviour {

	public Vector3 target;
	public float speed;

	// fly to target, then impact
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position == target) {
			Impact();
		}
	}

	void Impact () {

		// shake cams, replacing the launch shake
		Camera.main.GetComponent<CamShakeScript>().Shake(0.5f, 0.02f);
		GameObject.Find("SkyCam").GetComponent<CamShakeScript>().Shake(0.2f, 0.008f);

		// kill aliens in blast
		foreach (AlienScript alien in FindObjectsOfType(typeof(AlienScript))) {
			Vector3 d = alien.transform.position - target;
			d.y = 0;
			if (d.magnitude < 6f) {
				alien.Die();
			}
		}

		Destroy(gameObject);
	}
}
