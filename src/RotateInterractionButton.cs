/*
 * Turns a UI button to point at a world object on screen while keeping its icon upright. Init
 * caches the cameras and components and must run before the first Update. Set or Show picks the
 * target, and Update hides the button when the target is missing. RectTrans and ButtonScript
 * expose the cached components.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateInterractionButton : MonoBehaviour
{
    public Image icon;

    Transform io_trans;
    Camera ui_camera, main_camera;
    RectTransform icon_trans, rect_trans;
    Button button;
    Vector3 tmp_vector3 = Vector3.zero, zero_vect = Vector3.zero;

    public void Init(Camera ui_camera, Camera main_camera) {
        this.ui_camera = ui_camera;
        this.main_camera = main_camera;
        icon_trans = icon.transform as RectTransform;
        rect_trans = transform as RectTransform;
        button = GetComponent<Button>();
    }

    public void Set(Transform io_trans) {
        this.io_trans = io_trans;
    }

    void Update() {
        // Equals(null) also catches a destroyed Unity object whose C# reference is still set.
        if (io_trans == null || io_trans.Equals(null)) {
            Hide();
            return;
        }

        Vector2 my_screen_pos = RectTransformUtility.WorldToScreenPoint(ui_camera, transform.position);
        Vector2 io_screen_pos = main_camera.WorldToScreenPoint(io_trans.position);
        Vector2 dif = io_screen_pos - my_screen_pos;

        // Atan2 measures from screen +x, and adding 90 turns the element's local down side toward
        // the target; for example, a target straight to the right gives 90 degrees.
        tmp_vector3.z = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg + 90.0f;

        transform.eulerAngles = tmp_vector3;
        // The icon's world rotation is set back to zero after the parent turns, so the icon stays
        // upright.
        icon_trans.eulerAngles = zero_vect;
    }

    public RectTransform RectTrans {
        get {
            return rect_trans;
        }
    }

    public Button ButtonScript {
        get {
            return button;
        }
    }

    public void Show(Transform io_trans) {
        Set(io_trans);
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }


}
