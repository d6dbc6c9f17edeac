/*
 * Checks the library's smaller helpers: tag-held enable state, platform and start activity, key
 * and log output, typed variable groups, camera and story switches, move targets, name lookups, UI
 * position helpers and zoom. Components that read their given fields at Awake or Start are built
 * inside Load, while the rest are added straight away and stepped with Host.Frame or Host.Run.
 * Each test asserts on object activity, positions and the order of the events it recorded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ibis.UI;
using StandIn;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class UtilityTests : EngineTest
{
    [Fact]
    public void EnabledStateIsOnOnlyWhileNoTagHoldsItOff()
    {
        // The events object is built and injected through Host.Set, so the listeners below sit on
        // the instances that EnabledState raises.
        var state = Add<EnabledState>();
        var events = new EnabledState.StateEvents { OnStateRefreshed = new UnityEvent<bool>(), OnEnabled = new UnityEvent(), OnDisabled = new UnityEvent() };
        Host.Set(state, "Events", events);
        var seen = new List<string>();
        events.OnStateRefreshed.AddListener(on => seen.Add("refreshed " + on));
        events.OnEnabled.AddListener(() => seen.Add("enabled"));
        events.OnDisabled.AddListener(() => seen.Add("disabled"));

        // Menu is disabled twice, dialog is held off, then menu is released, and the state stays
        // off while dialog still holds it. Releasing dialog turns it on; releasing a tag that was
        // never held changes nothing.
        state.Disable("menu");
        state.Disable("menu");
        state.Enable(false, "dialog");
        state.Enable("menu");
        Assert.False(state.IsEnabled);
        state.Enable(true, "dialog");
        state.Enable("absent");

        Assert.True(state.IsEnabled);
        // Six calls give four refresh rounds, each followed by its disabled or enabled event, and
        // only the last one is True.
        Assert.Equal(new[] { "refreshed False", "disabled", "refreshed False", "disabled", "refreshed False", "disabled", "refreshed True", "enabled" }, seen);
    }

    [Fact]
    public void PlatformAndStartStateComponentsSetActivityAtAwake()
    {
        GameObject here = null, elsewhere = null, listed = null, unlisted = null;
        StartDisabled startDisabled = null;
        // Fields are set inside the build, before Awake, because these components decide activity
        // at Awake.
        Load(() =>
        {
            here = Add<DisableByPlatform>("Here").gameObject;
            here.GetComponent<DisableByPlatform>().EnabledPlatform = Application.platform;
            elsewhere = Add<DisableByPlatform>("Elsewhere").gameObject;
            elsewhere.GetComponent<DisableByPlatform>().EnabledPlatform = RuntimePlatform.Android;
            listed = new GameObject("Listed");
            var onThisPlatform = Add<EnableOnPlatforms>();
            onThisPlatform.Targets.Add(listed);
            onThisPlatform.Platforms.AddRange(new[] { RuntimePlatform.Android, Application.platform });
            unlisted = new GameObject("Unlisted");
            var onAndroid = Add<EnableOnPlatforms>();
            onAndroid.Targets.Add(unlisted);
            onAndroid.Platforms.Add(RuntimePlatform.Android);
            startDisabled = Add<StartDisabled>();
        });

        // The host reports LinuxPlayer, so Android stands for some other platform here.
        Assert.Equal(RuntimePlatform.LinuxPlayer, Application.platform);
        // A matching platform keeps the object active, and Android deactivates it. A target list
        // keeps its objects active only when the current platform is listed, and StartDisabled
        // deactivates its object and disables itself.
        Assert.True(here.activeSelf);
        Assert.False(elsewhere.activeSelf);
        Assert.True(listed.activeSelf);
        Assert.False(unlisted.activeSelf);
        Assert.False(startDisabled.gameObject.activeSelf);
        Assert.False(startDisabled.enabled);
    }

    [Fact]
    public void KeyEventFiresOnceAPressAndLoggerWritesToTheConsole()
    {
        var key = Add<KeyEvent>();
        key.KeyCode = KeyCode.Space;
        int fired = 0;
        key.Event.AddListener(() => fired++);

        // Holding Space across several frames fires once; a release and a new press fire again.
        Host.Key(KeyCode.Space, true);
        Host.Run(0.1f);
        Assert.Equal(1, fired);
        Host.Key(KeyCode.Space, false);
        Host.Frame();
        Host.Key(KeyCode.Space, true);
        Host.Frame();
        Assert.Equal(2, fired);

        // Console output goes to a StringWriter and is restored in finally, so later tests write
        // to the real console even if Log throws.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Add<Logger>().Log("hello");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("hello" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void VariableGroupAddsNewKeysUpdatesTheSameTypeAndRefusesAnother()
    {
        var group = ScriptableObject.CreateInstance<VariableGroup>();

        // New keys of each type are added, and a float key takes a new float, but a bool for that
        // key is refused.
        Assert.True(group.TrySetString("name", "Bubble"));
        Assert.True(group.TrySetFloat("speed", 1.5f));
        Assert.True(group.TrySetBool("alive", true));
        Assert.True(group.TrySetFloat("speed", 2f));
        Assert.False(group.TrySetBool("speed", false));
        // TrySetVariable stores an int key, yet reading it back fails, and it appears in none of
        // the typed dictionaries.
        Assert.True(group.TrySetVariable("count", 3));

        Assert.True(group.Variables["speed"].TryGetValue(out var speed));
        Assert.Equal(2f, speed);
        // A double does not match the stored float type.
        Assert.False(group.Variables["speed"].CompareType(2.0));
        Assert.False(group.Variables["count"].TryGetValue(out _));
        // Only the float, string and bool entries are split out, one dictionary each.
        var (floats, strings, bools) = group.GetTypedDictionaries();
        Assert.Equal(new Dictionary<string, float> { ["speed"] = 2f }, floats);
        Assert.Equal(new Dictionary<string, string> { ["name"] = "Bubble" }, strings);
        Assert.Equal(new Dictionary<string, bool> { ["alive"] = true }, bools);
    }

    [Fact]
    public void CameraSwitchKeysChildCamerasByParentAndTurnsOneOn()
    {
        CameraSwitch cameras = null;
        CinemachineCamera wide = null, close = null;
        Load(() =>
        {
            // Wide is a grandchild under Rig, and Close is a direct child; the expected keys join
            // each camera's parent name with its own.
            cameras = Add<CameraSwitch>("Cameras");
            var rig = new GameObject("Rig");
            rig.transform.SetParent(cameras.transform);
            wide = Add<CinemachineCamera>("Wide");
            wide.transform.SetParent(rig.transform);
            close = Add<CinemachineCamera>("Close");
            close.transform.SetParent(cameras.transform);
            // Running FindTargets twice must not double the entries.
            cameras.FindTargets();
            cameras.FindTargets();
            cameras.SwitchDefaultOnStart = true;
            cameras.DefaultKey = "Rig/Wide";
        });

        // DefaultKey together with SwitchDefaultOnStart turns Wide on and Close off when the scene
        // starts.
        Assert.Equal(new[] { "Rig/Wide", "Cameras/Close" }, cameras.Targets.Keys);
        Assert.True(wide.gameObject.activeSelf);
        Assert.False(close.gameObject.activeSelf);
        // Switching turns Close on and gives it the higher priority; an unknown key leaves
        // CurrentKey unchanged.
        cameras.Switch("Cameras/Close");
        Assert.True(close.gameObject.activeSelf);
        Assert.True(close.Priority > wide.Priority);
        cameras.Switch("Unknown");
        Assert.Equal("Cameras/Close", cameras.CurrentKey);
    }

    [Fact]
    public void StorySwitchAddsFindsAndShowsItsScenes()
    {
        StorySceneSwitch story = null;
        StoryScene chase = null;
        Transform actor = null;
        Load(() =>
        {
            story = Add<StorySceneSwitch>("Story");
            story.StoryScenePrefab = Host.Prefab("Intro").AddComponent<StoryScene>();
            actor = new GameObject("Actor").transform;
            // Two children are named Chase, and chase keeps the first, which the lookup is also
            // expected to keep.
            foreach (var id in new[] { "Chase", "Chase", "Ending" })
            {
                var scene = Add<StoryScene>(id);
                scene.transform.SetParent(story.transform);
                chase ??= scene;
            }
            // Mark at (4, 0, 0) under Chase will move the actor there, and Other at priority 3
            // competes with Chase's camera.
            var mark = Add<MoveTarget>("Mark");
            mark.transform.SetParent(chase.transform);
            mark.transform.position = new Vector3(4f, 0f, 0f);
            mark.Target = actor;
            chase.MoveTargets.Add(mark);
            chase.UseCamera = true;
            chase.Camera = Add<CinemachineCamera>("ChaseCamera");
            Add<CinemachineCamera>("Other").Priority = 3;
            story.FindTargets();
        });
        // AddStoryScene instantiates the Intro prefab under the switch and adds it as a third key.
        story.AddStoryScene();
        var log = new List<string>();
        chase.OnShow.AddListener(() => log.Add("show"));
        chase.OnHide.AddListener(() => log.Add("hide"));

        Assert.Equal(new[] { "Chase", "Ending", "Intro" }, story.Targets.Keys);
        Assert.Same(story.transform, story.Targets["Intro"].StoryScene.transform.parent);
        Assert.Same(chase, story.Targets["Chase"].StoryScene);
        // The actor moves on the next frame, and Chase's camera gets priority 4, one more than
        // Other's 3.
        story.Switch("Chase");
        Host.Frame();
        Assert.Equal(new Vector3(4f, 0f, 0f), actor.position);
        Assert.Equal(4, chase.Camera.Priority);
        // Switching off raises hide after show.
        story.Switch("Chase", false);
        Assert.Equal(new[] { "show", "hide" }, log);
        // The camera is named from the switch and scene names, giving Story/Chase.
        chase.SetCameraName();
        Assert.Equal("Story/Chase", chase.Camera.name);
    }

    [Fact]
    public void MoveTargetMovesOrReturnsItsTargetInLateUpdateAndTheLastCallWins()
    {
        var target = new GameObject("Actor").transform;
        target.position = new Vector3(1f, 0f, 0f);
        var mark = Add<MoveTarget>();
        mark.Target = target;
        mark.transform.position = new Vector3(5f, 5f, 0f);
        Host.Frame();

        // Move takes effect in LateUpdate, so the target stays at (1, 0, 0) until the next frame.
        mark.Move();
        Assert.Equal(new Vector3(1f, 0f, 0f), target.position);
        Host.Frame();
        Assert.Equal(new Vector3(5f, 5f, 0f), target.position);
        // Return, Move, Return within one frame: the last call wins, and the target goes back to
        // (1, 0, 0).
        mark.Return();
        mark.Move();
        mark.Return();
        Host.Frame();
        Assert.Equal(new Vector3(1f, 0f, 0f), target.position);
    }

    [Fact]
    public void NameDictionaryFindsTheChildrensComponentsByName()
    {
        var parent = new GameObject("Parent");
        var groups = new List<CanvasGroup>();
        foreach (var name in new[] { "A", "B" })
        {
            groups.Add(Add<CanvasGroup>(name));
            groups[^1].transform.SetParent(parent.transform);
        }
        // PopulateFrom keys each child's CanvasGroup by object name, in child order; the parent
        // itself gets no key.
        var lookup = new NameDictionary<CanvasGroup>();
        lookup.PopulateFrom(parent);

        Assert.Equal(groups, lookup.Objects);
        Assert.True(lookup.TryGetValue("B", out var found));
        Assert.Same(groups[1], found);
        Assert.True(lookup.HasKey("A"));
        Assert.False(lookup.HasKey("Parent"));
    }

    [Fact]
    public void UIHelpersKeepOriginsClampPositionsAndReportMoves()
    {
        var origin = Add<UIAnchoredOrigin>();
        var rect = origin.GetComponent<RectTransform>();
        rect.anchoredPosition = new Vector2(10f, 20f);
        origin.SetOrigin();
        rect.anchoredPosition = Vector2.zero;
        origin.ResetToOrigin();
        Assert.Equal(new Vector2(10f, 20f), rect.anchoredPosition);

        var clamp = Add<UIClampPosition>();
        var clamped = clamp.GetComponent<RectTransform>();
        clamp.Padding = new Vector2(10f, 10f);
        // Each row gives the mode, the fully-on-screen flag, a start position and the position
        // expected after one frame. With the flag set, positions stop farther in, such as 900
        // against 950 in the Center rows.
        var cases = new[]
        {
            (UIClampPosition.AnchorMode.TopLeft, false, new Vector2(1850f, 5f), new Vector2(1850f, 0f)),
            (UIClampPosition.AnchorMode.TopLeft, true, new Vector2(1850f, -1000f), new Vector2(1800f, -960f)),
            (UIClampPosition.AnchorMode.Center, false, new Vector2(2000f, -2000f), new Vector2(950f, -530f)),
            (UIClampPosition.AnchorMode.Center, true, new Vector2(-2000f, 2000f), new Vector2(-900f, 480f)),
        };
        foreach (var (mode, fully, position, expected) in cases)
        {
            clamp.Mode = mode;
            clamp.AlwaysFullyOnScreen = fully;
            clamped.anchoredPosition = position;
            Host.Frame();
            Assert.Equal(expected, clamped.anchoredPosition);
        }

        var events = Add<UITransformEvents>();
        var moves = new List<Vector2>();
        // Both events feed one list, which stays empty while the object is at rest, then gets two
        // (3, 4) entries across the frame of the move and the frame after.
        events.OnAnchoredMove.AddListener(moves.Add);
        events.OnAnchoredUpdate.AddListener(moves.Add);
        Host.Frame();
        events.GetComponent<RectTransform>().anchoredPosition = new Vector2(3f, 4f);
        Host.Frame();
        Host.Frame();
        Assert.Equal(new[] { new Vector2(3f, 4f), new Vector2(3f, 4f) }, moves);
    }

    [Fact]
    public void ZoomPlacesItsCameraAtTheScaledViewportPointAndResets()
    {
        Zoom zoom = null;
        Load(() =>
        {
            var main = Add<Camera>("Main Camera");
            main.tag = "MainCamera";
            main.transform.position = new Vector3(0f, 0f, -10f);
            zoom = Add<Zoom>();
            zoom.ZoomCamera = Add<Camera>("ZoomCamera");
            zoom.ZoomUI = Add<ZoomUI>();
            zoom.ZoomUI.Panel = Add<TweenPanel>("Panel");
            zoom.ZoomUI.UIHandle = Add<UIAnchoredOrigin>("Handle");
            zoom.ZoomUI.UIHandle.OriginPosition = new Vector2(10f, 10f);
        });
        var handle = zoom.ZoomUI.UIHandle.GetComponent<RectTransform>();
        var panel = zoom.ZoomUI.Panel;

        // The viewport centre (0.5, 0.5) puts the zoom camera at (0, 3), 0.0002 in front of the
        // main camera's z of −10.
        zoom.SetCameraPosition(new Vector2(0.5f, 0.5f));
        var position = zoom.ZoomCamera.transform.position;
        Assert.Equal(0f, position.x, 4);
        Assert.Equal(3f, position.y, 4);
        Assert.Equal(-10f + 0.0002f, position.z, 4);
        zoom.EnableCamera(true);
        // Hide followed by Show leaves the panel fully shown and the camera on.
        zoom.ZoomUI.Hide();
        zoom.ZoomUI.Show();
        Assert.True(zoom.ZoomCamera.enabled);
        Assert.Equal(1f, panel.canvasGroup.alpha);
        // The handle is moved off its origin so that Reset's restore can be seen.
        handle.anchoredPosition = new Vector2(50f, 50f);

        // Reset zeroes the camera's local position, disables it, hides the panel and puts the
        // handle back at its (10, 10) origin.
        zoom.Reset();
        Assert.Equal(Vector3.zero, zoom.ZoomCamera.transform.localPosition);
        Assert.False(zoom.ZoomCamera.enabled);
        Assert.Equal(0f, panel.canvasGroup.alpha);
        Assert.Equal(new Vector2(10f, 10f), handle.anchoredPosition);
    }
}
