/*
 * Handles aiming and firing. Start equips the weapon set in the inspector and starts aiming(),
 * which each frame sphere-casts from the cannon on layer 4, keeps the hit IDestructable in
 * lastAimed and toggles aimed flags on old and new targets. start() launches shooting(), which
 * fires at lastAimed, waits reloadTime and repeats while isShooting; stop() only clears that flag,
 * so a loop ends after its current wait. Running out of ammo disables the attribute and releases
 * the target.
 */
using System.Collections;
using UnityEngine;

public class WeaponAttribute : IAttribute, IStartable
{
    public Weapon currentWeapon;
    public float aimingPrecision = 2.5f;
    public float aimingAiMultiplier = 0.5f;
    public float aimingPlayerMultiplier = 2.0f;
    public float aimingDistance = 100;
    protected IDestructable lastAimed;
    public Transform cannon;
    /// <summary>
    /// When set, a newly equipped weapon gets bonus ammo instead of a HUD ammo update.
    /// </summary>
    private bool addAmmo = false;
    public bool AddAmmo
    {
        get { return addAmmo; }
        set { addAmmo = value; }
    }
    private bool isShooting = false;
    private bool isReload = false;
    /// <summary>
    /// Number of the latest shooting loop; a loop whose number no longer matches exits after its
    /// wait.
    /// </summary>
    private int shootingLoops = 0;

    void Start()
    {
        if (currentWeapon != null)
            setWeapon(currentWeapon);
        StartCoroutine(aiming());
    }

    public override void setEnabled(bool enable)
    {
        isEnable = enable;
        if (ship.HUD != null && currentWeapon)
            currentWeapon.setButtonOnHUD(ship.HUD, isEnable);
        if (!isEnable)
        {
            // Clearing the reload flag lets the next start() fire at once.
            isReload = false;
            stop();
        }
    }

    public void setWeapon(Weapon w)
    {
        // A null weapon or one without ammo disables the attribute instead of being equipped.
        if (w && w.getCurrentAmmoAmount() > 0)
        {
            stop();
            // A previous, other weapon object is destroyed, so this attribute owns its weapon.
            if (currentWeapon && currentWeapon != w)
                Destroy(currentWeapon.gameObject);
            currentWeapon = w;
            currentWeapon.transform.position = transform.position;
            // The weapon is placed at this object and parented to it, so it follows the ship.
            currentWeapon.transform.parent = transform;
            currentWeapon.Owner = ship;

            if (addAmmo)
                w.addBonusAmmo();
            else if (ship.HUD != null)
                ship.HUD.ammoCounter(w.getCurrentAmmoAmount());
            setEnabled(true);
        }
        else
            setEnabled(false);
    }

    private IEnumerator aiming()
    {
        while (true)
        {
            aimEnemy();
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator shooting()
    {
        // Only one loop runs at a time; isShooting is set in start() and cleared in stop() or
        // setEnabled(false). A loop that starts while an older one waits out a reload that
        // setEnabled(false) cleared takes over from it, and the older one ends after its wait.
        int loop = isReload ? shootingLoops : ++shootingLoops;
        // Fires only while the body is not kinematic, no reload is pending, shooting is requested
        // and the ship is not jumping.
        while (!rigidbody.isKinematic && !isReload && isShooting && ship.getState() != IShip.STATE.Jump)
        {
            isReload = true;
            if (currentWeapon != null && !ship.getState().Equals(IShip.STATE.Jump) && currentWeapon.getCurrentAmmoAmount() > 0)
            {
                currentWeapon.shot(lastAimed);
            }

            if (currentWeapon == null || currentWeapon.getCurrentAmmoAmount() <= 0)
            {
                setEnabled(false);
                releaseAimed();
            }
            // Waits the weapon's reload time, or no time if the weapon is gone.
            yield return new WaitForSeconds(currentWeapon != null ? currentWeapon.reloadTime : 0.0f);
            if (loop != shootingLoops)
                yield break;
            isReload = false;
        }
        // Stops the weapon's shooting effects, or the ship's shot effect when there is no weapon.
        if (currentWeapon)
            currentWeapon.stopShooting();
        else
            if (ship.getShotEffect())
                ship.getShotEffect().shot(false);
    }

    public void start()
    {
        if (!isShooting)
        {
            isShooting = true;
            StartCoroutine(shooting());
        }
    }

    public void stop()
    {
        isShooting = false;
    }

    public bool isAimed()
    {
        if (lastAimed != null)
            return true;
        else
            return false;
    }

    public void aimEnemy()
    {
        IDestructable temp = null;
        if (currentWeapon && currentWeapon.getCurrentAmmoAmount() > 0)
        {
            RaycastHit hit;
            // 1 << 4 is 16, so only layer 4 is hit.
            int layerMask = 1 << 4;
            // The sphere has radius aimingPrecision and starts that far ahead of the cannon; the
            // player multiplier in MovementAttribute turns 2.5 into 5.
            if (Physics.SphereCast(cannon.position + cannon.forward * aimingPrecision, aimingPrecision, cannon.forward,
                out hit,
                aimingDistance, layerMask))
            {
                MonoBehaviour[] components = hit.transform.GetComponents<MonoBehaviour>();
                // If several components are IDestructable, the last one found wins.
                foreach (MonoBehaviour c in components)
                {
                    if (c is IDestructable)
                    {
                        temp = (IDestructable) c;
                    }
                }
            }
        }

        if (temp != null)
        {
            if (lastAimed != temp)
            {
                // The player-aimed flag is set only by a ship with a HUD.
                if (ship.HUD != null && currentWeapon != null)
                    temp.setAimedByPlayer(true);

                temp.setAimed(true);
                if (lastAimed != null)
                {
                    if (ship.HUD != null)
                        lastAimed.setAimedByPlayer(false);
                    lastAimed.setAimed(false);
                }
                lastAimed = temp;
            }
        }
        else
            if (lastAimed != null)
            {
                // Here the player-aimed flag is cleared based on MoveAttr rather than the HUD.
                if (ship.MoveAttr)
                    lastAimed.setAimedByPlayer(false);
                lastAimed.setAimed(false);
                lastAimed = null;
            }
    }

    public void releaseAimed()
    {
        // lastAimed stays set; the next aimEnemy pass with no ammo finds no target and clears it.
        if (lastAimed != null)
        {
            lastAimed.setAimed(false);
            lastAimed.setAimedByPlayer(false);
        }
    }
}
