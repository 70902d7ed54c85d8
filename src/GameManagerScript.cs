using UnityEngine;
using System.Collections;

public class GameManagerScript : MonoBehaviour {

	public GameMusicScript gameMusic;
	public int gameQuality;
	public int score;
	public float displayScore;
	public float scoreLerp;
	public int highScore;
	public bool didEnd;
	public int powerupIndex;
	public float totalPauseTime;
	public float totalPlayTime;
	bool isLeaving;

	// Use this for initialization
	void Start () {

		// keep manager and music across scenes
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(gameMusic.gameObject);

		// saved settings
		gameQuality = PlayerPrefs.GetInt("quality");
		highScore = PlayerPrefs.GetInt("highScore");

		// open menu
		Application.LoadLevel(1);
	}

	// count shown score up to score
	void Update () {
		scoreLerp += Time.deltaTime;
		displayScore = Mathf.Lerp(displayScore, score, scoreLerp);
	}

	// fade scene in, unless a scene transition took over
	public IEnumerator FadeTransition(CanvasGroup fade) {
		while (fade.alpha > 0 && !isLeaving) {
			fade.alpha -= Time.deltaTime;
			yield return null;
		}
	}

	// fade scene out, then load level
	public IEnumerator TransitionToScene(int level, CanvasGroup fade) {

		isLeaving = true;

		// round ends at once, keep high score
		if (level == 3) {
			didEnd = true;
			if (score > highScore) {
				highScore = score;
				PlayerPrefs.SetInt("highScore", highScore);
			}
		}

		while (fade.alpha < 1) {
			fade.alpha += Time.deltaTime;
			yield return null;
		}

		// new round
		if (level == 2) {
			score = 0;
			displayScore = 0;
			didEnd = false;
			powerupIndex = 0;
			totalPauseTime = 0;
		}

		isLeaving = false;
		Application.LoadLevel(level);
	}
}
