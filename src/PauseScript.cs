using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

public class PauseScript : MonoBehaviour {

	public CanvasGroup pauseMenu;	
	public CanvasGroup helpMenu;
	public CanvasGroup fadeInOut;

	public CanvasScaler canvasScaler;
	public RawImage screenshotImage;
	public RawImage screenshotBG;
	public Button inGamePauseButton;
	GameManagerScript gameManager;
	bool isPaused;
	bool isShowingHelp;
	Texture2D screenshotTex;
	float pauseStartTime;

	void Start () {
		gameManager = GameObject.Find("GameManager").GetComponent<GameManagerScript>();
		pauseMenu.gameObject.SetActive(false);
		helpMenu.gameObject.SetActive(false);
	}
	

	void Update () {
	
	}

	// show pause menu
	public IEnumerator ShowPauseMenu() {
		
		// set start pause time
		pauseStartTime = Time.time;
		
		// turn on menu and hide pause button
		pauseMenu.gameObject.SetActive(true);
		// Disabled so the pause button cannot be pressed again until HidePauseMenu finishes.
		inGamePauseButton.interactable = false;
		
		// fade in
		while (pauseMenu.alpha < 1) {
			pauseMenu.alpha += 5*Time.deltaTime;
			
			if (pauseMenu.alpha > 1) {
				pauseMenu.alpha = 1;
			}
			
			yield return null;
		}
		
		// set ui
		pauseMenu.interactable = true;
		pauseMenu.blocksRaycasts = true;
		
		// start screenshot process
		StartCoroutine(TakeScreenShot());
		
	}
	
	// hide pause menu
	public IEnumerator HidePauseMenu() {
		
		// set UI
		pauseMenu.interactable = false;
		pauseMenu.blocksRaycasts = false;
		
		// fade out
		while (pauseMenu.alpha > 0) {
			pauseMenu.alpha -= 5*Time.deltaTime;
			
			if (pauseMenu.alpha < 0) {
				pauseMenu.alpha = 0;
			}
			
			yield return null;
		}
		
		// make sure screenshot is invisible
		Color newColor = screenshotImage.color;
		// The same transparent colour is applied to both image and background so neither shows on
		// the next pause.
		newColor.a = 0;
		screenshotImage.color = newColor;
		screenshotBG.color = newColor;
		
		// erase screenshot
		Destroy(screenshotTex);
		screenshotTex = null;
		
		// add to total pause time
		gameManager.totalPauseTime += (Time.time-pauseStartTime);
		
		// turn off game object and reset button
		pauseMenu.gameObject.SetActive(false);
		inGamePauseButton.interactable = true;
		
	}

	// on pasue
	public void OnPauseButton() {

		// button sfx
		gameManager.gameMusic.transform.FindChild("button_SFX").GetComponent<AudioSource>().Play();
	
		// start pause game
		if (!isPaused) {
			
			// send message
			object[] objects = FindObjectsOfType(typeof(GameObject));
			foreach (GameObject go in objects) {
				go.SendMessage("OnPauseGame", SendMessageOptions.DontRequireReceiver);
			}

			isPaused = true;
			StartCoroutine(ShowPauseMenu());
			StartCoroutine(gameManager.gameMusic.StartPauseMusic());
		
		}
		
		// resume game
		else {
			
			// send message
			object[] objects = FindObjectsOfType(typeof(GameObject));
			foreach (GameObject go in objects) {
				go.SendMessage("OnResumeGame", SendMessageOptions.DontRequireReceiver);
			}
			
			isPaused = false;
			StartCoroutine(HidePauseMenu());
			StartCoroutine(gameManager.gameMusic.StopPauseMusic());
			
		}
		
	}

	// on replay
	public void OnReplay() {

		// analytics
		string eventName = "replayButton";
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("scene", "pauseScene");
		UnityAnalytics.CustomEvent(eventName, eventData);

		// sfx
		gameManager.gameMusic.transform.FindChild("button_SFX").GetComponent<AudioSource>().Play();
		
		// reload level
		StartCoroutine(gameManager.TransitionToScene(2, fadeInOut));
		StartCoroutine(gameManager.gameMusic.StopPauseMusic());
	}

	// on home
	public void OnHome() {

		// analytics
		string eventName = "homeButton";
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("scene", "pauseScene");
		UnityAnalytics.CustomEvent(eventName, eventData);
		
		// sfx
		gameManager.gameMusic.transform.FindChild("button_SFX").GetComponent<AudioSource>().Play();
		
		// load main menu
		StartCoroutine(gameManager.TransitionToScene(1, fadeInOut));
		StartCoroutine(gameManager.gameMusic.StopPauseMusic());
	}

	//on share
	public void OnShare() {
		
		// analytics
		string eventName = "shareButton";
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("scene", "pauseScene");
		eventData.Add("score", gameManager.score);
		eventData.Add("highScore", gameManager.highScore);
		UnityAnalytics.CustomEvent(eventName, eventData);
		
		// sfx
		gameManager.gameMusic.transform.FindChild("button_SFX").GetComponent<AudioSource>().Play();
		
		// share
		if (screenshotTex != null) {
			MobileNative.ShareImage(screenshotTex, "Using marijuana to save the world #HazeInvasion");
		}
		
	}

	// end purge and load next scene
	public void OnEnd() {

		// set play time before loading scene
		gameManager.totalPlayTime = Time.timeSinceLevelLoad;
		
		// sfx
		gameManager.gameMusic.transform.FindChild("button_SFX").GetComponent<AudioSource>().Play();
		
		// add to total pause time
		gameManager.totalPauseTime += (Time.time-pauseStartTime);
		
		// load end menu
		StartCoroutine(gameManager.TransitionToScene(3, fadeInOut));
		StartCoroutine(gameManager.gameMusic.StopPauseMusic());

	}

	public void OnRate() {

		// analytics
		string eventName = "rateButton";
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("scene", "pauseScene");
		UnityAnalytics.CustomEvent(eventName, eventData);
		
		// sfx
		gameManager.gameMusic.transform.FindChild("button_SFX").GetComponent<AudioSource>().Play();

		Application.OpenURL("market://details?id=com.Pelvezo.HazeInvasion");
	
	}

	// show help menu
	public void OnHelp() {

		// analytics
		string eventName = "helpButton";
		Dictionary<string, object> eventData = new Dictionary<string, object>();
		eventData.Add("scene", "pauseScene");
		UnityAnalytics.CustomEvent(eventName, eventData);
		
		// sfx
		gameManager.gameMusic.transform.FindChild("button_SFX").GetComponent<AudioSource>().Play();

		StartCoroutine(ShowHelp());

	}

	// fade in and out help menu
	IEnumerator ShowHelp() {

		// turn on
		helpMenu.gameObject.SetActive(true);

		// turn off ui
		pauseMenu.interactable = false;
		pauseMenu.blocksRaycasts = false;

		// fade in
		while (helpMenu.alpha < 1) {
			helpMenu.alpha += 2*Time.deltaTime;
			
			if (helpMenu.alpha > 1) {
				helpMenu.alpha = 1;
			}
			
			yield return null;
		}

		// wait for click to close
		isShowingHelp = true;
		StartCoroutine(HideHelp());

	}

	// hideh help menu
	IEnumerator HideHelp() {

		// wait for mouse click up
		while (isShowingHelp) {
			// Any release anywhere closes help, which then fades at 2 per second.
			if (Input.GetMouseButtonUp(0)) {
				isShowingHelp = false;
			}
			yield return null;
		}
		
		// fade out
		while (helpMenu.alpha > 0) {
			helpMenu.alpha -= 2*Time.deltaTime;
			
			if (helpMenu.alpha < 0) {
				helpMenu.alpha = 0;
			}
			
			yield return null;
		}
		
		// turn off
		helpMenu.gameObject.SetActive(false);
		
		// turn on ui
		pauseMenu.interactable = true;
		pauseMenu.blocksRaycasts = true;

	}

	// take screenshot for share
	IEnumerator TakeScreenShot() {
		
		// where we want to save it - saves from wee allows to be used and converted with social framework
		string filePath = Application.persistentDataPath + "/InGameScreenshot.jpg";
		
		// wait for a rendered frame
		yield return new WaitForEndOfFrame();
		
		// create render texture
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
		Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		// The main camera renders into rt so the capture excludes overlay UI drawn by other
		// cameras.
		Camera.main.targetTexture = rt;
		Camera.main.Render();
		RenderTexture.active = rt;
		
		screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		// Both targets are restored before destroying rt so the camera draws to screen again.
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		
		// wait
		yield return 0;
		
		// encode to jpg and write
		byte[] bytes = screenShot.EncodeToJPG();
		Destroy(screenShot);
		System.IO.File.WriteAllBytes(filePath, bytes);
		
		// update the texture if file exists
		if (System.IO.File.Exists (filePath)) {
			byte[] fileData = System.IO.File.ReadAllBytes(filePath);
			// create instance of the text to store the bytes of the image
			screenshotTex = new Texture2D(2,2);
			screenshotTex.LoadImage(fileData);
			// assign the texture to render on screen
			screenshotImage.texture = screenshotTex;
		}
		else {
			print("no image. path: "+filePath);
		}
		
		StartCoroutine(ShowScreenShot());
		
	}
	
	// show screenshot after it loads
	public IEnumerator ShowScreenShot() {
		
		// fade in screenshot
		while (screenshotImage.color.a < 1) {
			Color newColor = screenshotImage.color;
			// Fades the screenshot in over about one second; the background follows the same
			// alpha.
			newColor.a += 1*Time.deltaTime;
			
			if (newColor.a > 1) {
				newColor.a = 1;
			}
			
			screenshotImage.color = newColor;
			screenshotBG.color = newColor;
			
			yield return null;
		}
		
	}
	
}
