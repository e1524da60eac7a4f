using System.Collections.Generic;
using UnityEngine;

public class SpecialUIController : MonoBehaviour
{
    public static SpecialUIController Instance;
    public List<GameObject> windows;

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Shows the window of that name and hides the others.
    /// </summary>
    public void Show(string window_name) {
        foreach (GameObject window in windows) {
            window.SetActive(window.name == window_name);
        }
    }
}
