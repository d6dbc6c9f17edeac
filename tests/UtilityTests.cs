using System;
using System.Collections.Generic;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class UtilityTests : EngineTest
{
    [Fact]
    public void EnabledStateIsOnOnlyWhileNoTagHoldsItOff()
    {
        var state = Add<EnabledState>();
        var events = new EnabledState.StateEvents { OnStateRefreshed = new UnityEvent<bool>(), OnEnabled = new UnityEvent(), OnDisabled = new UnityEvent() };
        Host.Set(state, "Events", events);
        var seen = new List<string>();
        events.OnStateRefreshed.AddListener(on => seen.Add("refreshed " + on));
        events.OnEnabled.AddListener(() => seen.Add("enabled"));
        events.OnDisabled.AddListener(() => seen.Add("disabled"));

        state.Disable("menu");
        state.Disable("menu");
        state.Enable(false, "dialog");
        state.Enable("menu");
        Assert.False(state.IsEnabled);
        state.Enable(true, "dialog");
        state.Enable("absent");

        Assert.True(state.IsEnabled);
        Assert.Equal(new[] { "refreshed False", "disabled", "refreshed False", "disabled", "refreshed False", "disabled", "refreshed True", "enabled" }, seen);
    }

    [Fact]
    public void PlatformAndStartStateComponentsSetActivityAtAwake()
    {
        GameObject here = null, elsewhere = null, listed = null, unlisted = null;
        StartDisabled startDisabled = null;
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

        Assert.Equal(RuntimePlatform.LinuxPlayer, Application.platform);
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

        Host.Key(KeyCode.Space, true);
        Host.Run(0.1f);
        Assert.Equal(1, fired);
        Host.Key(KeyCode.Space, false);
        Host.Frame();
        Host.Key(KeyCode.Space, true);
        Host.Frame();
        Assert.Equal(2, fired);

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

        Assert.True(group.TrySetString("name", "Bubble"));
        Assert.True(group.TrySetFloat("speed", 1.5f));
        Assert.True(group.TrySetBool("alive", true));
        Assert.True(group.TrySetFloat("speed", 2f));
        Assert.False(group.TrySetBool("speed", false));
        Assert.True(group.TrySetVariable("count", 3));

        Assert.True(group.Variables["speed"].TryGetValue(out var speed));
        Assert.Equal(2f, speed);
        Assert.False(group.Variables["speed"].CompareType(2.0));
        Assert.False(group.Variables["count"].TryGetValue(out _));
        var (floats, strings, bools) = group.GetTypedDictionaries();
        Assert.Equal(new Dictionary<string, float> { ["speed"] = 2f }, floats);
        Assert.Equal(new Dictionary<string, string> { ["name"] = "Bubble" }, strings);
        Assert.Equal(new Dictionary<string, bool> { ["alive"] = true }, bools);
    }
}
