/*
 * Writes the application's version string into its TextMeshPro label, either on each enable when
 * UpdateOnEnable is set or from an editor button.
 */
using NaughtyAttributes;
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TMP_Text))]
public class VersionLabel : MonoBehaviour
{

    public bool UpdateOnEnable = true;
    private TMP_Text label;

    private void Awake()
    {
        Setup();
    }

    private void OnEnable()
    {
        if (UpdateOnEnable)
        {
            SetVersion();
        }
    }

    private void Setup()
    {
        if (!label)
        {
            label = GetComponent<TMP_Text>();
        }
    }

    [Button(null, EButtonEnableMode.Always)]
    public void SetVersion()
    {
        // Calling Setup first lets the button work outside play mode, before Awake has cached the
        // label.
        Setup();
        label.SetText(Application.version);
    }

}
