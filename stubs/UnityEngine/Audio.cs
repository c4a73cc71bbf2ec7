// Stand-in for Unity's AudioSource and ParticleSystem: nothing is heard or drawn, a started clip or burst is printed (headless engine stand-in).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plays for the clip's length (a looping clip until Stop).
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool loop;
        [NonSerialized] double playingUntil = -1;

        public bool isPlaying { get { return Time.timeD < playingUntil; } }

        public void Play()
        {
            if (clip == null) return;
            Debug.Log("Audio: " + clip.name);
            playingUntil = loop ? double.MaxValue : Time.timeD + clip.length;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip == null) return;
            Debug.Log("Audio: " + clip.name);
            playingUntil = Math.Max(playingUntil, Time.timeD + clip.length);
        }

        public void Stop() { playingUntil = -1; }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Nothing is drawn: the burst is printed.
        /// </summary>
        public void Play()
        {
            Debug.Log("Particles: " + name);
        }
    }
}
