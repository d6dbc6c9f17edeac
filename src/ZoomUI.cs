using Ibis.UI;
using UnityEngine;

public class ZoomUI : MonoBehaviour
{

    public TweenPanel Panel;
    public UIAnchoredOrigin UIHandle;
    
    public void Reset()
    {
        Hide();
        UIHandle.ResetToOrigin();
    }

    public void Show()
    {
        Panel.ShowInstant();
    }

    public void Hide()
    {
        Panel.HideInstant();
    }
}
