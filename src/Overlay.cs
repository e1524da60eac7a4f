/*
 * Shakes the overlay camera's position through DOTween for a given duration and strength.
 */
using UnityEngine;
using DG.Tweening;

public class Overlay : MonoBehaviour
{
    public Camera overlay_camera;

    public void ShakeCamera(float duration, float strength) {
        overlay_camera.transform.DOShakePosition(duration, strength);
    }
}
