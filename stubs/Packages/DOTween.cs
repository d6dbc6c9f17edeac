// Replacement for the DOTween package (outside code that can't be had here): DOFade and DOKill on
// an AudioSource, advanced by the stand-in engine's frames.
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        readonly TweenState state;

        internal Tweener(TweenState state) => this.state = state;

        public Tweener OnComplete(TweenCallback action)
        {
            state.onComplete = () => action();
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(new TweenState(target, duration, 0f, () => start = target.volume,
                t => target.volume = Mathf.Lerp(start, endValue, t)));
        }

        public static int DOKill(this Component target, bool complete = false)
            => Engine.tweens.RemoveAll(tween => ReferenceEquals(tween.target, target));
    }
}
