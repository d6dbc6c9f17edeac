/*
 * Raises events set in the inspector at Awake, Start and OnDisable, each only when its matching
 * flag is on.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

namespace Ibis.Events
{
    public class MonoEvent : MonoBehaviour
    {
        public bool UseAwake;
        [ShowIf(nameof(UseAwake)), Foldout("Awake")] public UnityEvent OnAwake;

        public bool UseStart;
        [ShowIf(nameof(UseStart)), Foldout("Start")] public UnityEvent OnStart;

        public bool UseOnDisable;
        [ShowIf(nameof(UseOnDisable)), Foldout("OnDisable")] public UnityEvent OnDisabled;

        void Awake()
        {
            if (UseAwake) OnAwake?.Invoke();
        }

        void Start()
        {
            if (UseStart) OnStart?.Invoke();
        }

        /// <summary>
        /// Unity also calls this when the object is destroyed, so the event fires then too.
        /// </summary>
        private void OnDisable()
        {
            if (UseOnDisable) OnDisabled?.Invoke();
        }
    }
}
