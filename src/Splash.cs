/*
 * Plays a child video, and when it ends shows a child fade panel and loads NextScene in single
 * mode after the panel's fade time has passed. The video-finished listener is attached only while
 * this component is enabled, and PlayOnStart starts playback in Start.
 */
using Ibis.Scenes;
using Ibis.UI;
using PrimeTween;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    public bool PlayOnStart = true;
    public string NextScene;

    private VideoEvents videoEvents;
    private TweenPanel fadePanel;

    private void Awake()
    {
        videoEvents = GetComponentInChildren<VideoEvents>();
        fadePanel = GetComponentInChildren<TweenPanel>();
    }

    private void OnEnable()
    {
        videoEvents.OnVideoFinished.AddListener(OnComplete);
    }

    private void OnDisable()
    {
        videoEvents.OnVideoFinished.RemoveListener(OnComplete);
    }

    private void Start()
    {
        if (PlayOnStart)
        {
            Play();
        }
    }

    public void Play()
    {
        videoEvents.Player.Play();
    }

    private void OnComplete()
    {
        fadePanel.Show();

        Tween.Delay(fadePanel.fadeTime, () => 
        { SceneLoader._Instance.LoadScene(NextScene, LoadSceneMode.Single); });
    }

}
