using UnityEngine;

public class MainController : MonoBehaviour
{
    public static MainController Instance;

    public PlayerScript player;
    public RotateInterractionButton inter_controller;
    public Overlay overlay;
    public Camera ui_camera, main_camera;
    public float hit_damage = 10, hit_interval = 1;

    InteractableObject process_target;
    float timer;

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Singleton holding the scene's references. After StartProcess sets a target, Update deals
    /// hit_damage to it every hit_interval seconds until BreackProcess clears it.
    /// </summary>
    void Start() {
        inter_controller.Init(ui_camera, main_camera);
    }

    public void StartProcess(InteractableObject target) {
        process_target = target;
        timer = 0;
    }

    public void BreackProcess() {
        process_target = null;
    }

    void Update() {
        if (process_target == null) {
            return;
        }

        timer += Time.deltaTime;

        if (timer < hit_interval) {
            return;
        }

        // Subtracting keeps the leftover time, so a 1.3 s frame with interval 1 leaves 0.3 s. At
        // most one hit lands per frame.
        timer -= hit_interval;
        process_target.TakeDamage(hit_damage);
    }
}
