/*
 * Pops an object in and out with DOTween. Show stops running tweens, activates the object and
 * scales it from 0 to 1. Hide scales it from 1 to 0 and then deactivates it.
 */
using UnityEngine;

using DG.Tweening;

public class SimpleHideShowAnimation : MonoBehaviour {
    public float show_time = 0.5f;

    public void Show() {
        transform.DOKill();
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        transform.DOScale(1, show_time);
    }

    public void Hide() {
        transform.localScale = Vector3.one;
        transform.DOScale(0, show_time).OnComplete(()=> {
            gameObject.SetActive(false);
        });
    }


}
