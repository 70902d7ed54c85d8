/*
 * Checks the start menu through the Play helper: how settings are loaded, how the menu is sized
 * and filled, and what each button does to the output, the scene and the saved data. Play.Start
 * writes quality and high score to PlayerPrefs in a fresh data folder before the run. Results are
 * read from the status string, the captured console output and the manager object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
	[Fact]
	public void StartKeepsTheManagerReadsSettingsAndOpensTheMenu () {
		// Start should load level 1 and log scene 0, and the manager should hold the saved
		// settings while the music object exists.
		Play.Start(quality: 2, highScore: 7000);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(2, Play.Manager.gameQuality);
		Assert.Equal(7000, Play.Manager.highScore);
		Assert.NotNull(GameObject.Find("GameMusic"));
		Assert.Contains("[scene] 0", Play.Output);
	}

	[Fact]
	public void MenuSizesTextPlantsWeedsSpawnsAliensAndFadesIn () {
		// With quality 1 the menu shows one alien at 0.1 s and two at 2.1 s and at 4.9 s; by 5.1 s
		// there are three and the fade has cleared.
		Play.Start(quality: 1);
		string status = Play.Do("wait 0.1");
		Assert.Equal("1", Play.Value(status, "aliens"));
		StartSpawner menu = Play.Get<StartSpawner>("StartSpawner");
		Assert.Equal(135, menu.titleText.fontSize);
		Assert.Equal(360, menu.playText.fontSize);
		Assert.Equal("3", Play.Value(status, "slider"));
		Assert.Equal("3000", Play.Value(status, "weeds"));
		Assert.Equal("2", Play.Value(Play.Do("wait 2"), "aliens"));
		Assert.Equal("2", Play.Value(Play.Do("wait 2.8"), "aliens"));
		status = Play.Do("wait 0.2");
		Assert.Equal("3", Play.Value(status, "aliens"));
		Assert.Equal("0", Play.Value(status, "fade"));
		Assert.True(Play.Get<AudioSource>("GameMusic").isPlaying);
	}

	[Fact]
	public void PlayFadesOutAndLoadsTheGame () {
		Play.Start();
		// Half a second after the click the fade is about midway, and by 1.1 s the game scene
		// (level 2) is loaded.
		string status = Play.Do("wait 1", "click play", "wait 0.5");
		Assert.Contains("[sound] button_SFX", Play.Output);
		Assert.InRange(Play.Number(status, "fade"), 0.4f, 0.6f);
		Assert.Equal("2", Play.Value(Play.Do("wait 0.6"), "scene"));
	}

	[Fact]
	public void HelpOverlayBlocksTheMenuUntilATap () {
		Play.Start();
		// While help is open, clicking play is refused and level 1 stays loaded; a tap closes
		// help, after which play works.
		Assert.Equal("1", Play.Value(Play.Do("click help", "wait 0.6"), "help"));
		Play.Do("click play", "wait 1.5");
		Assert.Contains("[press] play takes no press", Play.Output);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal("0", Play.Value(Play.Do("tap 540 300", "wait 0.6"), "help"));
		Assert.Equal("2", Play.Value(Play.Do("click play", "wait 1.1"), "scene"));
	}

	[Fact]
	public void QualitySettingIsSavedReportedAndKept () {
		Play.Start(quality: 0);
		// Moving the slider to 1 stores quality 3 at once; closing settings logs the change from
		// 0, and a restart on the same data reports the kept setting.
		string status = Play.Do("click settings", "wait 0.6", "slider 1", "wait 0.1");
		Assert.Equal("1", Play.Value(status, "settings"));
		Assert.Equal(3, Play.Manager.gameQuality);
		Play.Do("tap 540 300", "wait 0.6");
		Assert.Contains("[analytics] qualityChanged oldQuality=0 newQuality=3", Play.Output);
		Play.Restart();
		Assert.Equal("1", Play.Value(Play.Do("wait 0.1"), "quality"));
	}

	/// <summary>
	/// Slider and quality run in opposite directions, slider = 4 - quality, e.g. slider 1 is
	/// quality 3; the second start uses a different quality so that moving the slider must really
	/// change the stored value.
	/// </summary>
	[Theory]
	[InlineData(1, 3)]
	[InlineData(2, 2)]
	[InlineData(3, 1)]
	[InlineData(4, 0)]
	public void SliderAndStoredQualityMapBothWays (int slider, int quality) {
		Play.Start(quality: quality);
		Assert.Equal(slider.ToString(), Play.Value(Play.Do("wait 0.1"), "slider"));
		Play.Start(quality: (quality + 1) % 4);
		Play.Do("click settings", "wait 0.6", "slider " + slider);
		Assert.Equal(quality, PlayerPrefs.GetInt("quality"));
	}

	[Fact]
	public void ShareSendsTheHighScore () {
		Play.Start(highScore: 4000);
		Play.Do("click share");
		// Share logs analytics with both scores, plays the button sound and shares a text naming
		// the high score.
		Assert.Contains("[analytics] shareButton scene=startScene score=0 highScore=4000", Play.Output);
		Assert.Contains("[sound] button_SFX", Play.Output);
		Assert.Contains("[share] My high score is 4000 ", Play.Output);
	}

	[Fact]
	public void RateOpensTheMarket () {
		Play.Start();
		Play.Do("click rate");
		Assert.Contains("[analytics] rateButton scene=startScene", Play.Output);
		Assert.Contains("[url] market://details?id=", Play.Output);
	}

	[Fact]
	public void ButtonsShakeAfterTheirDelayAndRestAgain () {
		// The rate button rests for the first half second, shakes during the next second, rests
		// again, and shakes once more within the following seven seconds.
		Play.Start();
		Transform rate = GameObject.Find("PlayMenu").transform.FindChild("rate");
		Vector3 rest = rate.localPosition;
		Play.Frames(0.5f);
		Assert.Equal(rest, rate.localPosition);
		Play.Frames(1);
		Assert.NotEqual(rest, rate.localPosition);
		Play.Frames(1);
		Assert.Equal(rest, rate.localPosition);
		Play.Frames(7);
		Assert.NotEqual(rest, rate.localPosition);
	}
}
