// The engine's part (Unity can't run here): the scenes are built in code, as their scene files would
// fill them, and the frames are run as Unity would run them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Item IDs used by the scenes and prefabs. ground_layer is the layer number given to the
    /// ground collider, and becomes the trees' ground mask 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int ground_layer = 8, wood = 1, stone = 2, map = 3, fruit = 4, tnt = 5, rock = 6, tree = 10;

    /// <summary>
    /// Builds the Start scene and runs frames until Game has loaded. It then prints the state the
    /// controllers and loaders left behind: the level, the kept and destroyed tree IDs, the map
    /// sprite's name and the backpack's item IDs.
    /// </summary>
    static void Main() {
        Launch(progress => Console.WriteLine("Loading: " + progress));
        Console.WriteLine("Level: " + StaticData.LevelID + " " + StaticData.LevelTag);
        Console.WriteLine("Trees kept: " + string.Join(", ", TreeLoader.all_trees.Where(x => x.Value != null).Select(x => x.Key)));
        Console.WriteLine("Trees destroyed: " + string.Join(", ", TreeLoader.DestroyedTreesIDs));
        Console.WriteLine("Map sprite: " + UnityEngine.Object.FindObjectOfType<MapScript>().map_image.sprite.name);
        Console.WriteLine("Backpack: " + string.Join(", ", MainController.Instance.player.backpack.GetContainer().Select(x => x.id)));
    }

    // Runs frames until the Game scene has loaded and started.
    public static LoadControllers Launch(Action<float> progress = null) {
        // Kills the objects, pending destroys and queued actions left by an earlier launch, and
        // resets the clock, so repeated calls start from time zero.
        Engine.Clear();
        // Registered before BuildStart activates the Start root, because components wake during
        // that call and may already ask for the Game scene.
        SceneManager.Register("Game", BuildGame);
        LoadControllers controllers = BuildStart();

        // Each step advances 0.02 s, and progress gets the bar's value after every frame. The loop
        // ends once LoadingScreen.Update hides the screen, which it does when its operation
        // reports isDone.
        do {
            Engine.Step(0.02f);
            progress?.Invoke(controllers.loading_screen.fill_bar.Value);
        } while (controllers.loading_screen.gameObject.activeSelf);

        // One more frame lets behaviours that became active mid-frame run Start, since the engine
        // starts only behaviours found running at the beginning of a step.
        Engine.Step(0.02f);
        return controllers;
    }

    // The first scene, of a saved game in which tree 1 has been felled.
    public static LoadControllers BuildStart() {
        // The save lists tree 1 as destroyed. It is set before the root is activated, so
        // components waking in this scene can already read it.
        StaticData.level_data = new LevelData { destroyed_trees = { 1 } };
        Transform root = Root("Start");

        LoadControllers controllers = Add<LoadControllers>("LoadControllers", root);
        controllers.level = 1;
        controllers.level_tag = "A";
        controllers.loading_screen = AddUI<LoadingScreen>("LoadingScreen", root);
        // The bar is a child of the loading screen, so hiding the screen also deactivates the
        // bar's behaviours.
        NiceFillBar bar = controllers.loading_screen.fill_bar = AddUI<NiceFillBar>("Bar", controllers.loading_screen.transform);
        bar.animation_speed = 2;
        bar.main_fill = AddUI<Image>("Main", bar.transform);
        bar.aux_fill = AddUI<Image>("Aux", bar.transform);

        controllers.tree_loader = Add<TreeLoader>("Trees", root);
        // Three trees stand at x = 20, 40 and 60 with z = 20. Each is a collider 5 high whose drop
        // list holds two wood.
        for (int i = 0; i < 3; i++) {
            InteractableObject io = Item(controllers.tree_loader.transform, tree, "Tree", 20 + 20 * i, 20, 5);
            io.gather_info.drop.AddRange([wood, wood]);
            Tree_effect effect = io.gameObject.AddComponent<Tree_effect>();
            // The fall effect turns by 80 degrees about z and looks for ground only on layer 8.
            effect.add_rotation = new Vector3(0, 0, 80);
            effect.ground_mask = 1 << ground_layer;
        }

        // A 2-high box centred at y = -1 puts the ground's top at y = 0 and covers x and z from 0
        // to 100.
        BoxCollider ground = Add<BoxCollider>("Ground", root, 50, -1, 50);
        ground.gameObject.layer = ground_layer;
        ground.size = new Vector3(100, 2, 100);
        Add<Terrain>("Terrain", root).terrainData.size = new Vector3(100, 10, 100);

        // Activating the root wakes every component in one pass, after all fields above have been
        // set.
        root.gameObject.SetActive(true);
        return controllers;
    }

    public static void BuildGame() {
        Transform root = Root("Game"), prefabs = Root("Prefabs");
        // Prefabs is inactive itself, so it stays inactive after the Game root is activated. Its
        // templates therefore never wake, and FindObjectsOfType skips them. Their Instantiate
        // copies are top-level and active, so they wake at once.
        prefabs.SetParent(root);

        TNT_Effect explosive = Add<TNT_Effect>("Explosive", prefabs);
        explosive.explosion = Add<Transform>("Explosion", prefabs).gameObject;
        explosive.time_to_explode = 3;
        IOCollection collection = Add<IOCollection>("IOCollection", root);
        // List order matters: index 2 is the map item and index 3 the fruit, which MapScript and
        // GardenBed read below.
        collection.prefabs = [
            Item(prefabs, wood, "Wood"), Item(prefabs, stone, "Stone"), Item(prefabs, map, "MapItem"), Item(prefabs, fruit, "Fruit"), Item(prefabs, tnt, "TNT")
        ];
        // Only the TNT prefab (index 4) gets a TNT_Effect, linked to the Explosive template, which
        // holds the explosion object and a fuse of 3.
        collection.prefabs[4].gameObject.AddComponent<TNT_Effect>().exlosive = explosive.gameObject;

        MainController main = Add<MainController>("MainController", root);
        main.player = Add<PlayerScript>("Player", root, 50, 0, 25);
        main.player.backpack = main.player.gameObject.AddComponent<Backpack>();
        main.player.gameObject.AddComponent<PlayerSounds>().walk_src = main.player.gameObject.AddComponent<AudioSource>();
        // The torch light is a child of the player, 0.5 to the side and 1 up, so it moves with the
        // player.
        Add<Light>("Torch", main.player.transform, 0.5f, 1, 0).gameObject.AddComponent<TorchScript>();

        main.inter_controller = AddUI<RotateInterractionButton>("InteractionButton", root);
        main.inter_controller.gameObject.AddComponent<Button>();
        main.inter_controller.icon = AddUI<Image>("Icon", main.inter_controller.transform);
        main.inter_controller.gameObject.SetActive(false);
        main.overlay = Add<Overlay>("Overlay", root);
        // One camera serves as both the main camera and the overlay's shake target. ui_camera is
        // never set, so MainController.Start passes null for it.
        main.main_camera = main.overlay.overlay_camera = Add<Camera>("Camera", main.overlay.transform, 50, 20, -20);

        Sounder sounder = Add<Sounder>("Sounder", root);
        sounder.source = sounder.gameObject.AddComponent<AudioSource>();
        // Each sound is a one-second clip (44100 samples at 44100 Hz), named for the action that
        // Sounder.Play looks up.
        sounder.sounds = new[] { "Explosion", "PickStone", "WoodChop", "TreeFall" }
            .Select(x => new PlayerSounds.ActionSounds { ActionName = x, Clip = AudioClip.Create(x, 44100, 1, 44100, false) }).ToArray();

        SpecialUIController special_ui = Add<SpecialUIController>("SpecialUI", root);
        RectTransform map_window = AddUI<RectTransform>("map", special_ui.transform);
        // The map window starts hidden. SpecialUIController.Show("map") turns it on by matching
        // this GameObject's name.
        map_window.gameObject.SetActive(false);
        special_ui.windows = [map_window.gameObject];

        MessageQueue messages = Add<MessageQueue>("Messages", root);
        messages.text = AddUI<Text>("Text", messages.transform);
        messages.image = AddUI<Image>("Icon", messages.transform);

        Add<DefaultValues>("DefaultValues", root).sprites = [new Sprite { name = "Map1A" }];
        MapScript map_script = Add<MapScript>("Map", root);
        map_script.map_button = AddUI<SimpleHideShowAnimation>("MapButton", root);
        // The map image is 200 by 200 and sits inside the map window.
        map_script.map_image = AddUI<Image>("MapImage", map_window, 200);
        map_script.map_image_transform = map_script.map_image.transform as RectTransform;
        map_script.objects_id_to_show = [rock, tnt, tree];
        map_script.player_icon = new Sprite { name = "PlayerIcon" };
        map_script.map_icon_pfb = AddUI<Image>("MapIcon", prefabs).gameObject;
        map_script.map_io = collection.prefabs[2];
        Add<EventSystem>("EventSystem", root);

        // A rock one unit high at (60, 0, 40), whose drop list holds stone and a map.
        InteractableObject stone_rock = Item(root, rock, "Rock", 60, 40);
        stone_rock.gather_info.drop.AddRange([stone, map]);
        stone_rock.gameObject.AddComponent<Mine_effect>();
        GardenBed bed = Add<GardenBed>("GardenBed", root, 40, 0, 60);
        bed.product = collection.prefabs[3];
        bed.time_to_grow = 30;

        root.gameObject.SetActive(true);
        // Built after activation because IOCollection.Build needs the static instance that
        // IOCollection's Awake sets, and Awake runs only once the root is active. The clone lands
        // at (80, 0, 80).
        IOCollection.Build(tnt, new Vector3(80, 0, 80));
    }

    // Built inactive, so that nothing runs before the scene is filled.
    static Transform Root(string name) {
        GameObject root = new GameObject(name);
        root.SetActive(false);
        return root.transform;
    }

    /// <summary>
    /// Creates a named child at a local position. Extra types go to the GameObject constructor,
    /// which uses a Transform subtype among them, such as RectTransform, as the transform. When T
    /// is already present, as with Transform, that component is returned instead of a second one
    /// being added.
    /// </summary>
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0, params Type[] types) where T : Component, new() {
        GameObject obj = new GameObject(name, types);
        obj.transform.SetParent(parent);
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }

    static T AddUI<T>(string name, Transform parent, float size = 0) where T : Component, new() {
        // RectTransform is requested at creation so the transform really is one and the cast below
        // succeeds. A size of 0 leaves sizeDelta at zero.
        T component = Add<T>(name, parent, 0, 0, 0, typeof(RectTransform));
        (component.transform as RectTransform).sizeDelta = new Vector2(size, size);
        return component;
    }

    /// <summary>
    /// Builds a collider-backed item whose box stands on its origin: a height of 5 spans y 0 to 5
    /// with its center at 2.5. Every item starts at 30 of 30 HP, with a sprite named after it and
    /// an empty drop list.
    /// </summary>
    static InteractableObject Item(Transform parent, int id, string name, float x = 0, float z = 0, float height = 1) {
        BoxCollider box = Add<BoxCollider>(name, parent, x, 0, z);
        box.size = new Vector3(1, height, 1);
        box.center = new Vector3(0, height / 2, 0);
        InteractableObject io = box.gameObject.AddComponent<InteractableObject>();
        io.ID = id;
        io.HP = io.MaxHP = 30;
        io.icon = new Sprite { name = name };
        io.gather_info = new GatherInfo();
        return io;
    }
}
