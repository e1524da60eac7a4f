/*
 * Shows a fill bar that follows an AsyncOperation's progress each frame, and hides itself once the
 * operation reports isDone.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public NiceFillBar fill_bar;

    AsyncOperation operation;

    public void Show(AsyncOperation operation) {
        this.operation = operation;
        fill_bar.SetValue(0);
        gameObject.SetActive(true);
    }

    void Update() {
        // Before Show and after completion there is no operation to follow.
        if (operation == null) {
            return;
        }

        if (fill_bar.Value != operation.progress) fill_bar.Value = operation.progress;

        if (operation.isDone) {
            operation = null;
            gameObject.SetActive(false);
        }
    }
}
