/*
 * Turns one mouse press and release into a swipe vector in world space. It raises OnSwipe with
 * that vector when the gesture was quick enough and long enough. Update starts tracking on press
 * and ends it on release, and IsSwiping keeps a second press from restarting a swipe in progress.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.Events;

public class Swipe : MonoBehaviour
{
    public bool CanHold = true;
    [Tooltip("-1: infinite")]
    public float MaxHoldTime = 5;

    public float MinDistance = 1;

    [ReadOnly] public bool IsSwiping = false;

    Vector3 startPoint;
    float startTime;

    [SerializeField] Camera MainCamera;

    Vector3 MouseWorldPoint => MainCamera.ScreenToWorldPoint(Input.mousePosition);

    public UnityEvent<Vector3> OnSwipe;

    void Awake()
    {
        if (MainCamera == null)
        {
            MainCamera = Camera.main;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !IsSwiping)
        {
            StartSwipe();
        }
        
        // Checking that the button is no longer held ends the swipe even if the release frame was
        // missed.
        if (!Input.GetMouseButton(0) && IsSwiping)
        {
            EndSwipe();
        }
    }

    void StartSwipe()
    {
        startPoint = MouseWorldPoint;
        startTime = Time.time;
        IsSwiping = true;
    }

    void EndSwipe()
    {
        var endPoint = MouseWorldPoint;
        var dt = Time.time - startTime;
        var d = endPoint - startPoint;
        Debug.Log($"{d} m: {d.magnitude}");
        
        IsSwiping = false;
        // A negative MaxHoldTime removes the time limit; with the defaults, a drag from (0,0) to
        // (0.6,0.8) in one second has length 1 and fires.
        if (MaxHoldTime < 0 || dt <= MaxHoldTime)
        {
            if (d.magnitude >= MinDistance)
            {
                OnSwipe?.Invoke(d);
            }
        }
    }
}
