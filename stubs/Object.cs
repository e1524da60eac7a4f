// Stand-in for the Unity engine's objects, components and frame loop (Unity can't run here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public virtual string name { get; set; }
    internal bool destroyed;

    static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
    public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);

    public static T Instantiate<T>(T original) where T : Object
    {
        GameObject source = (original as Component)?.gameObject ?? original as GameObject, clone = Engine.Clone(source, null);
        Engine.Switch(clone, false);
        return (T)(original is Component c ? clone.components[source.components.IndexOf(c)] : (Object)clone);
    }

    /// <summary>
    /// Only a GameObject is ever removed in this stub, because Kill ignores components. In Unity,
    /// destroying a component removes just that component.
    /// </summary>
    public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));
    public static void DestroyImmediate(Object obj) => Engine.Kill(obj);
    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
    public static T[] FindObjectsOfType<T>() where T : Object =>
        Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object
{
    internal List<Component> components = new();
    public Transform transform { get; internal set; }
    public GameObject gameObject => this;
    public int layer;
    public bool activeSelf { get; internal set; } = true;

    public GameObject(string name = "GameObject", params Type[] types)
    {
        this.name = name;
        Engine.objects.Add(this);
        transform = (Transform)Activator.CreateInstance(types.FirstOrDefault(t => t.IsAssignableTo(typeof(Transform))) ?? typeof(Transform));
        Add(transform);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        bool was_active = activeInHierarchy;
        activeSelf = value;
        Engine.Switch(this, was_active);
    }

    public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

    Component Add(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        if (activeInHierarchy && component is MonoBehaviour behaviour) Engine.Toggle(behaviour, true);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
    public T[] GetComponentsInChildren<T>() => components.OfType<T>()
        .Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    internal bool awoken, started;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

    internal Component Copy(GameObject owner)
    {
        // A shallow copy: lists and references in the clone still point at the original's objects.
        // Unity's Instantiate copies serialized data and redirects references within the copied
        // hierarchy to the clone.
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        copy.awoken = copy.started = false;
        return copy;
    }
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    public static void print(object message) => Debug.Log(message);
}

public static class Time
{
    public static float deltaTime, time;
}

/// Stand-in only: the frame loop and the lifetimes of objects.
public static class Engine
{
    internal static List<GameObject> objects = new();
    internal static List<(Object, float)> destroys = new();
    internal static List<Action> next_frame = new();

    public static void Step(float delta_time)
    {
        Time.deltaTime = delta_time;
        Time.time += delta_time;
        List<Action> actions = next_frame;
        next_frame = new();
        actions.ForEach(action => action());

        MonoBehaviour[] running = Object.FindObjectsOfType<MonoBehaviour>();
        foreach (MonoBehaviour behaviour in running.Where(b => Runs(b) && !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        // FixedUpdate runs exactly once per step with the frame's deltaTime, unlike Unity, which
        // runs it zero or more times per frame on a fixed timestep.
        foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
            foreach (MonoBehaviour behaviour in running.Where(b => Runs(b) && b.started)) Call(behaviour, message);

        foreach (var due in destroys.Where(d => d.Item2 <= Time.time).ToList())
        {
            destroys.Remove(due);
            Kill(due.Item1);
        }
    }

    public static void Clear()
    {
        objects.Where(o => o.transform.parent == null).ToList().ForEach(Kill);
        destroys.Clear();
        next_frame.Clear();
        Time.time = 0;
    }

    static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

    internal static void Switch(GameObject obj, bool was_active)
    {
        bool active = obj.activeInHierarchy;
        if (active == was_active) return;
        foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList()) Toggle(behaviour, active);
        foreach (Transform child in obj.transform.children.Where(c => c.gameObject.activeSelf).ToList()) Switch(child.gameObject, was_active);
    }

    internal static void Toggle(MonoBehaviour behaviour, bool on)
    {
        if (on && !behaviour.awoken) Call(behaviour, "Awake");
        if (behaviour.enabled && (on || behaviour.awoken)) Call(behaviour, on ? "OnEnable" : "OnDisable");
        behaviour.awoken |= on;
    }

    internal static void Kill(Object obj)
    {
        if (obj is not GameObject game_object || obj == null) return;
        Drop(game_object, game_object.activeInHierarchy);
        game_object.transform.parent?.children.Remove(game_object.transform);
    }

    static void Drop(GameObject obj, bool active)
    {
        foreach (Component component in obj.components.ToList()) End(component, active);
        foreach (Transform child in obj.transform.children.ToList()) Drop(child.gameObject, active && child.gameObject.activeSelf);
        obj.destroyed = true;
        objects.Remove(obj);
    }

    static void End(Component component, bool active)
    {
        if (component is MonoBehaviour b && b.awoken)
        {
            if (active) Toggle(b, false);
            Call(b, "OnDestroy");
        }
        component.destroyed = true;
    }

    internal static GameObject Clone(GameObject source, Transform parent)
    {
        GameObject clone = new(parent == null ? source.name + "(Clone)" : source.name);
        clone.layer = source.layer;
        clone.activeSelf = source.activeSelf;
        clone.components = source.components.Select(c => c.Copy(clone)).ToList();
        clone.transform = (Transform)clone.components[source.components.IndexOf(source.transform)];
        clone.transform.children = new();
        clone.transform.parent = parent;
        parent?.children.Add(clone.transform);
        foreach (Transform child in source.transform.children) Clone(child.gameObject, clone.transform);
        return clone;
    }

    static void Call(MonoBehaviour behaviour, string message)
    {
        MethodInfo method = null;
        for (Type type = behaviour.GetType(); method == null && type != null; type = type.BaseType)
            method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
