/*
 * Draws buttons that start the ServerTest server or the ClientTest connection on the same
 * GameObject. Each OnGUI call lists both components' messages side by side, so both components
 * must be attached.
 */
using UnityEngine;

public class sterowanie : MonoBehaviour
{	
	void OnGUI()
	{
		if (GUI.Button(new Rect(10, 10, 100, 30), "Start Server"))
		{
			GetComponent<ServerTest>().startServer();
		}
		
		if (GUI.Button(new Rect(10, 50, 100, 30), "Join Server"))
		{
			GetComponent<ClientTest>().connect();
		}

		// Rebuilt on every OnGUI call from the current lists.
		string txt = "Server Messages:\n";
		foreach (string msg in GetComponent<ServerTest>().messages)
		{
			txt += msg + "\n";
		}
		GUI.Label(new Rect(10, 100, 500, 500), txt);
		
		txt = "Client Messages:\n";
		foreach (string msg in GetComponent<ClientTest>().messages)
		{
			txt += msg + "\n";
		}
		GUI.Label(new Rect(520, 100, 500, 500), txt);
	}
}
