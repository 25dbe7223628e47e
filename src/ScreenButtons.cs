/*
 * Turns two on-screen left/right buttons into a steering value that ramps up while held. The
 * button callbacks store the pressed flag and restart the ramp. UpdateTimer has to be called every
 * frame with the elapsed time to advance it. getInput returns the value scaled by sensitivity, or
 * 0 when disabled.
 */
using UnityEngine;

public class ScreenButtons
{
    private bool leftPressed = false;
    private bool rightPressed = false;
	
	private float handlingTime = 0;

    private float buttonInput = 0;

    public bool enabled = true;

    public float sensitivity = 1;

    //Button controll properties.
    public float inputTimer = 0.5f;

    public float startValue = 0.1f;

    public void LeftButton(object sender, bool pressed)
    {
        this.leftPressed = pressed;

        this.ResetHandling();
    }

    public void RightButton(object sender, bool pressed)
    {
        this.rightPressed = pressed;

        this.ResetHandling();
    }

    public float getInput()
    {
        return this.enabled ? this.buttonInput * this.sensitivity : 0;
    }

    public void UpdateTimer(float deltaTime)
    {
        if (this.leftPressed || this.rightPressed)
        {
            this.handlingTime += deltaTime;

            if (this.leftPressed)
            {
                // Lerp clamps its fraction. With startValue 0.1 and inputTimer 0.5, 0.25 s of
                // holding gives -0.55, and -1 is reached after 0.5 s. Left wins when both are
                // held.
                buttonInput = Mathf.Lerp(-this.startValue, -1, this.handlingTime / this.inputTimer);
            }
            else if (this.rightPressed)
            {
                buttonInput = Mathf.Lerp(this.startValue, 1, this.handlingTime / this.inputTimer);
            }
        }
    }

    /// <summary>
    /// Helper function because I need two buttons for input.
    /// </summary>
    private void ResetHandling()
    {
        // Runs on both press and release, so releasing either button drops the input to 0 at once.
        this.buttonInput = 0;
        this.handlingTime = 0;
    }
}
