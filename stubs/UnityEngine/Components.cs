// Stand-in for the Unity engine (UnityEngine): Camera, CanvasGroup, AudioSource and AudioClip.
// Audio keeps its state and what was played; nothing is decoded or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));

        /// <summary>Orthographic: the camera's position plus the offset from the screen centre in world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return transform.position + new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
            => ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;

        /// <summary>Every clip this source played, one-shots included, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            played.Add(clip);
            isPlaying = true;
        }

        public void Stop() => isPlaying = false;

        /// <summary>The volume each one-shot was heard at: the source's volume times its scale.</summary>
        public readonly List<float> oneShotVolumes = new List<float>();

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            played.Add(clip);
            oneShotVolumes.Add(volume * volumeScale);
        }
    }

    public sealed class AsyncOperation
    {
        internal int sceneIndex;
        internal SceneManagement.LoadSceneMode mode;

        public bool allowSceneActivation = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
