/*
 * Like the text variant but for a GUITexture: setSide swaps the pixel inset and world position
 * between the left and right presets and stores the flag.
 */
using UnityEngine;

public class LeftRightHUDTexture : MonoBehaviour, ISideChangeable
{
	public Vector3 leftTransform;
	public Vector3 rightTransform;
	public Rect leftSide;
	public Rect rightSide;
	public bool left = true;
	
	public void setSide(bool left)
	{
		this.left = left;
		if (!left) {
			guiTexture.pixelInset = leftSide;
			transform.position = leftTransform;
		}
		else {
			guiTexture.pixelInset = rightSide;
			transform.position = rightTransform;
		}
	}
}
