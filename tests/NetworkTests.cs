/*
 * Checks the network side through the stub Network: the lobby's fields and buttons, where the own
 * player spawns and what it controls, that damage counts only on the owning side, and a whole
 * scripted session through Program.Main. Peer roles are switched by calling Network directly. GUI
 * input goes into Host.typed and Host.clicked before the frame that reads it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NetworkTests : SceneTest {
	[Fact]
	public void LobbyStartsOrConnectsAndRemembersTheServer () {
		Host.levels[0] = Demo.build;
		Application.LoadLevel(0);
		Demo.run(0.02f);
		Assert.Equal(new[] { "Remote IP:", "[127.0.0.1]", "Remote Port:", "[50000]", "Listening Port:", "[50000]", "<Start Server>", "<Connect>" }, Host.gui);
		// "port" is not a number, so the remote port is expected to stay 50000 while the listening
		// port takes 50001.
		Host.typed["Remote Port:"] = "port";
		Host.typed["Listening Port:"] = "50001";
		Host.clicked.Add("Start Server");
		Demo.run(0.02f);
		var lobby = Demo.network.GetComponent<NetworkDemoGui>();
		Assert.Equal((50000, 50001), (lobby.remotePort, lobby.listeningPort));
		Assert.Equal(NetworkPeerType.Server, Network.peerType);
		Demo.run(0.02f);
		Assert.DoesNotContain("<Connect>", Host.gui);
		Network.Disconnect();
		Host.typed["Remote IP:"] = "127.0.0.2";
		Host.clicked.Add("Connect");
		Demo.run(0.02f);
		Assert.Equal(NetworkPeerType.Client, Network.peerType);
		Network.Disconnect();
		Demo.run(0.02f);
		Assert.Equal("[127.0.0.2]", Host.gui[1]);
	}

	[Theory, InlineData(false), InlineData(true)]
	public void TheOwnPlayerSpawnsAtTheSpawnPoint (bool connect) {
		Demo.build();
		if (connect)
			Network.Connect("127.0.0.1", 50000);
		else
			Network.InitializeServer(8, 50000, false);
		var p = Host.scene.Single(g => g.GetComponent<NetPlayerScript>() != null);
		// Network.player's index is the peer type minus one: Client, which is 2, gives 1, and
		// Server, which is 1, gives 0.
		Assert.Equal(connect ? "1" : "0", p.GetComponent<NetworkView>().owner.ToString());
		Assert.True(p.GetComponent<NetworkView>().isMine);
		Assert.True(p.GetComponent<FPSInputController>().enabled && p.GetComponent<MouseLook>().enabled && p.GetComponent<CharacterMotor>().enabled);
		Assert.False(p.GetComponentInChildren<MeshRenderer>().enabled);
		Assert.Same(p.transform, Camera.mainCamera.transform.parent);
		Assert.Equal(p.transform.Find("CamPos").position.ToString(), Camera.mainCamera.transform.position.ToString());
		Assert.Equal(Demo.network.transform.position.ToString(), p.transform.position.ToString());
		Assert.Same(Demo.network.GetComponent<GameManager>(), p.GetComponent<HealthScript>().manager);
		Host.held.Add("Fire2");
		Demo.run(0.02f);
		Assert.Equal(2, Host.scene.Count(g => g.GetComponent<NetPlayerScript>() != null));
		Assert.NotSame(p.transform, Camera.mainCamera.transform.parent);
		Host.Send(null, "OnPlayerDisconnected", Network.player);
		Demo.run(0.02f);
		Assert.DoesNotContain(p, Host.scene);
	}

	[Fact]
	public void OnlyTheOwnerCountsDamage () {
		Demo.build();
		// Instantiating as a client stamps owner 1 on the copy. Starting the server then makes
		// Network.player 0, so this copy is no longer ours, while the dummy's default owner 0 is.
		Network.peerType = NetworkPeerType.Client;
		var other = (GameObject)Network.Instantiate(Demo.player, new Vector3(0, 0, 5), Demo.player.transform.rotation, 0);
		Network.InitializeServer(8, 50000, false);
		Demo.run(0.3f);
		other.GetComponent<HealthScript>().takeDamage(40);
		Demo.dummy.GetComponent<HealthScript>().takeDamage(40);
		Demo.run(0.02f);
		Assert.Equal("BehindHit", other.GetComponentInChildren<Animation>().playing);
		Assert.Equal(new[] { 100, 60 }, new[] { other, Demo.dummy }.Select(g => g.GetComponent<HealthScript>().getCurrentHealth()));
	}

	[Fact]
	public void TheExampleSessionPlaysThroughEachStep () {
		System.Console.SetIn(new System.IO.StreamReader("../../../../example/session.txt"));
		// Main reads until ReadLine returns null at the end of the file. The path climbs four
		// folders from the test's working directory.
		var shown = output(Program.Main);
		foreach (var step in new[] { "Server Initialized", "Dummy at (0.0, 0.0, 10.0) health 0 playing Death", "gui: deathTexture", "Player at (0.0, -8.0, 0.0) health 0", "> disconnect" })
			Assert.Contains(step, shown);
		Assert.Matches(@"Dummy at \(-?3.0, 0.0, 0.0\) health 100", shown);
		Assert.EndsWith("gui: <Connect>\n  Dummy at (0.0, 0.0, 10.0) health 100 playing Forward\n", shown);
	}
}
