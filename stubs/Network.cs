// A plain stand-in for the Unity engine's network: one peer inside this process, with no sockets.
using System.Linq;

namespace UnityEngine {
	public enum NetworkPeerType { Disconnected, Server, Client }

	public enum NetworkConnectionError { NoError }

	public enum NetworkDisconnection { Disconnected }

	public struct NetworkPlayer {
		internal int index;
		public override string ToString () => index.ToString();
	}

	public static class Network {
		public static NetworkPeerType peerType;
		public static NetworkPlayer player => new NetworkPlayer { index = (int)peerType - 1 };

		public static NetworkConnectionError InitializeServer (int connections, int listenPort, bool useNat) {
			peerType = NetworkPeerType.Server;
			Host.Send(null, "OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		/// <summary>
		/// The address and port are ignored and OnConnectedToServer is reported at once, whereas
		/// Unity reports it only after connecting.
		/// </summary>
		public static NetworkConnectionError Connect (string IP, int remotePort) {
			peerType = NetworkPeerType.Client;
			Host.Send(null, "OnConnectedToServer");
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect () {
			peerType = NetworkPeerType.Disconnected;
			Host.Send(null, "OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
		}

		public static Object Instantiate (Object prefab, Vector3 position, Quaternion rotation, int group) {
			var g = (GameObject)Object.Instantiate(prefab, position, rotation);
			var view = g.GetComponent<NetworkView>();
			if (view != null)
				view.owner = player;
			return g;
		}

		public static void DestroyPlayerObjects (NetworkPlayer playerID) {
			foreach (var g in Host.scene.Where(g => g.GetComponent<NetworkView>()?.owner.Equals(playerID) == true))
				Object.Destroy(g);
		}

		/// <summary>
		/// The body is empty here, whereas Unity removes the player's buffered RPCs.
		/// </summary>
		public static void RemoveRPCs (NetworkPlayer playerID) { }
	}

	public class NetworkView : Behaviour {
		public NetworkPlayer owner;
		public bool isMine => owner.Equals(Network.player);
	}
}
