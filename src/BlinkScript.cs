/*
 * Pulses the material's _TintColor alpha between 0 and 0.28, easing each way with Lerp and
 * reversing direction near either end.
 */
using UnityEngine;

public class BlinkScript : MonoBehaviour {
	
	Color c = Color.white;
	Renderer rendr;
	bool isFading = true;
	
	void Start () {
		c.a = 0.28f;
		
		rendr = GetComponent<Renderer>();
	}
	
	void Update () {
		if (isFading) {
			c.a = Mathf.Lerp(c.a, 0f, Time.deltaTime * 8f);
			// Lerp only approaches its target, so the reversal uses the thresholds 0.01 and 0.27
			// rather than the exact bounds.
			if (c.a < 0.01f) {
				isFading = false;
			}
		} else {
			c.a = Mathf.Lerp(c.a, 0.28f, Time.deltaTime * 8f);
			if (c.a > 0.27f) {
				isFading = true;
			}
		}
		
		rendr.material.SetColor("_TintColor", c);
	}
	
	void OnDisable() {
		isFading = true;
		
		rendr.material.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.28f));
	}
}
