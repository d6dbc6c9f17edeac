/*
 * Wraps a StoryScene for the switch dictionary, so that switching it on or off shows or hides that
 * scene.
 */
using System;
using UnityEngine;

[Serializable]
public class StorySceneSwitchItem : SwitchDictionaryItemBase
{
    public StoryScene StoryScene;

    public StorySceneSwitchItem()
    {
        
    }

    public StorySceneSwitchItem(StoryScene scene)
    {
        StoryScene = scene;
    }

    public override void Switch(bool on)
    {
        StoryScene.Show(on);
    }
}
