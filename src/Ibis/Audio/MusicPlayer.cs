/*
 * Music player that follows the manager's music volume and can fade tracks in and out with tweens.
 * Starting a track kills any running tween on the source, then either fades up from silence or
 * starts at the full computed volume, and finally reports to the manager, which stops the
 * previously active player.
 */
using DG.Tweening;
using UnityEngine;

namespace Ibis.Audio
{
    public class MusicPlayer : AudioPlayer
    {
        /// <summary>
        /// The clip passed to the last SetClip. StopClip reads its fade-out time, so a clip must
        /// have been set before stopping.
        /// </summary>
        MusicClipData clipData;

        protected override void SuscribeToEvents()
        {
            // Applies the current music volume right away, so a newly enabled player does not keep
            // an old level.
            if (audioManager)
            {
                UpdateMainVolume(audioManager.Settings.MusicVolume);

                audioManager.OnMusicVolumeChanged += UpdateMainVolume;
            }
        }

        protected override void UnsuscribeToEvents()
        {
            if (audioManager)
            {
                audioManager.OnMusicVolumeChanged -= UpdateMainVolume;
            }
        }

        protected override void ClipSetup(ClipData clip)
        {
            clipData = clip as MusicClipData;
        }

        protected override void PlayClip()
        {
            // A fade still running on this source, such as the last track's fade-out, is dropped.
            audioSource.DOKill();
            // FadeInTime is -1 when fading is off for the clip, so the fade branch runs only for a
            // positive time.
            if (clipData.FadeInTime > 0f)
            {
                audioSource.volume = 0f;
                audioSource.Play();
                audioSource.DOFade(Volume, clipData.FadeInTime);
            }
            else
            {
                audioSource.volume = Volume;
                audioSource.Play();
            }

            // Tells the manager, if any, this player is now active, which stops the previous one.
            if (audioManager) audioManager.OnMusicPlayed(this);
        }

        public void StopClip()
        {
            // With fading off (-1) or a zero time, the source stops at once. Otherwise it stops
            // only when the fade ends.
            if (clipData.FadeOutTime > 0f)
            {
                audioSource.DOFade(0f, clipData.FadeOutTime).OnComplete(() => { audioSource.Stop(); });
            }
            else
            {
                audioSource.Stop();
            }
        }
    }
}
