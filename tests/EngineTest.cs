using System;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts on a clean engine; the engine is static state, as Unity's is.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest() => Host.Reset();

    /// <summary>Builds the objects as a scene and loads it, so they wake as a loaded scene does.</summary>
    protected static void Load(Action build)
    {
        Host.AddScene("Test", build);
        SceneManager.LoadScene("Test");
        Host.Frame();
    }

    protected static T Add<T>(string name = null) where T : Component => new GameObject(name ?? typeof(T).Name).AddComponent<T>();
}
