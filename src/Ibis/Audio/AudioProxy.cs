/*
 * Forwards music and sound-effect key requests to the shared AudioManager instance.
 */
using UnityEngine;

namespace Ibis.Audio
{
    public class AudioProxy : MonoBehaviour
    {
        public void PlayMusic(string key)
        {
            AudioManager._Instance.PlayMusic(key);
        }

        public void PlaySFX(string key)
        {
            AudioManager._Instance.PlaySFX(key);
        }
    }
}
