/*
 * Movement attribute driven by on-screen buttons: Start shows the HUD's LEFT_BUTTON and
 * RIGHT_BUTTON textures and caches their Button components, and FixedUpdate applies the vertical
 * throttle every physics step.
 */
using UnityEngine;

public class ButtonMovementAttribute :  MovementAttribute{
	protected Button bl;
	protected Button br;

    void Start()
    {
        ((GameObject.Find("HUD").transform.Find("LEFT_BUTTON"))).guiTexture.enabled = true;
        ((GameObject.Find("HUD").transform.Find("RIGHT_BUTTON"))).guiTexture.enabled = true;

        bl = (GameObject.Find("HUD").transform.Find("LEFT_BUTTON")).GetComponent<Button>();
        br = (GameObject.Find("HUD").transform.Find("RIGHT_BUTTON")).GetComponent<Button>();
    }

	void FixedUpdate ()
	{
		ship.moveForward(vertical);
        
    }
}
