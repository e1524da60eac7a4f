/*
 * Registry of interactable prefabs looked up by ID. Awake stores the component in a static field,
 * and the static helpers find, clone and place prefabs through it, so they fail until an
 * IOCollection has woken. A duplicate ID resolves to the first prefab, and an unknown ID makes
 * Create throw.
 */
using System.Collections.Generic;
using UnityEngine;

public class IOCollection : MonoBehaviour
{
    public List<InteractableObject> prefabs;

    static IOCollection instance;

    void Awake() {
        instance = this;
    }

    public static GameObject Create(int id) {
        return Instantiate(GetInfo(id).gameObject);
    }

    public static GameObject Build(int id, Vector3 position) {
        GameObject obj = Create(id);
        obj.transform.position = position;
        return obj;
    }

    public static InteractableObject GetInfo(int id) {
        return instance.prefabs.Find(x => x.ID == id);
    }

    public static InteractableObject[] AllInteractableObjectsOnScene {
        get {
            return FindObjectsOfType<InteractableObject>();
        }
    }
}
