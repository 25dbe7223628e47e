/*
 * Runs a timed speed boost. start() acts only when enabled and not already running; the nitro
 * coroutine raises movement to maxSpeed × speedMultiplayer with a wider FOV, switches engine
 * particles to nitro, marks the attribute running and disabled, and plays the start sound. After
 * nitroLengthTime it sets end and calls stop(), which acts only when end is set, so an earlier
 * outside stop() changes nothing. With maxSpeed 100, the boost reaches 160.
 */
using System.Collections;
using UnityEngine;

public class NitroAttribute : IAttribute, IStartable
{
    public float speedMultiplayer = 1.6f;
    public float nitroLengthTime = 10.0f;
    public float FOV = 120;
    private AudioSource aS;
    public int startSoundIndex;
    public int loopSoundIndex;
    public int stopSoundIndex;

    void Start()
    {
        aS = gameObject.AddComponent<AudioSource>();
        aS.loop = true;
        aS.playOnAwake = false;
        // The looping clip comes from the shared sound pool by index.
        aS.clip = MusicManager.Instance.soundPool[loopSoundIndex];
    }

    public override void setEnabled(bool enable)
    {
        isEnable = enable;
        if (ship.HUD != null)
            ship.HUD.enableNitro(isEnable);
    }
    private bool end = false;
    private IEnumerator nitro()
    {
        ship.setCurrentMovement(100.0f, 30, FOV, ship.maxSpeed * speedMultiplayer);
        ship.getEngineParticles().setEngineParticles(2);
        setRunning(true);
        // Disabling also greys out the HUD nitro button, so the boost cannot be restarted until
        // re-enabled.
        setEnabled(false);
        StartCoroutine(startSoundCoroutine());

        yield return new WaitForSeconds(nitroLengthTime);
        end = true;
        stop();
    }

    public void start()
    {
        Debug.Log("START NITRO. RUNNING: " + isRunning() + " ENABLED: " + isEnabled());
        if (!isRunning() && isEnabled())
            StartCoroutine(nitro());
    }

    public void stop()
    {
        if (end)
        {
            end = false;
            setRunning(false);
            ship.setNormalMovement();
            // Movement and particles return to normal mode 0.
            ship.getEngineParticles().setEngineParticles(0);
            StartCoroutine(stopSoundCoroutine());
        }
    }
    private IEnumerator startSoundCoroutine()
    {
        if (MusicManager.Instance)
            MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[startSoundIndex]);
        // The loop sound starts one second after the start sound.
        yield return new WaitForSeconds(1.0f);
        aS.volume = MusicManager.Instance.SoundVolume;
        aS.Play();
    }
    private IEnumerator stopSoundCoroutine()
    {
        if (MusicManager.Instance)
            MusicManager.Instance.playContinued(MusicManager.Instance.soundPool[stopSoundIndex]);
        yield return new WaitForSeconds(1.0f);
        aS.Stop();
    }
}
