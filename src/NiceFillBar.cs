/*
 * Animates a fill bar in two stages. Setting Value clamps the target to 0..1 and starts an
 * animation in which main_fill eases to the target first, then aux_fill follows. SetValue jumps
 * both fills at once and stops any animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class NiceFillBar : MonoBehaviour
{
    public Image main_fill, aux_fill;
    public float animation_speed;

    float value;
    bool animating, main_fill_animated;
    float smooth_duration;
    float current_animation_speed;

    void Update() {
        if (!animating) {
            return;
        }

        if (main_fill_animated) {
            smooth_duration += Time.deltaTime;
            // smooth_duration grows each frame and is passed as the smoothing time, so easing
            // slows as the stage goes on; animation_speed caps the speed.
            aux_fill.fillAmount = Mathf.SmoothDamp(aux_fill.fillAmount, value, ref current_animation_speed, smooth_duration, animation_speed);
            // The fill snaps to the target once it is within 0.02, because SmoothDamp only comes
            // close to the target.
            if (Mathf.Abs(aux_fill.fillAmount - value) < 0.02f) {
                aux_fill.fillAmount = value;
                animating = false;
                main_fill_animated = false;
            }

        } else {
            smooth_duration += Time.deltaTime;
            main_fill.fillAmount = Mathf.SmoothDamp(main_fill.fillAmount, value, ref current_animation_speed, smooth_duration, animation_speed);
            if (Mathf.Abs(main_fill.fillAmount - value) < 0.02f) {
                main_fill.fillAmount = value;
                main_fill_animated = true;
                smooth_duration = 0;
                // Timer and speed are reset so the aux stage starts fresh, as the main stage did.
                current_animation_speed = animation_speed;
            }
        }
    }

    public void SetValue(float val) {
        value = val;
        main_fill.fillAmount = val;
        aux_fill.fillAmount = val;
        animating = false;
    }

    public float Value {
        get {
            return value;
        }
        set {
            this.value = Mathf.Clamp(value, 0, 1);
            animating = true;
            current_animation_speed = animation_speed;
            smooth_duration = 0;
            main_fill_animated = false;
        }
    }
}
