using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game's tests start from the example's scenes. The stand-in's state is static: one class, run serially.
public class GameTests
{
    /// <summary>
    /// Every step gets the same delta, so Run(50) advances 50 × 0.02 = 1 simulated second, as does
    /// Run(4, 0.25f).
    /// </summary>
    static void Run(int frames, float delta_time = 0.02f) {
        for (int i = 0; i < frames; i++) Engine.Step(delta_time);
    }

    static InteractableObject[] All(int id) => IOCollection.AllInteractableObjectsOnScene.Where(x => x.ID == id).ToArray();
    /// <summary>
    /// Reads the clip last assigned to the sounder's source, not whether it is still playing.
    /// </summary>
    static string Sound => Sounder.Instance.source.clip.name;

    [Fact]
    public void Start_loads_the_game_behind_the_loading_screen() {
        // Cleared so that the check below shows Launch loaded the translations itself.
        Translator.Loaded = false;
        string frames = "";
        // The callback records each reported value with whether a MainController existed then; "0
        // loading, 1 loaded" means 0 arrived before the main scene was built and 1 after.
        LoadingScreen screen = Scenes.Launch(value => frames += value + (Object.FindObjectOfType<MainController>() == null ? " loading, " : " loaded")).loading_screen;
        Assert.Equal(("0 loading, 1 loaded", false), (frames, screen.gameObject.activeSelf));
        Assert.Equal((true, Languages.Ru, 1, "A", 3), (Translator.Loaded, Translator.Language, StaticData.LevelID, StaticData.LevelTag, TreeLoader.all_trees.Count));
    }

    [Fact]
    public void Clicks_raise_their_events() {
        LoadControllers start = Scenes.Launch();
        // Clicks before any handler is attached must do nothing and not throw; only the two after
        // subscribing reach the string.
        start.GroundClick();
        start.WaterClick();
        string clicks = "";
        start.OnGroundClick += () => clicks += "ground ";
        start.OnWaterClick += () => clicks += "water";
        start.GroundClick();
        start.WaterClick();
        Assert.Equal("ground water", clicks);
    }

    [Fact]
    public void Saved_trees_stay_felled_and_felled_trees_are_recorded() {
        Scenes.Launch();
        // Slot 1 is already null right after launch, so the saved felled tree is removed while
        // loading, while slot 0 still stands.
        Assert.True(TreeLoader.all_trees[1] == null && TreeLoader.all_trees[0] != null);
        Object.Destroy(TreeLoader.all_trees[2]);
        // One frame lets the destruction take effect; the list then holds the saved 1 followed by
        // the new 2.
        Run(1);
        Assert.Equal(new[] { 1, 2 }, TreeLoader.DestroyedTreesIDs);
    }

    [Fact]
    public void A_chopped_tree_drops_wood_then_falls_and_shakes_the_camera_once() {
        Scenes.Launch();
        Tree_effect effect = TreeLoader.all_trees[0].GetComponent<Tree_effect>();
        // The clone is made while destroyed is true and the flag is cleared on the original
        // afterwards, so the clone is the falling tree checked below and the original stays
        // damageable.
        effect.destroyed = true;
        Tree_effect felled = Object.Instantiate(effect);
        effect.destroyed = false;
        InteractableObject tree = effect.GetComponent<InteractableObject>();
        tree.TakeDamage(10);
        Assert.Equal("WoodChop", Sound);
        tree.TakeDamage(100);
        Run(1);
        Assert.Equal(80, felled.transform.eulerAngles.z, 2);
        Assert.Equal(2, All(Scenes.wood).Length);
        // Each wood piece must land within 2 units of the trunk horizontally (x² + z² ≤ 4) and 1
        // unit above it.
        foreach (Vector3 offset in All(Scenes.wood).Select(x => x.transform.position - tree.transform.position))
            Assert.True(offset.x * offset.x + offset.z * offset.z <= 4 && Mathf.Abs(offset.y - 1) < 1e-4f);

        Transform camera = MainController.Instance.main_camera.transform;
        Vector3 home = camera.position;
        // Tilting the tree to 90 degrees about x lets the next two frames shake the camera and
        // play TreeFall.
        tree.transform.eulerAngles = new Vector3(90, 0, 0);
        Run(2);
        Assert.True(camera.position != home && Sound == "TreeFall");
        // After another sound starts, 30 frames must return the camera home without replaying
        // TreeFall, so shake and sound happen once.
        Sounder.Instance.Play("WoodChop");
        Run(30);
        Assert.True(camera.position == home && Sound == "WoodChop");
    }

    [Fact]
    public void A_mined_rock_fills_the_backpack_with_messages_and_stays() {
        Scenes.Launch();
        MainController main = MainController.Instance;
        InteractableObject rock = All(Scenes.rock)[0];
        MessageQueue messages = Object.FindObjectOfType<MessageQueue>();
        main.player.backpack.capacity = 1;
        main.inter_controller.Show(rock.transform);
        main.StartProcess(rock);
        // Times add up: the checks come after 1 s, 3 s and 6 s of 0.25 s frames, with the backpack
        // holding a single item.
        Run(4, 0.25f);
        Assert.Equal((20f, "PickStone"), (rock.HP, Sound));
        Run(8, 0.25f);
        // By 3 s the button is hidden, the one stone fills the backpack and the queue shows
        // "added" with the stone sprite.
        Assert.False(main.inter_controller.gameObject.activeSelf);
        Assert.Equal(new[] { Scenes.stone }, main.player.backpack.GetContainer().Select(x => x.id));
        Assert.Equal(("added", "Stone"), (messages.text.text, messages.image.sprite.name));
        // By 6 s the rock's HP has gone from 20 to 30 and the message is cleared, so the rock
        // remains.
        Run(12, 0.25f);
        Assert.Equal((30f, ""), (rock.HP, messages.text.text));
    }

    [Fact]
    public void A_dead_TNT_leaves_an_explosive_that_blows_up_around_it() {
        Scenes.Launch();
        InteractableObject tnt = All(Scenes.tnt)[0];
        Vector3 place = tnt.transform.position;
        // A fruit 2 units from the TNT, given 100 HP, is the blast's target.
        InteractableObject target = IOCollection.Build(Scenes.fruit, place + new Vector3(2, 0, 0)).GetComponent<InteractableObject>();
        target.HP = 100;
        tnt.TakeDamage(100);
        // After 0.5 s the TNT compares equal to null as a destroyed object, and an explosive
        // stands where it was.
        Run(1, 0.5f);
        TNT_Effect explosive = Object.FindObjectOfType<TNT_Effect>();
        Assert.True(tnt == null && explosive.transform.position == place);
        // By 3 s the explosive is replaced by an Explosion clone and the target has lost 64 of 100
        // HP, leaving 36 after rounding; two more seconds remove the clone.
        Run(5, 0.5f);
        Assert.True(explosive == null && Object.FindObjectsOfType<Transform>().Any(x => x.name == "Explosion(Clone)"));
        Assert.Equal((36, "Explosion"), (Mathf.RoundToInt(target.HP), Sound));
        Run(4, 0.5f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), x => x.name == "Explosion(Clone)");
    }

    [Fact]
    public void The_garden_bed_grows_one_product_at_a_time() {
        Scenes.Launch();
        // Five 10-second steps give 50 s, yet Single demands exactly one fruit, so products don't
        // pile up; it sits at the bed's position.
        Run(5, 10);
        InteractableObject product = All(Scenes.fruit).Single();
        Assert.True(product.transform.position == Object.FindObjectOfType<GardenBed>().transform.position);
        Object.Destroy(product.gameObject);
        // After removal no fruit appears within 20 s, but one does within 40 s.
        Run(2, 10);
        Assert.Empty(All(Scenes.fruit));
        Run(2, 10);
        Assert.Single(All(Scenes.fruit));
    }

    [Fact]
    public void The_map_button_follows_the_map_item_and_the_map_shows_fresh_icons() {
        Scenes.Launch();
        MapScript map = Object.FindObjectOfType<MapScript>();
        Backpack backpack = MainController.Instance.player.backpack;
        Assert.True(map.map_image.sprite.name == "Map1A" && !map.map_button.gameObject.activeSelf);
        // The button shows at once when the map item is added but hides only after a frame when it
        // is removed.
        backpack.Add(new IORef(Scenes.map));
        Assert.True(map.map_button.gameObject.activeSelf);
        backpack.Remove(new IORef(Scenes.map));
        Run(1, 1);
        Assert.False(map.map_button.gameObject.activeSelf);

        // Two calls must not double the icons: after a frame the panel is active with exactly
        // five, the fifth being the player's at (0, -50).
        map.ShowMap();
        map.ShowMap();
        Run(1);
        Assert.True(map.map_image_transform.parent.gameObject.activeSelf && map.map_image_transform.childCount == 5);
        RectTransform player = map.map_image_transform.GetChild(4) as RectTransform;
        Assert.Equal(("PlayerIcon", new Vector2(0, -50)), (player.GetComponent<Image>().sprite.name, player.anchoredPosition));
    }

    [Fact]
    public void The_interaction_button_points_at_its_target_and_hides_without_one() {
        Scenes.Launch();
        RotateInterractionButton button = MainController.Instance.inter_controller;
        GameObject target = new GameObject();
        // The target is offset (5, 0, 10) from the camera and the button sits at the screen
        // centre.
        target.transform.position = MainController.Instance.main_camera.transform.position + new Vector3(5, 0, 10);
        button.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        button.Show(target.transform);
        Run(1);
        // The button turns 90 degrees about z while its icon's up still matches world up; losing
        // the target, or having none, hides the button.
        Assert.True(Mathf.Abs(button.transform.eulerAngles.z - 90) < 0.01f && button.icon.transform.up == Vector3.up);
        Object.Destroy(target);
        Run(2);
        Assert.False(button.gameObject.activeSelf);
        button.Show(null);
        Run(1);
        Assert.False(button.gameObject.activeSelf);
    }

    [Fact]
    public void A_torch_lights_only_in_the_players_hands() {
        Scenes.Launch();
        TorchScript torch = MainController.Instance.player.GetComponentInChildren<TorchScript>();
        // The clone is outside the player's hierarchy, so after a frame only the held torch has
        // its light on.
        TorchScript dropped = Object.Instantiate(torch);
        Run(1);
        Assert.True(torch.GetComponent<Light>().enabled && !dropped.GetComponent<Light>().enabled);
    }

    /// <summary>
    /// xUnit builds a new instance per test, so Engine.Clear runs before every test, the
    /// launched-scene tests above included.
    /// </summary>
    public GameTests() => Engine.Clear();

    static T Make<T>(float x = 0, float y = 0, float z = 0) where T : Component, new() {
        GameObject obj = new GameObject(typeof(T).Name);
        obj.transform.position = new Vector3(x, y, z);
        // Returns a component the object already has, such as its Transform, and adds one only
        // when GetComponent finds none.
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }

    [Fact]
    public void Highlight_outlines_pulses_recolours_and_restores() {
        MeshRenderer renderer = Make<MeshRenderer>();
        Material original = new Material((Shader)null);
        renderer.sharedMaterials = [original];
        HighlightScript highlight = renderer.gameObject.AddComponent<HighlightScript>();
        // Switched off and on before Draw, so the highlight is checked after a full disable and
        // enable cycle.
        renderer.gameObject.SetActive(false);
        renderer.gameObject.SetActive(true);
        renderer.transform.localScale = Vector3.one * 2;
        highlight.Draw();
        Material outlined = renderer.sharedMaterials[0];
        Assert.Equal(("Highlight", "Outlined_Diffuse_Bumped", Color.yellow, 0.005f),
            (outlined.name, outlined.shader.name, outlined.GetColor("_OutlineColor"), outlined.GetFloat("_Outline")));
        // After Draw the outline is yellow and 0.005 wide; whole-second steps then read 0.014,
        // 0.018 and 0.014, a pulse compared to five decimals.
        foreach (float width in new[] { 0.014f, 0.018f, 0.014f }) {
            Engine.Step(1);
            Assert.Equal(width, outlined.GetFloat("_Outline"), 5);
        }
        highlight.my_color = Color.cyan;
        highlight.UpdateColor();
        Assert.Equal(Color.cyan, renderer.sharedMaterials[0].GetColor("_OutlineColor"));
        // Disabling must put back the very material instance used before, not a copy.
        renderer.gameObject.SetActive(false);
        Assert.Same(original, renderer.sharedMaterials[0]);
    }

    [Fact]
    public void The_fill_bar_clamps_and_eases_main_then_aux() {
        NiceFillBar bar = Make<NiceFillBar>();
        bar.main_fill = Make<Image>();
        bar.aux_fill = Make<Image>();
        bar.animation_speed = 2;
        // SetValue moves both fills to 0.2 at once, while Value clamps -1 to 0 and leaves both
        // fills as they are for now.
        bar.SetValue(0.2f);
        bar.Value = -1;
        Assert.Equal((0.2f, 0.2f, 0f), (bar.main_fill.fillAmount, bar.aux_fill.fillAmount, bar.Value));
        // Clamped to 1; after one 0.02 s frame only the main fill has risen, aux waits at 0.2, and
        // 500 frames (10 s) bring both to 1.
        bar.Value = 2;
        Run(1);
        Assert.True(bar.Value == 1 && bar.main_fill.fillAmount > 0.2f && bar.aux_fill.fillAmount == 0.2f);
        Run(500);
        Assert.Equal((1f, 1f), (bar.main_fill.fillAmount, bar.aux_fill.fillAmount));
    }

    [Fact]
    public void Player_sounds_walk_act_and_take_damage_without_cutting_off() {
        PlayerSounds sounds = Make<PlayerSounds>();
        // Each clip has 10 samples at 10 Hz, so it lasts 1 second; walk and the first damage clip
        // are the same Jump clip.
        AudioClip jump = sounds.walk = AudioClip.Create("Jump", 10, 1, 10, false);
        sounds.take_damage = [jump, AudioClip.Create("Ouch", 10, 1, 10, false)];
        sounds.action_sounds = [new PlayerSounds.ActionSounds { ActionName = "Jump", Clip = jump }];
        sounds.walk_src = sounds.action_src = sounds.gameObject.AddComponent<AudioSource>();
        sounds.take_damage_src = sounds.gameObject.AddComponent<AudioSource>();
        Run(1);
        // A speed of 0.5 at once gives the walk clip at volume 0.5.
        sounds.Speed = 0.5f;
        Assert.Equal((jump, 0.5f), (sounds.walk_src.clip, sounds.walk_src.volume));
        sounds.PlayAction("Jump");
        Engine.Step(1);
        // An unknown action one second into Jump must leave that clip playing.
        sounds.PlayAction("Unknown");
        Assert.True(sounds.action_src.isPlaying && sounds.action_src.clip == jump);
        sounds.TakeDamage();
        AudioClip first = sounds.take_damage_src.clip;
        // Twenty more hits must not swap the damage clip, so damage sounds don't cut each other
        // off.
        for (int i = 0; i < 20; i++) sounds.TakeDamage();
        Assert.Same(first, sounds.take_damage_src.clip);
    }

    [Fact]
    public void A_projectile_waits_for_init_then_hits_its_target_once() {
        Projective projectile = Make<Projective>();
        int hits = 0;
        // A frame passes before Init, so the projectile has to wait for it.
        Engine.Step(1);
        projectile.Init(Vector3.zero, Make<Transform>(10), 4, () => hits++);
        // Flying from the origin to x = 10 means facing +x, a yaw of 90 degrees.
        Assert.Equal(90, projectile.transform.eulerAngles.y, 3);
        Engine.Step(1);
        // At 4 units per second the 10-unit trip ends during the third second; after 4 s the
        // callback has run exactly once and the projectile is gone.
        Assert.True(projectile.transform.position == new Vector3(4, 0, 0) && hits == 0);
        Run(3, 1);
        Assert.True(hits == 1 && projectile == null);
    }

    [Fact]
    public void Show_grows_and_hide_shrinks_then_deactivates() {
        SimpleHideShowAnimation panel = Make<SimpleHideShowAnimation>();
        panel.gameObject.SetActive(false);
        // Half scale after 0.25 s fits a linear 0.5-second show animation, and showing reactivates
        // the panel.
        panel.Show();
        Engine.Step(0.25f);
        Assert.True(panel.gameObject.activeSelf && panel.transform.localScale == Vector3.one * 0.5f);
        Engine.Step(0.25f);
        // Hide from full scale gives half scale after 0.25 s, then zero and inactive after 0.5 s.
        panel.Hide();
        Engine.Step(0.25f);
        Assert.True(panel.gameObject.activeSelf && panel.transform.localScale == Vector3.one * 0.5f);
        Engine.Step(0.25f);
        Assert.True(!panel.gameObject.activeSelf && panel.transform.localScale == Vector3.zero);
        // Hide then Show at once ends shown at full scale, so the later call wins.
        panel.Hide();
        panel.Show();
        Engine.Step(0.5f);
        Assert.True(panel.gameObject.activeSelf && panel.transform.localScale == Vector3.one);
    }

    [Fact]
    public void The_scaler_pulses_forever() {
        SimpleScaler scaler = Make<SimpleScaler>();
        // A zero-length first step starts the scaler without moving time.
        Engine.Step(0);
        // Times add up to 2, 4 and 5 s: the scale rises 1 → 1.25 over 2 s and falls back over 2,
        // so one second into the next rise it is 1.125.
        foreach ((float time, float scale) in new[] { (2f, 1.25f), (2f, 1f), (1f, 1.125f) }) {
            Engine.Step(time);
            Assert.Equal(scale, scaler.transform.localScale.x, 4);
        }
    }

    /// <summary>
    /// A flat box size × 2 × size centred on the point, so its top is at y + 1 and its bottom at y
    /// - 1.
    /// </summary>
    static BoxCollider Ground(int layer, float x, float y, float z, float size) {
        BoxCollider ground = Make<BoxCollider>(x, y, z);
        ground.gameObject.layer = layer;
        ground.size = new Vector3(size, 2, size);
        return ground;
    }

    [Fact]
    public void The_generator_keeps_to_the_ground_below_or_above() {
        Ground(8, 0, 0, 0, 10);
        Generator generator = Make<Generator>(2, 5, 3);
        generator.ground = 1 << 8;
        // Over the 10-wide ground at the origin the generator drops from 5 to the top at 1, and
        // from -60 rises to the bottom face at -1, the first face met from below.
        foreach ((float from, float to) in new[] { (5f, 1f), (-60f, -1f) }) {
            generator.transform.position = new Vector3(2, from, 3);
            Engine.Step(1);
            Assert.True(generator.transform.position == new Vector3(2, to, 3));
        }
        generator.attach = false;
        generator.transform.position = Vector3.one * 5;
        Engine.Step(1);
        Assert.True(generator.transform.position == Vector3.one * 5);
    }

    static ContentBrush Brush() {
        // A 100-wide layer-8 ground centred at y = -1, so its top is at 0 and it spans -50 to 50
        // in x and z.
        Ground(8, 0, -1, 0, 100);
        ContentBrush brush = Make<ContentBrush>();
        // The ground mask covers layers 8 and 9, while layer holds only 1 << 8, for which created
        // objects are expected on layer 8.
        brush.ground = 1 << 8 | 1 << 9;
        brush.layer = 1 << 8;
        brush.Range = 5;
        brush.ContentParent = Make<Transform>();
        brush.newcontentsContainer = [];
        brush.content = [new ContentObjects { source = new GameObject("Rock") }];
        brush.content[0].source.transform.eulerAngles = new Vector3(0, 45, 0);
        return brush;
    }

    [Fact]
    public void The_brush_places_copies_on_its_ground_layer_only() {
        ContentBrush brush = Brush();
        GameObject placed = new GameObject(), big = new GameObject(), random = new GameObject();
        brush.AddContent(false, placed, 0);
        // The copy takes the source's name and 45-degree yaw at scale 1, sits 0.1 above the ground
        // top and hangs under ContentParent.
        Assert.Equal(("Rock", 45, 1), (placed.name, Mathf.RoundToInt(placed.transform.eulerAngles.y), placed.transform.localScale.x));
        Assert.True(placed.transform.position == new Vector3(0, 0.1f, 0) && placed.transform.parent == brush.ContentParent);
        brush.AddContent(true, big, 0);
        ContentObjects content = brush.content[0];
        content.randomize_rotation = content.randomize_scale = brush.SetLayerToCreatedObject = true;
        content.min_rotation = Vector3.one * 5;
        content.max_rotaion = Vector3.one * 10;
        // With randomising on, each angle falls between 5 and 10 with rounding slack and the scale
        // between 1 and 3; passing true made big three times as large.
        brush.AddContent(false, random, 0);
        Vector3 angles = random.transform.eulerAngles;
        Assert.All(new[] { angles.x, angles.y, angles.z }, x => Assert.InRange(x, 4.99f, 10.01f));
        Assert.InRange(random.transform.localScale.x, 1, 3);
        Assert.Equal((3f, 8), (big.transform.localScale.x, random.layer));
        Assert.Equal(new[] { placed, big, random }, brush.newcontentsContainer);

        StringWriter errors = new();
        System.Console.SetError(errors);
        // No ground lies under (500, 0, 500), and the layer-9 box added next is outside
        // brush.layer, so both attempts log an error and neither is listed.
        brush.transform.position = new Vector3(500, 0, 500);
        brush.AddContent(false, new GameObject(), 0);
        Ground(9, 500, 0, 500, 2);
        brush.AddContent(false, new GameObject(), 0);
        Assert.Equal((2, 3), (errors.ToString().Split('\n').Length - 1, brush.newcontentsContainer.Count));
    }

    [Fact]
    public void The_brush_erases_named_colliders_in_range_only() {
        ContentBrush brush = Brush();
        // near and far share the name Rock but only near is within Range 5; other sits beside near
        // under its default name, and bare has no collider.
        BoxCollider near = Make<BoxCollider>(1, 0, 1), far = Make<BoxCollider>(50, 0, 0), other = Make<BoxCollider>(1, 0, 1);
        near.name = far.name = "Rock";
        GameObject bare = new GameObject("Rock");
        brush.newcontentsContainer.Add(near.gameObject);
        brush.RemoveContent();
        // Only near is destroyed, and it is dropped from the list too.
        Assert.True(near == null && far != null && other != null && bare != null && brush.newcontentsContainer.Count == 0);
    }

    [Fact]
    public void The_brush_undoes_the_newest_placement_until_the_list_is_cleared() {
        ContentBrush brush = Brush();
        // Cancel on an empty list must do nothing.
        brush.Cancel();
        GameObject first = new GameObject(), second = new GameObject();
        brush.AddContent(false, first, 0);
        brush.AddContent(false, second, 0);
        brush.Cancel();
        Assert.True(second == null && first != null);
        // After ClearList, Cancel has nothing to undo, so the first copy survives.
        brush.ClearList();
        brush.Cancel();
        Assert.True(first != null && brush.newcontentsContainer.Count == 0);
    }

    [Fact]
    public void The_pointer_is_over_the_UI_only_on_an_active_image() {
        Make<UnityEngine.EventSystems.EventSystem>();
        Image image = new GameObject("Image", typeof(RectTransform)).AddComponent<Image>();
        image.transform.position = new Vector3(100, 100, 0);
        (image.transform as RectTransform).sizeDelta = new Vector2(50, 20);
        // The 50 × 20 rect around (100, 100) has half-sizes 25 and 10; the pointer is 20 and 5
        // from the centre, so it is over the image.
        Input.mousePosition = new Vector3(120, 105, 0);
        Assert.True(UIInfo.UIClick);
        image.gameObject.SetActive(false);
        Assert.False(UIInfo.UIClick);
        image.gameObject.SetActive(true);
        // At x = 130 the pointer is 30 from the centre, past the half-width of 25.
        Input.mousePosition = new Vector3(130, 105, 0);
        Assert.False(UIInfo.UIClick);
    }
}
