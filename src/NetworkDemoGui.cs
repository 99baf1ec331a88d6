/*
 * Shows a menu for starting a server or joining one, laid out relative to the screen size. The
 * last joined IP is kept in PlayerPrefs. The menu hides once a start or connect call reports no
 * error.
 */
using UnityEngine;

public class NetworkDemoGui : MonoBehaviour {
	
	public Rect relativeGuiPosition;
	public GameObject netstart;
	private string remoteIp = "127.0.0.1";
	public int remotePort = 50000;
	public int listeningPort = 50000;
	private bool showgui = true;
	private bool music = false;

	private AudioSource song;

	// Use this for initialization
	void Start () {
		// An empty stored value, as on first launch, falls back to the loopback address.
		remoteIp = PlayerPrefs.GetString("LastserverIp");
		if(remoteIp.Equals(string.Empty)){
			remoteIp = "127.0.0.1";
		}
		song = this.GetComponent<AudioSource>();
	}

	void OnGUI(){
		if(showgui){

			GUILayout.BeginArea(new Rect{
				x=Screen.width*relativeGuiPosition.x,
				y=Screen.height*relativeGuiPosition.y,
				width=Screen.width*relativeGuiPosition.width,
				height=Screen.height*relativeGuiPosition.height
				});
			GUILayout.BeginVertical();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Remote IP:");
			remoteIp = GUILayout.TextField (remoteIp);
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Remote Port:");
			int port;
			// Text that is not a valid integer leaves the previous port in place.
			if(int.TryParse(GUILayout.TextField(remotePort.ToString()), out port))
				remotePort = port;
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.Label("Listening Port:");
			if(int.TryParse(GUILayout.TextField(listeningPort.ToString()), out port))
				listeningPort = port;
			GUILayout.EndHorizontal();
			
			if (GUILayout.Button ("Start Server"))
			{
				// The server allows 8 connections and does not use NAT punchthrough. If the call
				// fails, the menu stays visible.
				showgui = Network.InitializeServer(8, listeningPort, false) != NetworkConnectionError.NoError;
			}
			
			if (GUILayout.Button ("Connect"))
			{
				NetworkConnectionError error = Network.Connect(remoteIp,  remotePort);
				Debug.Log(error);
				showgui = error != NetworkConnectionError.NoError;
				// The IP is saved whether or not the connection call succeeded.
				PlayerPrefs.SetString("LastserverIp", remoteIp);
			}

			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		// Muting is reapplied on every GUI call, so the AudioSource follows the music flag.
		song.mute = ! music;
	}
}
