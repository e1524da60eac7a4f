using UnityEngine;
using DG.Tweening;

public class Overlay : MonoBehaviour
{
    public Camera overlay_camera;

    /// <summary>
    /// The shake puts the camera back where it was when it ends.
    /// </summary>
    public void ShakeCamera(float duration, float strength) {
        overlay_camera.transform.DOShakePosition(duration, strength);
    }
}
