/*
 * Keeps fixed pools of hit-effect objects, one per effect kind, created inactive at Start and
 * reused in round-robin order. Each Spawn call moves the next pooled object to the given place,
 * activates it and plays its sound, then advances that pool's index. Pool sizes shrink to one each
 * when LodManager reports damage particles disabled, so LodManager.Instance must exist by Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticlesManager : MonoBehaviour
{
	private static ParticlesManager _instance;
	
	public static ParticlesManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	private void Awake()
	{
		_instance = this;
	}
	
	public GameObject machingunParticle;
	
	public GameObject rocketParticle;
	
	public GameObject rocketSmallParticle;
	
	public GameObject scratchParticle;
	
	/// <summary>
	/// Pool sizes, also the modulus of each spawn index, so they must match the list lengths built
	/// in createParticles.
	/// </summary>
	public int maxMachingunParticles = 5;
	
	public int maxRocketParticles = 2;
	
	public int maxSmallRocketParticles = 3;
	
	public int maxScratchParticles = 3;
	
	private List<GameObject> machingunParticles;
	
	private List<GameObject> rocketParticles;
	
	private List<GameObject> rocketSmallParticles;
	
	private List<GameObject> scratchParticles;
	
	private int machingunIterator;
	
	private int rocketIterator;
	
	private int rocketSmallIterator;
	
	private int scratchIterator;
	
	public enum ParticleType
	{
		machingun = 1,
		rocket = 2,
		rocketSmall = 3,
		scratch = 4
	}
	
	void Start()
	{
		createParticles();
	}
	
	/// <summary>
	/// Fills list with max inactive copies of the prefab. A null prefab leaves the list empty, and
	/// the matching Spawn method then does nothing because it checks the same prefab. Copies with
	/// an AudioSource are registered so they follow the sound volume and mute.
	/// </summary>
	private void loadParticles(GameObject particle, int max, List<GameObject> list)
	{
		if (particle != null)
		{
			for (int i = 0; i < max; ++i)
			{
                list.Add(Instantiate(particle, Vector3.zero, Quaternion.identity) as GameObject);
				list[list.Count - 1].SetActiveRecursively(false);
				if (MusicManager.Instance && list[list.Count-1].audio != null) MusicManager.Instance.registerAudioSource(list[list.Count-1].audio);
			}
		}
	}
	
	private void createParticles()
	{
        machingunParticles = new List<GameObject>();
		rocketParticles = new List<GameObject>();
		rocketSmallParticles = new List<GameObject>();
		scratchParticles = new List<GameObject>();
		// The max fields are overwritten, not only the pool sizes, because the spawn methods wrap
		// their indexes by these same values.
		if (LodManager.Instance.DisableDamageParticles)
		{
			maxMachingunParticles = 1;
			maxRocketParticles = 1;
			maxSmallRocketParticles = 1;
			maxScratchParticles = 1;
		}
        loadParticles(machingunParticle, maxMachingunParticles, machingunParticles);
		loadParticles(rocketParticle, maxRocketParticles, rocketParticles);
		loadParticles(rocketSmallParticle, maxSmallRocketParticles, rocketSmallParticles);
		loadParticles(scratchParticle, maxScratchParticles, scratchParticles);
	}
	
	public void SpawnMachingunParticle(Vector3 point, Quaternion rotation, Transform parent = null)
	{
		if (machingunParticle != null)
		{
			machingunParticles[machingunIterator].transform.position = point;
			machingunParticles[machingunIterator].transform.rotation = rotation;
			// Without a parent, the pooled object keeps whatever parent it was last given.
			if (parent != null) machingunParticles[machingunIterator].transform.parent = parent;
			machingunParticles[machingunIterator].SetActiveRecursively(true);
			machingunParticles[machingunIterator].audio.Play();
			// The index wraps around: with a pool of 5, spawns use slots 0,1,2,3,4,0, so the sixth
			// spawn reuses and moves the first object even if it is still playing.
			machingunIterator = (machingunIterator+1) % maxMachingunParticles;
		}
	}

	public void SpawnRocketParticle(Vector3 point, Quaternion rotation, Transform parent)
	{
		if (rocketParticle != null)
		{
			rocketParticles[rocketIterator].transform.position = point;
			rocketParticles[rocketIterator].transform.rotation = rotation;
			if (parent != null) rocketParticles[rocketIterator].transform.parent = parent;
			rocketParticles[rocketIterator].SetActiveRecursively(true);
			rocketParticles[rocketIterator].audio.Play();
			rocketIterator = (rocketIterator+1) % maxRocketParticles;
		}
	}
	
	public void SpawnSmallRocketParticle(Vector3 point, Quaternion rotation)
	{
		if (rocketSmallParticle != null)
		{
			rocketSmallParticles[rocketSmallIterator].transform.position = point;
			rocketSmallParticles[rocketSmallIterator].transform.rotation = rotation;
			rocketSmallParticles[rocketSmallIterator].SetActiveRecursively(true);
			rocketSmallParticles[rocketSmallIterator].audio.Play();
			rocketSmallIterator = (rocketSmallIterator+1) % maxSmallRocketParticles;
		}
	}
	
	public void SpawnScratchParticle(Vector3 point, Quaternion rotation, Transform parent)
	{
		if (scratchParticle != null)
		{
		    // Unlike the other spawns, this activates before placing, and always sets the parent,
		    // so passing null detaches the object.
		    scratchParticles[scratchIterator].SetActiveRecursively(true);
			scratchParticles[scratchIterator].transform.position = point;
			scratchParticles[scratchIterator].transform.rotation = rotation;	
			scratchParticles[scratchIterator].transform.parent = parent;
			// EmitterSwitcher.Spawn runs only when the object got a parent or has a legacy
			// particle emitter, and only if that component is present.
			if (scratchParticles[scratchIterator].transform.parent != null || scratchParticles[scratchIterator].particleEmitter != null)
			{
                if (scratchParticles[scratchIterator].GetComponent<EmitterSwitcher>() != null)
				{
					scratchParticles[scratchIterator].GetComponent<EmitterSwitcher>().Spawn();
				}
			}
			// The sound plays only if the object has an AudioSource, a check the other spawn
			// methods do not make.
			if (scratchParticles[scratchIterator].audio != null)
			{
				scratchParticles[scratchIterator].audio.Play();
			}
			scratchIterator = (scratchIterator+1) % maxScratchParticles;
		}
	}
}
