/*
 * Inspector-assigned holder for two director tools: a start animation and an end animation.
 */
using UnityEngine;

public class CameraAnimation : MonoBehaviour {

	public DirectorTool startAnimation;
	public DirectorTool endAnimation;
	
}
