/*
 * Shakes the object around the pose captured in Start. Shake sets a starting intensity and a
 * per-frame decrement. Update jitters position and rotation until the intensity reaches zero, then
 * restores the pose.
 */
using UnityEngine;

public class CamShakeScript : MonoBehaviour {
	
	Vector3 originPosition;
	Quaternion originRotation;
	
	float shake_decay;
	float shake_intensity;
	
	void Start() {
		originPosition = transform.position;
		originRotation = transform.rotation;	
	}
	
	void Update() {
		if (shake_intensity > 0) {
			
			transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
			transform.rotation = new Quaternion(
				originRotation.x + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.y + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.z + Random.Range(-shake_intensity,shake_intensity) * .2f,
				originRotation.w + Random.Range(-shake_intensity,shake_intensity) * .2f);
			// The decay is subtracted once per frame, so Shake(1f, 0.1f) lasts ten frames whatever
			// the frame rate.
			shake_intensity -= shake_decay;
		} else {
			transform.rotation = originRotation;
			transform.position = originPosition;
		}
	}
	
	public void Shake(float intensity, float decay) {
		shake_intensity = intensity;
		shake_decay = decay;
	}
}
