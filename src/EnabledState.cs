/*
 * Tracks an enabled flag driven by a list of disabling tags: the state is enabled only while no
 * tags remain. Each real change to the list recomputes the flag, then raises the refresh event and
 * either the enabled or the disabled event.
 */
using System;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

public class EnabledState : MonoBehaviour
{

    [ReadOnly]
    public bool IsEnabled = true;
    public bool EnabledOnStart = true;
    public List<string> DisabledTags = new List<string>();

    [Serializable]
    public class StateEvents
    {
        public UnityEvent<bool> OnStateRefreshed;
        public UnityEvent OnEnabled;
        public UnityEvent OnDisabled;
    }
    [SerializeField]
    private StateEvents Events;

    private void Start()
    {
        // Only sets the flag: it fires no events and does not look at DisabledTags, so the flag
        // and the list can disagree until the next refresh.
        IsEnabled = EnabledOnStart;
    }

    public void Enable(bool enable, string tag)
    {
        if (enable)
        {
            Enable(tag);
        }
        else
        {
            Disable(tag);
        }
    }

    public void Enable(string tag)
    {
        // Removing a tag that is not in the list changes nothing and fires no events.
        if (DisabledTags.Contains(tag))
        {
            DisabledTags.Remove(tag);
            RefreshState();
        }
    }

    public void Disable(string tag)
    {
        // A tag already in the list is not added twice, so a single Enable with that tag removes
        // it again.
        if (!DisabledTags.Contains(tag))
        {
            DisabledTags.Add(tag);
            RefreshState();
        }
    }

    private void RefreshState()
    {
        bool state = DisabledTags.Count == 0;
        // Set before the events, so listeners read the new value.
        IsEnabled = state;

        Events.OnStateRefreshed?.Invoke(state);
        
        if (state == true)
        {
            Events.OnEnabled?.Invoke();
        }
        else
        {
            Events.OnDisabled?.Invoke();
        }
    }

}
