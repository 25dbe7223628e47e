// Stand-in for Unity: AudioClip and AudioSource. Nothing is heard: a source "plays" its clip for the
// clip's length (in scaled time, times pitch) and its spectrum and output are silence.
using System;

namespace UnityEngine
{
    /// <summary>A sound's length and format; no samples are kept.</summary>
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 1;

        /// <summary>Sample frames in the clip: length times frequency.</summary>
        public int samples { get { return (int)Math.Round(length * frequency); } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        /// <summary>True from Play until Stop, or until a clip that does not loop has run its length.</summary>
        public bool isPlaying { get { return playing && clip != null; } }

        private bool playing;

        /// <summary>Seconds into the clip.</summary>
        public float time { get; set; }

        /// <summary>The clip last given to PlayOneShot, and how many one-shots were played.</summary>
        public AudioClip lastOneShot { get; private set; }
        public int oneShotCount { get; private set; }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            time = 0f;
            playing = true;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                return;
            }
            lastOneShot = clip;
            oneShotCount++;
        }

        /// <summary>Fills samples with the spectrum of what plays: silence, so all zeros.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples, 0, samples.Length);
        }

        /// <summary>Fills samples with the output of what plays: silence, so all zeros.</summary>
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Clear(samples, 0, samples.Length);
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }
            time += Time.deltaTime * Math.Abs(pitch);
            if (time < clip.length)
            {
                return;
            }
            if (loop && clip.length > 0f)
            {
                time %= clip.length;
            }
            else
            {
                Stop();
            }
        }
    }
}
