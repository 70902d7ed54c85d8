/*
 * Checks the pause screen during a game: pausing freezes the scene and shows a saved screenshot,
 * and resuming adds the paused time to the manager. Each pause-menu button is checked for the
 * scene it loads, the link it opens or the share it sends. Other tests cover the end screen
 * keeping the score and saving the high score, the help overlay, and a TestCollision body
 * following a touch.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PauseTests {
	[Fact]
	public void PauseStopsPlayShowsAScreenshotAndResumeCountsThePausedTime () {
		Play.Game();
		Play.Do("wait 1", "drag 208 700 872 700 0.5", "wait 1");
		Transform ufo = Play.Ufo.transform;
		PauseScript pause = Play.Get<PauseScript>("PauseUI");
		string status = Play.Do("click pause", "wait 1.5");
		Assert.Equal("1", Play.Value(status, "pause"));
		Assert.Equal("1", Play.Value(status, "screenshot"));
		Assert.Contains("[sound] pauseMusic", Play.Output);
		// The saved screenshot must begin with the JPEG start-of-image bytes FF D8 and be shown
		// 1920 pixels high.
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "InGameScreenshot.jpg")).Take(2));
		Assert.Equal(1920, pause.screenshotImage.texture.height);
		Quaternion turn = ufo.rotation;
		Vector3[] aliens = Play.Aliens().Select(a => a.transform.position).ToArray();
		// Twelve seconds of pause must leave weeds, smoke, aliens and the UFO's turn unchanged,
		// and a second pause click is refused.
		string later = Play.Do("wait 12", "click pause");
		Assert.Contains("[press] pause takes no press", Play.Output);
		foreach (string key in new[] { "weeds", "smoke", "aliens" }) Assert.Equal(Play.Value(status, key), Play.Value(later, key));
		Assert.Equal(aliens, Play.Aliens().Select(a => a.transform.position));
		Assert.Equal(turn.y, ufo.rotation.y);
		Texture shot = pause.screenshotImage.texture;
		// Resuming destroys the screenshot texture and adds the paused span, the 13.5 s of waits
		// plus some of the resume second, to totalPauseTime.
		status = Play.Do("click resume", "wait 1");
		Assert.Equal("0", Play.Value(status, "pause"));
		Assert.Equal("0", Play.Value(status, "screenshot"));
		Assert.True(shot == null);
		Assert.InRange(Play.Manager.totalPauseTime, 13.5f, 14f);
		Assert.NotEqual(turn.y, ufo.rotation.y);
	}

	/// <summary>
	/// Each row gives the button, a log line it must produce, the level loaded afterwards and the
	/// score left on the manager; only replay resets the score to 0.
	/// </summary>
	[Theory]
	[InlineData("replay", "[analytics] replayButton scene=pauseScene", 2, 0)]
	[InlineData("home", "[analytics] homeButton scene=pauseScene", 1, 5000)]
	[InlineData("end", "[scene] 3", 3, 5000)]
	[InlineData("share", "[analytics] shareButton scene=pauseScene score=5000 highScore=0", 2, 5000)]
	[InlineData("rate", "[analytics] rateButton scene=pauseScene", 2, 5000)]
	public void PauseMenuButtons (string button, string line, int scene, int score) {
		Play.Game();
		Play.Manager.score = 5000;
		Play.Do("click pause", "wait 1.5", "click " + button, "wait 2");
		Assert.Contains(line, Play.Output);
		// Share must log a 1080x1920 capture and rate a market link, while the other buttons log
		// their scene load.
		Assert.Contains(button == "share" ? "(1080x1920)" : button == "rate" ? "[url] market://" : "[scene] " + scene, Play.Output);
		Assert.Equal(scene, Application.loadedLevel);
		Assert.Equal(score, Play.Manager.score);
	}

	[Fact]
	public void EndKeepsPlayTimeStopsPointsAndSavesTheHighScore () {
		Play.Game();
		Play.Manager.score = 5000;
		Play.Do("wait 3", "click pause", "wait 1", "click end", "wait 0.5");
		// After the end screen opens, AddPoints must not raise the score.
		Play.Fire.AddPoints(Vector3.zero);
		string status = Play.Do("wait 1");
		// The end screen reports 5000 as the new high score and about five seconds of play, and a
		// restart shares that saved high score.
		Assert.StartsWith("scene=3 fade=0 score=5000 highScore=5000 playTime=", status);
		Assert.InRange(Play.Number(status, "playTime"), 4, 6);
		Play.Restart();
		Play.Do("click share");
		Assert.Contains("[share] My high score is 5000 ", Play.Output);
	}

	[Fact]
	public void PauseHelpOpensAndAnyReleaseClosesIt () {
		Play.Game();
		Assert.Equal("1", Play.Value(Play.Do("click pause", "wait 1", "click help", "wait 1"), "help"));
		Assert.Contains("[analytics] helpButton scene=pauseScene", Play.Output);
		// A tap anywhere closes help and leaves the pause menu usable.
		Assert.Equal("0", Play.Value(Play.Do("tap 10 10", "wait 1"), "help"));
		Assert.Equal("0", Play.Value(Play.Do("click resume", "wait 1"), "pause"));
	}

	[Fact]
	public void TestCollisionMovesTowardTheTouchedGroundPoint () {
		Play.Game();
		// A new TestCollision body moves toward the released touch at x 20 at speed 9, reaching x
		// 4 to 5 after half a second while z stays 0.
		Transform tester = new GameObject("Tester", typeof(Rigidbody), typeof(TestCollision)).transform;
		Play.Touch(new Vector3(20, 0, 0), false);
		Play.Frames(0.5f);
		Assert.Equal(9, tester.GetComponent<Rigidbody>().velocity.magnitude, 3);
		Assert.InRange(tester.position.x, 4, 5);
		Assert.Equal(0, tester.position.z, 2);
	}
}
