/*
 * Forwards the VideoPlayer's loop-point callback as a UnityEvent, subscribing on enable and
 * unsubscribing on disable so that handlers are attached once per enable. Player is set only after
 * OnEnable has run.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;

[RequireComponent(typeof(VideoPlayer))]
public class VideoEvents : MonoBehaviour
{

    public VideoPlayer Player { get; private set; }
    public UnityEvent OnVideoFinished;

    private void OnEnable()
    {
        Player = GetComponent<VideoPlayer>();
        Player.loopPointReached += VideoFinished;
    }

    private void OnDisable()
    {
        Player.loopPointReached -= VideoFinished;
    }

    private void VideoFinished(VideoPlayer player)
    {
        OnVideoFinished?.Invoke();
    }

}
