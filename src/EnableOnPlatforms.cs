/*
 * On Awake, activates each listed GameObject when the current platform is in Platforms and
 * deactivates it otherwise, so an empty Platforms list deactivates them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnableOnPlatforms : MonoBehaviour
{

    public List<GameObject> Targets = new List<GameObject>();
    public List<RuntimePlatform> Platforms = new List<RuntimePlatform>();


    private void Awake()
    {
        foreach(var target in Targets)
        {
            target.SetActive(Platforms.Contains(Application.platform));
        }
    }

}
