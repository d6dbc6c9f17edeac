/*
 * One story step: showing it moves its listed targets to their poses, optionally gives its camera
 * top priority and fires OnShow, while hiding only fires OnHide. Its ID is the object's name, or
 * YarnLineId when UseYarnLineId is set.
 */
using System.Collections.Generic;
using NaughtyAttributes;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Events;


public class StoryScene : MonoBehaviour
{

    /// <summary>
    /// False when UseCamera is off even if a camera is assigned, so both Show and SetCameraName
    /// skip the camera.
    /// </summary>
    private bool HasCamera { get { return UseCamera && Camera != null; } }


    public List<MoveTarget> MoveTargets = new List<MoveTarget>();

    public bool UseYarnLineId;
    [ShowIf("UseYarnLineId")]
    public string YarnLineId;

    public bool UseCamera;
    [ShowIf("UseCamera")]
    public CinemachineCamera Camera;

    [Foldout("Events")]
    public UnityEvent OnShow;
    [Foldout("Events")]
    public UnityEvent OnHide;


    public string GetID()
    {
        if (!UseYarnLineId)
        {
            return name;
        }

        return YarnLineId;
    }

    public void Show(bool show = true)
    {
        if (show)
        {
            foreach(var target in MoveTargets)
            {
                target.Move();
            }

            if (HasCamera)
            {
                Camera.Prioritize();
            }
            OnShow?.Invoke();
        }
        else
        {
            OnHide?.Invoke();
        }
    }

    [Button("Set Camera Name", EButtonEnableMode.Always)]
    public void SetCameraName()
    {
        if (HasCamera)
        {
            // Example: scene "Intro" under "Act1" names its camera "Act1/Intro".
            Camera.name = transform.parent.name + "/" + name;
        }
    }


}
