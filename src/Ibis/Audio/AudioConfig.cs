/*
 * Asset holding the music and sound-effect volume levels, each limited to 0–1 in the inspector.
 */
using UnityEngine;

namespace Ibis.Audio
{
    [CreateAssetMenu(fileName = "AudioConfig", menuName = "Ibis/Audio/Create Audio Config")]
    public class AudioConfig : ScriptableObject
    {
        [Range(0f, 1f)] public float MusicVolume = 1f;
        [Range(0f, 1f)] public float SFXVolume = 1f;
    }
}
