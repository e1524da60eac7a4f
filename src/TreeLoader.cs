/*
 * Indexes trees by their child order, removes the trees saved as destroyed for this level, and
 * records new destructions in static dictionaries that DestroyedTreesIDs reads. Init must run
 * before either dictionary is used.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeLoader : MonoBehaviour {
    public static Dictionary<int, GameObject> all_trees;
    public static Dictionary<int, GameObject> destroyed_trees;
    public static List<int> DestroyedTreesIDs {
        get {
            List<int> ids = new List<int>();
            // A new list is built on each call, so callers may change it freely.
            foreach (KeyValuePair<int, GameObject> kvp in destroyed_trees) {
                ids.Add(kvp.Key);
            }
            return ids;
        }
    }

    public void Init() {

        all_trees = new Dictionary<int, GameObject>();

        for (int i = 0; i < transform.childCount; i ++) {
            GameObject obj = transform.GetChild(i).gameObject;
            // The key is the child index, so saved ids stay valid only while the children keep the
            // same order.
            all_trees.Add(i, obj);
        }

        destroyed_trees = new Dictionary<int, GameObject>();

        List<GameObject> deleted = new List<GameObject>();
        foreach (int id in StaticData.level_data.destroyed_trees) {
            GameObject obj = transform.GetChild(id).gameObject;
            destroyed_trees.Add(id, obj);
            deleted.Add(obj);
        }

        // All indices are resolved before any Destroy call.
        for (int i = 0; i < deleted.Count; i++) {

            Destroy(deleted[i]);
        }

        foreach (KeyValuePair<int, GameObject> kvp in all_trees) {
            if(destroyed_trees.ContainsKey(kvp.Key)) {
                continue;
            }

            // The key is copied to a local so each callback records its own tree.
            int key = kvp.Key;

            kvp.Value.GetComponent<InteractableObject>().OnDestroyed += (InteractableObject obj) => {
                // The check keeps a second OnDestroyed for the same tree from throwing on Add.
                if (!destroyed_trees.ContainsKey(key)) {
                    destroyed_trees.Add(key, kvp.Value);
                }
            };
        }
    }
}
