// Stand-in for Unity's Transform and RectTransform (Unity can't run here).
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    internal List<Transform> children = new();
    public Vector3 localPosition, localScale = Vector3.one;
    public Quaternion localRotation = Quaternion.identity;

    public Transform parent { get; internal set; }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];

    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
        set
        {
            Vector3 local = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position), scale = parent?.lossyScale ?? Vector3.one;
            localPosition = new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
    }

    public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
    public Vector3 up => rotation * Vector3.up;

    /// <summary>
    /// Keeps only the world position; Unity's SetParent also keeps world rotation and scale, while
    /// here the local ones stay unchanged.
    /// </summary>
    public void SetParent(Transform parent)
    {
        Vector3 world_position = position;
        bool was_active = gameObject.activeInHierarchy;
        this.parent?.children.Remove(this);
        this.parent = parent;
        parent?.children.Add(this);
        position = world_position;
        Engine.Switch(gameObject, was_active);
    }

    public void LookAt(Transform target)
    {
        Vector3 direction = target.position - position;
        if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction);
    }

    public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
    /// <summary>
    /// Maps straight onto localPosition, ignoring the anchors Unity measures from.
    /// </summary>
    public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
}
