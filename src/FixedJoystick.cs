/*
 * Runs a touch joystick whose touch zone sits at a fixed screen position. Awake caches the
 * GUITexture inset as both default rect and touch zone, hides the graphic, registers with the race
 * for side changes and centres the zone on joystickFixedPosition. inputLoop runs while canBeUsed:
 * with no tracked finger (id -1) it captures the first touch that begins inside the zone, and from
 * then on it follows only that finger, feeding its position to readInput until the touch ends or
 * is cancelled.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class FixedJoystick : Joystick
{
    public Vector2 joystickFixedPosition;

    void Awake()
    {
        useGUILayout = false;

        joystickGraphic = GetComponent<GUITexture>();
        defaultRect = joystickGraphic.pixelInset;
        hideJoystick();
        if (Race.Instance)
        {
            Race.Instance.addSideChangeableObject(this);
        }
        touchZone = joystickGraphic.pixelInset;
        resetPosition();
    }

    protected override IEnumerator inputLoop()
    {
        while (canBeUsed)
        {
            if(id == -1)
            {
                // Only a touch in its Began phase inside the zone is captured, so a finger sliding
                // in from outside is ignored.
                foreach (Touch touch in Input.touches)
                    if (touchZone.Contains(touch.position) && touch.phase == TouchPhase.Began)
                    {
                        id = touch.fingerId;
                        fingerDown = touch.position;
                        moveJoystick(fingerDown);
                        showJoystick();
                        break;
                    }
            }
            else
            {
                foreach (Touch touch in Input.touches)
                    if (touch.fingerId == id)
                    {
                        // The graphic is moved to the zone centre before each input read or
                        // release.
                        moveJoystick(touchZone.center);
                        if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            // On release the graphic hides and the zone returns to the fixed
                            // position.
                            hideJoystick();
                            resetPosition();
                        }
                        else
                        {
                            readInput(touch.position);
                        }
                        break;
                    }
            }
            yield return null;
        }
        resetPosition();
    }

    protected override void side(bool left)
    {
        // Only the flag is stored; the zone keeps its fixed position.
        this.left = left;
    }

    public virtual void resetPosition()
    {
        touchZone.center = joystickFixedPosition;
    }
}
