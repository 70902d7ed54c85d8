// The host's part of the engine: runs frames, delivers touches and button presses, and reads the screen back as one status line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	// the current screen's buttons and slider, with the handler a press calls
	internal static Dictionary<string, (Behaviour control, Action<float> press)> controls = new Dictionary<string, (Behaviour, Action<float>)>();

	// a fresh world: scene 0's first frame loads the menu, whose scripts start in the next
	public static void Start () {
		Engine.Reset();
		// LoadLevel calls BuildScene, so the builder must be set before the first load.
		Engine.BuildScene = Scenes.Build;
		Engine.LoadLevel(0);
		Engine.Step();
		Engine.Step();
	}

	/// <summary>
	/// Splits on spaces and drops empty parts. A blank or '#' line gives null, for which Program
	/// prints nothing, and an unknown command echoes the line instead of a status. F parses
	/// argument i with the invariant culture, so decimals always use a point.
	/// </summary>
	public static string Run (string line) {
		string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return null;
		float F (int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
		switch (a[0]) {
			case "wait":
				Frames(F(1));
				break;
			case "tap":
				// Down in one frame and up in the next, so the scripts see GetMouseButtonDown and
				// then GetMouseButtonUp, each in its own frame.
				Touch(F(1), F(2), true);
				Touch(F(1), F(2), false);
				break;
			case "drag":
				// Steps at 60 per second over the optional sixth word, 0.5 s if it is absent. 0.5
				// gives n = 30, so 31 held frames from start to end and then one release frame;
				// Max keeps at least one step when the duration is 0.
				int n = Math.Max(1, (int)Math.Round((a.Length > 5 ? F(5) : 0.5f) * 60));
				for (int i = 0; i <= n; i++)
					Touch(F(1) + (F(3) - F(1)) * i / n, F(2) + (F(4) - F(2)) * i / n, true);
				Touch(F(3), F(4), false);
				break;
			case "click":
				Press(a[1], 0);
				break;
			case "slider":
				Press("slider", F(1));
				break;
			default:
				return "unknown command: " + line;
		}
		return Status();
	}

	public static void Frames (float seconds) {
		// Rounds seconds to whole frames: wait 1 runs 60 Steps and wait 0.01 runs 1.
		for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Step();
	}

	static void Touch (float x, float y, bool down) {
		// Only records the touch; Input.BeginFrame inside Step makes it visible to the scripts in
		// that frame.
		Input.Touch(new Vector3(x, y, 0), down);
		Engine.Step();
	}

	// a press comes in a frame, after Start; it goes through only where the control is active and interactable and no canvas group above it refuses it
	static void Press (string name, float value) {
		Engine.Step();
		// False for an unregistered name or an inactive control. The interactable check applies to
		// buttons only, so the slider always passes it.
		bool takes = controls.TryGetValue(name, out var c) && c.control.gameObject.activeInHierarchy && !(c.control is Button b && !b.interactable);
		for (Transform t = takes ? c.control.transform : null; t != null; t = t.parent) {
			CanvasGroup g = t.GetComponent<CanvasGroup>();
			// Any canvas group on the way to the root that is not interactable or blocks no
			// raycasts refuses the press, as PauseMenu does while Scenes leaves both of its flags
			// off.
			takes &= g == null || (g.interactable && g.blocksRaycasts);
		}
		if (takes) c.press(value);
		else Console.WriteLine("[press] " + name + " takes no press");
	}

	/// <summary>
	/// At most two decimals with trailing zeros dropped: 0.5 gives "0.5", 1 gives "1" and 1/3 gives
	/// "0.33".
	/// </summary>
	static string N (float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

	static T Find<T> (string name) => GameObject.Find(name).GetComponent<T>();

	static IEnumerable<UnityEngine.Object> All (Type type) => UnityEngine.Object.FindObjectsOfType(type);

	public static string Status () {
		// Scenes 0 and 3 build no Fade, so fade is then reported as 0.
		CanvasGroup fade = GameObject.Find("Fade")?.GetComponent<CanvasGroup>();
		string s = "scene=" + Application.loadedLevel + " fade=" + N(fade == null ? 0 : fade.alpha);
		GameManagerScript gm = Find<GameManagerScript>("GameManager");
		if (Application.loadedLevel == 1) {
			StartSpawner menu = Find<StartSpawner>("StartSpawner");
			// The spawned weeds and aliens are counted by the "(Clone)" suffix that Instantiate
			// adds to a copy's name.
			return s + " quality=" + menu.qualityText.text + " slider=" + N(menu.qualitySlider.value) + " help=" + N(menu.helpMenu.alpha) + " settings=" + N(menu.settingsMenu.alpha)
				+ " weeds=" + All(typeof(GameObject)).Count(o => o.name == "Weed(Clone)") + " aliens=" + All(typeof(GameObject)).Count(o => o.name == "Alien(Clone)");
		}
		if (Application.loadedLevel == 2) {
			FireController fire = Find<FireController>("Fire");
			PauseScript pause = Find<PauseScript>("PauseUI");
			ParticleSystem weeds = fire.weedParticles;
			var particles = new ParticleSystem.Particle[weeds.particleCount];
			weeds.GetParticles(particles);
			// Particles still at the emit position, set to (0, 100, 0) in Scenes, count as not yet
			// laid. The weeds figure is then the laid ones still visible over all the laid ones.
			var laid = particles.Where(p => p.position != weeds.emitPosition).ToList();
			return s + " score=" + fire.scoreText.text + " power=" + N(fire.powerBar.transform.localScale.x) + " bonus=" + N(fire.bonusBar.transform.localScale.x)
				+ " asteroidBar=" + N(fire.asteroidBar.transform.localScale.x) + " asteroids=" + fire.asteroidCountText.text
				+ " weeds=" + laid.Count(p => p.color.a > 0) + "/" + laid.Count + " smoke=" + All(typeof(SmokeScript)).Count()
				+ " aliens=" + All(typeof(AlienScript)).Count(o => ((AlienScript)o).transform.position.y > -10)
				+ " queued=" + Find<UFOPickupScript>("UFOPickup").alienQueue.Count
				+ " pause=" + N(pause.pauseMenu.alpha) + " help=" + N(pause.helpMenu.alpha) + " screenshot=" + N(pause.screenshotImage.color.a);
		}
		// Scene 3 shows only the kept game manager's score, high score and play time. gm is looked
		// up in every scene but used only here.
		if (Application.loadedLevel == 3)
			return s + " score=" + gm.score + " highScore=" + gm.highScore + " playTime=" + N(gm.totalPlayTime);
		return s;
	}
}
