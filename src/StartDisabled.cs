/*
 * Deactivates its GameObject in Awake, running before default-order scripts.
 */
using UnityEngine;

[DefaultExecutionOrder(-100)]
public class StartDisabled : MonoBehaviour
{

    private void Awake()
    {
        this.gameObject.SetActive(false);
        this.enabled = false;
    }

}
