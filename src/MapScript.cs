/*
 * Shows a map button while the player carries the map item and, when asked, draws icons over the
 * level map for chosen object ids and for the player. Start loads the map sprite for the current
 * level, reads the terrain size to scale positions, sets the button's first state from the
 * backpack, and subscribes to backpack additions and removals. ShowMap destroys the icons from the
 * last call before placing new ones, so icons never pile up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapScript : MonoBehaviour
{
    public SimpleHideShowAnimation map_button;
    public RectTransform map_image_transform;

    public List<int> objects_id_to_show;
    public Sprite player_icon;
    public GameObject map_icon_pfb;
    public InteractableObject map_io;
    public Image map_image;

    bool button_shown;
    Vector2 terain_bounds, map_bounds;
    float ratio;
    List<Image> shown_objects;

    void Start()
    {
        // The sprite key joins "Map", the level id and the tag; for example, level 2 with tag X
        // gives "Map2X".
        map_image.sprite = DefaultValues.Sprites["Map" + StaticData.LevelID + StaticData.LevelTag];
        map_bounds = map_image_transform.sizeDelta;
        terain_bounds = FindObjectOfType<Terrain>().terrainData.size;
        print(terain_bounds.x);
        ratio = terain_bounds.x / map_bounds.x;

        shown_objects = new List<Image>();
        button_shown = false;

        foreach (IORef ior in MainController.Instance.player.backpack.GetContainer()) {
            if (ior.id == map_io.ID) {
                button_shown = true;
                break;
            }
        }

        // The first state is set directly with no animation, and later changes go through
        // ShowOrHideMap and its Show/Hide tween.
        map_button.gameObject.SetActive(button_shown);

        MainController.Instance.player.backpack.OnAdd += (IORef ior)=> {
            if(ior.id == map_io.ID && !button_shown) {
                ShowOrHideMap(true);
            }
        };

        MainController.Instance.player.backpack.OnRemove += (IORef ior) => {
            // The button is hidden only when no map item is left, because the backpack can hold
            // more than one.
            if (ior.id == map_io.ID && button_shown && !MainController.Instance.player.backpack.GetContainer().Exists(x => x.id == map_io.ID)) {
                ShowOrHideMap(false);
            }
        };
    }

    void ShowOrHideMap(bool value) {
        button_shown = value;

        if (value) {
            map_button.Show();
        } else {
            map_button.Hide();
        }
    }

    public void ShowMap() {

        SpecialUIController.Instance.Show("map");

        for(int i = 0; i < shown_objects.Count; i++) {
            Destroy(shown_objects[i].gameObject);
        }

        shown_objects.Clear();

        foreach(InteractableObject obj in IOCollection.AllInteractableObjectsOnScene) {

            if (objects_id_to_show.Contains(obj.ID)) {
                AddObjetToMap(obj.icon, obj.transform.position);
            }
        }

        AddObjetToMap(player_icon, MainController.Instance.player.transform.position);
    }

    void AddObjetToMap(Sprite icon, Vector3 position) {
        GameObject new_icon = Instantiate(map_icon_pfb);
        new_icon.transform.SetParent(map_image_transform);
        new_icon.transform.localScale = Vector3.one;
        new_icon.transform.localEulerAngles = Vector3.zero;
        new_icon.transform.localPosition = Vector3.zero;

        Image image = new_icon.GetComponent<Image>();
        image.sprite = icon;

        // Both axes are divided by the terrain width. With a width of 1000 and a 500x500 map, a
        // point at x 250, z 750 gives (0.25, 0.75), then (125-250, 375-250) = (-125, 125).
        // Subtracting half the map size moves the origin to the image centre, and Abs maps
        // negative coordinates like positive ones.
        float dx = Mathf.Abs(position.x/terain_bounds.x);
        float dy = Mathf.Abs(position.z / terain_bounds.x);
        (image.transform as RectTransform).anchoredPosition = new Vector2(dx*map_bounds.x - map_bounds.x/2, dy*map_bounds.y - map_bounds.y/2);

        shown_objects.Add(image);
    }
}
