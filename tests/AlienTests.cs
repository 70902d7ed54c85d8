using System;
using System.Linq;
using Pathfinding;
using UnityEngine;
using Xunit;

public class AlienTests {
	static string[] Numbers () => UnityEngine.Object.FindObjectsOfType(typeof(BonusNumbersScript)).Select(b => ((BonusNumbersScript)b).text).ToArray();

	[Fact]
	public void UfoDropsPooledAliensTenApartOnTheGroundUntilTheRoundEnds () {
		Play.Game();
		Assert.Equal(60, Play.Ufo.alienPool.Count);
		Assert.All(Play.Ufo.alienPool, a => Assert.False(a.activeSelf));
		Vector3[] dropped = Play.FirstDrop().Select(a => a.transform.position).OrderBy(p => p.x).ToArray();
		Assert.Equal(2, dropped.Length);
		Assert.Equal(10, dropped[1].x - dropped[0].x, 2);
		Assert.All(dropped, p => Assert.Equal(4, p.y, 2));
		Assert.All(dropped, p => Assert.InRange(p.z, 68, 70));
		Play.Manager.didEnd = true;
		Play.Frames(15);
		Assert.Equal(58, Play.Ufo.alienPool.Count);
	}

	[Theory]
	[InlineData(0, 5f, 2)]
	[InlineData(40, 4f, 2)]
	[InlineData(70, 3f, 2)]
	[InlineData(90, 2f, 2)]
	[InlineData(120, 1.5f, 2)]
	[InlineData(200, 1f, 2)]
	[InlineData(400, 1f, 3)]
	[InlineData(700, 1f, 3)]
	public void UfoWaitsAndDropsByPlayTime (float playTime, float delay, int count) {
		Play.Game();
		Play.Manager.totalPauseTime = -playTime;
		Assert.Equal(count, Play.FirstDrop().Length);
		Func<int> arrivals = () => Play.Output.Split('\n').Count(l => l == "[sound] UFO");
		Play.Until(() => !Play.Ufo.beam.activeSelf, 2);
		int before = arrivals();
		Assert.InRange(Play.Until(() => arrivals() > before), delay - 0.05f, delay + 0.05f);
	}

	[Fact]
	public void AliensWalkDownDieInSmokeForPointsShowTheirShieldAndWaitAtTheBottom () {
		Play.Game();
		AlienScript a = Play.FirstDrop()[0], b = Play.Aliens()[1];
		float z = a.transform.position.z;
		Play.Do("drag 208 700 872 700 1", "wait 0.5");
		Assert.True(a.transform.position.z < z - 4);
		Vector3 inSmoke = ((SmokeScript)UnityEngine.Object.FindObjectsOfType(typeof(SmokeScript))[0]).transform.position + new Vector3(0, 6, 0);
		Assert.InRange(Play.Until(() => { a.transform.position = inSmoke; return !a.gameObject.activeSelf; }, 3), 0.2f, 2.1f);
		Assert.Equal(0, a.transform.FindChild("Health").localScale.x);
		Assert.Contains(a.gameObject, Play.Ufo.alienPool);
		Assert.Equal(1000, Play.Manager.score);
		GameObject shield = b.transform.FindChild("QuickShield").gameObject;
		b.transform.position = Play.Fire.transform.position + new Vector3(0, 3.5f, 0);
		Play.Frames(0.05f);
		Assert.True(shield.activeSelf);
		Play.Frames(0.45f);
		Assert.InRange(shield.transform.FindChild("Sphere").GetComponent<Renderer>().material.GetColor("_TintColor").b, 0.3f, 111 / 255f);
		Play.Frames(0.95f);
		Assert.False(shield.activeSelf);
		Play.Until(() => Play.Get<UFOPickupScript>("UFOPickup").alienQueue.Contains(b.gameObject), 30);
		Assert.Equal(Vector3.zero, b.GetComponent<Rigidbody>().velocity);
	}

	[Theory]
	[InlineData(3, false)]
	[InlineData(80, true)]
	public void PathGoesRoundASmallCloudButCrossesAWallOfSmoke (float width, bool crosses) {
		Play.Game();
		Bounds cloud = new Bounds(new Vector3(0, 0, 10), new Vector3(width, 2, 3));
		AstarPath.active.UpdateGraphs(new GraphUpdateObject(cloud) { modifyTag = true, setTag = 1 });
		Path path = Play.FirstDrop()[0].GetComponent<Seeker>().StartPath(new Vector3(0, 4, 40), new Vector3(0, 4, -20), p => { });
		Assert.Equal(new Vector3(0, 4, -20), path.vectorPath.Last());
		Assert.Equal(crosses, path.vectorPath.Any(p => Math.Abs(p.x) <= width / 2 && Math.Abs(p.z - 10) <= 1.5f));
	}

	[Fact]
	public void PickupUfoBeamsQueuedAliensBackIntoThePool () {
		Play.Game();
		AlienScript[] aliens = Play.FirstDrop();
		foreach (AlienScript a in aliens) a.transform.position = new Vector3(a.transform.position.x, 4, -40);
		UFOPickupScript pickup = Play.Get<UFOPickupScript>("UFOPickup");
		Play.Until(() => pickup.alienQueue.Count > 0);
		GameObject first = pickup.alienQueue[0];
		Vector3 over = first.transform.position + new Vector3(0, 16, 2);
		Play.Until(() => pickup.beam.activeSelf);
		Assert.True(Vector3.Distance(over, pickup.transform.position) < 0.2f);
		Assert.False(first.activeSelf);
		Assert.Contains(first, Play.Ufo.alienPool);
		Assert.DoesNotContain(first, pickup.alienQueue);
		Assert.True(pickup.transform.FindChild("default").GetComponent<Renderer>().material.color.a < 0.9f);
		Play.Until(() => aliens.All(a => !a.gameObject.activeSelf), 30);
		Play.Frames(2);
		Assert.True(pickup.transform.position.y > 30);
	}

	[Fact]
	public void KillsScoreInChainsWithNumbersAndTheShownScoreCountsUp () {
		Play.Game();
		AlienScript[] aliens = Play.FirstDrop();
		aliens[0].Die();
		aliens[1].Die();
		Assert.Equal(3000, Play.Manager.score);
		string status = Play.Do("wait 0.05");
		Assert.InRange(Play.Number(status, "score"), 1, 2999);
		Assert.Equal(new[] { "+1000", "+2000", "x2" }, Numbers().OrderBy(t => t));
		status = Play.Do("wait 1.5");
		Assert.Equal("3000", Play.Value(status, "score"));
		Assert.Equal("0.36", Play.Value(status, "bonus"));
		Assert.Empty(Numbers());
	}

	[Theory]
	[InlineData(2, 0f, 3000, 0.36f, 0)]
	[InlineData(2, 2.5f, 2000, 0.24f, 0)]
	[InlineData(7, 0f, 28000, 3.36f, 0)]
	[InlineData(8, 0f, 36000, 4f, 1)]
	public void KillsChainWithinTwoSecondsAndFillTheBonusToAPowerup (int kills, float gap, int score, float bonusBar, int powerup) {
		Play.Game();
		for (int i = 0; i < kills; i++) {
			Play.Frames(gap);
			Play.Fire.AddPoints(Vector3.zero);
		}
		Assert.Equal(score, Play.Manager.score);
		Assert.Equal(powerup, Play.Manager.powerupIndex);
		Assert.Equal(bonusBar, Play.Number(Play.Do("wait 2"), "bonus"), 2);
	}

	[Fact]
	public void PowerupBlinksGrantsAnAsteroidAndDarkensSmokeFor15Seconds () {
		Play.Game();
		Play.Do("tap 540 700", "tap 540 700", "wait 2");
		Assert.Equal("0 x", Play.Fire.asteroidCountText.text);
		for (int i = 0; i < 8; i++) Play.Fire.AddPoints(Vector3.zero);
		Assert.Contains("[sound] powerupEnabled_SFX", Play.Output);
		BlinkScript blink = Play.Fire.bonusBar.GetComponent<BlinkScript>();
		Assert.True(blink.enabled);
		Play.Frames(1.5f);
		Assert.Contains("Power Up!", Numbers());
		Play.Frames(1);
		Assert.Contains("+1 Asteroid", Numbers());
		Assert.Equal("1 x", Play.Fire.asteroidCountText.text);
		Play.Do("drag 208 700 872 700 0.5", "wait 1");
		SmokeScript smoke = (SmokeScript)UnityEngine.Object.FindObjectsOfType(typeof(SmokeScript))[0];
		Assert.True(smoke.isExtraDamage);
		Assert.Equal(0.3f, smoke.transform.FindChild("SmokeParticles").GetComponent<ParticleSystem>().startColor.r, 3);
		Play.Frames(10.4f);
		Assert.True(blink.enabled);
		Play.Frames(0.6f);
		Assert.Contains("[sound] powerupDisabled_SFX", Play.Output);
		Assert.False(blink.enabled);
		Assert.Equal(0, Play.Manager.powerupIndex);
	}

	[Fact]
	public void BarsKeepTheirOrderAndPoseBlinkPulsesAndBonusNumbersRiseAndFade () {
		Play.Game();
		Transform alien = Play.FirstDrop()[0].transform;
		Play.Frames(1);
		Assert.Equal(2803, alien.FindChild("Health").GetComponent<Renderer>().material.renderQueue);
		Assert.Equal(2802, alien.FindChild("HealthBG").GetComponent<Renderer>().material.renderQueue);
		Assert.True(Math.Abs(alien.rotation.w) < 0.99f);
		Assert.Equal(1, Math.Abs(alien.FindChild("Health").rotation.w), 3);
		BlinkScript blink = Play.Fire.bonusBar.GetComponent<BlinkScript>();
		Material tint = blink.GetComponent<Renderer>().material;
		blink.enabled = true;
		float low = 1, high = 0;
		for (int i = 0; i < 60; i++) {
			Engine.Step();
			low = Math.Min(low, tint.GetColor("_TintColor").a);
			high = Math.Max(high, tint.GetColor("_TintColor").a);
		}
		Assert.True(low < 0.02f && high > 0.26f && high <= 0.28f);
		blink.enabled = false;
		Assert.Equal(0.28f, tint.GetColor("_TintColor").a, 3);
		Play.Fire.AddPoints(Vector3.zero);
		GameObject number = GameObject.Find("BonusNumber(Clone)");
		float y = number.transform.position.y;
		Play.Frames(0.5f);
		Assert.True(number.transform.position.y > y);
		Assert.Equal(1, number.GetComponent<GUIText>().color.a);
		Play.Frames(0.3f);
		Assert.True(number.GetComponent<GUIText>().color.a < 1);
		Play.Frames(0.3f);
		Assert.True(number == null);
	}
}
