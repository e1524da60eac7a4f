/*
 * Singleton that shows the window whose GameObject name matches and hides the rest; an unmatched
 * name hides every window.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialUIController : MonoBehaviour
{
    public static SpecialUIController Instance;
    public List<GameObject> windows;

    void Awake() {
        Instance = this;
    }

    public void Show(string window_name) {
        foreach (GameObject window in windows) {
            window.SetActive(window.name == window_name);
        }
    }
}
