/*
 * Tracks a ship's energy and, when it reaches zero, runs a destroy, explode and respawn sequence.
 * setCurrentEnergy clamps the value, toggles the low-HP effect and pushes the ratio to the HUD and
 * health bar. At zero it starts destroying(), which waits for the explosion effect to vanish, then
 * retries respawnShip() every frame until the respawn point is clear of other ships, waits for the
 * respawn effect and refills energy. The shield is the IStartable part: start() shows it, a
 * coroutine stops it after shieldTime seconds, and while it runs changeEnergy applies no change.
 */
using System.Collections;
using UnityEngine;

public class EnergyAttribute : IAttribute, IDestructable, IDiffSwitchable, IStartable
{

    /// <summary>
    /// Shield duration for ordinary activations; stop() copies it back into shieldTime.
    /// </summary>
    protected float shieldLengthTime = 10.0f;
    /// <summary>
    /// Shield duration given right after a respawn instead of shieldLengthTime.
    /// </summary>
    public float shieldRespawnTime = 3.0f;

    private float timer;

    public Transform respawnEffect;
    protected Transform rEffect;
    public HitFlash flash;
    public Renderer lowHpEffect;
    public bool lowHpEnabled;

    public Transform explosionEffect;
    private Transform effect;
    private bool aimed;
    private bool aimedByPlayer;
    private bool respawned = true;

    public Renderer shieldModel;
    public AtlasHealthBar healthBar;

    public float normalMultiplier = 1.0f;
    public float MK2Multiplier = 0.9f;

    private int currentEnergy;
    public int maxEnergy = 100;
    private bool destroyed;

    public float showHpEffectPercent = 0.25f;

    private Transform myTransform;

    void Start()
    {
        myTransform = transform;
        // ship is set in IAttribute.Awake, which runs before Start, so the HUD update inside
        // setCurrentEnergy can reach it here.
        setCurrentEnergy(maxEnergy);
        if (shieldModel && shieldModel.audio && MusicManager.Instance)
            MusicManager.Instance.registerAudioSource(shieldModel.audio);
        // Hides the shield at spawn and loads shieldTime with shieldLengthTime.
        stop();
    }

    /// <summary>
    /// Returns false without respawning when another ship sits within the 10-unit sphere cast at
    /// the respawn point; destroying() then calls again next frame.
    /// </summary>
    protected bool respawnShip()
    {
        myTransform.position = ship.getRespawnPoint();

        RaycastHit[] hitInfo;
        hitInfo = Physics.SphereCastAll(ship.getRespawnPoint(), 10.0f, ship.getTrackDirection(), 1.0f);

        // check for objects on respawn point
        for (int i = 0; i < hitInfo.Length; i++)
        {
            IShip hitShip = hitInfo[i].transform.GetComponent<IShip>();
            // The ship was just moved onto the point, so its own hit is ignored.
            if (hitShip != null && hitInfo[i].transform != myTransform)
                return false;
        }

        ship.initShip(true);

        if (respawnEffect != null)
        {
            // The respawn effect is placed one unit below the ship, along its up axis.
            rEffect = Instantiate(respawnEffect, myTransform.position - myTransform.up * 1, myTransform.rotation) as Transform;
            if (rEffect.audio && MusicManager.Instance)
                MusicManager.Instance.registerAudioSource(rEffect.audio);
        }
        // start() keeps shieldTime as is, so this shield lasts shieldRespawnTime; its closing
        // stop() restores shieldLengthTime for later activations.
        shieldTime = shieldRespawnTime;
        start();
        return true;
    }


    /// <summary>
    /// Length in seconds of the activation in progress, read by activating().
    /// </summary>
    private float shieldTime = 0;
    public float ShieldLengthTime
    {
        get
        {
            return shieldLengthTime;
        }
        set
        {
            shieldLengthTime = value;
            // Also loads shieldTime so the next activation uses the new length.
            shieldTime = shieldLengthTime;
        }
    }

    public void start()
    {
        // Start time in level time; activating() measures the shield's age against it.
        timer = Time.timeSinceLevelLoad;
        setRunning(true);
        setEnabled(false);
        activateShield(true);
        StartCoroutine(activating());
    }

    public void stop()
    {
        setRunning(false);
        activateShield(false);
        shieldTime = shieldLengthTime;
    }

    private IEnumerator activating()
    {
        // Ends early if stop() clears the running flag; otherwise, with shieldTime 3, it stops
        // once 3 seconds of level time have passed.
        while (isRunning() && Time.timeSinceLevelLoad - timer < shieldTime)
        {
            yield return null;
        }
        stop();
    }

    /// <summary>
    /// Values above maxEnergy clamp to it, and zero or below triggers destruction: with maxEnergy
    /// 100, 150 stores 100 and -5 stores 0 and starts destroying().
    /// </summary>
    public void setCurrentEnergy(int energy)
    {
        if (energy <= maxEnergy)
        {
            if (energy > 0)
            {
                currentEnergy = energy;
            }
            else
            {
                currentEnergy = 0;
                destroyed = true;
                ship.vibrate();
                StartCoroutine(destroying());
            }
        }
        else
            currentEnergy = maxEnergy;

        // Ratio of current to max energy, clamped to 0..1, shared by the low-HP effect, HUD and
        // health bar.
        float temp = Mathf.Clamp((float)currentEnergy / (float)maxEnergy, 0.0f, 1.0f);

        // The low-HP effect shows only between zero and the threshold: with 100 max and 0.25,
        // energy 20 gives 0.2 and shows it, while 0 hides it.
        if (temp < showHpEffectPercent && temp > 0.0f)
        {
            if (lowHpEffect)
                lowHpEffect.enabled = true;
            lowHpEnabled = true;
        }
        else
        {
            if (lowHpEffect)
                lowHpEffect.enabled = false;
            lowHpEnabled = false;
        }

        if (ship.HUD != null)
            ship.HUD.setEnergyPercent(temp);
        if (healthBar)
            healthBar.setHealthPercent(temp);
    }

    private IEnumerator destroying()
    {
        if (flash)
            flash.reset();
        if (healthBar)
            healthBar.disable();
        // The ship is destroyed and the shield stopped before the explosion spawns.
        ship.destroyShip();
        stop();

        if (explosionEffect != null && respawned)
        {
            effect = Instantiate(explosionEffect, myTransform.position, myTransform.rotation) as Transform;
            if (effect.audio && MusicManager.Instance)
                MusicManager.Instance.registerAudioSource(effect.audio);
        }

        // Waits until the spawned explosion object is destroyed before trying to respawn.
        while (effect != null)
            yield return null;

        while (!respawnShip())
            yield return null;

        // Control returns only after the respawn effect object is gone.
        while (rEffect != null)
            yield return null;

        ship.unlockShip();
        if (healthBar)
            healthBar.enable();
        setCurrentEnergy(maxEnergy);
        // destroyed clears only after energy is refilled, so Destroyed stays true for the whole
        // sequence.
        destroyed = false;
    }

    public int getCurrentEnergy()
    {
        return currentEnergy;
    }

    /// <summary>
    /// Damage is scaled by normalMultiplier and rounded, while healing is not: -10 with multiplier
    /// 0.9 becomes -9. While the shield runs, no change is applied, though damage still vibrates
    /// the ship.
    /// </summary>
    public void changeEnergy(int energy)
    {
        if (energy < 0)
            ship.vibrate();

        if (!isRunning())
        {
            if (energy < 0)
            {
                energy = Mathf.RoundToInt(energy * normalMultiplier);
                if (flash)
                {
                    // LOD settings can switch the hit flash off, but never for the object named
                    // "Player".
                    if (!LodManager.Instance.DisableHitFlash || gameObject.name == "Player")
                        flash.hitEffect();
                }
            }
            setCurrentEnergy(getCurrentEnergy() + energy);
        }
    }

    public int getMaxEnergy()
    {
        return maxEnergy;
    }

    public void setMaxEnergy(int energy)
    {
        maxEnergy = energy;
    }

    public bool isAimed()
    {
        return aimed;
    }

    public void setAimed(bool aimed)
    {
        this.aimed = aimed;
        // The target marker is shown only on ships that have a movement attribute.
        if (ship.MoveAttr && ship.getTarget() != null)
        {
            ship.getTarget().showTarget(aimed);
        }
    }

    public bool isAimedByPlayer()
    {
        return aimedByPlayer;
    }

    public void setAimedByPlayer(bool aimed)
    {
        aimedByPlayer = aimed;
        if (ship.getTarget() != null)
        {
            ship.getTarget().showTarget(aimed);
        }
    }

    public bool Destroyed
    {
        get { return destroyed; }
    }

    public Transform getTransform()
    {
        return myTransform;
    }

    public void activateShield(bool activate)
    {
        if (shieldModel != null)
        {
            // The shield object stays active; only its renderer and sound follow the flag.
            shieldModel.gameObject.active = true;
            shieldModel.renderer.enabled = activate;
            if (activate && shieldModel.audio != null)
                shieldModel.audio.Play();
            else if (shieldModel.audio != null)
                shieldModel.audio.Stop();
        }
    }

    public DestructableType getType()
    {
        return DestructableType.Ship;
    }

    public void setDifficultLevel(DifficultLevel diff)
    {
        // Multiplies instead of assigning, so repeated calls compound: 1.0 × 1.5 × 1.5 gives 2.25.
        normalMultiplier *= diff.damageMultiplier;
    }
}
