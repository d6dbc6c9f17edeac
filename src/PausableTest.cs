/*
 * Freezes its Rigidbody by making it kinematic on pause and sets it back to non-kinematic on
 * unpause, registering with PauseManager only while enabled.
 */
using Ibis.Pause;
using UnityEngine;

public class PausableTest : MonoBehaviour, IPausable
{
    private Rigidbody rigidbody;

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        PauseManager.Suscribe(this);
    }

    private void OnDisable()
    {
        PauseManager.Unsuscribe(this);
    }

    public void Pause()
    {
        rigidbody.isKinematic = true;
    }

    public void Unpause()
    {
        rigidbody.isKinematic = false;
    }
}
