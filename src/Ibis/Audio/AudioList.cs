/*
 * Asset that maps string keys to music and sound-effect clip data. Its lookups report a miss by
 * returning false instead of throwing, and AudioManager resolves its keys through them before
 * playing anything.
 */
using UnityEngine;
using AYellowpaper.SerializedCollections;

namespace Ibis.Audio
{
    [CreateAssetMenu(fileName = "AudioList", menuName = "Ibis/Audio/Create Audio List")]
    public class AudioList : ScriptableObject
    {
        public SerializedDictionary<string, MusicClipData> Music = new SerializedDictionary<string, MusicClipData>();

        public SerializedDictionary<string, SFXClipData> SFX = new SerializedDictionary<string, SFXClipData>();

        /// <summary>
        /// The key is looked up twice, once to test and once to read. An unknown key yields false
        /// with music set to null.
        /// </summary>
        public bool TryGetMusic(string key, out MusicClipData music)
        {
            if (Music.ContainsKey(key))
            {
                music = Music[key];
                return true;
            }

            music = null;
            return false;
        }

        /// <summary>
        /// Works the same way as TryGetMusic, but over the SFX dictionary.
        /// </summary>
        public bool TryGetSFX(string key, out SFXClipData sfx)
        {
            if (SFX.ContainsKey(key))
            {
                sfx = SFX[key];
                return true;
            }

            sfx = null;
            return false;
        }
    }
}
