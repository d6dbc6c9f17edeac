/*
 * Every LateUpdate, clamps a RectTransform's anchored position into a reference screen area that
 * is shrunk by Padding on each side, using either a centre-based or a top-left-based rule. With
 * AlwaysFullyOnScreen the element's size is counted so that its far edges stay inside; without it
 * only the anchor point is kept in. Execution order 100 runs this after default-order scripts, so
 * their moves are clamped in the same frame.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UIElements;

[RequireComponent(typeof(RectTransform))]
[DefaultExecutionOrder(100)]
public class UIClampPosition : MonoBehaviour
{

    private RectTransform rectTransform;
    public enum AnchorMode
    {
        Center,
        TopLeft
    }
    public AnchorMode Mode = AnchorMode.TopLeft;
    public Vector2 ScreenSizeReference = new Vector2(1920f, 1080f);
    public Vector2 Padding = new Vector2(0f, 0f);
    public bool AlwaysFullyOnScreen;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        switch (Mode)
        {
            case AnchorMode.Center :
                UpdateCenter();
                break;
            case AnchorMode.TopLeft :
                UpdateTopLeft();
                break;
        }
    }

    private void UpdateTopLeft()
    {
        // Top-left mode keeps x in 0..res.x and y in -res.y..0, with y counting downward as
        // negative values.
        Vector2 res = ScreenSizeReference - 2 * Padding;
        Vector2 position = rectTransform.anchoredPosition;
        // bottomEdge holds the right edge in x and the bottom edge in y. Example: res 1920x1080,
        // size 200x100 at (1800,-1000) gives edges 2000 and -1100, so the position becomes
        // (1720,-980).
        Vector2 bottomEdge = position + rectTransform.sizeDelta;
        bottomEdge.y = position.y - rectTransform.sizeDelta.y;
        

        if (position.x < 0)
        {
            position.x = 0;
        }
        if (position.y > 0)
        {
            position.y = 0;
        }
        if (AlwaysFullyOnScreen)
        {
            if (bottomEdge.x > res.x)
            {
                position.x -= bottomEdge.x - res.x;
            }

            if (bottomEdge.y < res.y * -1)
            {
                position.y = -(res.y - rectTransform.sizeDelta.y);
            }
        }

        rectTransform.anchoredPosition = position;
    }

    private void UpdateCenter()
    {
        Vector2 res = ScreenSizeReference - 2 * Padding;
        Vector2 position = rectTransform.anchoredPosition;
        // Centre mode clamps to plus or minus half the area. When AlwaysFullyOnScreen is set, half
        // the element's size is taken off first, so res 1920 and width 200 keep x within ±860.
        Vector2 resHalf = res / 2;

        if (AlwaysFullyOnScreen)
        {
            resHalf.x -= rectTransform.sizeDelta.x / 2;
            resHalf.y -= rectTransform.sizeDelta.y / 2;
        }

        if (position.x > resHalf.x)
        {
            position.x = resHalf.x;
        }
        if (position.x < -resHalf.x)
        {
            position.x = -resHalf.x;
        }
        if (position.y > resHalf.y)
        {
            position.y = resHalf.y;
        }
        if (position.y < -resHalf.y)
        {
            position.y = -resHalf.y;
        }

        rectTransform.anchoredPosition = position;
    }

}
