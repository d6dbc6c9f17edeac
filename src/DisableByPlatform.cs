/*
 * Keeps its GameObject active only when running on the one chosen platform.
 */
using UnityEngine;

public class DisableByPlatform : MonoBehaviour
{

    public RuntimePlatform EnabledPlatform;

    private void Awake()
    {
        this.gameObject.SetActive(EnabledPlatform == Application.platform);
    }

}
