using NaughtyAttributes;
using System;
using UnityEngine;

namespace Ibis.Audio
{
    [Serializable]
    public class ClipData
    {
        public AudioClip AudioClip;
        public float BaseVolume = 1f;
    }

    [Serializable]
    public class MusicClipData : ClipData
    {
        // Default fade time value
        public const float DEFAULT_FADE_TIME = -1f;

        [Serializable]
        public class FadeParameters
        {
            /// <summary>
            /// Seconds; 0 also means no fade.
            /// </summary>
            [Range(0f, 5f)] public float FadeInTime;
            [Range(0f, 5f)] public float FadeOutTime;
        }

        public bool FadeTime;
        [ShowIf(nameof(FadeTime)), Label("Fade Parameters"), AllowNesting]
        public FadeParameters FadeParams;

        // Calculation of the fade-in time on the Get section. Retrieves the default fade time if FadeTime is disabled
        public float FadeInTime{ get { return FadeTime ? FadeParams.FadeInTime : DEFAULT_FADE_TIME; } }

        // Calculation of the fade-out time on the Get section. Retrieves the default fade time if FadeTime is disabled
        public float FadeOutTime { get { return FadeTime ? FadeParams.FadeOutTime : DEFAULT_FADE_TIME; } }
    }

    [Serializable]
    public class SFXClipData : ClipData
    {
        // Default pitch value
        public const float DEFAULT_PITCH = 1f;

        [Serializable]
        public class PitchParameters
        {
            /// <summary>
            /// Pitch is drawn between these bounds; 1 and 1 give no variation.
            /// </summary>
            [Range(0.25f, 1f)] public float MinRange = DEFAULT_PITCH;
            [Range(1f, 3f)] public float MaxRange = DEFAULT_PITCH;
        }

        public bool RandomPitch;
        [ShowIf(nameof(RandomPitch)), Label("Pitch Parameters"), AllowNesting]
        public PitchParameters PitchParams;

        // Random selection of the clip's pitch on the Get section. Gets the default pitch if RandomPitch is disabled
        public float Pitch { get { return RandomPitch ? UnityEngine.Random.Range(PitchParams.MinRange, PitchParams.MaxRange) : DEFAULT_PITCH; } }
    }
}
