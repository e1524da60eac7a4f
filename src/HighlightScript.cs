/*
 * Outlines every renderer under this object and makes the outline pulse. Draw saves each
 * renderer's shared materials, replaces them with copies that use an outline shader, and records
 * each copy with the smallest axis of its renderer's world scale. Update then moves the outline
 * width back and forth between min_value/1000 and max_value/1000, times that scale. OnDisable puts
 * back the saved materials and destroys the copies. UpdateColor rebuilds the copies with the
 * current color.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighlightScript : MonoBehaviour
{
    static Shader _highlight;
    public Color my_color = Color.yellow;

    [Range(1, 20)]
    public float min_value = 5, max_value = 9;
    public float anti_speed = 500;
    float target_time = 1;

    Dictionary<Renderer, Material[]> base_material;
    List<KeyValuePair<Material, float>> new_materials_and_scale;

    float timer;
    bool started;

    [ContextMenu("Draw")]
    public void Draw() {
        // The shader is static, so it is loaded once and shared by every instance.
        if (_highlight == null) {
            _highlight = Resources.Load<Shader>("Shaders/Outlined_Diffuse_Bumped");
        }

        // An earlier highlight is put back first.
        OnDisable();
        base_material = new Dictionary<Renderer, Material[]>();
        new_materials_and_scale = new List<KeyValuePair<Material, float>>();

        Renderer[] all_renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in all_renderers) {
            // The originals are stored before they are replaced, because OnDisable puts them back
            // from this dictionary.
            base_material.Add(renderer, renderer.sharedMaterials);

            List<Material> tmp_materials = new List<Material>();

            for (int i = 0; i < renderer.sharedMaterials.Length; i++) {
                Material new_material = new Material(renderer.sharedMaterials[i]);
                new_material.shader = _highlight;
                new_material.name = "Highlight";

                new_material.SetColor("_OutlineColor", my_color);
                new_material.SetFloat("_Outline", min_value / 1000);

                // The smallest world-scale axis scales the outline with the object; for example, a
                // scale of (2,3,4) doubles the width.
                new_materials_and_scale.Add(new KeyValuePair<Material, float>(new_material, Mathf.Min(renderer.transform.lossyScale.x, renderer.transform.lossyScale.y, renderer.transform.lossyScale.z)));

                tmp_materials.Add(new_material);
            }

            renderer.sharedMaterials = tmp_materials.ToArray();
        }

        started = true;
    }

    [ContextMenu("Update color")]
    public void UpdateColor() {
        if (!started) {
            return;
        }

        // The originals are put back first, so the new copies are made from the original materials
        // and not from the earlier highlight copies; base_material keeps what Draw saved.
        OnDisable();
        Renderer[] all_renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in all_renderers) {
            List<Material> tmp_materials = new List<Material>();

            for (int i = 0; i < renderer.sharedMaterials.Length; i++) {
                Material new_material = new Material(renderer.sharedMaterials[i]);
                new_material.shader = _highlight;
                new_material.name = "Highlight";

                new_material.SetColor("_OutlineColor", my_color);
                new_material.SetFloat("_Outline", min_value / 1000);

                new_materials_and_scale.Add(new KeyValuePair<Material, float>(new_material, Mathf.Min(renderer.transform.lossyScale.x, renderer.transform.lossyScale.y, renderer.transform.lossyScale.z)));

                tmp_materials.Add(new_material);
            }

            renderer.sharedMaterials = tmp_materials.ToArray();
        }
    }

    public void OnDisable() {
        if (base_material == null) {
            return;
        }

        Renderer[] all_renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer renderer in all_renderers) {

            // Each renderer found here is looked up by key, so it must have been recorded by Draw;
            // a renderer added under the object later has no entry, and the lookup throws.
            renderer.sharedMaterials = base_material[renderer];
        }

        new_materials_and_scale.ForEach(material_and_scale => Destroy(material_and_scale.Key));
        new_materials_and_scale.Clear();
    }

    void Update() {
        if (!started) {
            return;
        }

        // With min 5, max 9 and anti_speed 500, this is PingPong(t/500, 0.004) + 0.005, so the
        // width goes from 0.005 to 0.009 and back, and each rise takes 0.004*500 = 2 seconds.
        float value = Mathf.PingPong(Time.time / anti_speed, (max_value - min_value) / 1000) + min_value / 1000;

        foreach (KeyValuePair<Material, float> material_and_scale in new_materials_and_scale) {
            material_and_scale.Key.SetFloat("_Outline", value * material_and_scale.Value);
        }

    }
}
