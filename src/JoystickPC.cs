using UnityEngine;

/// <summary>
/// Simulate left and right mobile landscape joystick.
/// </summary>
public class JoystickPC : Joystick
{
    /// <summary>
    /// Recalculates the position of the joystick every frame.
    /// </summary>
    private void Update()
    {
        this.moveJoystick(Input.mousePosition);

        // A press inside the zone anchors the joystick, and releasing the button hides it and
        // zeros the input.
        if (this.touchZone.Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
        {
            // The mouse stands for finger 0, so the joystick follows it until the button is released.
            this.id = 0;
            this.fingerDown = Input.mousePosition;

            this.showJoystick();
        }
        else if (Input.GetMouseButtonUp(0))
        {
            this.hideJoystick();
        }
        else
        {
            this.readInput(Input.mousePosition);
        }
    }
}
