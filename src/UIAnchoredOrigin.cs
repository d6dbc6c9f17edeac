/*
 * Stores a RectTransform's anchored position as an origin and puts it back on request. When
 * running in the editor, SetOrigin and ResetToOrigin fetch the RectTransform again, because editor
 * buttons can be pressed before Awake has cached it.
 */
using NaughtyAttributes;
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class UIAnchoredOrigin : MonoBehaviour
{

    public Vector2 OriginPosition;

    private RectTransform rectTransform;

    private void Awake()
    {
        Setup();
    }

    private void Setup()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
    }

    [Button(null, EButtonEnableMode.Always)]
    public void SetOrigin()
    {
        if (Application.isEditor)
        {
            Setup();
        }
        
        OriginPosition = rectTransform.anchoredPosition;
    }

    [Button(null, EButtonEnableMode.Always)]
    public void ResetToOrigin()
    {
        if (Application.isEditor)
        {
            Setup();
        }
        rectTransform.anchoredPosition = OriginPosition;
    }
}
