/*
 * Plays sound effects through the inherited audio source and keeps its main volume matched to the
 * audio manager's SFX volume setting, subscribing and unsubscribing through the base class hooks.
 */
using UnityEngine;

namespace Ibis.Audio
{
    public class SFXPlayer : AudioPlayer
    {
        private SFXClipData clipData;

        protected override void SuscribeToEvents()
        {
            if(audioManager)
            {
                // Applies the current setting first, so the volume is right before any change
                // event arrives.
                UpdateMainVolume(audioManager.Settings.SFXVolume);
                audioManager.OnSFXVolumeChanged += UpdateMainVolume;
            }
        }
        
        protected override void UnsuscribeToEvents()
        {
            if(audioManager)
                audioManager.OnSFXVolumeChanged -= UpdateMainVolume;
        }
        
        protected override void ClipSetup(ClipData clip)
        {
            // The as cast yields null for a clip of any other type.
            clipData = clip as SFXClipData;
        }

        protected override void PlayClip()
        {
            audioSource.pitch = clipData.Pitch; 
            audioSource.PlayOneShot(clipData.AudioClip);
        }

        /// <summary>
        /// Unlike PlayClip, this keeps whatever pitch was last set.
        /// </summary>
        public void PlayOneShotClip()
        {
            audioSource.PlayOneShot(clipData.AudioClip);
        }
    }
}
