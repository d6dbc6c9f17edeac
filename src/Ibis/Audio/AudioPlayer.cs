/*
 * Base for components that play a clip on their required AudioSource at a volume equal to a main
 * volume times the clip's base volume. Subclasses hook volume events in OnEnable and release them
 * in OnDisable, receive each clip in ClipSetup, and decide in PlayClip how playback starts. Play
 * always runs SetClip before PlayClip.
 */
using DG.Tweening;
using UnityEngine;

namespace Ibis.Audio
{
    /// <summary>
    /// Runs after AudioManager (-10), so the manager's Awake normally comes first.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    [DefaultExecutionOrder(-5)]
    public abstract class AudioPlayer : MonoBehaviour
    {
        protected AudioManager audioManager;
        protected AudioSource audioSource;

        float mainVolume = 1f;
        float clipVolume = 1f;

        public AudioSource GetAudioSource => audioSource;

        private void Awake() => audioSource = GetComponent<AudioSource>();


        private void OnEnable()
        {
            // Read again on every enable, so a manager that appears later is picked up the next
            // time this player is enabled.
            audioManager = AudioManager._Instance;

            SuscribeToEvents();
        }

        private void OnDisable()
        {
            UnsuscribeToEvents();
        }

        protected abstract void SuscribeToEvents();

        protected abstract void UnsuscribeToEvents();

        /// <summary>
        /// Sets the clip and volume before ClipSetup, so subclasses see the new clip already
        /// applied.
        /// </summary>
        public void SetClip(ClipData clipData)
        {
            audioSource.clip = clipData.AudioClip;
            clipVolume = clipData.BaseVolume;

            audioSource.volume = Volume;

            ClipSetup(clipData);
        }

        protected abstract void ClipSetup(ClipData clip);

        public void Play(ClipData clipData)
        {
            SetClip(clipData);

            PlayClip();
        }

        protected abstract void PlayClip();

        public void UpdateMainVolume(float newMainVolume)
        {
            mainVolume = newMainVolume;
            audioSource.volume = Volume;
        }

        /// <summary>
        /// For example, a main volume of 0.5 and a base volume of 0.8 give 0.4.
        /// </summary>
        protected float Volume => mainVolume * clipVolume;

    }
}
