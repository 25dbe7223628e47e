using UnityEngine;

/// <summary>
/// Empty panel behaviour; its content is static.
/// </summary>
public class HowToPlay : MonoBehaviour {
	
	// Use this for initialization
	void OnEnable () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
