/*
 * Pulses the object's scale toward max_scale and back forever, taking time seconds each way.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleScaler : MonoBehaviour
{
    public float max_scale = 1.25f, time=2;
    void Start()
    {
        transform.DOScale(max_scale, time).SetLoops(-1, LoopType.Yoyo);
    }
}
