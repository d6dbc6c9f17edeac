/*
 * Invokes its UnityEvent in each frame in which the chosen key goes down.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyEvent : MonoBehaviour
{
    public KeyCode KeyCode;
    public UnityEvent Event;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode))
        {
            Event?.Invoke();
        }
    }
}
