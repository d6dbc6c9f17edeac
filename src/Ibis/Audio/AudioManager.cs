/*
 * Long-lived hub for game audio that turns string keys into clip data through an AudioList and
 * hands that data to a nested set of players. Music alternates between two players: a new track
 * starts on the idle one, and the previously active one is stopped only once the new one reports
 * back through OnMusicPlayed. Sound effects go to one of two players, depending on whether the
 * clip asks for random pitch. Each frame it compares the AudioConfig volumes with cached copies
 * and raises a change event when they differ.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace Ibis.Audio
{
    /// <summary>
    /// Ordered ahead of AudioPlayer (-5), so _Instance is normally set by the time players read it
    /// in OnEnable.
    /// </summary>
    [DefaultExecutionOrder(-10)]
    public class AudioManager : MonoBehaviour
    {
        public AudioList AudioList;
        public AudioConfig Settings;

        [Serializable]
        public class Players
        {
            public MusicPlayer MusicPlayerA;
            public MusicPlayer MusicPlayerB;
            public SFXPlayer SFXPlayer;
            public SFXPlayer NoPitchSFXPlayer;

            /// <summary>
            /// The player treated as currently playing. It is null until the first track reports
            /// that it has started.
            /// </summary>
            MusicPlayer activeMusicPlayer;

            /// <summary>
            /// Players other than A and B are ignored. The outgoing player is stopped, with its
            /// fade-out if the clip has one, before the new one is recorded.
            /// </summary>
            public void SetActiveMusicPlayer(MusicPlayer player)
            {
                if (IsMusicPlayer(player))
                {
                    if(activeMusicPlayer != null)
                    {
                        activeMusicPlayer.StopClip();
                    }

                    activeMusicPlayer = player;     
                }
            }

            /// <summary>
            /// Only lowers the active source's volume to zero. Playback keeps running and the
            /// active player is not cleared.
            /// </summary>
            public void FadeMusicOut(float time = 1f)
            {
                if(activeMusicPlayer !=  null)
                {
                    activeMusicPlayer.GetAudioSource.DOFade(0f, time);
                }
            }

            bool IsMusicPlayer(MusicPlayer player) => player == MusicPlayerA || player == MusicPlayerB;

            /// <summary>
            /// Picks whichever player is not active, e.g. with A active, B gets the track. The
            /// active player changes later, when the chosen player calls OnMusicPlayed.
            /// </summary>
            public void PlayMusic(MusicClipData music)
            {
                if (activeMusicPlayer == null)
                {
                    MusicPlayerA.Play(music);
                }
                else
                {
                    if (activeMusicPlayer == MusicPlayerA)
                    {
                        MusicPlayerB.Play(music);
                    }
                    else
                    {
                        MusicPlayerA.Play(music);
                    }
                }
            }

            /// <summary>
            /// Clips with random pitch go to SFXPlayer; all other clips go to NoPitchSFXPlayer.
            /// </summary>
            public void PlaySFX(SFXClipData sfx)
            {
                if (sfx.RandomPitch)
                {
                    SFXPlayer.Play(sfx);
                }
                else
                {
                    NoPitchSFXPlayer.Play(sfx);
                }
            }
        }
        [SerializeField] Players AudioPlayers;

        /// <summary>
        /// Set by the first AudioManager to wake. A later one stays alive but is not registered.
        /// </summary>
        public static AudioManager _Instance { get; private set; }

        /// <summary>
        /// The last volumes seen by Update, kept to detect edits to the config asset.
        /// </summary>
        float currentMusicVolume;
        float currentSFXVolume;

        public event Action<float> OnMusicVolumeChanged;
        public event Action<float> OnSFXVolumeChanged;
        
        private void Awake()
        {
            if(_Instance == null)
            {
                _Instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        /// <summary>
        /// Seeds the cache from the config, so the first Update raises no change events.
        /// </summary>
        void Start()
        {
            currentMusicVolume = Settings.MusicVolume;
            currentSFXVolume = Settings.SFXVolume;
        }

        /// <summary>
        /// An unknown key is ignored with no message.
        /// </summary>
        public void PlayMusic(string key)
        {
            if(AudioList.TryGetMusic(key, out var music))
            {
                AudioPlayers.PlayMusic(music);
            }
        }

        public void PlaySFX(string key)
        {
            if (AudioList.TryGetSFX(key, out var sfx))
            {
                AudioPlayers.PlaySFX(sfx);
            }
        }

        /// <summary>
        /// Called by a MusicPlayer after it starts a track. It makes that player active, which
        /// stops the other one.
        /// </summary>
        public void OnMusicPlayed(MusicPlayer newActivePlayer)
        {
            AudioPlayers.SetActiveMusicPlayer(newActivePlayer);
        }

        public void FadeOutMusic(float time = 1f)
        {
            AudioPlayers.FadeMusicOut(time);
        }

        /// <summary>
        /// The config is polled every frame; e.g. moving MusicVolume from 1 to 0.5 raises
        /// OnMusicVolumeChanged(0.5) once.
        /// </summary>
        private void Update()
        {
            if (Settings.MusicVolume != currentMusicVolume)
            {
                currentMusicVolume = Settings.MusicVolume;
                OnMusicVolumeChanged?.Invoke(currentMusicVolume);
            }

            if (Settings.SFXVolume != currentSFXVolume)
            {
                currentSFXVolume = Settings.SFXVolume;
                OnSFXVolumeChanged?.Invoke(currentSFXVolume);
            }
        }
    }
}
