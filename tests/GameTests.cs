/*
 * Drives the game's scenes through the engine host and checks their timing and results frame by
 * frame. Most tests register the build scenes with Scenes.AddToBuild, load one by name or index
 * and run a frame so its objects wake. Host.Frame and Host.Run then move the clock, while
 * Host.MouseAt, Host.MouseButton and Host.Key feed input. Because the base constructor resets the
 * engine, each FindAnyObjectByType call sees only what the current test loaded.
 */
using Ibis.Events;
using Ibis.UI;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Xunit;
using static UnityEngine.Object;

/// <summary>
/// The game's jobs, run in the example's scenes as the start builds them.
/// </summary>
public class GameTests : EngineTest
{
    /// <summary>
    /// Read fresh at each use, so an assert sees whichever scene the host has made active by then.
    /// </summary>
    static string ActiveScene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Registers the build scenes, loads Gameplay by name and runs one frame, as EngineTest.Load
    /// does, before looking up the scene's GameManager; every Gameplay test below starts from this
    /// call.
    /// </summary>
    static GameManager LoadGameplay()
    {
        Scenes.AddToBuild();
        SceneManager.LoadScene("Gameplay");
        Host.Frame();
        return FindAnyObjectByType<GameManager>();
    }

    [Fact]
    public void SplashPlaysItsVideoThenFadesAndLoadsTitle()
    {
        Scenes.AddToBuild();
        // Index 0 is expected to be Splash, as the scene-name check at 2.2 seconds confirms.
        SceneManager.LoadScene(0);
        Host.Frame();
        var video = FindAnyObjectByType<VideoPlayer>();
        var fade = FindAnyObjectByType<TweenPanel>();
        Assert.True(video.isPlaying);
        var splash = FindAnyObjectByType<Splash>();
        // Disabling and re-enabling Splash runs its OnDisable and OnEnable while the video plays;
        // the checks below still expect a single end, fade and load.
        splash.enabled = false;
        splash.enabled = true;

        // By 2 s the video has stopped and the fade is running; at 2.2 s Splash is still active
        // and by 2.3 s Title has replaced it, so Title comes only after the fade has run.
        Host.Run(2f);
        Assert.False(video.isPlaying);
        Assert.True(fade.IsTweening);
        Host.Run(0.2f);
        Assert.Equal("Splash", ActiveScene);
        Host.Run(0.1f);
        Assert.Equal("Title", ActiveScene);
    }

    [Fact]
    public void TitleStartsTheGameOrQuitsAfterItsFade()
    {
        Scenes.AddToBuild();
        SceneManager.LoadScene("Title");
        Host.Frame();
        Assert.NotEmpty(Application.version);
        // The version label must show Application.version, and the NotEmpty check keeps this
        // comparison from passing on two empty strings.
        Assert.Equal(Application.version, FindAnyObjectByType<TMP_Text>().text);
        var title = FindAnyObjectByType<Title>();

        title.StartGame();
        // With blocksRaycasts off, the title buttons stop taking clicks at once, before the fade
        // shows.
        Assert.False(title.buttonsCanvasGroup.blocksRaycasts);
        // The fade is full by 0.45 s, but the scene changes only between 0.45 and 0.55 s, so the
        // load follows the fade.
        Host.Run(0.45f);
        Assert.Equal(1f, title.fadePanel.canvasGroup.alpha);
        Assert.Equal("Title", ActiveScene);
        Host.Run(0.1f);
        Assert.Equal("Gameplay", ActiveScene);

        SceneManager.LoadScene("Title");
        Host.Frame();
        bool quit = false;
        Application.quitting += () => quit = true;
        FindAnyObjectByType<Title>().QuitGame();
        // QuitGame raises Application.quitting only between 0.2 and 0.3 s after the call, once its
        // fade is done.
        Host.Run(0.2f);
        Assert.False(quit);
        Host.Run(0.1f);
        Assert.True(quit);
    }

    [Fact]
    public void ViewLightAndMusicFollowTheHeightAndEscapeQuits()
    {
        var manager = LoadGameplay();
        Assert.Equal(1f, manager.IntroFade.canvasGroup.alpha);
        // A y of 5 is expected to map to a height fraction between 0.5 and 0.6; the 0.3 s run lets
        // view, light and music follow it.
        manager.Player.transform.position = new Vector3(0f, 5f, 0f);
        Host.Run(0.3f);

        float height = manager.PlayerVerticalPosition();
        Assert.InRange(height, 0.5f, 0.6f);
        // All three values follow the same fraction: at 0.55 the orthographic size would be
        // Lerp(5, 8, 0.55) = 6.65, the light's outer radius Lerp(3, 6, 0.55) = 4.65 and the
        // 'altura' RTPC 55.
        Assert.Equal(Mathf.Lerp(5f, 8f, height), manager.Camera.Lens.OrthographicSize);
        Assert.Equal(Mathf.Lerp(3f, 6f, height), manager.Light.pointLightOuterRadius);
        Assert.Equal(height * 100, AkUnitySoundEngine.GetRTPCValue("altura", manager.MusicObject.gameObject));
        // The intro fade must be gone within the same 0.3 s.
        Assert.Equal(0f, manager.IntroFade.canvasGroup.alpha);

        bool quit = false;
        Application.quitting += () => quit = true;
        // One frame with Escape down is enough to quit.
        Host.Key(KeyCode.Escape, true);
        Host.Frame();
        Assert.True(quit);
    }

    [Fact]
    public void TheBubbleRisesUnderItsNegativeGravity()
    {
        var player = LoadGameplay().Player;
        var body = player.GetComponent<Rigidbody2D>();
        // The body's gravity scale is BaseGravity divided by GravityDamp, and under it the bubble
        // must climb more than 0.2 units in one second.
        Assert.Equal(player.BaseGravity / player.GravityDamp, body.gravityScale);
        Assert.Equal(player.LinearDamp, body.linearDamping);

        float start = player.transform.position.y;
        Host.Run(1f);
        Assert.True(player.transform.position.y > start + 0.2f);
    }

    [Fact]
    public void ASwipePushesTheBubbleByTheSquareOfItsLength()
    {
        var body = LoadGameplay().Player.GetComponent<Rigidbody2D>();
        // A press at screen point (960, 540) and one frame, then a release 324 pixels to the right
        // in the next frame.
        Host.MouseAt(960f, 540f);
        Host.MouseButton(true);
        Host.Frame();
        Host.MouseAt(960f + 324f, 540f);
        Host.MouseButton(false);
        Host.Frame();

        // The expected 0.9 is written as 3 squared over 10, so this 324-pixel swipe must count as
        // a length of 3; it is checked to four decimals.
        Assert.Equal(3f * 3f / 10f, body.velocity.x, 4);
    }

    [Fact]
    public void SwipesTooShortHeldTooLongOrByTheDeadPushNothing()
    {
        var player = LoadGameplay().Player;
        var body = player.GetComponent<Rigidbody2D>();
        // Presses at (960, 540), holds for the given seconds, releases the given pixels to the
        // right and runs one frame so the swipe is handled.
        void Drag(float pixels, float hold)
        {
            Host.MouseAt(960f, 540f);
            Host.MouseButton(true);
            Host.Run(hold);
            Host.MouseAt(960f + pixels, 540f);
            Host.MouseButton(false);
            Host.Frame();
        }

        // A 100-pixel drag is too short and a 5.5-second hold too long; neither may push.
        Drag(100f, 0.1f);
        Drag(324f, 5.5f);
        Assert.Equal(0f, body.velocity.x);
        // A negative MaxHoldTime lets the same long hold push.
        FindAnyObjectByType<Swipe>().MaxHoldTime = -1f;
        Drag(324f, 5.5f);
        Assert.True(body.velocity.x > 0f);
        // Hurt(100) is expected to kill the bubble; velocity is cleared so the next check sees
        // only the dead player's swipe.
        player.Hurt(100f);
        body.velocity = Vector2.zero;
        Drag(324f, 0.1f);
        Assert.Equal(0f, body.velocity.x);
    }

    [Fact]
    public void AHeldClickGrowsTheWaveAndItsBubbleUntilReleased()
    {
        var manager = LoadGameplay();
        var wave = FindAnyObjectByType<InputHandler>();
        var visualizer = wave.GetComponent<ForceVisualizer>();
        // The press sits 108 pixels above centre, which the position check below expects at world
        // (0, 1).
        Host.MouseAt(960f, 540f + 108f);
        Host.MouseButton(true);
        Host.Run(0.25f);

        // After 0.25 s of holding, the wave's collider radius is 0.5.
        Assert.Equal(0.5f, wave.GetComponent<CircleCollider2D>().radius, 4);
        var bubble = visualizer.GetBubbleInstance();
        Assert.Equal(new Vector3(0f, 1f, 0f), bubble.transform.position);
        // The bubble's scale lerps from 0.2 to 1.5 by the radius over 1.5: 0.2 + 1.3 × 0.5 / 1.5 ≈
        // 0.633.
        Assert.Equal(Mathf.Lerp(0.2f, 1.5f, 0.5f / 1.5f), bubble.transform.localScale.x, 4);
        Host.MouseButton(false);
        Host.Frame();
        // The release destroys the bubble, so Unity's equality reports it as null, and sets the
        // radius back to 0.
        Assert.True(bubble == null);
        Assert.Equal(0f, wave.GetComponent<CircleCollider2D>().radius);

        // A new hold still has its bubble at 0.5 s but has lost it by 0.8 s, while the button is
        // still down.
        Host.MouseButton(true);
        Host.Run(0.5f);
        Assert.NotNull(visualizer.GetBubbleInstance());
        Host.Run(0.3f);
        Assert.Null(visualizer.GetBubbleInstance());
        Host.MouseButton(false);
        Host.Frame();
        // Once GameOver is set, a new hold makes no bubble.
        manager.GameOver = true;
        Host.MouseButton(true);
        Host.Run(0.1f);
        Assert.Null(visualizer.GetBubbleInstance());
    }

    [Fact]
    public void ObstaclesHurtAndTheLastHitEndsTheGameAndRestartsIt()
    {
        var manager = LoadGameplay();
        var player = manager.Player;
        // (1, 2) is expected to touch an obstacle: one hit halves health to 50 and shrinks the
        // bubble and its capsule to 1.5.
        player.transform.position = new Vector3(1f, 2f, 0f);
        Host.Frame();
        Assert.Equal(50f, player.Health);
        Assert.Equal(1.5f, player.BubbleTransform.localScale.x);
        Assert.Equal(new Vector2(1.5f, 1.5f), player.GetComponent<CapsuleCollider2D>().size);
        Assert.False(manager.GameOver);

        // The smaller bubble leaves the wall, then meets it again.
        Host.Frame();
        // Moving 0.3 to the right meets the wall again; this second hit takes the last 50, ends
        // the game, hides the bubble and sets gravity scale to 1.
        player.transform.position = new Vector3(1.3f, 2f, 0f);
        Host.Frame();
        Assert.Equal(0f, player.Health);
        Assert.True(manager.GameOver);
        Assert.False(player.BubbleTransform.gameObject.activeSelf);
        Assert.Equal(1f, player.GetComponent<Rigidbody2D>().gravityScale);
        // The dead fade shows by 1.9 s and the scene restarts by 2.1 s: the old Player is
        // destroyed and a new one has full health of 100.
        Host.Run(1.9f);
        Assert.True(manager.DeadFade.IsVisible);
        Host.Run(0.2f);
        var restarted = FindAnyObjectByType<Player>();
        Assert.True(player == null);
        Assert.Equal(100f, restarted.Health);

        // Health is capped: 100 − 70 = 30, plus 50 is 80, then plus 50 stops at 100.
        restarted.Hurt(70f);
        restarted.Heal(50f);
        Assert.Equal(80f, restarted.Health);
        restarted.Heal(50f);
        Assert.Equal(100f, restarted.Health);
    }

    [Fact]
    public void TheWavePushesThePlayerAwayWithTheManagersPower()
    {
        var manager = LoadGameplay();
        var body = manager.Player.GetComponent<Rigidbody2D>();
        manager.BubblePower = 8f;
        Host.MouseButton(true);
        // Holds the button and runs frames until upward velocity reaches 1, keeping the previous
        // frame's value; the jump in that last frame must be within 0.1 of the BubblePower of 8.
        float before = 0f;
        while (body.velocity.y < 1f)
        {
            before = body.velocity.y;
            Host.Frame();
        }
        Assert.InRange(body.velocity.y - before, 7.9f, 8.1f);
    }

    [Fact]
    public void ReachingTheGoalWinsTheGame()
    {
        var manager = LoadGameplay();
        // A y of 9 is expected to reach the goal in one frame; 0.3 s later the win fade is full
        // and the dead fade stays at 0.
        manager.Player.transform.position = new Vector3(0f, 9f, 0f);
        Host.Frame();
        Assert.True(manager.GameOver);
        Host.Run(0.3f);
        Assert.Equal(1f, manager.WinFade.canvasGroup.alpha);
        Assert.Equal(0f, manager.DeadFade.canvasGroup.alpha);
    }

    [Fact]
    public void TriggerEventsFireOnlyForTheChosenTag()
    {
        // The 2D zone reacts to Player on both enter and exit.
        var zone = Add<Trigger2DEvent>();
        zone.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        zone.UseOnTriggerEnter = zone.UseOnTriggerExit = true;
        zone.OnTriggerEnterTag = zone.OnTriggerExitTag = "Player";
        // The 3D zone sets UseGlobalTag to Enemy while its enter tag says Player; the expected log
        // shows it firing only for Enemy, so the global tag decides.
        var zone3D = Add<TriggerEvent>();
        zone3D.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        zone3D.UseOnTriggerEnter = zone3D.UseOnTriggerExit = zone3D.UseGlobalTag = true;
        zone3D.GlobalTag = "Enemy";
        zone3D.OnTriggerEnterTag = "Player";
        var log = new System.Collections.Generic.List<string>();
        zone.OnTriggerEnterEvent.AddListener(() => log.Add("enter"));
        zone.OnTriggerExitEvent.AddListener(() => log.Add("exit"));
        zone3D.OnTriggerEnterEvent.AddListener(() => log.Add("enter 3D"));
        zone3D.OnTriggerExitEvent.AddListener(() => log.Add("exit 3D"));

        // Each mover carries 2D and 3D bodies and colliders so it meets both zones. It wakes at
        // the origin inside them and enters in one frame, then moves to x = 5 and leaves in the
        // next; zero gravity and a kinematic body keep it in place between moves.
        foreach (var tag in new[] { "Enemy", "Player" })
        {
            var mover = new GameObject(tag) { tag = tag };
            mover.AddComponent<Rigidbody2D>().gravityScale = 0f;
            mover.AddComponent<CircleCollider2D>();
            mover.AddComponent<Rigidbody>().isKinematic = true;
            mover.AddComponent<BoxCollider>();
            Host.Frame();
            mover.transform.position = new Vector3(5f, 0f, 0f);
            Host.Frame();
        }

        // Enemy goes first, so both 3D events come before the 2D pair for Player.
        Assert.Equal(new[] { "enter 3D", "exit 3D", "enter", "exit" }, log);
    }
}
