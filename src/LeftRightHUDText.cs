/*
 * Moves a GUIText between two preset placements: setSide(false) applies the left anchor, offset
 * and position, setSide(true) the right ones, and the choice is stored.
 */
using UnityEngine;

public class LeftRightHUDText : MonoBehaviour, ISideChangeable
{
	public Vector3 leftTransform;
	public Vector3 rightTransform;
	public Vector2 leftSide;
	public Vector2 rightSide;
	protected bool left = true;
	
	public void setSide(bool left)
	{
		this.left = left;
		if (!left) {
			guiText.anchor = TextAnchor.LowerLeft;
			guiText.pixelOffset = leftSide;
			transform.position = leftTransform;
		}
		else {
			guiText.anchor = TextAnchor.LowerRight;
			guiText.pixelOffset = rightSide;
			transform.position = rightTransform;
		}
	}
}
