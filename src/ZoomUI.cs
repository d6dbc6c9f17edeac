using Ibis.UI;
using UnityEngine;

public class ZoomUI : MonoBehaviour
{

    public TweenPanel Panel;
    public UIAnchoredOrigin UIHandle;
    
    public void Reset()
    {
        // Fields are unassigned when the editor resets the component.
        if (Panel) Hide();
        if (UIHandle) UIHandle.ResetToOrigin();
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
