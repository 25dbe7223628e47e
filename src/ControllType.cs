/*
 * Stores one control scheme's name and sensitivity. The sensitivity is saved under the name plus
 * "SENSITIVITY" and read again from PlayerPrefs on every get.
 */
using UnityEngine;

[System.Serializable]
public class ControllType {
	public string name;
	public bool leftSide;
	
	private float sensitivity;
	
	public float Sensitivity{
		get{ 
			sensitivity = PlayerPrefs.GetFloat(name+"SENSITIVITY");
			return sensitivity;	
		}
		set{
			sensitivity = value;
			PlayerPrefs.SetFloat(name+"SENSITIVITY",sensitivity);
		}
	}
	
}
