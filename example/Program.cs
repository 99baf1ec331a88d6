/*
 * Builds a small networked scene in the stub engine and drives it from text commands read on
 * standard input. Demo.build sets up a camera, a network object holding NetworkDemoGui,
 * NetworkDemoSpawnPoint, GameManager and a NetworkView, two spawn points, a trigger kill zone and
 * a dummy. The player and bullet prefabs are built and then taken out of the scene, so only their
 * copies run. Main loads build as level 0 and turns each input line into Host input state or a
 * direct change. It then steps frames through Demo.run and prints the time, the GUI text and each
 * object that has a HealthScript.
 */
using System;
using System.Linq;
using UnityEngine;

public static class Demo {
	public static GameObject network, dummy, player, bullet;

	public static void build () {
		Camera.mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
		Camera.mainCamera.transform.position = new Vector3(0, 1, -5);
		network = new GameObject("Network");
		network.AddComponent<NetworkDemoGui>().relativeGuiPosition = new Rect(0.1f, 0.1f, 0.5f, 0.5f);
		network.AddComponent<AudioSource>();
		bullet = bulletPrefab();
		player = playerPrefab(bullet);
		network.AddComponent<NetworkDemoSpawnPoint>().playerPrefab = player;
		var manager = network.AddComponent<GameManager>();
		manager.spawnPoints = new[] { spawnPoint(-3), spawnPoint(3) };
		network.AddComponent<NetworkView>();
		var zone = new GameObject("KillZone");
		zone.transform.position = new Vector3(0, -10, 0);
		// A trigger sphere of radius 5 sits at y = -10. A player with the stub's default radius of
		// 0.5 touches it within 5.5 units, so a player at x 0, y -8 is inside it.
		var floor = zone.AddComponent<Collider>();
		floor.isTrigger = true;
		floor.radius = 5;
		zone.AddComponent<KillZone>();
		dummy = new GameObject("Dummy");
		dummy.AddComponent<Collider>();
		dummy.AddComponent<NetworkView>();
		dummy.AddComponent<HealthScript>().manager = manager;
		sprite(dummy);
		dummy.transform.position = new Vector3(0, 0, 10);
		dummy.transform.eulerAngles = new Vector3(0, 180, 0);
	}

	static SpawnPoint spawnPoint (float x) {
		var s = new GameObject("SpawnPoint").AddComponent<SpawnPoint>();
		s.transform.position = new Vector3(x, 0, 0);
		return s;
	}

	public static GameObject bulletPrefab () {
		var b = new GameObject("Bullet");
		b.AddComponent<Rigidbody>().mass = 0.1f;
		b.AddComponent<Collider>().radius = 0.1f;
		b.AddComponent<Bullet>();
		// Taking the prefab out of Host.scene means it gets no Start, Update or collisions. Copies
		// made by Instantiate rejoin the scene through the GameObject constructor.
		Host.Remove(b);
		return b;
	}

	public static GameObject playerPrefab (GameObject bullet) {
		var p = new GameObject("Player");
		p.AddComponent<CharacterController>();
		p.AddComponent<NetworkView>();
		p.AddComponent<HealthScript>();
		var s = p.AddComponent<NetPlayerScript>();
		s.bullet = bullet;
		s.shootFrom = child(p, "ShootFrom", new Vector3(0, 0, 1));
		s.normalHand = texture("normalHand");
		s.firelHand = texture("fireHand");
		s.hitTexture = texture("hitTexture");
		s.deathTexture = texture("deathTexture");
		s.healthpos = new Rect(0.9f, 0.9f, 0.1f, 0.1f);
		p.AddComponent<FPSInputController>().enabled = false;
		p.AddComponent<MouseLook>().enabled = false;
		p.AddComponent<CharacterMotor>().enabled = false;
		child(p, "CamPos", new Vector3(0, 0.8f, 0));
		sprite(p);
		Host.Remove(p);
		return p;
	}

	public static Texture2D texture (string name) => new Texture2D(1, 1) { name = name };

	public static Transform child (GameObject parent, string name, Vector3 position) {
		var c = new GameObject(name).transform;
		c.parent = parent.transform;
		c.position = parent.transform.position + position;
		return c;
	}

	public static void sprite (GameObject parent) {
		var s = child(parent, "Sprite", new Vector3()).gameObject;
		s.AddComponent<MeshRenderer>();
		s.AddComponent<Animation>();
		s.AddComponent<SwithAnimationByPosition>().angleDif = 1;
		s.AddComponent<ImageAnimator>();
		s.AddComponent<SameAngel>();
	}

	public static void run (float seconds) {
		// Frames are a fixed 0.02 seconds: 0.4 gives 20 frames, 1 gives 50, and 0 still gives one
		// because of Math.Max.
		for (int i = 0; i < Math.Max(1, Math.Round(seconds / 0.02f)); i++)
			Host.Frame(0.02f);
	}
}

public static class Program {
	public static void Main () {
		Host.levels[0] = Demo.build;
		Application.LoadLevel(0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			var word = line.Split(' ');
			// The own player is found before the command runs. It is null when none is in the
			// scene, and a move or turn then throws.
			var own = Host.scene.Select(g => g.GetComponent<NetPlayerScript>()).FirstOrDefault(s => s != null && s.networkView.isMine)?.transform;
			float seconds = 0;
			switch (word[0]) {
			case "type":
				// The key keeps its colon: 'type Remote Port: 50001' gives the key 'Remote Port:'
				// and the text '50001', which matches the stub TextField's label lookup. A line
				// with no colon makes the length -5 and throws.
				var colon = line.IndexOf(':') + 1;
				Host.typed[line.Substring(5, colon - 5)] = line.Substring(colon).Trim();
				break;
			case "click":
				Host.clicked.Add(line.Substring(6));
				break;
			case "hold":
				Host.held.Add(word[1]);
				Demo.run(float.Parse(word[2]));
				Host.held.Remove(word[1]);
				break;
			case "wait":
				seconds = float.Parse(word[1]);
				break;
			case "move":
				own.position = new Vector3(float.Parse(word[1]), float.Parse(word[2]), float.Parse(word[3]));
				break;
			case "turn":
				var angles = own.eulerAngles;
				angles.y += float.Parse(word[1]);
				own.eulerAngles = angles;
				break;
			case "disconnect":
				Network.Disconnect();
				break;
			}
			// Every command, unknown ones included, advances at least one frame, and the end of
			// that frame clears the typed text and the clicks.
			Demo.run(seconds);
			Console.WriteLine($"> {line}    time {Time.time:F2}");
			foreach (var text in Host.gui)
				Console.WriteLine("  gui: " + text);
			foreach (var h in Host.scene.Select(g => g.GetComponent<HealthScript>()).Where(h => h != null))
				Console.WriteLine($"  {h.gameObject.name} at {h.transform.position} health {h.getCurrentHealth()} playing {h.GetComponentInChildren<Animation>().playing}");
		}
	}
}
