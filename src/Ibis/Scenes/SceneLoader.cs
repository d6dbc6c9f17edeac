/*
 * Singleton that loads scenes by SceneReference or by a string key looked up in an inspector
 * dictionary, either synchronously or asynchronously. Single-mode loads raise
 * OnSingleSceneLoadStarted first. Async loads keep their AsyncOperation and target scene in
 * fields, and a coroutine waits for progress to reach 0.9 before raising OnSceneLoaded with the
 * scene name. Activation can be held back until AsyncAllowComplete is called. A new async load
 * overwrites both fields, so only the latest one is tracked.
 */
using AYellowpaper.SerializedCollections;
using Eflatun.SceneReference;
using NaughtyAttributes;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Ibis.Scenes
{
    public class SceneLoader : MonoBehaviour
    {
        [System.Serializable]
        public class Transition
        {
            public enum Mode
            {
                Cut,
                Fade,
                Animated
            }

            [Label("Mode")] public Mode TransitionMode;
        }

        /// <summary>
        /// The latest async load, kept so AsyncAllowComplete can release its activation.
        /// </summary>
        AsyncOperation asyncSceneLoader;

        /// <summary>
        /// The scene currently being loaded. The coroutine clears it after reporting.
        /// </summary>
        SceneReference targetScene;

        /// <summary>
        /// Keys for the string overloads. An unknown key makes those calls do nothing.
        /// </summary>
        [SerializeField] SerializedDictionary<string, SceneReference> Scenes = new SerializedDictionary<string, SceneReference>();

        [Foldout("Events")] public UnityEvent OnSingleSceneLoadStarted;
        [Foldout("Events")] public UnityEvent<string> OnSceneLoaded;

        /// <summary>
        /// The first instance wins. Later instances destroy their GameObject in Awake.
        /// </summary>
        public static SceneLoader _Instance { get; private set; }        
        
        void Awake()
        {
            if(_Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                _Instance = this;
            }
        }

        /// <summary>
        /// Loads a scene with the given reference.
        /// </summary>
        public void LoadScene(SceneReference scene, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
        {
            targetScene = scene;

            if (loadSceneMode == LoadSceneMode.Single)
            {
                OnSingleSceneLoadStarted?.Invoke();
            }

            // Loads by build index. This path raises no OnSceneLoaded, and targetScene stays set
            // until an async load clears it.
            SceneManager.LoadScene(scene.BuildIndex, loadSceneMode);
        }

        public void LoadScene(string scene, LoadSceneMode loadSceneMode = LoadSceneMode.Single)
        {
            if (Scenes.ContainsKey(scene))
            {
                LoadScene(Scenes[scene], loadSceneMode);
            }
        }

        /// <summary>
        /// Start loading a scene asynchronously with the given reference. If allowInstantActivation is false, the loaded scene isn't activated until AsyncAllowComplete is called.
        /// </summary>
        public void LoadSceneAsync(SceneReference scene, LoadSceneMode loadSceneMode = LoadSceneMode.Single, bool allowInstantActivation = true)
        {
            targetScene = scene;

            if (loadSceneMode == LoadSceneMode.Single)
            {
                OnSingleSceneLoadStarted?.Invoke();
            }

            // If this returns null, nothing further happens: no coroutine starts and OnSceneLoaded
            // is never raised.
            asyncSceneLoader = SceneManager.LoadSceneAsync(scene.BuildIndex, loadSceneMode);

            if (asyncSceneLoader != null)
            {
                // With false, Unity holds progress at 0.9 until AsyncAllowComplete sets this to
                // true.
                asyncSceneLoader.allowSceneActivation = allowInstantActivation;
                StartCoroutine(AsyncSceneLoad());
            }
        }

        public void LoadSceneAsync(string scene, LoadSceneMode loadSceneMode = LoadSceneMode.Single, bool allowInstantActivation = true)
        {
            if (Scenes.ContainsKey(scene))
            {
                LoadSceneAsync(Scenes[scene], loadSceneMode, allowInstantActivation);
            }
        }

        public void LoadAdditiveSceneAsync(SceneReference scene) => LoadSceneAsync(scene, LoadSceneMode.Additive);

        public void LoadAdditiveSceneAsync(string scene) => LoadSceneAsync(scene, LoadSceneMode.Additive);

        /// <summary>
        /// Checks once per frame. Progress stops at 0.9 while activation is held, so OnSceneLoaded
        /// means the data is loaded, not that the scene is active.
        /// </summary>
        IEnumerator AsyncSceneLoad()
        {
            while (asyncSceneLoader.progress < .9f) yield return null;

            if(targetScene != null)
            {
                OnSceneLoaded?.Invoke(targetScene.Name);
            }

            // Cleared after reporting, so a stale reference is not reported again.
            targetScene = null;
        }

        /// <summary>
        /// Allow the current async loading scene operation to be completed
        /// </summary>
        public void AsyncAllowComplete()
        {
            // Only affects the latest async load, and does nothing if no async load has started.
            if (asyncSceneLoader != null)
                asyncSceneLoader.allowSceneActivation = true;
        }

        /// <summary>
        /// Starts the unload by build index without keeping the operation or raising an event.
        /// </summary>
        public void UnloadScene(SceneReference scene)
        {
            SceneManager.UnloadSceneAsync(scene.BuildIndex);
        }
    }
}
