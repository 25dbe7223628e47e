/*
 * Turns input into ship motion. Start registers itself as ship.MoveAttr, creates a joystick from
 * resources and on-screen buttons, scales the weapon's aiming precision, fills a table of named
 * control schemes and selects the one chosen in the menu settings. Each Update while enabled
 * drives the ship forward, or backward while braking through the IStartable start/stop, reads
 * turning from the current control and turns unless autopilot is on. The selected control is
 * activated only through setEnabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovementAttribute : IAttribute, IStartable
{
    protected float horizontal = 0.0f;
    protected float vertical = 1.0f;
    /// <summary>
    /// Keys must match the control names stored in the menu settings; a name missing from the table
    /// leaves current null.
    /// </summary>
    protected Dictionary<string, IControl> controls = new Dictionary<string, IControl>();
    protected IControl current;
    public IControl Current
    {
        get { return current; }
        set { current = value; }
    }
    public Joystick joystick;
    public ScreenButtons buttons;

    public void setControlType(string name, float sensitivity)
    {
        // The old control is deactivated before switching, and the new one also stays inactive
        // until setEnabled(true).
        if (current != null)
            current.activate(false);
        if (controls.TryGetValue(name, out current))
        {
            current.Sensitivity = sensitivity;
            current.activate(false);
        }
    }

    public override void setEnabled(bool enable)
    {
        isEnable = enable;

        if (current != null)
            current.activate(enable);
    }

    void Start()
    {
        ship.MoveAttr = this;
        joystick = Instantiate(Resources.Load("Joystick", typeof(Joystick))) as Joystick;
        buttons = new ScreenButtons();
        buttons.inputTimer = MenuModel.Instance.properties.buttonTurnTime;
        buttons.startValue = MenuModel.Instance.properties.buttonTurnMin;
        // A ship without a weapon has no aim to scale; one the AI is driving aims with the AI multiplier.
        if (ship.WeaponAttr && ship.AiAttr && ship.AiAttr.isEnabled())
            ship.WeaponAttr.aimingPrecision *= ship.WeaponAttr.aimingAiMultiplier;
        else if (ship.WeaponAttr)
            ship.WeaponAttr.aimingPrecision *= ship.WeaponAttr.aimingPlayerMultiplier;

        // Both joystick schemes wrap the same joystick, and all three button schemes share one
        // ScreenButtons.
        controls.Add("keyboard", new Joy(joystick));
        controls.Add("accelerometr", new Accelerometer());
        controls.Add("virtualjoyleft", new Joy(joystick));
        controls.Add("buttonsleft", new Buttons(buttons));
        controls.Add("buttonsright", new Buttons(buttons));
        controls.Add("buttonssides", new Buttons(buttons));

        ControllType c = MenuModel.Instance.properties.controls[MenuModel.Instance.properties.ControlsIndex];
        // Sensitivity is (setting + minSensitivityValue) × controllerSensitivity(): 0.5 + 0.5
        // times 2 gives 2.0.
        setControlType(c.name, (c.Sensitivity + MenuModel.Instance.properties.minSensitivityValue)
            * MenuModel.Instance.properties.controllerSensitivity());
    }

    void Update()
    {
        if (isEnabled())
        {
            // vertical stays 1, so braking sends -1.
            if (breaking)
                ship.moveForward(-vertical);
            else
                ship.moveForward(vertical);
            horizontal = current.turning();
            if (!ship.AutoAttr.AutopilotStarted)
                ship.turn(horizontal);
            ship.autoCorrectPosition();
            if (buttons != null)
            {
                buttons.UpdateTimer(Time.deltaTime);
            }
        }
    }

    public virtual float getHorizontal()
    {
        return horizontal;
    }

    public virtual float getVertical()
    {
        return vertical;
    }

    void OnDestroy()
    {
        // The joystick created in Start is destroyed along with this attribute.
        Destroy(joystick);
        joystick = null;
    }
    private bool breaking = false;
    public void start()
    {
        breaking = true;
    }

    public void stop()
    {
        breaking = false;
    }
}
