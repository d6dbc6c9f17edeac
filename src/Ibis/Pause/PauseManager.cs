/*
 * Keeps a registry of IPausable objects and a static paused flag. Pause(bool) stores the flag and
 * then calls Pause or Unpause on each registered object. Registering goes through static methods
 * that do nothing while no instance exists, so objects that register before this Awake runs are
 * not recorded.
 */
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;

namespace Ibis.Pause
{
    /// <summary>
    /// Runs Awake early, so _Instance usually exists before other scripts register.
    /// </summary>
    [DefaultExecutionOrder(-10)]
    public class PauseManager : MonoBehaviour
    {
        public static PauseManager _Instance;

        [ShowNativeProperty] public bool IsPaused => Paused;

        protected List<IPausable> pausables = new List<IPausable>();

        void Awake()
        {
            // A second manager destroys its whole GameObject and leaves the first registry in
            // place.
            if(_Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                _Instance = this;
            }
        }

        /// <summary>
        /// Duplicates are skipped, so each object gets one call per Pause call.
        /// </summary>
        public static void Suscribe(IPausable pausable)
        {
            if (_Instance != null)
            {
                if (!_Instance.pausables.Contains(pausable))
                {
                    _Instance.pausables.Add(pausable);
                }
            }
        }

        public static void Unsuscribe(IPausable pausable)
        {
            if (_Instance != null)
            {
                if (_Instance.pausables.Contains(pausable))
                {
                    _Instance.pausables.Remove(pausable);
                }
            }
        }

        /// <summary>
        /// Static, so the flag is shared across instances and is not tied to this object's
        /// lifetime.
        /// </summary>
        public static bool Paused = false;

        protected static bool NotPaused => Paused == false;

        /// <summary>
        /// Every object is called even if the state did not change; e.g. calling Pause(true) twice
        /// calls Pause() twice on each.
        /// </summary>
        public void Pause(bool pause = true)
        {
            Paused = pause;

            foreach (IPausable pausable in pausables)
            {
                if (Paused)
                {
                    pausable.Pause();
                }
                else
                {
                    pausable.Unpause();
                }
            }
        }

        /// <summary>
        /// Inspector buttons, each enabled only in the state where it would change something.
        /// </summary>
        [Button][EnableIf(nameof(NotPaused))] public void Pause() => Pause(true);

        [Button][EnableIf(nameof(Paused))] public void Unpause() => Pause(false);
    }
}
