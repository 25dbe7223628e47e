using UnityEngine;
using System;

/// <summary>
/// MinSize and MaxSize are equal by default, so the random size stays 0.2.
/// </summary>
[Serializable]
public class ParticleData
{
	//Works only for mesh emmiter and enable emmision has to be chceked.
	//Minimum border for random size from 0-1.
	public float MinSize = 0.2f;
	//Maximum border for random size from 0-1.
	public float MaxSize = 0.2f;
	
	public int LengthScale = 4;
}
