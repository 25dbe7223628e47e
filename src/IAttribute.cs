/*
 * Base class for ship attributes: Awake fetches the IShip on the same object into ship, and the
 * class keeps two independent flags, enabled and running. Subclasses override setEnabled to add
 * HUD or control side effects.
 */
using UnityEngine;

public abstract class IAttribute : MonoBehaviour
{
    protected bool isEnable = false;
    private bool isRun = false;

    protected IShip ship;

    void Awake()
    {
        useGUILayout = false;
        ship = GetComponent<IShip>();
    }

    public IShip ShipRef
    {
        get { return ship; }
        // The setter can replace the ship found in Awake.
        set { ship = value; }
    }

    public virtual bool isEnabled()
    {
        return isEnable;
    }

    public virtual void setEnabled(bool enable)
    {
        isEnable = enable;
    }

    public virtual bool isRunning()
    {
        return isRun;
    }

    protected virtual void setRunning(bool run)
    {
        isRun = run;
    }
}
