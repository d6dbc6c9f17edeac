using UnityEngine;
using UnityEngine.Events;

namespace Ibis.UI
{
    /// <summary>
    /// Runs before default scripts so canvasGroup is set before other components call Show in their
    /// own Awake.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    [DefaultExecutionOrder(-20)]
    public class UIPanel : MonoBehaviour
    {
        /// <summary>
        /// Fading covers any transition in progress, fade or slide, from PrepareTween until
        /// CompleteTween.
        /// </summary>
        public enum State { Visible, Hidden, Fading }

        public State state { get; private set; } // Current state of the panel

        [HideInInspector] public CanvasGroup canvasGroup; // Reference to the canvas group
        
        public Events events;

        [System.Serializable]
        public class Events
        {
            public UnityEvent onShowStarted;
            public UnityEvent onShowCompleted;
            public UnityEvent onHideStarted;
            public UnityEvent onHideCompleted;
        }
        
        public bool IsVisible => state == State.Visible; // Is the panel visible?
        
        public bool IsTweening => state == State.Fading; // Is the panel currently fading?
        
        #region Functions

        /// <summary>
        /// Derived classes that override Awake must call base.Awake or canvasGroup stays unset.
        /// </summary>
        public virtual void Awake() => canvasGroup = GetComponent<CanvasGroup>();
        
        // This method should be called before starting a tween.
        // It sets the canvas group to disable raycast interactions and sets the state to fading.
        public void PrepareTween(bool _show, bool callEvents = true)
        {
            // Input is blocked for the whole transition; it is restored only when the panel
            // finishes visible.
            canvasGroup.blocksRaycasts = false;

            state = State.Fading;

            // Callers that fire start events themselves pass false here to avoid firing them
            // twice.
            if(callEvents) EventCallbacks(_show);
        }

        // This method should be called after completing a tween.
        // It sets the canvas group to enable raycast interactions based on the target visibility.
        public void CompleteTween(bool _show, bool callEvents = true)
        {
            // A hidden panel stays transparent to raycasts so it never catches clicks meant for
            // what lies beneath.
            canvasGroup.blocksRaycasts = _show;

            state = _show ? State.Visible : State.Hidden;

            if(callEvents) EventCallbacks(_show, false);
        }

        // This method triggers the appropriate Unity events based on whether the panel is being shown or hidden.
        public void EventCallbacks(bool _show, bool onStart = true)
        {
            // onStart picks between the Started and Completed pair; _show picks show or hide
            // within it.
            if (onStart)
            {
                if (_show) events.onShowStarted?.Invoke();
                else events.onHideStarted?.Invoke();
            }
            else
            {
                if (_show) events.onShowCompleted?.Invoke();
                else events.onHideCompleted?.Invoke();
            }
        }

        // This method checks if the CanvasGroup component is present and if not, it gets the component.
        // It returns true if the component is not null.
        public virtual bool CheckComponents()
        {
            if (!canvasGroup)
                canvasGroup = GetComponent<CanvasGroup>();

            return canvasGroup != null;
        }

        // This method shows or hides the panel with optional instant transition and callbacks.
        // It should be overridden by derived classes to implement specific show/hide behavior.
        public virtual void Show(bool show = true, bool instant = false, bool callEvents = true, float tweenTime = -1, float delay = 0) { }

        // This method shows the panel.
        public virtual void Show() => Show(true);

        // This method hides the panel.
        public virtual void Hide() => Show(false);

        // This method shows the panel instantly.
        public virtual void ShowInstant() => Show(true, true);

        // This method hides the panel instantly.
        public virtual void HideInstant() => Show(false, true);

        // This method shows the panel without triggering the Unity events.
        public virtual void EventlessShow() => Show(true, false, false);

        // This method hides the panel without triggering the Unity events.
        public virtual void EventlessHide() => Show(false, false, false);

        // This method shows or hides the panel instantly without triggering the Unity events.
        public virtual void EventlessShowInstant(bool show = true) => Show(show, true, false);

        // This method shows the panel instantly without triggering the Unity events.
        public virtual void EventlessShowInstant() => Show(true, true, false);

        // This method hides the panel instantly without triggering the Unity events.
        public virtual void EventlessHideInstant() => Show(false, true, false);

        // This method toggles the visibility of the panel.
        public void Toggle()
        {
            // Toggles made mid-transition are dropped rather than queued.
            if (!IsTweening)
                Show(!IsVisible);
        }

        // This method toggles the visibility of the panel with an instant transition.
        public void ToggleInstant()
        {
            if (!IsTweening)
                Show(!IsVisible, true);
        }

        #endregion
    }
}
