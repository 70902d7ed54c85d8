/*
 * Shows a floating bonus label that eases upward toward a y of 1, starts fading after 0.6 s and is
 * destroyed at 1 s.
 */
using UnityEngine;
using System.Collections;

public class BonusNumbersScript : MonoBehaviour {
	
	public string text;
	
	bool shouldFade;
	
	void Start () {
		Destroy(gameObject, 1f);
		
		GetComponent<GUIText>().text = text;
		
		StartCoroutine(FadeDelay());
	}
	
	void Update () {
		Vector3 v = transform.position;
		v.y = Mathf.Lerp(v.y, 1f, Time.deltaTime / 5f);
		transform.position = v;
		
		// Alpha eases toward zero only during the last 0.4 s before the object is destroyed.
		if (shouldFade) {
			Color c = GetComponent<GUIText>().color;
			c.a = Mathf.Lerp(c.a, 0f, Time.deltaTime * 4f);
			GetComponent<GUIText>().color = c;
		}
	}
	
	IEnumerator FadeDelay() {
		yield return new WaitForSeconds(0.6f);
		shouldFade = true;
	}
}
