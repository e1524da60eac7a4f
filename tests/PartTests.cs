using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The jobs of the scripts that stand alone, each from the few objects that it needs.
public partial class Jobs
{
    static T Make<T>(float x = 0, float y = 0, float z = 0) where T : Component, new() {
        GameObject obj = new GameObject(typeof(T).Name);
        obj.transform.position = new Vector3(x, y, z);
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }

    [Fact]
    public void Highlight_outlines_pulses_recolours_and_restores() {
        Engine.Clear();
        MeshRenderer renderer = Make<MeshRenderer>();
        Material original = new Material((Shader)null);
        renderer.sharedMaterials = new[] { original };
        HighlightScript highlight = renderer.gameObject.AddComponent<HighlightScript>();
        renderer.gameObject.SetActive(false);
        renderer.gameObject.SetActive(true);
        renderer.transform.localScale = Vector3.one * 2;
        highlight.Draw();
        Material outlined = renderer.sharedMaterials[0];
        Assert.Equal(("Highlight", "Outlined_Diffuse_Bumped", Color.yellow, 0.005f),
            (outlined.name, outlined.shader.name, outlined.GetColor("_OutlineColor"), outlined.GetFloat("_Outline")));
        foreach (float width in new[] { 0.014f, 0.018f, 0.014f }) {
            Engine.Step(1);
            Assert.Equal(width, outlined.GetFloat("_Outline"), 5);
        }
        highlight.my_color = Color.cyan;
        highlight.UpdateColor();
        Assert.Equal(Color.cyan, renderer.sharedMaterials[0].GetColor("_OutlineColor"));
        renderer.gameObject.SetActive(false);
        Assert.Same(original, renderer.sharedMaterials[0]);
    }

    [Fact]
    public void The_fill_bar_clamps_and_eases_main_then_aux() {
        Engine.Clear();
        NiceFillBar bar = Make<NiceFillBar>();
        bar.main_fill = Make<Image>();
        bar.aux_fill = Make<Image>();
        bar.animation_speed = 2;
        bar.SetValue(0.2f);
        bar.Value = -1;
        Assert.Equal((0.2f, 0.2f, 0f), (bar.main_fill.fillAmount, bar.aux_fill.fillAmount, bar.Value));
        bar.Value = 2;
        Run(1);
        Assert.True(bar.Value == 1 && bar.main_fill.fillAmount > 0.2f && bar.aux_fill.fillAmount == 0.2f);
        Run(500);
        Assert.Equal((1f, 1f), (bar.main_fill.fillAmount, bar.aux_fill.fillAmount));
    }

    [Fact]
    public void Player_sounds_walk_act_and_take_damage_without_cutting_off() {
        Engine.Clear();
        PlayerSounds sounds = Make<PlayerSounds>();
        AudioClip jump = AudioClip.Create("Jump", 10, 1, 10, false);
        sounds.walk = jump;
        sounds.take_damage = new[] { jump, AudioClip.Create("Ouch", 10, 1, 10, false) };
        sounds.action_sounds = new[] { new PlayerSounds.ActionSounds { ActionName = "Jump", Clip = jump } };
        sounds.walk_src = sounds.gameObject.AddComponent<AudioSource>();
        sounds.action_src = sounds.gameObject.AddComponent<AudioSource>();
        sounds.take_damage_src = sounds.gameObject.AddComponent<AudioSource>();
        Run(1);
        sounds.Speed = 0.5f;
        Assert.Equal((jump, 0.5f), (sounds.walk_src.clip, sounds.walk_src.volume));
        sounds.PlayAction("Jump");
        Engine.Step(1);
        sounds.PlayAction("Unknown");
        Assert.True(sounds.action_src.isPlaying && sounds.action_src.clip == jump);
        sounds.TakeDamage();
        AudioClip first = sounds.take_damage_src.clip;
        for (int i = 0; i < 20; i++) sounds.TakeDamage();
        Assert.Same(first, sounds.take_damage_src.clip);
    }

    [Fact]
    public void A_projectile_waits_for_init_then_hits_its_target_once() {
        Engine.Clear();
        Projective projectile = Make<Projective>();
        int hits = 0;
        Engine.Step(1);
        projectile.Init(Vector3.zero, Make<Transform>(10), 4, () => hits++);
        Assert.Equal(90, projectile.transform.eulerAngles.y, 3);
        Engine.Step(1);
        Assert.True(projectile.transform.position == new Vector3(4, 0, 0) && hits == 0);
        Run(3, 1);
        Assert.True(hits == 1 && projectile == null);
    }

    [Fact]
    public void Show_grows_and_hide_shrinks_then_deactivates() {
        Engine.Clear();
        SimpleHideShowAnimation panel = Make<SimpleHideShowAnimation>();
        panel.gameObject.SetActive(false);
        panel.Show();
        Engine.Step(0.25f);
        Assert.True(panel.gameObject.activeSelf && panel.transform.localScale == Vector3.one * 0.5f);
        Engine.Step(0.25f);
        panel.Hide();
        Engine.Step(0.25f);
        Assert.True(panel.gameObject.activeSelf && panel.transform.localScale == Vector3.one * 0.5f);
        Engine.Step(0.25f);
        Assert.True(!panel.gameObject.activeSelf && panel.transform.localScale == Vector3.zero);
    }

    [Fact]
    public void The_scaler_pulses_forever() {
        Engine.Clear();
        SimpleScaler scaler = Make<SimpleScaler>();
        Engine.Step(0);
        foreach ((float time, float scale) in new[] { (2f, 1.25f), (2f, 1f), (1f, 1.125f), (1f, 1.25f) }) {
            Engine.Step(time);
            Assert.Equal(scale, scaler.transform.localScale.x, 4);
        }
    }

    static BoxCollider Ground(int layer, float x, float y, float z, float size) {
        BoxCollider ground = Make<BoxCollider>(x, y, z);
        ground.gameObject.layer = layer;
        ground.size = new Vector3(size, 2, size);
        return ground;
    }

    [Fact]
    public void The_generator_keeps_to_the_ground_below_or_above() {
        Engine.Clear();
        Ground(8, 0, 0, 0, 10);
        Generator generator = Make<Generator>(2, 5, 3);
        generator.ground = 1 << 8;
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
        Engine.Clear();
        Ground(8, 0, -1, 0, 100);
        ContentBrush brush = Make<ContentBrush>();
        brush.ground = 1 << 8 | 1 << 9;
        brush.layer = 1 << 8;
        brush.Range = 5;
        brush.ContentParent = Make<Transform>();
        brush.newcontentsContainer = new List<GameObject>();
        brush.content = new List<ContentObjects> { new ContentObjects { source = new GameObject("Rock") } };
        brush.content[0].source.transform.eulerAngles = new Vector3(0, 45, 0);
        return brush;
    }

    [Fact]
    public void The_brush_places_copies_on_its_ground_layer_only() {
        ContentBrush brush = Brush();
        GameObject placed = new GameObject(), big = new GameObject(), random = new GameObject();
        brush.AddContent(false, placed, 0);
        Assert.Equal(("Rock", 45, 1), (placed.name, Mathf.RoundToInt(placed.transform.eulerAngles.y), placed.transform.localScale.x));
        Assert.True(placed.transform.position == new Vector3(0, 0.1f, 0) && placed.transform.parent == brush.ContentParent);
        brush.AddContent(true, big, 0);
        ContentObjects content = brush.content[0];
        content.randomize_rotation = content.randomize_scale = brush.SetLayerToCreatedObject = true;
        content.min_rotation = Vector3.one * 5;
        content.max_rotaion = Vector3.one * 10;
        brush.AddContent(false, random, 0);
        Vector3 angles = random.transform.eulerAngles;
        Assert.True(Mathf.Min(angles.x, angles.y, angles.z) > 4.99f && Mathf.Min(-angles.x, -angles.y, -angles.z) > -10.01f);
        Assert.InRange(random.transform.localScale.x, 1, 3);
        Assert.Equal((3f, 8), (big.transform.localScale.x, random.layer));
        Assert.Equal(new[] { placed, big, random }, brush.newcontentsContainer);

        StringWriter errors = new StringWriter();
        System.Console.SetError(errors);
        brush.transform.position = new Vector3(500, 0, 500);
        brush.AddContent(false, new GameObject(), 0);
        Ground(9, 500, 0, 500, 2);
        brush.AddContent(false, new GameObject(), 0);
        Assert.Equal((2, 3), (errors.ToString().Split('\n').Length - 1, brush.newcontentsContainer.Count));
    }

    [Fact]
    public void The_brush_erases_named_colliders_in_range_only() {
        ContentBrush brush = Brush();
        BoxCollider near = Make<BoxCollider>(1, 0, 1), far = Make<BoxCollider>(50, 0, 0), other = Make<BoxCollider>(1, 0, 1);
        near.name = far.name = "Rock";
        GameObject bare = new GameObject("Rock");
        brush.newcontentsContainer.Add(near.gameObject);
        brush.RemoveContent();
        Assert.True(near == null && far != null && other != null && bare != null && brush.newcontentsContainer.Count == 0);
    }

    [Fact]
    public void The_brush_undoes_the_newest_placement_until_the_list_is_cleared() {
        ContentBrush brush = Brush();
        brush.Cancel();
        GameObject first = new GameObject(), second = new GameObject();
        brush.AddContent(false, first, 0);
        brush.AddContent(false, second, 0);
        brush.Cancel();
        Assert.True(second == null && first != null);
        brush.ClearList();
        brush.Cancel();
        Assert.True(first != null && brush.newcontentsContainer.Count == 0);
    }

    [Fact]
    public void The_pointer_is_over_the_UI_only_on_an_active_image() {
        Engine.Clear();
        Make<UnityEngine.EventSystems.EventSystem>();
        Image image = new GameObject("Image", typeof(RectTransform)).AddComponent<Image>();
        image.transform.position = new Vector3(100, 100, 0);
        (image.transform as RectTransform).sizeDelta = new Vector2(50, 20);
        Input.mousePosition = new Vector3(120, 105, 0);
        Assert.True(UIInfo.UIClick);
        image.gameObject.SetActive(false);
        Assert.False(UIInfo.UIClick);
        image.gameObject.SetActive(true);
        Input.mousePosition = new Vector3(130, 105, 0);
        Assert.False(UIInfo.UIClick);
    }
}
