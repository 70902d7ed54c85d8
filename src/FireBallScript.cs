using UnityEngine;

public class FireBallScript : MonoBehaviour {

	public Vector3 endPos;

	// fly to end point, then remove
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, endPos, 200f * Time.deltaTime);
		if (transform.position == endPos) {
			Destroy(gameObject);
		}
	}
}
