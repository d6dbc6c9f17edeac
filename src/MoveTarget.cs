/*
 * Moves a target Transform to this object's pose, and back to the target's starting pose, which is
 * captured once by whichever of Start, Move or Return runs first. Inside the editor the moves
 * apply at once. In a player build they are queued and applied in LateUpdate, with execution order
 * 100 placing this component after default-order scripts.
 */
using NaughtyAttributes;
using UnityEngine;

[DefaultExecutionOrder(100)]
public class MoveTarget : MonoBehaviour
{

    public Transform Target;

    private Vector3 initialPosition;
    private Quaternion initialRotation;
    private bool initialized = false;

    private Vector3 queuedPosition;
    private Quaternion queuedRotation;
    private bool queued = false;


    private void Start()
    {
        Initialize();
        // Drops any move that was queued before Start ran.
        queued = false;
    }

    private void Initialize()
    {
        if (!initialized)
        {
            initialPosition = Target.position;
            initialRotation = Target.rotation;
            initialized = true;
        }
    }

    [Button("Move Target", EButtonEnableMode.Always)]
    public void Move()
    {
        Initialize();
        Move(transform.position, transform.rotation);
    }

    [Button("Return Target", EButtonEnableMode.Always)]
    public void Return()
    {
        Initialize();
        Move(initialPosition, initialRotation);
    }

    private void Move(Vector3 position, Quaternion rotation)
    {
        if (Application.isEditor)
        {
            MoveInstant(position, rotation);
        }
        else
        {
            QueueMove(position, rotation);
        }
    }

    private void MoveInstant(Vector3 position, Quaternion rotation)
    {
        if (Target)
        {
            Target.SetPositionAndRotation(position, rotation);
        }
    }

    private void QueueMove(Vector3 position, Quaternion rotation)
    {
        queuedPosition = position;
        queuedRotation = rotation;
        queued = true;
    }

    private void LateUpdate()
    {
        // Only the last queued pose is kept, so several calls in one frame collapse into a single
        // move.
        if (queued)
        {
            MoveInstant(queuedPosition, queuedRotation);
            queued = false;
        }
    }

}
