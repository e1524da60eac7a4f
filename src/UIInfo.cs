/*
 * Reports whether the pointer is over a UI element of the current EventSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIInfo : MonoBehaviour
{
    public static bool UIClick {
        get {
            return EventSystem.current.IsPointerOverGameObject();
        }
    }

}
