/*
 * Runs the start menu scene. Start mirrors the shared manager's quality into the slider, lays out
 * a field of randomly tilted weed objects and begins a self-restarting alien spawn chain, and the
 * first LateUpdate starts music and the manager's fade. Help and settings open an overlay through
 * ShowOverlay, which fades it in and then hands off to HideOverlay. HideOverlay waits for a tap,
 * logs a quality change if one happened since opening, and fades the overlay out. Slider changes
 * go through OnQualityChanged into PlayerPrefs and the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StartSpawner : MonoBehaviour {

	public GameObject alien;
	public GameObject weed;
	public GUIText playText;
	public GUIText titleText;
	public CanvasGroup fadeInOut;
	public CanvasGroup playMenu;
	public CanvasGroup helpMenu;
	public CanvasGroup settingsMenu;
	public UnityEngine.UI.CanvasScaler canvasScaler;
	public UnityEngine.UI.Text qualityText;
	public UnityEngine.UI.Slider qualitySlider;
	public Texture2D shareTexture;
	public GameObject sky;
	public TextMesh hazeInvasionText;

	/// <summary>
	/// Found by the GameObject name "GameManager" in Start; every handler and LateUpdate use it.
	/// </summary>
	private GameManagerScript gameManager;
	private bool isPlayDown;
	private bool isShowingMenu;

	private float screenWidth;
	private float screenHieght;
	private int origQuality;
	private bool didTouchDown;

	private int xMax = 60;
	private float xDist = 1.3f;
	private int zMax = 50;
	private float zDist = 1.4f;

	private float bottom = -0.5f;

	private float xPos = -40.0f;
	private float zPos = 1.8f;
	private float yPos = -4.0f;

	/// <summary>
	/// Makes the music and fade block in LateUpdate run once.
	/// </summary>
	private bool isFirstFrame = true;
	/// <summary>
	/// Screen position of the last press seen by HideOverlay, compared against the release
	/// position.
	/// </summary>
	private Vector3 touchPos = Vector3.zero;
	
	// Use this for initialization
	void Start () {
		if (GameObject.Find ("GameManager") != null) {
			gameManager = GameObject.Find ("GameManager").GetComponent<GameManagerScript>();
		}

		screenWidth = Screen.width;
		screenHieght = Screen.height;

		// Starts fully opaque; the first LateUpdate hands this group to the manager's
		// FadeTransition.
		fadeInOut.alpha = 1;

		// The slider shows 4 minus the quality, so quality 0 shows 4 and quality 3 shows 1. Other
		// values leave the slider as it was.
		switch (gameManager.gameQuality) {
			case 0:
				qualitySlider.value = 4;
				qualityText.text = "4";
				break;
			case 1:
				qualitySlider.value = 3;
				qualityText.text = "3";
				break;
			case 2:
				qualitySlider.value = 2;
				qualityText.text = "2";
				break;
			case 3:
				qualitySlider.value = 1;
				qualityText.text = "1";
				break;

		}

		// Integer division by width: a 1080-pixel-wide screen gives sizes 135 and 360.
		titleText.fontSize = Screen.width / 8;
		playText.fontSize = Screen.width / 3;

		SnapToGrid ();

		// The first alien appears now, the second 2 seconds later, then one every 3 seconds.
		StartCoroutine (SpawnAlien (2));
	}

	void LateUpdate () {
		if (isFirstFrame == true) {
			isFirstFrame = false;
			gameManager.gameMusic.StartMusic ();
			StartCoroutine (gameManager.FadeTransition (fadeInOut));
		}
	}

	void OnLevelWasLoaded (int level) { 
		
	}
	
	// Update is called once per frame
	void Update () {

		// Set only by a press over playText, and cleared by any release.
		if (Input.GetMouseButtonDown (0) && playText.HitTest (Input.mousePosition)) {
			isPlayDown = true;
		}
		if (Input.GetMouseButtonUp (0)) {
			isPlayDown = false;
		}
	}

	public void OnPlay () {
		// The click sound is the AudioSource on the music object's child "button_SFX".
		gameManager.gameMusic.transform.FindChild ("button_SFX").GetComponent <AudioSource> ().Play ();
		StartCoroutine (gameManager.TransitionToScene (2, fadeInOut));
	}

	IEnumerator SpawnAlien (float time) {
		// The int overload of Random.Range excludes its maximum, so x is a whole number from -10
		// to 9.
		Instantiate (alien, new Vector3(Random.Range(-10, 10), -5, 71.0f), Quaternion.Euler (new Vector3 (0, 185.0f, 0)));
		yield return new WaitForSeconds (time);

		// Each run starts the next one and then ends, so the chain lasts as long as this object.
		StartCoroutine (SpawnAlien (3));
	}

	/// <summary>
	/// With 60 columns of 50 weeds, this places 3000 objects. x runs from -40 to 36.7. z runs from
	/// 1.8 to 70.4 in the first column and from -0.5 to 68.1 in later columns.
	/// </summary>
	void SnapToGrid () {
		for (var x = 0; x < xMax; x ++) {
			for (var z = 0; z < zMax; z ++) {
				float randomRange = Random.Range (-0.2f, 0.2f);
				// The middle Range call uses ints, so y tilt is whole degrees from -25 to 24.
				Quaternion randomRot = Quaternion.Euler(new Vector3(Random.Range(-25.0f, 25.0f), Random.Range (-25, 25), Random.Range(-16.0f, 16.0f)));
				Instantiate (weed, new Vector3 (xPos + randomRange, yPos, zPos), randomRot);
				zPos += zDist;
			}
			xPos += xDist;
			zPos = bottom;
		}
	}

	public void OnHelp () {
		// Snapshot that HideOverlay compares against to detect a quality change.
		origQuality = gameManager.gameQuality;
		gameManager.gameMusic.transform.FindChild ("button_SFX").GetComponent <AudioSource> ().Play ();
		StartCoroutine (ShowOverlay (helpMenu));
	}

	public void OnSettings () {
		origQuality = gameManager.gameQuality;
		gameManager.gameMusic.transform.FindChild ("button_SFX").GetComponent <AudioSource> ().Play ();
		StartCoroutine (ShowOverlay (settingsMenu));

	}

	public void OnQualityChanged (float value) {
		// Stops the press that began a slider drag from pairing with its release and closing the
		// overlay.
		didTouchDown = false;
		var roundedValue = Mathf.RoundToInt (value);
		qualityText.text = roundedValue.ToString ();

		// Value 2.6 rounds to 3, which means quality 1. If that already matches, nothing is saved.
		if (4 - roundedValue == gameManager.gameQuality) {
			return; 
		}

		print ("quality changed");

		switch (roundedValue) {
		case 1:
			PlayerPrefs.SetInt ("quality", 3);
			gameManager.gameQuality = 3;
			break;
		case 2:
			PlayerPrefs.SetInt ("quality", 2);
			gameManager.gameQuality = 2;
			break;
		case 3:
			PlayerPrefs.SetInt ("quality", 1);
			gameManager.gameQuality = 1;
			break;
		case 4:
			PlayerPrefs.SetInt ("quality", 0);
			gameManager.gameQuality = 0;
			break;
		}
	}

	/// <summary>
	/// Play menu raycasts are blocked so its buttons ignore clicks under the overlay. Alpha rises 2
	/// per second, so a fade from 0 takes about half a second.
	/// </summary>
	IEnumerator ShowOverlay (CanvasGroup overlayGroup) {
		overlayGroup.gameObject.SetActive (true);
		overlayGroup.blocksRaycasts = true;
		playMenu.blocksRaycasts = false;
		
		while (overlayGroup.alpha < 1) {
			overlayGroup.alpha += 2 * Time.deltaTime;
			if (overlayGroup.alpha > 1) {
				overlayGroup.alpha = 1;
			}
			yield return null;	
		}
		isShowingMenu = true;

		StartCoroutine (HideOverlay (overlayGroup));
	}

	IEnumerator HideOverlay (CanvasGroup overlayGroup) {
		while (isShowingMenu == true) {
			if(Input.GetMouseButtonDown(0)){
				touchPos = Input.mousePosition;
				didTouchDown = true;
			}
			// A close needs a press and release less than 30 pixels apart, so drags do not close
			// the overlay.
			if (Input.GetMouseButtonUp (0) && didTouchDown == true && Vector3.Distance (touchPos, Input.mousePosition) < 30) {
				isShowingMenu = false;
				
				// origQuality is captured when an overlay opens, so the event fires only when quality
				// differs on closing.
				if (origQuality != gameManager.gameQuality) {
					string eventName = "qualityChanged";                
					
					// Create an instance of the IDictionary<String, object> class to send an extra parameter with the event.
					IDictionary<string, object> eventParameters = new Dictionary<string, object>();			
					eventParameters.Add("oldQuality", origQuality);	
					eventParameters.Add("newQuality", gameManager.gameQuality);
					
					UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent(eventName, eventParameters);
				}
			}
			yield return null;
		}
		while (overlayGroup.alpha > 0) {
			overlayGroup.alpha -= 2 * Time.deltaTime;
			if (overlayGroup.alpha < 0) {
				overlayGroup.alpha = 0;
			}
			yield return null;	
		}
		overlayGroup.gameObject.SetActive (false);
		// Restores raycasts on both groups so the overlay works when reopened and the play menu
		// responds again.
		overlayGroup.blocksRaycasts = true;
		playMenu.blocksRaycasts = true;

	}

	public void OnShare () {
		string eventName = "shareButton";                
		
		// Create an instance of the IDictionary<String, object> class to send an extra parameter with the event.
		IDictionary<string, object> eventParameters = new Dictionary<string, object>();
		
		eventParameters.Add("scene", "startScene");
		// This scene always reports a score of 0, with the high score taken from the manager.
		eventParameters.Add("score", 0);
		eventParameters.Add("highScore", gameManager.highScore);
		
		UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent(eventName, eventParameters);
		
		gameManager.gameMusic.transform.FindChild ("button_SFX").GetComponent<AudioSource>().Play ();
		
		// The analytics event and the click sound happen even when no texture is assigned and
		// sharing is skipped.
		if (shareTexture != null) {	
			MobileNative.ShareImage (shareTexture, "My high score is " + gameManager.highScore + " on #HazeInvasion - Saving the world with marijuana ");
		}
	}

	public void OnRate () {
		string eventName = "rateButton";                
		
		// Create an instance of the IDictionary<String, object> class to send an extra parameter with the event.
		IDictionary<string, object> eventParameters = new Dictionary<string, object>();
		
		eventParameters.Add("scene", "startScene");
		
		UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent(eventName, eventParameters);
		
		gameManager.gameMusic.transform.FindChild ("button_SFX").GetComponent<AudioSource>().Play ();

		// Opens the game's store listing through a market: URI.
		Application.OpenURL ("market://details?id=com.Pelvezo.HazeInvasion");
	}
}
