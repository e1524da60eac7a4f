using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The game's jobs start from the example's scenes; the stand-in's state is static, so all tests are
// in one class and run serially.
public partial class Jobs
{
    static void Run(int frames, float delta_time = 0.02f) {
        for (int i = 0; i < frames; i++) Engine.Step(delta_time);
    }

    static InteractableObject[] All(int id) => IOCollection.AllInteractableObjectsOnScene.Where(x => x.ID == id).ToArray();
    static string Sound => Sounder.Instance.source.clip.name;

    [Fact]
    public void Start_loads_the_game_behind_the_loading_screen() {
        Translator.Loaded = false;
        Engine.Clear();
        UnityEngine.SceneManagement.SceneManager.Register("Game", Scenes.BuildGame);
        LoadingScreen screen = Scenes.BuildStart().loading_screen;
        Run(1);
        Assert.Equal((true, Languages.Ru, 1, "A", 3), (Translator.Loaded, Translator.Language, StaticData.LevelID, StaticData.LevelTag, TreeLoader.all_trees.Count));
        Assert.True(screen.gameObject.activeSelf && Object.FindObjectOfType<MainController>() == null);
        Run(1);
        Assert.True(!screen.gameObject.activeSelf && Object.FindObjectOfType<MainController>() != null && screen.fill_bar.Value == 1);
    }

    [Fact]
    public void Clicks_raise_their_events() {
        LoadControllers start = Scenes.Launch();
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
        Assert.True(TreeLoader.all_trees[1] == null && TreeLoader.all_trees[0] != null);
        Object.Destroy(TreeLoader.all_trees[2]);
        Run(1);
        Assert.Equal(new[] { 1, 2 }, TreeLoader.DestroyedTreesIDs);
    }

    [Fact]
    public void A_chopped_tree_drops_wood_then_falls_and_shakes_the_camera_once() {
        Scenes.Launch();
        Tree_effect effect = TreeLoader.all_trees[0].GetComponent<Tree_effect>();
        effect.destroyed = true;
        Tree_effect felled = Object.Instantiate(effect);
        felled.transform.position = Vector3.up * 50;
        effect.destroyed = false;
        InteractableObject tree = effect.GetComponent<InteractableObject>();
        tree.TakeDamage(10);
        Assert.Equal("WoodChop", Sound);
        tree.TakeDamage(100);
        Run(1);
        Assert.Equal(80, felled.transform.eulerAngles.z, 2);
        Assert.Equal(2, All(Scenes.wood).Length);
        foreach (Vector3 offset in All(Scenes.wood).Select(x => x.transform.position - tree.transform.position))
            Assert.True(offset.x * offset.x + offset.z * offset.z <= 4 && Mathf.Abs(offset.y - 1) < 1e-4f);

        Transform camera = MainController.Instance.main_camera.transform;
        Vector3 home = camera.position;
        Run(1);
        Assert.True(camera.position == home && Sound == "WoodChop");
        tree.transform.eulerAngles = new Vector3(90, 0, 0);
        Run(2);
        Assert.True(camera.position != home && Sound == "TreeFall");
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
        Run(4, 0.25f);
        Assert.Equal((20f, "PickStone"), (rock.HP, Sound));
        Run(8, 0.25f);
        Assert.False(main.inter_controller.gameObject.activeSelf);
        Assert.Equal(new[] { Scenes.stone }, main.player.backpack.GetContainer().Select(x => x.id));
        Assert.Equal(("added", "Stone"), (messages.text.text, messages.image.sprite.name));
        Run(12, 0.25f);
        Assert.Equal((30f, ""), (rock.HP, messages.text.text));
    }

    [Fact]
    public void A_dead_TNT_leaves_an_explosive_that_blows_up_around_it() {
        Scenes.Launch();
        InteractableObject tnt = All(Scenes.tnt)[0];
        Vector3 place = tnt.transform.position;
        InteractableObject target = IOCollection.Build(Scenes.fruit, place + new Vector3(2, 0, 0)).GetComponent<InteractableObject>();
        target.HP = 100;
        tnt.TakeDamage(100);
        Run(1, 0.5f);
        TNT_Effect explosive = Object.FindObjectOfType<TNT_Effect>();
        Assert.True(tnt == null && explosive.transform.position == place);
        Run(5, 0.5f);
        Assert.True(explosive == null && Object.FindObjectsOfType<Transform>().Any(x => x.name == "Explosion(Clone)"));
        Assert.Equal((36, "Explosion"), (Mathf.RoundToInt(target.HP), Sound));
        Run(4, 0.5f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), x => x.name == "Explosion(Clone)");
    }

    [Fact]
    public void The_garden_bed_grows_one_product_at_a_time() {
        Scenes.Launch();
        Run(5, 10);
        InteractableObject product = All(Scenes.fruit).Single();
        Assert.True(product.transform.position == Object.FindObjectOfType<GardenBed>().transform.position);
        Object.Destroy(product.gameObject);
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
        backpack.Add(new IORef(Scenes.map));
        Assert.True(map.map_button.gameObject.activeSelf);
        backpack.Remove(new IORef(Scenes.map));
        Run(1, 1);
        Assert.False(map.map_button.gameObject.activeSelf);

        map.ShowMap();
        map.ShowMap();
        Run(1);
        Assert.True(map.map_image_transform.parent.gameObject.activeSelf && map.map_image_transform.childCount == 5);
        RectTransform player = map.map_image_transform.GetChild(4) as RectTransform;
        Assert.Equal(("PlayerIcon", new Vector2(0, -50)), (player.GetComponent<UnityEngine.UI.Image>().sprite.name, player.anchoredPosition));
    }

    [Fact]
    public void The_interaction_button_points_at_its_target_and_hides_without_one() {
        Scenes.Launch();
        RotateInterractionButton button = MainController.Instance.inter_controller;
        GameObject target = new GameObject();
        target.transform.position = MainController.Instance.main_camera.transform.position + new Vector3(5, 0, 10);
        button.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        button.Show(target.transform);
        Run(1);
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
        TorchScript dropped = Object.Instantiate(torch);
        Run(1);
        Assert.True(torch.GetComponent<Light>().enabled && !dropped.GetComponent<Light>().enabled);
    }
}
