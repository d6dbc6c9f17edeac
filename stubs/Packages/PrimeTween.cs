// Replacement for the PrimeTween package (outside code that can't be had here): Tween.Delay,
// Tween.Alpha, Tween.UIAnchoredPosition and Stop, advanced by the stand-in engine's frames.
using System;
using UnityEngine;

namespace PrimeTween
{
    public enum Ease
    {
        Linear
    }

    public enum CycleMode
    {
        Restart
    }

    public struct Tween
    {
        readonly TweenState state;

        Tween(TweenState state) => this.state = state;

        public static Tween Delay(float duration, Action onComplete = null, bool useUnscaledTime = false, bool warnIfTargetDestroyed = true)
            => new Tween(new TweenState(null, duration, 0f, null, null) { onComplete = onComplete });

        /// <summary>
        /// Ease, cycles, cycle mode, end delay and unscaled time are ignored here; PrimeTween
        /// applies them.
        /// </summary>
        public static Tween Alpha(CanvasGroup target, float endValue, float duration, Ease ease = Ease.Linear, int cycles = 1,
            CycleMode cycleMode = CycleMode.Restart, float startDelay = 0f, float endDelay = 0f, bool useUnscaledTime = false)
        {
            float start = 0f;
            return new Tween(new TweenState(target, duration, startDelay, () => start = target.alpha,
                t => target.alpha = Mathf.Lerp(start, endValue, t)));
        }

        public static Tween UIAnchoredPosition(RectTransform target, Vector2 endValue, float duration, Ease ease = Ease.Linear, int cycles = 1,
            CycleMode cycleMode = CycleMode.Restart, float startDelay = 0f, float endDelay = 0f, bool useUnscaledTime = false)
        {
            Vector2 start = Vector2.zero;
            return new Tween(new TweenState(target, duration, startDelay, () => start = target.anchoredPosition,
                t => target.anchoredPosition = start + (endValue - start) * t));
        }

        public void Stop()
        {
            if (state != null) Engine.tweens.Remove(state);
        }

        public Tween OnComplete(Action onComplete, bool warnIfTargetDestroyed = true)
        {
            state.onComplete = onComplete;
            return this;
        }
    }
}
