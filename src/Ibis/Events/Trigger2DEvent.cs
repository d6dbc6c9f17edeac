/*
 * Raises UnityEvents when a 2D collider with a chosen tag enters or leaves this object's trigger.
 * A single global tag can cover both directions, or each direction checks its own tag.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

namespace Ibis.Events
{
    public class Trigger2DEvent : MonoBehaviour
    {
        public bool UseGlobalTag;
        [ShowIf(nameof(UseGlobalTag)), Tag] public string GlobalTag;

        public bool UseOnTriggerEnter;

        [ShowIf(nameof(OverrideEnterTag)), Tag] public string OnTriggerEnterTag;
        
        [ShowIf(nameof(UseOnTriggerEnter))] public UnityEvent OnTriggerEnterEvent;

        /// <summary>
        /// The enter tag field is shown only when the enter event is used and no global tag
        /// applies.
        /// </summary>
        private bool OverrideEnterTag => !UseGlobalTag && UseOnTriggerEnter;

        public bool UseOnTriggerExit;

        [ShowIf(nameof(OverrideExitTag)), Tag] public string OnTriggerExitTag;

        [ShowIf(nameof(UseOnTriggerExit))] public UnityEvent OnTriggerExitEvent;

        /// <summary>
        /// Same rule as OverrideEnterTag, for the exit tag.
        /// </summary>
        private bool OverrideExitTag => !UseGlobalTag && UseOnTriggerExit;

        /// <summary>
        /// UseOnTriggerEnter only controls what the inspector shows. The event fires whenever the
        /// tag matches.
        /// </summary>
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.CompareTag(UseGlobalTag ? GlobalTag : OnTriggerEnterTag))
            {
                OnTriggerEnterEvent?.Invoke();
            }
        }

        /// <summary>
        /// As with enter, the exit event fires on any tag match, whatever UseOnTriggerExit is set
        /// to.
        /// </summary>
        void OnTriggerExit2D(Collider2D other)
        {
            if (other.CompareTag(UseGlobalTag ? GlobalTag : OnTriggerExitTag))
            {
                OnTriggerExitEvent?.Invoke();
            }
        }
    }
}
