/*
 * Drives the game scene through the Play helper and checks the fire and its drawn path, weed
 * burning and regrowth, smoke clouds and their pathfinding tags, asteroid drops and camera shake.
 * Each test begins with Play.Game, which starts the menu, waits, clicks play and waits again. It
 * then feeds touches or status commands and reads results from the returned status string or
 * directly from scene components. Each Play.Touch call advances one frame, so loops of touches
 * also stand for time passing. Every test shares the static Play state, which is why the assembly
 * disables parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// Two press-and-release pairs on the same ground point, four frames in all; this is the
	/// gesture the asteroid test uses to drop an asteroid.
	/// </summary>
	static void DoubleTap (Vector3 ground) {
		for (int i = 0; i < 2; i++) {
			Play.Touch(ground);
			Play.Touch(ground, false);
		}
	}

	/// <summary>
	/// Each row gives the quality level, then the expected max particles of the scene smoke and of
	/// the stars (-1 when that system is absent), then how many of the 250 pooled clouds lack a
	/// SmokeParticles child; at quality 3 both systems are gone and half the pool is stripped.
	/// </summary>
	[Theory]
	[InlineData(0, 100, 1000, 0)]
	[InlineData(1, 20, 300, 0)]
	[InlineData(2, 20, -1, 0)]
	[InlineData(3, -1, -1, 125)]
	public void GameSceneStartsThinnedByQuality (int quality, int sceneSmoke, int stars, int cloudsWithoutParticles) {
		Play.Game(quality);
		FireController fire = Play.Fire;
		Assert.Equal(sceneSmoke, fire.sceneSmoke == null ? -1 : fire.sceneSmoke.maxParticles);
		Assert.Equal(stars, fire.starParticles == null ? -1 : fire.starParticles.maxParticles);
		Assert.Equal(250, fire.smokePool.Count);
		Assert.Equal(cloudsWithoutParticles, fire.smokePool.Count(s => s.transform.FindChild("SmokeParticles") == null));
		// Whatever the quality, after one second the status reports the starting state: one
		// asteroid, power 4, no bonus and no fade.
		string status = Play.Do("wait 1");
		Assert.Equal("1", Play.Value(status, "asteroids"));
		Assert.Equal("4", Play.Value(status, "power"));
		Assert.Equal("0", Play.Value(status, "bonus"));
		Assert.Equal("0", Play.Value(status, "fade"));
		Assert.True(Play.Get<AudioSource>("GameMusic").isPlaying);
	}

	[Fact]
	public void DrawnFireFollowsTheFireBallAlongThePath () {
		Play.Game();
		Transform fire = Play.Fire.transform;
		Vector3 start = fire.position;
		// This drag does not begin at the fire, so no fire ball is spawned and the fire stays at
		// its start.
		Play.Do("drag 10 900 10 1300");
		Assert.Null(GameObject.Find("FireBall(Clone)"));
		Assert.Equal(start, fire.position);
		// Two touches near the ground point z -10 spawn the fire ball, which is expected at z -55.
		Play.Touch(new Vector3(0, 0, -10));
		Play.Touch(new Vector3(0, 0, -9));
		Transform ball = GameObject.Find("FireBall(Clone)").transform;
		Assert.Equal(new Vector3(0, 0, -55), ball.position);
		// Touching along z from -8 to 19, one frame each, leads the ball until it is destroyed;
		// Unity's overloaded == reports a destroyed object as null.
		for (int z = -8; z < 20; z++) Play.Touch(new Vector3(0, 0, z));
		Assert.True(ball == null);
		Vector3 before = fire.position;
		// While the finger stays down the fire follows the drawn path: 0.1 s is six frames, in
		// which it should advance 3.5 to 4.1 along z.
		Play.Frames(0.1f);
		Assert.InRange(fire.position.z - before.z, 3.5f, 4.1f);
		Play.Touch(new Vector3(0, 0, 20), false);
		Play.Frames(1);
		Assert.Equal(start, fire.position);
	}

	[Fact]
	public void FireBurnsWeedUnderItsPathIntoSmoke () {
		Play.Game();
		// Drags across the screen at y 700 for one second, then waits one more second.
		string status = Play.Do("drag 208 700 872 700 1", "wait 1");
		WeedSpawnerScript spawner = Camera.main.GetComponent<WeedSpawnerScript>();
		List<int> burned = spawner.burnedWeedIndexes;
		Assert.True(burned.Count > 5);
		// The weeds counter drops by one per burned index, e.g. 10 burned gives 1823/1833; smoke
		// should exceed the burned count and power fall below its starting 4.
		Assert.Equal(1833 - burned.Count + "/1833", Play.Value(status, "weeds"));
		Assert.True(Play.Number(status, "smoke") > burned.Count);
		Assert.True(Play.Number(status, "power") < 4);
		var particles = new ParticleSystem.Particle[2000];
		spawner.particleSystem.GetParticles(particles);
		// Burned weed particles are hidden with alpha 0 but keep their height.
		foreach (int i in burned) {
			Assert.Equal(0, particles[i].color.a);
			Assert.InRange(particles[i].position.y + 4, 11.6f, 13.7f);
		}
	}

	[Fact]
	public void RunningOutOfPowerStopsTheFireUntilRelease () {
		Play.Game();
		Vector3 start = Play.Fire.transform.position;
		// Draws a sine path, one touch per frame, until the out-of-fire sound is logged; the
		// 600-step cap, ten seconds of frames, fails the test if power never runs out.
		for (int i = 0; !Play.Output.Contains("[sound] outOfFire_SFX"); i++) {
			Assert.True(i < 600);
			Play.Touch(new Vector3(25 * (float)Math.Sin(i / 20.0), 0, -30 + i / 10f));
		}
		Assert.NotNull(GameObject.Find("OutOfFireEffect(Clone)"));
		Assert.Equal(start, Play.Fire.transform.position);
		// Further touches while still pressed must not move the fire; only a release lets it run
		// again.
		for (int x = -10; x < 20; x++) Play.Touch(new Vector3(x, 0, 0));
		Assert.Equal(start, Play.Fire.transform.position);
		Play.Touch(Vector3.zero, false);
		// Power refills gradually after release: below 1.5 after one second, back to 4 after five
		// more.
		Assert.True(Play.Number(Play.Do("wait 1"), "power") < 1.5f);
		Assert.Equal("4", Play.Value(Play.Do("wait 5"), "power"));
	}

	[Fact]
	public void SmokeTagsTheGraphWhileItLastsThenReturnsToThePool () {
		Play.Game();
		GameObject cloud = Play.Fire.smokePool[0];
		// Sweeps touches along x from -20 until the first pooled cloud activates, allowing at most
		// 60 touches.
		for (int x = -20; !cloud.activeSelf; x++) {
			Assert.True(x < 40);
			Play.Touch(new Vector3(x, 0, -10));
		}
		Bounds cube = cloud.GetComponent<SmokeScript>().pathfindingCube.GetComponent<BoxCollider>().bounds;
		// Distinct tags of all graph nodes whose x and z fall inside the cloud's pathfinding cube;
		// while the cloud lasts every node there carries tag 1, and afterwards tag 0.
		Func<int[]> tags = () => AstarPath.active.graph.nodes.Where(n => n.position.x >= cube.min.x && n.position.x <= cube.max.x
			&& n.position.z >= cube.min.z && n.position.z <= cube.max.z).Select(n => n.Tag).Distinct().ToArray();
		Assert.Equal(new[] { 1 }, tags());
		// Timeline from activation: collider and tag are still on at 8.5 s, both are off by 8.8 s,
		// and by 11.1 s the cloud is inactive and back in the pool.
		Play.Frames(8.5f);
		Assert.True(cloud.GetComponent<BoxCollider>().enabled);
		Assert.Equal(new[] { 1 }, tags());
		Play.Frames(0.3f);
		Assert.False(cloud.GetComponent<BoxCollider>().enabled);
		Assert.Equal(new[] { 0 }, tags());
		Play.Frames(2.3f);
		Assert.False(cloud.activeSelf);
		Assert.Contains(cloud, Play.Fire.smokePool);
	}

	[Fact]
	public void BurnedWeedRegrowsOneAtATimeFasterInARun () {
		Play.Game();
		Assert.Equal("1833/1833", Play.Value(Play.Do("wait 0.1"), "weeds"));
		WeedSpawnerScript spawner = Camera.main.GetComponent<WeedSpawnerScript>();
		List<int> burned = spawner.burnedWeedIndexes;
		// Burns two horizontal lines at screen y 700 and 1300, half a second apart.
		Play.Do("drag 208 700 872 700 0.5", "wait 0.5", "drag 208 1300 872 1300 0.5", "wait 1.5");
		int first = burned[0];
		var gaps = new List<float>();
		// Until counts the frames before the change, so adding one frame gives the gap between
		// regrowths; each change must regrow exactly one weed.
		while (burned.Count > 1) {
			int count = burned.Count;
			gaps.Add(Play.Until(() => burned.Count != count, 11) + 1 / 60f);
			Assert.Equal(count - 1, burned.Count);
		}
		var particles = new ParticleSystem.Particle[2000];
		spawner.particleSystem.GetParticles(particles);
		// A regrown weed is fully opaque and grey, with equal red, green and blue.
		Color c = particles[first].color;
		Assert.True(c.a == 1 && c.r == c.g && c.g == c.b);
		// the two lines are two runs: short gaps that shrink, a long pause between them, short gaps again
		int pause = gaps.FindIndex(1, g => g > 0.5f);
		Assert.True(pause > 1 && pause < gaps.Count - 2);
		Assert.True(gaps[pause - 1] < 0.2f && gaps[pause - 2] >= gaps[pause - 1]);
		Assert.True(gaps[pause + 1] < 0.25f && gaps[pause + 2] < 0.25f);
	}

	/// <summary>
	/// Each row pairs the number of weeds waiting with the expected pause before the next regrowth,
	/// e.g. 50 waiting gives about one second and 150 about 0.05 s.
	/// </summary>
	[Theory]
	[InlineData(5, 10f)]
	[InlineData(15, 5f)]
	[InlineData(25, 3f)]
	[InlineData(50, 1f)]
	[InlineData(100, 0.5f)]
	[InlineData(150, 0.05f)]
	public void RegrowthPausesLongerWhenFewWeedsWait (int waiting, float pause) {
		Play.Game();
		List<int> burned = Camera.main.GetComponent<WeedSpawnerScript>().burnedWeedIndexes;
		// Index 0 and a run of indexes from 1000 are queued by hand; once one regrowth leaves
		// exactly `waiting` in the queue, the time to the next one is measured within ±0.05 s.
		burned.Add(0);
		burned.AddRange(Enumerable.Range(1000, waiting));
		Play.Until(() => burned.Count == waiting);
		Assert.InRange(Play.Until(() => burned.Count < waiting), pause - 0.05f, pause + 0.05f);
	}

	[Fact]
	public void DoubleTapDropsTheAsteroidThatKillsAliensInItsBlast () {
		Play.Game();
		// Waits for the UFO's first drop, then for the first alien to come within z 30, and aims
		// at its ground point.
		AlienScript[] drop = Play.FirstDrop();
		AlienScript alien = drop[0];
		Play.Until(() => alien.transform.position.z < 30);
		Transform cam = Camera.main.transform;
		Vector3 rest = cam.position;
		Vector3 target = alien.transform.position;
		target.y = 0;
		DoubleTap(target);
		// The double tap uses up the single asteroid, so the count text reads 0 x.
		Assert.Equal("0 x", Play.Fire.asteroidCountText.text);
		Transform rock = GameObject.Find("Asteroid(Clone)").transform;
		Vector3 from = rock.position;
		// After 0.1 s the camera has left its rest pose and the rock has moved about 6 units.
		Play.Frames(0.1f);
		Assert.NotEqual(rest, cam.position);
		Assert.InRange(Vector3.Distance(from, rock.position), 5.9f, 6.1f);
		Play.Until(() => rock == null, 3);
		Assert.False(alien.gameObject.activeSelf);
		// the other alien's goal is random: where it walks into the blast too, it dies as the second of a chain
		Assert.Equal(drop.All(a => !a.gameObject.activeSelf) ? 3000 : 1000, Play.Manager.score);
		Play.Frames(1);
		Assert.Equal(rest, cam.position);
		// Half a second later the asteroid bar is still empty, so a second double tap drops
		// nothing.
		Assert.Equal("0", Play.Value(Play.Do("wait 0.5"), "asteroidBar"));
		DoubleTap(target);
		Assert.Null(GameObject.Find("Asteroid(Clone)"));
	}

	[Fact]
	public void CameraShakesRoundItsPoseUntilIntensityIsSpent () {
		Play.Game();
		CamShakeScript shake = Camera.main.GetComponent<CamShakeScript>();
		Vector3 rest = shake.transform.position;
		// Shakes with arguments 1 and 0.05; after 0.1 s the camera is off its pose by at most
		// 0.75, and by 0.4 s it is exactly back.
		shake.Shake(1f, 0.05f);
		Play.Frames(0.1f);
		Assert.NotEqual(rest, shake.transform.position);
		Assert.True(Vector3.Distance(rest, shake.transform.position) <= 0.75f);
		Play.Frames(0.3f);
		Assert.Equal(rest, shake.transform.position);
	}
}
