using AYellowpaper.SerializedCollections;
using Eflatun.SceneReference;
using Ibis.Events;
using Ibis.Scenes;
using Ibis.UI;
using StandIn;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.Video;

/// <summary>
/// The build's scenes, built in code with the values and wiring the scene files would hold.
/// </summary>
public static class Scenes
{
    public static void AddToBuild()
    {
        Host.AddScene("Splash", Splash);
        Host.AddScene("Title", Title);
        Host.AddScene("Gameplay", Gameplay);
    }

    public static void Splash()
    {
        var loader = Add<SceneLoader>("SceneLoader");
        // Each key names a scene added in AddToBuild, as NextScene does below.
        Host.Set(loader, "Scenes", new SerializedDictionary<string, SceneReference>
        {
            ["Title"] = new SceneReference("Title"),
            ["Gameplay"] = new SceneReference("Gameplay")
        });
        var splash = Add<Splash>("Splash");
        splash.NextScene = "Title";
        Add<VideoEvents>("Video", splash.transform).GetComponent<VideoPlayer>().length = 2.0;
        HiddenPanel("Fade", splash.transform);
    }

    public static void Title()
    {
        var title = Add<Title>("Title");
        title.buttonsCanvasGroup = Add<CanvasGroup>("Buttons", title.transform);
        title.fadePanel = HiddenPanel("Fade", title.transform);
        Add<VersionLabel>("Version", title.transform);
    }

    public static void Gameplay()
    {
        // The tag must be set before the next line, since Camera.main finds the camera by it.
        Add<Camera>("Main Camera").tag = "MainCamera";
        // z -10 keeps the camera in front of the 2D objects at z 0.
        Camera.main.transform.position = new Vector3(0f, 0f, -10f);

        var manager = Add<GameManager>("GameManager");
        manager.StageBottom = Add<Transform>("StageBottom");
        manager.StageTop = Add<Transform>("StageTop");
        // The stage spans y 0 to 10, and the goal below sits at StageTop.
        manager.StageTop.position = new Vector3(0f, 10f, 0f);
        manager.Camera = Add<CinemachineCamera>("CinemachineCamera");
        manager.Light = Add<Light2D>("Light");
        manager.MusicObject = Add<AkEvent>("Music");
        manager.MinCameraSize = 5f;
        manager.MaxCameraSize = 8f;
        manager.MinLightRadius = 3f;
        manager.MaxLightRadius = 6f;
        manager.IntroFade = HiddenPanel("IntroFade", null);
        manager.DeadFade = HiddenPanel("DeadFade", null);
        manager.WinFade = HiddenPanel("WinFade", null);

        var player = Add<Player>("Player");
        // Must match Push.TargetTag and the goal's OnTriggerEnterTag below.
        player.tag = "Player";
        player.gameObject.AddComponent<CapsuleCollider2D>();
        player.BubbleTransform = Add<Transform>("Bubble", player.transform);
        // Matches the wall's tag below.
        player.ObstacleTag = "Obstacle";
        player.ObstacleDamage = 50f;
        player.GravityDamp = 10f;
        player.LinearDamp = 2f;
        manager.Player = player;

        var swipe = Add<Swipe>("Swipe");
        // Stands in for a listener wired in the inspector.
        swipe.OnSwipe.AddListener(player.OnSwipeDirection);

        var wave = Add<InputHandler>("ForceWave");
        wave.transform.position = new Vector3(0f, -1.5f, 0f);
        wave.gameObject.AddComponent<CircleCollider2D>().radius = 0f;
        wave.gameObject.AddComponent<ForceVisualizer>().bubblePrefab = Host.Prefab("WaveBubble");
        wave.gameObject.AddComponent<Push>().TargetTag = "Player";

        var obstacle = Add<BoxCollider2D>("Wall");
        obstacle.tag = "Obstacle";
        obstacle.size = new Vector2(0.5f, 20f);
        // Centred at (2.2, 5) with size 0.5 by 20, the wall covers x 1.95 to 2.45 and y -5 to 15.
        obstacle.transform.position = new Vector3(2.2f, 5f, 0f);

        var goal = Add<Trigger2DEvent>("Goal");
        goal.transform.position = manager.StageTop.position;
        var goalCollider = goal.gameObject.AddComponent<BoxCollider2D>();
        // At y 10 this spans y 9.5 to 10.5 across x -10 to 10.
        goalCollider.size = new Vector2(20f, 1f);
        goalCollider.isTrigger = true;
        goal.UseOnTriggerEnter = true;
        goal.OnTriggerEnterTag = "Player";
        goal.OnTriggerEnterEvent.AddListener(manager.WinGame);
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    static TweenPanel HiddenPanel(string name, Transform parent)
    {
        var panel = Add<TweenPanel>(name, parent);
        // Fade panels start fully transparent.
        panel.GetComponent<CanvasGroup>().alpha = 0f;
        return panel;
    }
}
