/*
 * UIPanel that shows or hides itself by tweening either the CanvasGroup alpha or the RectTransform
 * anchored position with PrimeTween. Each Show call marks the panel as fading and stops the
 * previous tween. It then either jumps straight to the end value and completes in the same call,
 * or waits for the delay, raises the start events and runs the tween, completing when the tween
 * ends. Completion sets raycast blocking, the final state and the completed events.
 */
using PrimeTween;
using UnityEngine;

namespace Ibis.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class TweenPanel : UIPanel
    {
        public enum Mode
        {
            Fade,
            Slide
        }

        public Mode mode;

        public RectTransform rectTransform { get; private set; }

        public Ease ease = Ease.Linear;
        /// <summary>
        /// Default fade length, used when Show receives a negative tweenTime.
        /// </summary>
        public float fadeTime = .25f;
        /// <summary>
        /// Slide always uses this duration, whatever tweenTime is passed.
        /// </summary>
        public float slideTime = 1f;
        /// <summary>
        /// Anchored positions for the shown and hidden states in Slide mode.
        /// </summary>
        public Vector3 slideShowPosition;
        public Vector3 slideHidePosition;

        /// <summary>
        /// Handle to the running alpha or position tween, kept so the next Show can stop it.
        /// </summary>
        Tween tween;

        public override void Awake()
        {
            base.Awake();

            rectTransform = GetComponent<RectTransform>();
        }

        public override void Show(bool show = true, bool instant = false, bool callEvents = true, float tweenTime = -1, float delay = 0.0f)
        {
            // The default of -1 means fadeTime is used; e.g. Show(true) fades over 0.25 s.
            if (tweenTime < 0) tweenTime = fadeTime;
            // Events are off here because each branch below raises the start events itself,
            // exactly once.
            PrepareTween(show, false);
            // A tween still running from an earlier call stops here, so it can't finish over this one.
            tween.Stop();
            switch (mode)
            {
                case Mode.Fade:
                    if (instant)
                    {
                        // Start events, then the end value, then the completed events from
                        // CompleteTween, all within this call.
                        if (callEvents) EventCallbacks(show);
                        canvasGroup.alpha = show ? 1 : 0;
                        CompleteTween(show, callEvents);
                    }
                    else
                    {
                        // The delay is waited here once; the tween itself starts without a further
                        // delay.
                        Tween.Delay(delay, delegate ()
                        {
                            if (callEvents) EventCallbacks(show);

                            // Keeping the handle lets a later call stop it; completion sets the
                            // final state and raycast blocking.
                            tween = Tween.Alpha(canvasGroup, show ? 1 : 0, tweenTime, ease, 1, CycleMode.Restart, 0f, 0f, true)
                                .OnComplete(() => CompleteTween(show, callEvents), false);
                        }, false, false);
                    }
                    break;
                case Mode.Slide:
                    if (instant)
                    {
                        if (callEvents) EventCallbacks(show);
                        rectTransform.anchoredPosition = show ? slideShowPosition : slideHidePosition;
                        CompleteTween(show, callEvents);
                    }
                    else
                    {
                        // Same delay-then-tween flow as Fade, but the anchored position moves over
                        // slideTime.
                        Tween.Delay(delay, delegate ()
                        {
                            if (callEvents) EventCallbacks(show);

                            tween = Tween.UIAnchoredPosition(rectTransform, show ? slideShowPosition : slideHidePosition, slideTime, ease, 1, CycleMode.Restart, 0f, 0f, true)
                                .OnComplete(() => CompleteTween(show, callEvents), false);
                        }, false, false);
                    }
                    break;
            }
        }

        /// <summary>
        /// Fetches the RectTransform if it is unset, and passes only when both it and the
        /// CanvasGroup are present.
        /// </summary>
        public override bool CheckComponents()
        {
            if (!rectTransform)
                rectTransform = GetComponent<RectTransform>();

            return base.CheckComponents()
                && rectTransform != null;
        }
    }
}
