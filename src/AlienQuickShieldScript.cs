/*
 * On each enable, tints the child "Sphere" toward translucent blue, then after half a second fades
 * it toward clear and deactivates this object 0.8 seconds later. The coroutine started in OnEnable
 * flips the isFadeIn flag that Update reads every frame.
 */
using UnityEngine;
using System.Collections;

public class AlienQuickShieldScript : MonoBehaviour
{
		private bool isFadeIn;
		private GameObject sphere;
		private Color sphereColor = new Color (0, 69/255f, 111/255f, 0.25f);
	
		void Start ()
		{
	
		}
	
	void OnEnable ()
	{
		sphere = transform.FindChild ("Sphere").gameObject;
		isFadeIn = true;

		StartCoroutine (Kill ());
	}
	
	
		void Update ()
		{
				if (isFadeIn) {

						// Lerping from the current tint by deltaTime times 4 covers a fraction of
						// the remaining gap each frame, so the colour eases in.
						sphere.GetComponent<Renderer>().material.SetColor ("_TintColor", Color.Lerp (sphere.GetComponent<Renderer>().material.GetColor ("_TintColor"), sphereColor, Time.deltaTime * 4f));
				} else {
						sphere.GetComponent<Renderer>().material.SetColor ("_TintColor", Color.Lerp (sphere.GetComponent<Renderer>().material.GetColor ("_TintColor"), Color.clear, Time.deltaTime * 6f));
				}
		}
	
		IEnumerator Kill ()
		{
				yield return new WaitForSeconds (0.5f);
				isFadeIn = false;
				yield return new WaitForSeconds (0.8f);
				// Because the object is deactivated, enabling it again restarts the whole cycle.
				gameObject.SetActive (false);
		}
}
