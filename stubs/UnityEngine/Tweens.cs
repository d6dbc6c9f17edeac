// Stand-in for the tween engines' shared clock (PrimeTween and DOTween): a tween waits its start
// delay, takes its start value, moves to its end over the frames and calls OnComplete once.
using System;

namespace UnityEngine
{
    internal sealed class TweenState
    {
        internal Object target;
        internal float delay, duration, elapsed;
        internal Action begin;
        internal Action<float> apply;
        internal Action onComplete;
        bool begun;

        internal TweenState(Object target, float duration, float delay, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.delay = delay;
            this.begin = begin;
            this.apply = apply;
            Engine.tweens.Add(this);
        }

        internal void Advance(float dt)
        {
            if (!ReferenceEquals(target, null) && !target)
            {
                Engine.tweens.Remove(this);
                return;
            }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!begun)
            {
                begun = true;
                begin?.Invoke();
            }
            float t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            apply?.Invoke(t);
            if (t >= 1f)
            {
                Engine.tweens.Remove(this);
                onComplete?.Invoke();
            }
        }
    }
}
