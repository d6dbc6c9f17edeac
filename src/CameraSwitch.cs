/*
 * Builds a table of the Cinemachine cameras under this object, keyed as "parent/camera", so the
 * shared switch dictionary can turn them on or off by key. FindTargets renames every child camera,
 * inactive ones included, to its key. Switching an item on activates its camera's GameObject and
 * gives that camera top priority.
 */
using System;
using NaughtyAttributes;
using Unity.Cinemachine;
using UnityEngine;


public class CameraSwitch : SwitchDictionary<CameraSwitchItem>
{
    protected override void SwitchItem(CameraSwitchItem item, bool state = true)
    {
        item.Switch(state);
    }

    [Button("Find Cameras", EButtonEnableMode.Always)]
    public override void FindTargets()
    {
        CinemachineCamera[] cameras = transform.GetComponentsInChildren<CinemachineCamera>(true);
        Targets.Clear();

        foreach (var camera in cameras)
        {
            // Keeps only the part after the last slash, so names are not prefixed again on repeat
            // runs, even where the parent's name holds a slash.
            if (camera.name.Contains("/"))
            {
                string[] split = camera.name.Split('/');
                if (split.Length > 1)
                {
                    camera.name = split[split.Length - 1];
                }
            }

            // Example: camera "Cam" under "Hall" becomes "Hall/Cam", and a rerun first strips it
            // back to "Cam".
            camera.name = camera.transform.parent.name + "/" + camera.name;

            Targets.Add(camera.name, new CameraSwitchItem { Camera = camera });
        }
    }
}

[Serializable]
public class CameraSwitchItem : SwitchDictionaryItemBase
{
    public CinemachineCamera Camera;

    public override void Switch(bool on)
    {
        Camera.gameObject.SetActive(on);
        
        if (on)
        {
            Camera.Prioritize();
        }
    }
}
