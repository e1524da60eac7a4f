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

        // The light ends up on only when some ancestor has a PlayerScript.
        Transform temp = transform.parent;

        while (temp != null) {
            canShow = temp.GetComponent<PlayerScript>() != null;

            if (canShow) {
                break;
            }

            temp = temp.parent;
        }

        GetComponentInChildren<Light>().enabled = canShow;
    }
}
