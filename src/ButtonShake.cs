/*
 * Repeatedly jitters a UI element. Each time the element is enabled, a short wait comes first. A
 * shake then decays to rest, the start position is restored, and after a pause the shake restarts
 * itself.
 */
using UnityEngine;
using System.Collections;

public class ButtonShake : MonoBehaviour {
	private float shake_decay = 5f;
	private float shake_intensity = 10f;
	
	public float startDelay;
	
	private float currentIntensity;
	
	private float delay = 1.5f;
	public int buttonCount = 2;
	
	private Vector3 originPosition;
	private RectTransform rTransform;
	void Awake () {
		rTransform = GetComponent<RectTransform>();
	}
	
	void Start() {
		// With the default 1.5 and a buttonCount of 2, the pause between shakes is 3 seconds.
		delay *= buttonCount;
	}
	
	IEnumerator StartDelay() {
		yield return new WaitForSeconds(0.1f);
		currentIntensity = shake_intensity;
		StartCoroutine(Shake(startDelay));
	}
	
	void OnEnable() {
		StartCoroutine(StartDelay());
	}
	
	IEnumerator Shake (float sDelay) {
		originPosition = rTransform.localPosition;
		yield return new WaitForSeconds(sDelay);
		
		while (currentIntensity > 0) {
			rTransform.localPosition = originPosition + Random.insideUnitSphere * currentIntensity;
			
			
			// Easing toward -0.5 rather than 0 lets the intensity fall below zero in finite time,
			// which ends the loop.
			currentIntensity = Mathf.Lerp(currentIntensity, -0.5f, shake_decay * Time.deltaTime);
			
			
			yield return null;
		}
 
		rTransform.localPosition = originPosition;
		
		yield return new WaitForSeconds(delay);
		
		currentIntensity = shake_intensity;
		StartCoroutine(Shake(0f));
	}
}
