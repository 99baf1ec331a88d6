/*
 * Checks what is shown: spawn point gizmos, which sprite animation the camera sees, sprite sheet
 * offsets and network serialization between copies. Each test steps frames with Demo.run and reads
 * state that the stub records, such as Animation.playing, material offsets and printed gizmo
 * names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ViewTests : SceneTest {
	[Fact]
	public void SpawnPointsHandOutOnlyFreePlaces () {
		Demo.build();
		var manager = Demo.network.GetComponent<GameManager>();
		// After 1.1 seconds, two calls must give different spawn points. The used point then draws
		// spownOff.png, and after another 1.1 seconds it draws spownOn.png again.
		Demo.run(1.1f);
		var first = manager.getNewPos();
		Assert.NotEqual(first.x, manager.getNewPos().x);
		var used = manager.spawnPoints.First(s => s.transform.position.x == first.x).gameObject;
		Assert.StartsWith("spownOff.png (", output(() => Host.Send(used, "OnDrawGizmos")));
		Demo.run(1.1f);
		Assert.StartsWith("spownOn.png (", output(() => Host.Send(used, "OnDrawGizmos")));
	}

	[Fact]
	public void SpriteShowsTheSideTheCameraSees () {
		Demo.build();
		var sprite = Demo.dummy.GetComponentInChildren<SwithAnimationByPosition>();
		sprite.GetComponent<SameAngel>().x = 10;
		string seenFrom (float x, float z) {
			Camera.mainCamera.transform.position = new Vector3(x, 0, z);
			Demo.run(0.02f);
			return sprite.animation.playing;
		}
		// The dummy at z = 10 faces -z, so a camera at the origin is straight ahead of it and a
		// camera at z = 15 is behind it.
		Assert.Equal("ForwardRight", seenFrom(-5, 5));
		Assert.Equal("BehindLeft", seenFrom(5, 15));
		Assert.Equal("Forward", seenFrom(0, 0));
		// The pitch of 10 comes from SameAngel.x, and the yaw of 180 matches the dummy.
		Assert.Equal(new Vector3(10, 180, 0).ToString(), sprite.transform.eulerAngles.ToString());
		sprite.playShoot();
		Assert.Equal("ForwardShoot", seenFrom(0, 0));
		Demo.run(0.2f);
		Assert.Equal("Forward", sprite.animation.playing);
		sprite.playHit();
		Assert.Equal("ForwardHit", seenFrom(0, 0));
		sprite.playDeath();
		Demo.run(2.1f);
		Assert.Equal("Death", sprite.animation.playing);
	}

	[Fact]
	public void SpriteSheetStepsThroughTheFramesOfARow () {
		var sheet = new GameObject("Sheet");
		sheet.AddComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(0.25f, 0.5f));
		var animator = sheet.AddComponent<ImageAnimator>();
		Demo.run(0.02f);
		(float, float) offset () {
			var o = animator.renderer.material.GetTextureOffset("_MainTex");
			return (o.x, o.y);
		}
		// With a sheet scale of (0.25, 0.5), the offsets step by 0.25 and wrap after 0.75. Three
		// steps from 0.25 land on 0, and three steps from 0.75 land on 0.5.
		Host.Send(sheet, "Animate", "1,4");
		Assert.Equal((0.25f, 0f), offset());
		animator.nextFrame();
		animator.nextFrame();
		animator.nextFrame();
		Assert.Equal((0f, 0f), offset());
		Host.Send(sheet, "Animate", "0,4,0,2");
		Assert.Equal((0.75f, 0.5f), offset());
		animator.nextFrame();
		animator.nextFrame();
		animator.nextFrame();
		Assert.Equal((0.5f, 0.5f), offset());
		Assert.Contains("you need 2-4 comma", output(() => Host.Send(sheet, "Animate", "1")));
	}

	[Fact]
	public void CopiesReadWhatTheOwnerWrites () {
		var prefab = Demo.playerPrefab(null);
		GameObject owner = copy(prefab, 3), reader = copy(prefab, 0);
		GameObject user = new GameObject("User"), userReader = new GameObject("UserCopy");
		user.AddComponent<UserScript>();
		userReader.AddComponent<UserScript>();
		owner.transform.eulerAngles = user.transform.eulerAngles = new Vector3(30, 90, 0);
		user.transform.position = owner.transform.position;
		owner.GetComponentInChildren<SwithAnimationByPosition>().playShoot();
		void sync (GameObject from, GameObject to) {
			// One stream serves both sides. The owner's behaviours write in component order, and
			// the copy, built from the same prefab, reads the values back in that same order.
			var stream = new BitStream();
			Host.Send(from, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
			stream.isWriting = false;
			Host.Send(to, "OnSerializeNetworkView", stream, new NetworkMessageInfo());
		}
		sync(owner, reader);
		sync(owner.transform.Find("Sprite").gameObject, reader.transform.Find("Sprite").gameObject);
		sync(user, userReader);
		foreach (var copy in new[] { reader, userReader }) {
			Assert.Equal("(0.0, 0.0, 3.0)", copy.transform.position.ToString());
			// Only yaw crosses over: the 30 degrees of pitch set on the owner does not reach the
			// copies.
			Assert.Equal("(0.0, 90.0, 0.0)", copy.transform.eulerAngles.ToString());
		}
		Assert.Equal(2, reader.GetComponentInChildren<SwithAnimationByPosition>().playAnimation);
	}
}
