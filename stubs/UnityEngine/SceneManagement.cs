// Stand-in for the Unity engine (UnityEngine.SceneManagement): the host lists the build's scenes,
// each a name and a method that builds it; a load happens at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> buildScenes = new List<(string, Action)>();
        static readonly List<Action> pending = new List<Action>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static int activeIndex = -1;

        internal static int IndexOf(string name) => buildScenes.FindIndex(s => s.name == name);

        public static Scene GetActiveScene()
            => new Scene { buildIndex = activeIndex, name = activeIndex < 0 ? "" : buildScenes[activeIndex].name };

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(IndexOf(sceneName), mode);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (Valid(sceneBuildIndex)) pending.Add(() => Load(sceneBuildIndex, mode));
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Valid(sceneBuildIndex)) return null;
            var operation = new AsyncOperation { sceneIndex = sceneBuildIndex, mode = mode };
            operations.Add(operation);
            return operation;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            if (!Valid(sceneBuildIndex)) return null;
            var operation = new AsyncOperation();
            pending.Add(() =>
            {
                foreach (var go in Engine.objects.Where(g => g.sceneIndex == sceneBuildIndex && !g.keep).ToList()) Engine.DestroyNow(go);
                operation.progress = 1f;
                operation.isDone = true;
            });
            return operation;
        }

        static bool Valid(int index)
        {
            if (index >= 0 && index < buildScenes.Count) return true;
            Console.Error.WriteLine($"Scene with build index {index} couldn't be loaded: it is not in the build settings.");
            return false;
        }

        /// <summary>At the start of a frame: pending loads happen, async loads move on.</summary>
        internal static void Process()
        {
            var now = pending.ToList();
            pending.Clear();
            foreach (var action in now) action();
            foreach (var operation in operations.ToList())
            {
                // An async load jumps straight to 0.9 in the first Process call and builds at a
                // later one once activation is allowed, where Unity's progress climbs as the load
                // runs.
                if (operation.progress < 0.9f)
                {
                    operation.progress = 0.9f;
                }
                else if (operation.allowSceneActivation)
                {
                    operations.Remove(operation);
                    Load(operation.sceneIndex, operation.mode);
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }
        }

        /// <summary>Single destroys every object not kept by DontDestroyOnLoad, then builds; Additive only builds.</summary>
        static void Load(int index, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in Engine.objects.Where(g => g.transform.parent == null && !g.keep && !g.isPrefab).ToList()) Engine.DestroyNow(go);
                activeIndex = index;
            }
            Engine.building++;
            Engine.buildingScene = index;
            try
            {
                buildScenes[index].build();
            }
            finally
            {
                Engine.buildingScene = -1;
                Engine.EndBuild();
            }
        }

        internal static void Reset()
        {
            buildScenes.Clear();
            pending.Clear();
            operations.Clear();
            activeIndex = -1;
        }
    }
}
