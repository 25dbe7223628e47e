/*
 * Keeps the music source, two sound-effect sources and any registered effect sources at the stored
 * volumes, writing 0 to them while muted. Sources are handed in later by scene scripts, and each
 * setter then re-reads the saved mute and volume settings from MenuModel.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour
{
	private static MusicManager _instance;
	
	public static MusicManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	private void Awake()
	{
		useGUILayout = false;
		_instance = this;
	}
	
	private AudioSource musicSource;
	
	private float musicVolume = 1;
	
	private AudioSource continueSoundsSource;
	
	private AudioSource interruptSoundSource;
	
	private float soundVolume = 1;
	
	/// <summary>
	/// Extra sources added by registerAudioSource so that later SoundVolume changes reach them too.
	/// </summary>
	private List<AudioSource> audios = new List<AudioSource>();
	
	private bool muteMusic;
	
	private bool muteSounds;
	
	public List<AudioClip> soundPool = new List<AudioClip>();
	
	public void setMusicSource(AudioSource music)
	{
		musicSource = music;
		// Mute is set first because the MuteMusic setter only stores the flag; the MusicVolume
		// setter that follows is what writes 0 or the volume onto the source.
		MuteMusic = !MenuModel.Instance.properties.IsMusicOn;
		MusicVolume = MenuModel.Instance.properties.MusicVolume;
	}
	
	public AudioSource getMusicSource()
	{
		return musicSource;
	}
	
	public void setContinueSoundsSource(AudioSource sounds)
	{
		continueSoundsSource = sounds;
		MuteSounds = !MenuModel.Instance.properties.IsSoundOn;
        SoundVolume = MenuModel.Instance.properties.SoundVolume;
    }
	
	public void setInterruptSoundsSource(AudioSource sounds)
	{
		interruptSoundSource = sounds;
        MuteSounds = !MenuModel.Instance.properties.IsSoundOn;
		SoundVolume = MenuModel.Instance.properties.SoundVolume;
	}
	
	public void playInterrupted(AudioClip clip)
	{
        // Stopping first cuts off the previous interrupt sound, so at most one plays on this
        // source at a time.
        if (interruptSoundSource) interruptSoundSource.Stop();
		if (interruptSoundSource) interruptSoundSource.PlayOneShot(clip);
	}
	
	public void playContinued(AudioClip clip)
	{
		if (continueSoundsSource) continueSoundsSource.PlayOneShot(clip);
	}
	
	public float MusicVolume
	{
		get 
		{
			// While muted, the getter reports 0 but the stored level is kept, so unmuting and
			// setting again restores it.
			return !muteMusic ? musicVolume : 0;
		}
		set 
		{
			musicVolume = value;
			if (musicSource) 
			{
				if (!muteMusic) musicSource.volume = value;
				else musicSource.volume = 0;
			}
		}
	}
	
	public float SoundVolume
	{
		get
		{
			return !muteSounds ? soundVolume : 0;
		}
		
		set 
		{
			soundVolume = value;
			if (interruptSoundSource) 
			{
				if (!muteSounds) interruptSoundSource.volume = value;
				else interruptSoundSource.volume = 0;
			}
			if (continueSoundsSource) 
			{
				if (!muteSounds) continueSoundsSource.volume = value;
				else continueSoundsSource.volume = 0;
			}
		
			// Destroyed sources compare equal to null in Unity, so they are pruned before the
			// volume is pushed to the rest.
			audios.RemoveAll(delegate (AudioSource item) {
				return item == null;
			});
		
			if (!muteSounds)
			{
				foreach (AudioSource audio in audios)
				{

					if (audio) audio.volume = value;
				}
			}
			else
			{
				foreach (AudioSource audio in audios)
				{

					if (audio) audio.volume = 0;
				}
			}
		}
	}
	
	public void registerAudioSource(AudioSource audio)
	{
		// A source registered while sounds are muted starts at 0, because the getter returns 0
		// then.
		audio.volume = SoundVolume;
		audios.Add(audio);
	}
	
	/// <summary>
	/// Setting either mute flag alone changes no source; the matching volume setter must run
	/// afterwards for the change to be heard.
	/// </summary>
	public bool MuteMusic
	{
		get 
		{
			return muteMusic;
		}
		
		set 
		{
			muteMusic = value;
		}
	}
	
	public bool MuteSounds
	{
		get
		{
			return muteSounds;
		}
		
		set 
		{
			muteSounds = value;
		}
	}
}
