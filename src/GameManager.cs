/*
 * Singleton that scales the camera size, the light radius and a music parameter every frame by how
 * high the player is on the stage, and shows fade panels for the intro, death and win. Awake shows
 * the intro fade at once and Start fades it out. EndGame and WinGame set GameOver and show their
 * panel.
 */
using Unity.Cinemachine;
using Ibis.UI;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityUtils;

public class GameManager : Singleton<GameManager>
{
    public Player Player;

    public Transform StageBottom;
    public Transform StageTop;

    public float MinCameraSize;
    public float MaxCameraSize;

    public float MinLightRadius;
    public float MaxLightRadius;

    public CinemachineCamera Camera;
    public Light2D Light;

    public TweenPanel IntroFade;
    public TweenPanel DeadFade;
    public TweenPanel WinFade;

    public AkEvent MusicObject;

    public float BubblePower = 5;

    public bool GameOver;

    protected override void Awake()
    {
        base.Awake();
        IntroFade.ShowInstant();
    }

    private void Start()
    {
        GameOver = false;
        IntroFade.Hide();
    }

    private void Update()
    {
        // Mathf.Lerp clamps the fraction to 0..1, so size and radius stay within their min and max
        // even past the stage ends.
        Camera.Lens.OrthographicSize = Mathf.Lerp(MinCameraSize, MaxCameraSize, PlayerVerticalPosition());
        Light.pointLightOuterRadius = Mathf.Lerp(MinLightRadius, MaxLightRadius, PlayerVerticalPosition());
        AkUnitySoundEngine.SetRTPCValue("altura", PlayerVerticalPosition()*100, MusicObject.gameObject);
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// Returns height as a fraction of the stage. Example: bottom 0, top 10, player at 2.5 gives
    /// 0.25, which the music parameter receives as 25.
    /// </summary>
    public float PlayerVerticalPosition()
    {
        float stageHeight = StageTop.position.y - StageBottom.position.y;
        return (Player.transform.position.y - StageBottom.position.y) / stageHeight;
    }

    public void EndGame()
    {
        GameOver = true;
        DeadFade.Show();
    }

    public void WinGame()
    {
        GameOver = true;
        WinFade.Show();
    }
}
