/*
 * Positions and toggles a second zoom camera from a viewport point. SetCameraPosition scales the
 * point by ZoomFactor on each axis and converts it through the main camera at depth ZPosition.
 * Reset returns the camera to its local origin, disables it and resets the zoom UI.
 */
using NaughtyAttributes;
using UnityEngine;

public class Zoom : MonoBehaviour
{

    public Camera ZoomCamera;
    public ZoomUI ZoomUI;

    public Vector2 ZoomFactor = new Vector2(1f, 1.6f);
    public float ZPosition = 0.0002f;

    public void Reset()
    {
        // Fields are unassigned when the editor resets the component.
        if (ZoomCamera) ResetCamera();
        if (ZoomUI) ZoomUI.Reset();
    }

    [Button(null, EButtonEnableMode.Always)]
    public void ResetCamera()
    {
        ZoomCamera.transform.localPosition = new Vector3();
        EnableCamera(false);
    }

    public void SetCameraPosition(Vector2 anchoredPosition)
    {
        // Example: the point (0.5, 0.5) with factor (1, 1.6) samples viewport (0.5, 0.8).
        var worldPos = Camera.main.ViewportToWorldPoint(new Vector3(anchoredPosition.x * ZoomFactor.x, anchoredPosition.y * ZoomFactor.y, ZPosition));
        ZoomCamera.transform.position = worldPos;
    }

    public void EnableCamera(bool enable)
    {
        ZoomCamera.enabled = enable;
    }
}
