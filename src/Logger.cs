/*
 * Exposes Debug.Log as a component method taking one message string.
 */
using UnityEngine;

public class Logger : MonoBehaviour
{
    public void Log(string message)
    {
        Debug.Log(message);
    }
}
