/*
 * Starts a level. It sets up the translator in Russian if no language is loaded yet, stores the
 * level id and tag in StaticData, lets the tree loader remove trees already destroyed, then loads
 * the Game scene additively behind the loading screen. GroundClick and WaterClick pass clicks on
 * to their events when there are subscribers.
 */
using UnityEngine;

public class LoadControllers : MonoBehaviour
{
    public int level;
    public string level_tag;
    public GameObject camera_to_destroy;
    public event System.Action OnWaterClick, OnGroundClick;
    public Transform default_scene_objects, realtime_scene_objects, enemy_parent;
    public Transform[] default_player_position;

    public Light sun;
    public TreeLoader tree_loader;
    public LoadingScreen loading_screen;

    void Start()
    {
        if(!Translator.Loaded)
            Translator.Init(Languages.Ru);

        StaticData.LevelID = level;
        StaticData.LevelTag = level_tag;
        tree_loader.Init();

        loading_screen.Show(UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Game", UnityEngine.SceneManagement.LoadSceneMode.Additive));
    }

    public void GroundClick() {

        // The null check skips raising the event when no one has subscribed.
        if (OnGroundClick != null) {
            OnGroundClick();
        }
    }

    public void WaterClick() {

        if (OnWaterClick != null) {
            OnWaterClick();
        }
    }
}
