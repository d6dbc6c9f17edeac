/*
 * Watches a RectTransform's anchored position in LateUpdate and, when it changes, reports the
 * movement delta and then the new position. The baseline is taken in Start, so a change made
 * before Start is not reported as a move.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(RectTransform))]
public class UITransformEvents : MonoBehaviour
{

    public UnityEvent<Vector2> OnAnchoredMove;
    public UnityEvent<Vector2> OnAnchoredUpdate;


    private RectTransform rectTransform;
    private Vector2 anchoredPosition;


    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void Start()
    {
        anchoredPosition = rectTransform.anchoredPosition;
    }

    private void LateUpdate()
    {
        CheckAnchoredPosition();
    }

    private void CheckAnchoredPosition()
    {
        if (rectTransform.anchoredPosition != anchoredPosition)
        {
            OnAnchoredMove?.Invoke(rectTransform.anchoredPosition - anchoredPosition);
            anchoredPosition = rectTransform.anchoredPosition;
            OnAnchoredUpdate?.Invoke(anchoredPosition);
        }
    }
}
