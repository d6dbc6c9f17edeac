// Stand-in for the Unity engine (UnityEngine.Video): a VideoPlayer whose time advances with the
// frames; nothing is decoded. The host sets the length.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public double length;
        public double time;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        void Update()
        {
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time >= length)
            {
                isPlaying = false;
                loopPointReached?.Invoke(this);
            }
        }
    }
}
