/*
 * Checks the firing rate, bullet hits and expiry, death and respawn, and the HUD, each in a scene
 * built by Demo.build. The theories run once with the copied player's NetPlayerScript and once
 * with a UserScript given the same references while NetPlayerScript is switched off, so both
 * scripts must pass the same checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : SceneTest {
	static GameObject player (bool user) {
		var p = copy(Demo.player, 0);
		if (user) {
			var s = p.AddComponent<UserScript>();
			var net = p.GetComponent<NetPlayerScript>();
			(s.bullet, s.shootFrom, s.normalHand, s.firelHand, s.hitTexture, s.deathTexture) = (net.bullet, net.shootFrom, net.normalHand, net.firelHand, net.hitTexture, net.deathTexture);
			net.enabled = false;
		}
		p.GetComponent<HealthScript>().manager = Demo.network.GetComponent<GameManager>();
		return p;
	}

	static int bullets () => Host.scene.Count(g => g.GetComponent<Bullet>() != null);

	[Theory, InlineData(false), InlineData(true)]
	public void HoldingFire1FiresAtTheFireRate (bool user) {
		Demo.build();
		var p = player(user);
		Camera.mainCamera.transform.eulerAngles = new Vector3(0, 90, 0);
		// The camera and the player face opposite ways. Yaw 270 turns ShootFrom's (0, 0, 1) offset
		// into (-1, 0, 0), the spot expected for UserScript, while the spot expected for
		// NetPlayerScript is (1, 0, 0), along the camera's yaw-90 forward.
		p.transform.eulerAngles = new Vector3(0, 270, 0);
		Host.held.Add("Fire1");
		Demo.run(0.02f);
		Assert.Equal(1, bullets());
		var shot = Host.scene.Last(g => g.GetComponent<Bullet>() != null).transform;
		Assert.Equal(user ? "(-1.0, 0.0, 0.0)" : "(1.0, 0.0, 0.0)", shot.position.ToString());
		Assert.Equal(p.transform.eulerAngles.ToString(), shot.eulerAngles.ToString());
		Assert.Equal(user ? "Left" : "RightShoot", p.GetComponentInChildren<Animation>().playing);
		// After 20 more frames there is still one bullet, and 10 frames after that there are two,
		// so the second shot comes more than 0.4 and at most 0.6 seconds after the first.
		Demo.run(0.4f);
		Assert.Equal(1, bullets());
		Demo.run(0.2f);
		Assert.Equal(2, bullets());
		// Fire1 stays held, so having no new bullet over the next second shows that the dead
		// player stops firing.
		p.GetComponent<HealthScript>().takeDamage(100);
		Demo.run(1);
		Assert.Equal(2, bullets());
	}

	[Fact]
	public void BulletsDamageWhatTheyMeetOrExpire () {
		Demo.build();
		var shot = copy(Demo.bullet, 5);
		var stray = copy(Demo.bullet, -5);
		stray.GetComponent<Bullet>().maxLiveTime = 0.1f;
		Demo.run(0.2f);
		Assert.DoesNotContain(stray, Host.scene);
		Demo.run(0.2f);
		// The shot starts at z = 5 and is expected to reach the dummy at z = 10, which leaves the
		// dummy at 60.
		Assert.Equal(60, Demo.dummy.GetComponent<HealthScript>().getCurrentHealth());
		Assert.DoesNotContain(shot, Host.scene);
	}

	[Fact]
	public void TheDeadStopAndRespawnTwoSecondsLater () {
		Demo.build();
		Network.InitializeServer(8, 50000, false);
		var p = Host.scene.Single(g => g.GetComponent<NetPlayerScript>() != null);
		var dummy = Demo.dummy.GetComponent<HealthScript>();
		Demo.run(0.02f);
		dummy.takeDamage(40);
		Demo.run(0.1f);
		Assert.True(dummy.isHit());
		Assert.Equal("ForwardHit", Demo.dummy.GetComponentInChildren<Animation>().playing);
		Demo.run(0.2f);
		Assert.False(dummy.isHit());
		dummy.takeDamage(60);
		p.transform.position = new Vector3(0, -8, 0);
		Demo.run(0.5f);
		dummy.takeDamage(60);
		// About 1.9 seconds after the dummy's killing hit, both are still dead. About 2.1 seconds
		// after it, both are back at full health on opposite spawn points, x = -3 and x = 3.
		Demo.run(1.4f);
		Assert.False(Demo.dummy.GetComponent<Collider>().enabled);
		Assert.False(p.GetComponent<FPSInputController>().enabled);
		foreach (var h in new[] { dummy, p.GetComponent<HealthScript>() })
			Assert.Equal("Death", h.GetComponentInChildren<Animation>().playing);
		Demo.run(0.2f);
		Assert.True(Demo.dummy.GetComponent<Collider>().enabled);
		Assert.True(p.GetComponent<FPSInputController>().enabled);
		Assert.Equal(new[] { 100, 100 }, new[] { dummy, p.GetComponent<HealthScript>() }.Select(h => h.getCurrentHealth()));
		Assert.Equal(0, Demo.dummy.transform.position.x + p.transform.position.x);
		Assert.Equal(3, System.Math.Abs(p.transform.position.x));
		// getNewPos, run on another thread, must return within one second, right after both spawn
		// points went to the respawns.
		Assert.True(System.Threading.Tasks.Task.Run(Demo.network.GetComponent<GameManager>().getNewPos).Wait(1000));
		dummy.takeDamage(40);
		Demo.run(1);
		Assert.Equal(60, dummy.getCurrentHealth());
	}

	[Theory, InlineData(false), InlineData(true)]
	public void HudShowsHealthHandHitAndDeath (bool user) {
		Demo.build();
		var health = player(user).GetComponent<HealthScript>();
		Demo.run(0.3f);
		// Skip(8) passes over the eight lobby entries seen in NetworkTests, leaving the HUD: the
		// health percent, then the hand texture's name.
		Assert.Equal(new[] { "100%", "normalHand" }, Host.gui.Skip(8));
		Host.held.Add("Fire1");
		Demo.run(0.02f);
		Assert.Equal(new[] { "100%", "fireHand" }, Host.gui.Skip(8));
		Host.held.Clear();
		health.takeDamage(40);
		Demo.run(0.5f);
		Assert.Equal(new[] { "60%", "normalHand" }, Host.gui.Skip(8));
		health.takeDamage(40);
		Demo.run(0.02f);
		Assert.Equal(new[] { "20%", "normalHand", "hitTexture" }, Host.gui.Skip(8));
		health.takeDamage(40);
		Demo.run(0.02f);
		Assert.Equal(new[] { "0%", "normalHand", "deathTexture" }, Host.gui.Skip(8));
	}
}
