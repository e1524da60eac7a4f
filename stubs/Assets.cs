// Stand-in for Unity's camera, audio, materials, resources, lights and logging (Unity can't run here):
// nothing is rendered or heard.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine;

public static class Screen
{
    /// <summary>
    /// Fixed at 800 by 600 in this stub, whereas Unity's Screen reports the real screen or window
    /// size.
    /// </summary>
    public const int width = 800, height = 600;
}

public class Camera : Behaviour
{
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        // Always projects as if with a 60-degree vertical field of view, unlike Unity, which uses
        // the camera's own projection settings.
        float scale = Screen.height / 2 / MathF.Tan(MathF.PI / 6) / local.z;
        return new Vector3(Screen.width / 2 + local.x * scale, Screen.height / 2 + local.y * scale, local.z);
    }
}

public static class RectTransformUtility
{
    public static Vector2 WorldToScreenPoint(Camera camera, Vector3 world_point) => camera == null ? world_point : (Vector2)camera.WorldToScreenPoint(world_point);
}

public class AudioClip : Object
{
    public float length { get; private set; }
    public static AudioClip Create(string name, int length_samples, int channels, int frequency, bool stream) => new() { name = name, length = (float)length_samples / frequency };
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    float play_time = float.NegativeInfinity;

    /// <summary>
    /// Only notes the start time in this stub, so nothing is heard; Unity plays the clip.
    /// </summary>
    public void Play() => play_time = Time.time;
    public bool isPlaying => clip != null && Time.time - play_time < clip.length;
}

public class Shader : Object { }

public class Material : Object
{
    public Shader shader;
    Dictionary<string, object> values = new();

    public Material(Shader shader) => this.shader = shader;
    public Material(Material source)
    {
        name = source.name;
        shader = source.shader;
        values = new(source.values);
    }

    public void SetColor(string property, Color color) => values[property] = color;
    public void SetFloat(string property, float value) => values[property] = value;
    public Color GetColor(string property) => (Color)values[property];
    public float GetFloat(string property) => (float)values[property];
}

public class Renderer : Component
{
    public Material[] sharedMaterials = new Material[0];
}

public class MeshRenderer : Renderer { }

public static class Resources
{
    public static T Load<T>(string path) where T : Object
    {
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)), file = Path.GetFileName(path);
        if (!Directory.Exists(folder) || Directory.GetFiles(folder, file + ".*").Length == 0) return null;
        T asset = Activator.CreateInstance<T>();
        asset.name = file;
        return asset;
    }
}

public class Light : Behaviour { }

public class AsyncOperation
{
    public float progress;
    public bool isDone;
}

public class Sprite : Object { }

public class TerrainData : Object
{
    public Vector3 size;
}

public class Terrain : Behaviour
{
    public TerrainData terrainData = new();
}

public static class Input
{
    public static Vector3 mousePosition;
}

public static class Gizmos
{
    public static Color color;
    public static void DrawWireSphere(Vector3 center, float radius) { }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message, Object context = null) => Console.Error.WriteLine(message);
    public static void DrawLine(Vector3 start, Vector3 end) { }
}

public class ExecuteInEditMode : Attribute { }
public class ContextMenu(string item_name) : Attribute { }
public class HeaderAttribute(string header) : Attribute { }
public class RangeAttribute(float min, float max) : Attribute { }
