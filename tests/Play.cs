using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program as the example does, with a data folder of the test's own, and drives it with the example's commands or the same Input.
static class Play {
	static StringWriter output;
	public static string Output => output.ToString();

	public static void Start (int quality = 0, int highScore = 0) {
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		PlayerPrefs.SetInt("quality", quality);
		PlayerPrefs.SetInt("highScore", highScore);
		Restart();
	}

	// a new run on the same saved data
	public static void Restart () {
		Console.SetOut(output = new StringWriter());
		Host.Start();
	}

	public static void Game (int quality = 0) {
		Start(quality);
		Do("wait 1", "click play", "wait 1.5");
	}

	public static string Do (params string[] commands) {
		string status = null;
		foreach (string command in commands) status = Host.Run(command);
		return status;
	}

	public static string Value (string status, string key) => Regex.Match(status, "(^| )" + key + "=(\\S+)").Groups[2].Value;
	public static float Number (string status, string key) => float.Parse(Value(status, key), CultureInfo.InvariantCulture);

	public static T Get<T> (string name) => GameObject.Find(name).GetComponent<T>();
	public static GameManagerScript Manager => Get<GameManagerScript>("GameManager");
	public static FireController Fire => Get<FireController>("Fire");
	public static UFOScript Ufo => Get<UFOScript>("UFO");

	public static void Frames (float seconds) => Host.Frames(seconds);

	// the finger on the screen point over a ground point, for one frame
	public static void Touch (Vector3 ground, bool down = true) {
		Vector3 v = Camera.main.WorldToViewportPoint(ground);
		Input.Touch(new Vector3(v.x * Screen.width, v.y * Screen.height, 0), down);
		Engine.Step();
	}

	// steps until the condition holds, at most the given seconds; returns the seconds it took
	public static float Until (Func<bool> condition, float seconds = 20) {
		int frames = 0;
		for (; !condition() && frames < seconds * 60; frames++) Engine.Step();
		Assert.True(condition(), "condition not reached in " + seconds + " s");
		return frames / 60f;
	}

	public static AlienScript[] Aliens () => UnityEngine.Object.FindObjectsOfType(typeof(AlienScript)).Cast<AlienScript>().Where(a => a.transform.position.y > -10).ToArray();

	// waits for the UFO's first drop and returns the dropped aliens
	public static AlienScript[] FirstDrop () {
		Until(() => Ufo.alienPool.Count < 60);
		return Aliens();
	}
}
