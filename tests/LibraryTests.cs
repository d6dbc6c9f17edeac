/*
 * Checks the Ibis library's audio, pause, scene-loading, screen-capture, lifecycle-event and panel
 * components by building them in scenes and stepping the engine clock. The audio tests share the
 * fields LoadAudio fills: one AudioManager with its config and clip list, plus four players handed
 * to its AudioPlayers member through Host.Set. The other tests build their objects inside Load or
 * Host.AddScene so they wake as in a loaded scene. After each Host.Run they assert on played
 * clips, volumes, scene names and recorded events.
 */
using System.Collections.Generic;
using AYellowpaper.SerializedCollections;
using Eflatun.SceneReference;
using Ibis.Audio;
using Ibis.Events;
using Ibis.Pause;
using Ibis.Scenes;
using Ibis.UI;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The Ibis library's jobs: audio, events, pause, scene loading and panels.
/// </summary>
public class LibraryTests : EngineTest
{
    /// <summary>
    /// Set by LoadAudio; xUnit makes a new instance per test, so these hold only that test's
    /// objects.
    /// </summary>
    AudioManager audio;
    AudioManager.Players players;
    AudioConfig config;

    /// <summary>
    /// Music volume 0.5 and SFX volume 0.8 scale each clip's BaseVolume: calm at 0.8 plays at 0.4,
    /// and click at 0.5 plays at 0.4.
    /// </summary>
    void LoadAudio()
    {
        Load(() =>
        {
            audio = Add<AudioManager>();
            config = ScriptableObject.CreateInstance<AudioConfig>();
            config.MusicVolume = 0.5f;
            config.SFXVolume = 0.8f;
            audio.Settings = config;
            audio.AudioList = ScriptableObject.CreateInstance<AudioList>();
            audio.AudioList.Music["calm"] = new MusicClipData { AudioClip = Clip("calm"), BaseVolume = 0.8f };
            // Storm fades in over 1 s and out over 0.5 s.
            audio.AudioList.Music["storm"] = new MusicClipData
            {
                AudioClip = Clip("storm"),
                FadeTime = true,
                FadeParams = new MusicClipData.FadeParameters { FadeInTime = 1f, FadeOutTime = 0.5f }
            };
            // Pop picks a pitch between 0.5 and 1.5, while click keeps a fixed pitch.
            audio.AudioList.SFX["pop"] = new SFXClipData
            {
                AudioClip = Clip("pop"),
                RandomPitch = true,
                PitchParams = new SFXClipData.PitchParameters { MinRange = 0.5f, MaxRange = 1.5f }
            };
            audio.AudioList.SFX["click"] = new SFXClipData { AudioClip = Clip("click"), BaseVolume = 0.5f };
            // Two music players that tracks alternate between, plus separate pitched and unpitched
            // effect players.
            players = new AudioManager.Players
            {
                MusicPlayerA = Add<MusicPlayer>("A"),
                MusicPlayerB = Add<MusicPlayer>("B"),
                SFXPlayer = Add<SFXPlayer>("SFX"),
                NoPitchSFXPlayer = Add<SFXPlayer>("NoPitchSFX")
            };
            // Host.Set assigns the AudioPlayers member by name inside the scene build, so it is in
            // place before the manager wakes.
            Host.Set(audio, "AudioPlayers", players);
        });
    }

    /// <summary>
    /// One second of mono audio at 44100 Hz, named so that played lists can be compared by clip
    /// name.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    static AudioSource Source(AudioPlayer player) => player.GetAudioSource;

    [Fact]
    public void MusicAlternatesPlayersAndEffectsPlayOnTheirPitchPlayer()
    {
        LoadAudio();
        var a = Source(players.MusicPlayerA);
        var b = Source(players.MusicPlayerB);

        // Calm starts on player A at 0.5 × 0.8 = 0.4.
        audio.PlayMusic("calm");
        Assert.True(a.isPlaying);
        Assert.Equal(0.5f * 0.8f, a.volume);
        // The next track goes to B: A stops at once because calm has no fade, and storm starts at
        // volume 0.
        audio.PlayMusic("storm");
        Assert.False(a.isPlaying);
        Assert.True(b.isPlaying);
        Assert.Equal(0f, b.volume);
        // Past storm's 1 s fade-in, B sits at 0.5.
        Host.Run(1.1f);
        Assert.Equal(0.5f, b.volume);
        // Calm returns to A, whose played list now holds calm twice.
        audio.PlayMusic("calm");
        Assert.Equal(new[] { "calm", "calm" }, a.played.ConvertAll(clip => clip.name));
        // Storm's 0.5 s fade-out leaves B playing at 0.3 s and stopped at volume 0 by 0.6 s.
        Host.Run(0.3f);
        Assert.True(b.isPlaying);
        Host.Run(0.3f);
        Assert.False(b.isPlaying);
        Assert.Equal(0f, b.volume);

        // Pop goes to the pitched player, and click goes to the unpitched one twice, once through
        // AudioProxy. Unknown keys play nothing, as the single entries in the SFX and B lists
        // confirm.
        audio.PlaySFX("pop");
        audio.PlaySFX("click");
        Add<AudioProxy>().PlaySFX("click");
        audio.PlayMusic("unknown");
        audio.PlaySFX("unknown");
        var sfx = Source(players.SFXPlayer);
        var noPitch = Source(players.NoPitchSFXPlayer);
        Assert.Equal("pop", Assert.Single(sfx.played).name);
        // The random pitch must fall within pop's range; the unpitched player stays at pitch 1 and
        // volume 0.8 × 0.5 = 0.4.
        Assert.InRange(sfx.pitch, 0.5f, 1.5f);
        Assert.Equal(new[] { "click", "click" }, noPitch.played.ConvertAll(clip => clip.name));
        Assert.Equal(1f, noPitch.pitch);
        Assert.Equal(0.8f * 0.5f, noPitch.volume);
        // A one-shot on the unpitched player uses the same 0.4 volume.
        players.NoPitchSFXPlayer.PlayOneShotClip();
        Assert.Equal(0.8f * 0.5f, noPitch.oneShotVolumes[^1]);
        Assert.Single(b.played);

        // A track started on a player that is still fading out keeps playing.
        audio.PlayMusic("storm");
        audio.PlayMusic("calm");
        audio.PlayMusic("storm");
        // Waiting past the 0.5 s fade-out shows that the fade did not stop the newer track.
        Host.Run(0.6f);
        Assert.True(b.isPlaying);
    }

    [Fact]
    public void ConfigVolumeChangesReachThePlayersAndMusicFadesOut()
    {
        // A MusicPlayer can play before any AudioManager exists.
        var early = Add<MusicPlayer>();
        early.Play(new MusicClipData { AudioClip = Clip("calm") });
        Assert.True(early.GetAudioSource.isPlaying);

        LoadAudio();
        audio.PlayMusic("calm");
        var a = Source(players.MusicPlayerA);

        // Config changes reach the players within one frame: A plays at 1 × 0.8 = 0.8, and both
        // effect players take 0.25.
        config.MusicVolume = 1f;
        config.SFXVolume = 0.25f;
        Host.Frame();
        Assert.Equal(0.8f, a.volume);
        Assert.Equal(0.25f, Source(players.SFXPlayer).volume);
        Assert.Equal(0.25f, Source(players.NoPitchSFXPlayer).volume);

        // At 0.25 s, halfway through the fade, the volume lies between 0.3 and 0.5, near half of
        // 0.8. By 0.55 s it is 0, yet the source still plays, so a fade-out does not stop it.
        audio.FadeOutMusic(0.5f);
        Host.Run(0.25f);
        Assert.InRange(a.volume, 0.3f, 0.5f);
        Host.Run(0.3f);
        Assert.Equal(0f, a.volume);
        Assert.True(a.isPlaying);
    }

    [Fact]
    public void PauseReachesEveryPausableAndStopsTheirBodies()
    {
        // The second PauseManager is added after the two pausables and must be destroyed on
        // waking, leaving the first as _Instance.
        PauseManager manager = null, second = null;
        var bodies = new List<Rigidbody>();
        Load(() =>
        {
            manager = Add<PauseManager>();
            for (int i = 0; i < 2; i++)
            {
                var pausable = Add<PausableTest>();
                bodies.Add(pausable.gameObject.AddComponent<Rigidbody>());
            }
            second = Add<PauseManager>();
        });
        Assert.True(second == null);
        Assert.Same(manager, PauseManager._Instance);

        // Pause sets the static Paused flag and makes both bodies kinematic, so they keep their
        // height across 0.5 s.
        manager.Pause();
        Assert.True(PauseManager.Paused);
        Assert.All(bodies, body => Assert.True(body.isKinematic));
        float y = bodies[0].transform.position.y;
        Host.Run(0.5f);
        Assert.Equal(y, bodies[0].transform.position.y);

        // Unpausing makes the bodies non-kinematic again, and gravity then lowers them.
        manager.Pause(false);
        Assert.False(manager.IsPaused);
        Assert.All(bodies, body => Assert.False(body.isKinematic));
        Host.Run(0.5f);
        Assert.True(bodies[1].transform.position.y < y);
    }

    [Fact]
    public void SceneLoaderLoadsByKeyAndHoldsAnAsyncLoadUntilAllowed()
    {
        SceneLoader loader = null;
        GameObject level = null, extra = null;
        // Menu holds a loader that survives loads and maps keys to the Level and Extra scenes;
        // being added first, Menu loads as index 0.
        Host.AddScene("Menu", () =>
        {
            loader = Add<SceneLoader>();
            Object.DontDestroyOnLoad(loader);
            Host.Set(loader, "Scenes", new SerializedDictionary<string, SceneReference>
            {
                ["Level"] = new SceneReference("Level"),
                ["Extra"] = new SceneReference("Extra")
            });
        });
        Host.AddScene("Level", () => level = new GameObject("Level"));
        Host.AddScene("Extra", () => extra = new GameObject("Extra"));
        SceneManager.LoadScene(0);
        Host.Frame();
        var log = new List<string>();
        loader.OnSingleSceneLoadStarted.AddListener(() => log.Add("single"));
        loader.OnSceneLoaded.AddListener(name => log.Add("loaded " + name));

        // An unknown key loads nothing and raises no event.
        loader.LoadScene("Unknown");
        // With activation held back, the Level load raises its start and loaded events within 0.1
        // s, but Menu stays active until AsyncAllowComplete plus one more frame.
        loader.LoadSceneAsync("Level", LoadSceneMode.Single, false);
        Host.Run(0.1f);
        Assert.Equal(new[] { "single", "loaded Level" }, log);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        loader.AsyncAllowComplete();
        Host.Frame();
        Assert.Equal("Level", SceneManager.GetActiveScene().name);

        // An additive load raises only the loaded event; unloading Extra destroys its objects and
        // leaves Level's in place.
        loader.LoadAdditiveSceneAsync("Extra");
        Host.Run(0.1f);
        Assert.True(extra != null);
        loader.UnloadScene(new SceneReference("Extra"));
        Host.Frame();
        Assert.True(extra == null);
        Assert.True(level != null);
        Assert.Equal(new[] { "single", "loaded Level", "loaded Extra" }, log);

        // A second loader is destroyed after its first frame, and the surviving loader stays as
        // _Instance.
        var second = Add<SceneLoader>();
        Host.Frame();
        Assert.True(second == null);
        Assert.Same(loader, SceneLoader._Instance);
    }

    [Fact]
    public void ScreenRendererCapturesTheMainViewAndHidesItAfterTheLoad()
    {
        ScreenRenderer screen = null;
        Camera main = null;
        Host.AddScene("Start", () =>
        {
            // Non-default camera values let the copy check below tell copied values from defaults.
            main = Add<Camera>("Main Camera");
            main.tag = "MainCamera";
            main.transform.position = new Vector3(1f, 2f, -10f);
            main.fieldOfView = 40f;
            main.nearClipPlane = 1f;
            main.farClipPlane = 50f;
            screen = Add<ScreenRenderer>();
            // The screen object survives the scene change and also carries a SceneLoader.
            Object.DontDestroyOnLoad(screen);
            screen.gameObject.AddComponent<SceneLoader>();
            screen.RenderCam = Add<Camera>("RenderCam");
            screen.RenderedImage = Add<TweenPanel>("Image");
            screen.RenderCam.transform.SetParent(screen.transform);
            screen.RenderedImage.transform.SetParent(screen.transform);
            // After the load, the image is to hide only once a 0.5 s delay has passed.
            screen.HideImageOnSceneLoaded = true;
            screen.HideImageDelay = 0.5f;
        });
        Host.AddScene("Next", () => { });
        SceneManager.LoadScene(0);
        Host.Frame();
        var image = screen.RenderedImage;
        // The image starts hidden.
        Assert.Equal(0f, image.canvasGroup.alpha);

        // CaptureImage turns RenderCam on with the main camera's position, field of view and clip
        // planes.
        screen.CaptureImage(new SceneReference("Next"));
        Assert.True(screen.RenderCam.gameObject.activeSelf);
        Assert.Equal(main.transform.position, screen.RenderCam.transform.position);
        Assert.Equal((40f, 1f, 50f), (screen.RenderCam.fieldOfView, screen.RenderCam.nearClipPlane, screen.RenderCam.farClipPlane));
        // Within 0.1 s RenderCam is off again, and a frame later the captured image is fully
        // shown; Next is active 0.1 s after that.
        Host.Run(0.1f);
        Assert.False(screen.RenderCam.gameObject.activeSelf);
        Host.Frame();
        Assert.Equal(1f, image.canvasGroup.alpha);
        Host.Run(0.1f);
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
        // The image stays visible 0.35 s into the 0.5 s delay and has faded out 0.45 s later.
        Host.Run(0.35f);
        Assert.True(image.IsVisible);
        Host.Run(0.45f);
        Assert.Equal(0f, image.canvasGroup.alpha);
    }

    [Fact]
    public void MonoEventFiresOnlyTheLifecycleEventsWhoseFlagsAreOn()
    {
        var log = new List<string>();
        var events = new List<MonoEvent>();
        Load(() =>
        {
            // One MonoEvent has all three flags on and one has them off; both listen to every
            // event and are built before waking, so their Awake and Start can be heard.
            foreach (var on in new[] { true, false })
            {
                var monoEvent = Add<MonoEvent>();
                monoEvent.UseAwake = monoEvent.UseStart = monoEvent.UseOnDisable = on;
                monoEvent.OnAwake.AddListener(() => log.Add("awake"));
                monoEvent.OnStart.AddListener(() => log.Add("start"));
                monoEvent.OnDisabled.AddListener(() => log.Add("disabled"));
                events.Add(monoEvent);
            }
        });
        // Deactivating the objects runs OnDisable; only the flagged component adds to the log,
        // once per event.
        events.ForEach(e => e.gameObject.SetActive(false));

        Assert.Equal(new[] { "awake", "start", "disabled" }, log);
    }

    [Fact]
    public void TweenPanelFadesAfterItsDelayOnceSlidesAndIgnoresTogglesWhileTweening()
    {
        var panel = Add<TweenPanel>();
        var group = panel.canvasGroup;
        var log = new List<string>();
        panel.events.onShowStarted.AddListener(() => log.Add("show"));
        panel.events.onShowCompleted.AddListener(() => log.Add("shown"));
        panel.events.onHideStarted.AddListener(() => log.Add("hide"));
        panel.events.onHideCompleted.AddListener(() => log.Add("hidden"));

        // HideInstant sets alpha 0, stops raycasts and marks the panel Hidden at once, while still
        // raising hide and hidden.
        panel.HideInstant();
        Assert.Equal((0f, false, UIPanel.State.Hidden), (group.alpha, group.blocksRaycasts, panel.state));
        // The Toggle during the tween is ignored. The checks fit a 0.5 s wait followed by a 0.5 s
        // fade: at 0.6 s alpha is near 0.1 / 0.5 = 0.2, and raycasts stay off until the panel is
        // fully Visible at 1.1 s.
        panel.Show(true, false, true, 0.5f, 0.5f);
        panel.Toggle();
        Assert.True(panel.IsTweening);
        Host.Run(0.6f);
        Assert.InRange(group.alpha, 0.1f, 0.3f);
        Assert.False(group.blocksRaycasts);
        Host.Run(0.5f);
        Assert.Equal((1f, true, UIPanel.State.Visible), (group.alpha, group.blocksRaycasts, panel.state));

        // The slide hides toward y = −500 over 0.5 s: near −300 at 0.3 s, then at −500 and not
        // visible by 0.6 s.
        panel.mode = TweenPanel.Mode.Slide;
        panel.slideHidePosition = new Vector3(0f, -500f, 0f);
        panel.slideTime = 0.5f;
        panel.Hide();
        Host.Run(0.3f);
        Assert.InRange(panel.rectTransform.anchoredPosition.y, -400f, -200f);
        Host.Run(0.3f);
        Assert.Equal(new Vector2(0f, -500f), panel.rectTransform.anchoredPosition);
        Assert.False(panel.IsVisible);
        // ToggleInstant shows the panel at once at the zero position. EventlessHideInstant then
        // hides it without events, so the log ends with show and shown while the state is Hidden.
        panel.ToggleInstant();
        Assert.Equal(Vector2.zero, panel.rectTransform.anchoredPosition);
        panel.EventlessHideInstant();

        Assert.Equal(new[] { "hide", "hidden", "show", "shown", "hide", "hidden", "show", "shown" }, log);
        Assert.Equal(UIPanel.State.Hidden, panel.state);
    }
}
