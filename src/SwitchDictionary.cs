/*
 * Base for components that turn named items on or off through a serialized dictionary with string
 * keys. Every item is switched off in Awake, and Start switches on DefaultKey when
 * SwitchDefaultOnStart is set. Execution order -5 runs this Awake before default-order scripts.
 */
using AYellowpaper.SerializedCollections;
using NaughtyAttributes;
using UnityEngine;

[DefaultExecutionOrder(-5)]
public abstract class SwitchDictionary<T> : MonoBehaviour
{
    public SerializedDictionary<string, T> Targets = new SerializedDictionary<string, T>();
    [ReadOnly]
    public string CurrentKey;

    public bool SwitchDefaultOnStart;
    [ShowIf("SwitchDefaultOnStart")]
    public string DefaultKey;

    private void Awake()
    {
        SwitchAllOff();
    }

    private void Start()
    {
        if (SwitchDefaultOnStart)
        {
            Switch(DefaultKey);
        }
    }

    public void Switch(string key)
    {
        Switch(key, true);
    }

    public void Switch(string key, bool state)
    {
        // Unknown keys are ignored, and CurrentKey records the key even when that item is being
        // switched off.
        if (Targets.ContainsKey(key))
        {
            CurrentKey = key;
            SwitchItem(Targets[key], state);
        }
    }

    protected abstract void SwitchItem(T item, bool state = true);

    public virtual void FindTargets()
    {

    }

    public void SwitchAll(bool state)
    {
        foreach (T item in Targets.Values)
        {
            SwitchItem(item, state);
        }
    }

    [Button(null, EButtonEnableMode.Always)]
    public void SwitchAllOff()
    {
        SwitchAll(false);
    }
}
