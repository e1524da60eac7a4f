/*
 * Turns on the child light only when some ancestor has a PlayerScript, as when the torch is held.
 * enable_once switches the light on first, but the ancestor check below sets its final state.
 */
using UnityEngine;

public class TorchScript : MonoBehaviour
{
    public bool enable_once;

    void Start()
    {
        if (enable_once) {
            GetComponentInChildren<Light>().enabled = true;
            enable_once = false;
        }

        bool canShow = false;

        Transform ancestor = transform.parent;

        while (ancestor != null) {
            // The walk stops at the first ancestor that has a PlayerScript, and a torch with no
            // such ancestor leaves canShow false.
            canShow = ancestor.GetComponent<PlayerScript>() != null;

            if (canShow) {
                break;
            }

            ancestor = ancestor.parent;
        }

        GetComponentInChildren<Light>().enabled = canShow;
    }
}
