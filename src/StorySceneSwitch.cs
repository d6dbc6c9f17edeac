/*
 * Keys child StoryScenes by their ID and switches them through the shared switch dictionary. One
 * editor button spawns a new scene from the prefab under this object; another rebuilds the keys
 * from all children, inactive ones included.
 */
using NaughtyAttributes;
using UnityEngine;


public class StorySceneSwitch : SwitchDictionary<StorySceneSwitchItem>
{

    public StoryScene StoryScenePrefab;

    protected override void SwitchItem(StorySceneSwitchItem item, bool state = true)
    {
        item.Switch(state);
    }

    [Button("Add Scene", EButtonEnableMode.Always)]
    public void AddStoryScene()
    {
        StoryScene newScene = Instantiate(
            StoryScenePrefab,
            new Vector3(),
            Quaternion.identity,
            transform
        );
        
        // Strip the (Clone) suffix from the instance name
        string name = newScene.name;
        // Example: "Scene(Clone)" becomes "Scene".
        newScene.name = name.Substring(0, name.Length - "(Clone)".Length);
        
        AddSceneToTargets(newScene);
    }

    [Button("Find Scenes", EButtonEnableMode.Always)]
    public override void FindTargets()
    {
        StoryScene[] scenes = GetComponentsInChildren<StoryScene>(true);
        Targets.Clear();

        foreach (StoryScene scene in scenes)
        {
            AddSceneToTargets(scene);
        }
    }

    private void AddSceneToTargets(StoryScene scene)
    {
        string key = scene.GetID();

        // On a duplicate ID the first scene found keeps the key and later scenes are left out.
        if (!Targets.ContainsKey(key))
        {
            Targets.Add(key, new StorySceneSwitchItem(scene));
        }
    }
}
