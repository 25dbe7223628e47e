/*
 * Starts a server with Unity's legacy Network API on a static port that ClientTest also dials.
 * Events are logged into a list of up to 20 timestamped lines that sterowanie draws. When a client
 * leaves, its buffered RPCs and network-instantiated objects are removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerTest : MonoBehaviour {
	
	public static int listenPort = 11000;
	public List<string> messages = new List<string>();
	
	public void startServer () {
		// Allows up to 32 connections; true turns on NAT punchthrough.
		Network.InitializeServer(32, listenPort, true);		
		addMessage("Server started with ip: "+Network.player.ipAddress.ToString());
	}
	
	void OnApplicationQuit()
	{
	    stopServer();
	}
	
	public void stopServer () {
		Network.Disconnect();
	}
	
	void OnPlayerConnected (NetworkPlayer player) {
		addMessage("Client connected.");		
	}
	
	void OnPlayerDisconnected (NetworkPlayer player) {
		addMessage("Client " + player.ToString() + " disconnected.");		
		// Drops the player's buffered RPCs so clients that join later don't receive them.
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}
	
	public void addMessage (string message) {
		// Uses the same unpadded H:M:S format and 20-line cap as ClientTest.
		message = System.DateTime.Now.Hour.ToString()+":"+System.DateTime.Now.Minute+ ":" +System.DateTime.Now.Second+ " " + message;
		messages.Add(message);
		if (messages.Count > 20){
			messages.RemoveAt(0);
		}				
	}
}
