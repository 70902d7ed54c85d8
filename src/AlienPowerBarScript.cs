/*
 * Orders this bar's rendering, drawing the object named Health after the other bar (2803 against
 * 2802), and pins its world rotation to identity every frame.
 */
using UnityEngine;

public class AlienPowerBarScript : MonoBehaviour {
	
	Quaternion rot = Quaternion.Euler(Vector3.zero);
	
	void Start () {
		if (transform.name == "Health") {
			GetComponent<Renderer>().material.renderQueue = 2803;
		} else {
			GetComponent<Renderer>().material.renderQueue = 2802;
		}
	}
	
	void LateUpdate() {
		transform.rotation = rot;
	}
}
