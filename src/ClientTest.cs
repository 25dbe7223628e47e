/*
 * Connects to a server through Unity's legacy Network API and keeps a rolling log of timestamped
 * status lines, which sterowanie draws on screen. Unity's network events (connected, lost
 * connection, failed to connect) each add a line through addMessage. Once the peer becomes a
 * client, Update calls OnNetworkLoadedLevel a single time, guarded by the loaded flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClientTest : MonoBehaviour {
	
	string server_name = "192.168.1.72";
	/// <summary>
	/// Holds at most 20 entries, and the oldest is dropped first.
	/// </summary>
	public List<string> messages = new List<string>();
	/// <summary>
	/// Set after the first client-side call of OnNetworkLoadedLevel so that call happens once.
	/// </summary>
	private bool loaded;
	public GameObject ship;

	public void connect () {
		// The port is the static ServerTest.listenPort, so client and server agree on it. The log
		// line is added right away, before OnConnectedToServer or OnFailedToConnect reports the
		// result.
		Network.Connect(server_name, ServerTest.listenPort);		
		addMessage("Client started.");
	}
	
	public void addMessage (string message) {
		// Parts are not zero-padded, so 9:05:03 becomes "9:5:3 ...".
		message = System.DateTime.Now.Hour.ToString()+":"+System.DateTime.Now.Minute+ ":" +System.DateTime.Now.Second+ " " + message;
		messages.Add(message);
		// The 21st add removes index 0, which keeps the count at 20.
		if (messages.Count > 20){
			messages.RemoveAt(0);
		}				
	}
	
	void OnApplicationQuit()
	{
	    stop();
	}
	
	public void stop () {
		Network.Disconnect();
	}
	
	void OnConnectedToServer () {
		addMessage("Connected to server.");
	}
	
	void OnDisconnectedFromServer (NetworkDisconnection info) {
		// Only a lost connection is logged, so a deliberate disconnect adds no line.
		if (info == NetworkDisconnection.LostConnection){
			addMessage("Lost connection with server.");
		}
	}
	
	void OnFailedToConnect (NetworkConnectionError error) {
		addMessage("Could not connect to server: " + error.ToString());
	}
	
	void Update()
	{
		if (Network.peerType==NetworkPeerType.Client)
		{
			if (Network.peerType != NetworkPeerType.Disconnected&& !loaded) 
				{ 
					OnNetworkLoadedLevel();
					loaded=true;
				}
		}
	}
	
	public void OnNetworkLoadedLevel ()
	{
		// Counts only the direct children of the object named "Ships".
		int pTeam = GameObject.Find("Ships").transform.childCount;
		if(pTeam<5){		
		
		}
	}
	
}
