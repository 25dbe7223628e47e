/*
 * Drives a ship's engine exhaust visuals. initEngineParticles must run first: it finds child
 * containers by the configured names and caches their nitro systems, normal emitters, renderers,
 * speed-up trails and addon ring. setEngineParticles then sets emitter sizes and length scale from
 * the ParticleSetup entry for the mode and switches trails and nitro bursts, while SetupQuality
 * turns whole containers off for ships other than the player under LOD settings.
 */
using System.Collections.Generic;
using UnityEngine;

public class EngineParticles : MonoBehaviour
{
    /// <summary>
    /// Indexed by mode (0 normal, 1 fast, 2 nitro), so it needs an entry for every mode passed to
    /// setEngineParticles.
    /// </summary>
    public List<ParticleData> ParticleSetup = new List<ParticleData>(3);

    public string nitroContainer;
    public string speedUpContainer;
    public string normalContainer;
    public string addonRingContainer;

    private ParticleSystem[] nitroParticle;
    private ParticleEmitter[] normalEmitter;
    private ParticleRenderer[] particleRenderer;
    private TrailRenderer[] speedUpTrail;
    private ParticleSystem addonRing;

    public ParticleEmitter reducedLowEmitter;

    public void initEngineParticles()
    {
        nitroParticle = transform.FindChild(nitroContainer).GetComponentsInChildren<ParticleSystem>();
        speedUpTrail = transform.FindChild(speedUpContainer).GetComponentsInChildren<TrailRenderer>();
        normalEmitter = transform.FindChild(normalContainer).GetComponentsInChildren<ParticleEmitter>();
        particleRenderer = transform.FindChild(normalContainer).GetComponentsInChildren<ParticleRenderer>();
        addonRing = transform.FindChild(addonRingContainer).GetComponent<ParticleSystem>();
        // Under the reduced-exhaust LOD setting, the extra low emitter is switched off once at
        // init.
        if (LodManager.Instance && LodManager.Instance.Reduce3rdExhaust
            && reducedLowEmitter)
            reducedLowEmitter.enabled = false;
    }

    public void SetupQuality()
    {
        bool playerShip = false;

        // The player ship is recognised by its fourth ancestor being named "Player".
        if (gameObject.transform.parent.parent.parent.parent.name == "Player")
            playerShip = true;

        if (LodManager.Instance.DisableExhaust && !playerShip)
            transform.FindChild(normalContainer).gameObject.SetActiveRecursively(false);

        if (LodManager.Instance.DisableTrails && !playerShip)
            transform.FindChild(speedUpContainer).gameObject.SetActiveRecursively(false);
    }

    // set engines particles to: 0-normal, 1-fast, 2-nitro, -1-deactivate
    public void setEngineParticles(int i)
    {
        if (i < 0)
            for (int j = 0; j < normalEmitter.Length; j++)
            {
                normalEmitter[j].maxSize = 0;
                normalEmitter[j].minSize = 0;
                // The modulo reuses renderers when there are fewer than emitters: four emitters
                // over two renderers map to 0, 1, 0, 1.
                particleRenderer[j % particleRenderer.Length].lengthScale = 0.0f;
                normalEmitter[j].emit = false;
                // Trails are chosen by the parity of j, so speedUpTrail needs at least two
                // entries.
                speedUpTrail[j % 2].enabled = false;
            }
        else
            for (int j = 0; j < normalEmitter.Length; j++)
            {
                normalEmitter[j].maxSize = ParticleSetup[i].MaxSize;
                normalEmitter[j].minSize = ParticleSetup[i].MinSize;
                particleRenderer[j % particleRenderer.Length].lengthScale = ParticleSetup[i].LengthScale;

                normalEmitter[j].emit = true;

                // Mode 1 turns trails on unless LOD disables them; mode 2 turns them off and plays
                // a nitro burst per emitter; mode 0 turns them off.
                if (i == 1)
                {
                    if (LodManager.Instance && !LodManager.Instance.DisableTrails)
                        speedUpTrail[j % 2].enabled = true;
                }
                else if (i == 2)
                {
                    speedUpTrail[j % 2].enabled = false;
                    if (LodManager.Instance && !LodManager.Instance.DisableNitroStart)
                    nitroParticle[j % nitroParticle.Length].Play();
                }
                else
                    speedUpTrail[j % 2].enabled = false;
            }
    }
    public void playAddonRing()
    {
        // Plays only if the ring's object is active, so a container disabled by quality settings
        // stays silent.
        if (addonRing && addonRing.gameObject.active)
            addonRing.Play();
    }
}
