/*
 * Places and removes copies of prefabs on the ground around the brush, including in the editor,
 * and keeps a list of what it placed so placements can be undone. AddContent takes an object that
 * is already instantiated, drops a ray to find the ground under the brush, checks the layer that
 * was hit, then sets the object's name, position, parent, rotation and scale. RemoveContent
 * deletes objects within Range whose name matches a source prefab, and Cancel destroys the newest
 * tracked object. newcontentsContainer is the shared undo list, and ClearList empties it without
 * destroying anything.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class ContentBrush : Generator {
    public float Range;
    public Transform ContentParent;
    public bool SetLayerToCreatedObject = false;
    public LayerMask layer;
    public bool OnlySelectedLayer;
    public List<GameObject> newcontentsContainer;
    public List<ContentObjects> content;
    public void AddContent(bool scalebig, GameObject created, int id) {
        ContentObjects obj = content[id];
        RaycastHit hit;
        // The ray starts 500 units above the brush and is 1000 long, so ground up to 500 units
        // below the brush is found; it uses the ground mask inherited from Generator.
        if (!Physics.Raycast(transform.position+Vector3.up * 500, -transform.up * 1000, out hit, 1000, ground))
        {
            Debug.LogError("Не могу создать объект, что-то не так с землей", this);
            return;
        }
        // Log base 2 of the mask value turns a mask with one layer set into that layer's index;
        // for example, a value of 256 gives layer 8.
        if(hit.transform.gameObject.layer != Mathf.RoundToInt(Mathf.Log(layer.value, 2)))
        {
            Debug.LogError("Не могу поставить на объект " + hit.transform.gameObject.name);
            return;
        }
        created.name = obj.source.name;
        created.transform.position = hit.point + Vector3.up * 0.1f;
        created.transform.SetParent(ContentParent);
        Vector3 generatedRotation = obj.randomize_rotation ? 
            new Vector3(
            Random.Range(obj.min_rotation.x, obj.max_rotaion.x), 
            Random.Range(obj.min_rotation.y, obj.max_rotaion.y), 
            Random.Range(obj.min_rotation.z, obj.max_rotaion.z)) : obj.source.transform.eulerAngles;
        created.transform.eulerAngles = generatedRotation;
        // scalebig takes precedence and gives 3; otherwise the scale is random within [minScale,
        // maxScale] or stays 1.
        float generatedScale = scalebig ? 3 : obj.randomize_scale ? Random.Range(obj.minScale,obj.maxScale) : 1;
        created.transform.localScale = Vector3.one * generatedScale;
        if (SetLayerToCreatedObject) {
            created.layer = Mathf.RoundToInt(Mathf.Log(layer.value, 2));
        }

        newcontentsContainer.Add(created);
    }

    public void RemoveContent() {
        // AddContent names every created object after its source, so removal matches by name, and
        // only objects named like a source prefab are deleted.
        List<string> objectsNames = content.Where(x=>x.source != null).Select(x => x.source.name).ToList();

        // A cast of length 0 only reports colliders that already overlap the sphere of radius
        // Range around the brush.
        RaycastHit[] hit = Physics.SphereCastAll(transform.position, Range, Vector3.forward, 0);
        for(int i = 0; i < hit.Length; i++) {
            if (objectsNames.Contains(hit[i].transform.name)) {
                newcontentsContainer.Remove(hit[i].transform.gameObject);
                DestroyImmediate(hit[i].transform.gameObject);
            }
        }
    }

    public void Cancel() {
        if(newcontentsContainer.Count == 0) {
            return;
        }
        // Cancel removes only the most recently added object, so repeated calls undo placements in
        // reverse order.
        GameObject last = newcontentsContainer[newcontentsContainer.Count - 1];
        newcontentsContainer.Remove(last);
        DestroyImmediate(last);
    }

    public void ClearList() {
        // Only the tracking is dropped; the objects stay in the scene, and Cancel can no longer
        // reach them.
        newcontentsContainer.Clear();
    }
    void OnDrawGizmosSelected() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, Range);
    }
}

/// <summary>
/// Per-prefab placement settings. Rotation limits are Euler degrees per axis, from 0 to 360 by
/// default, and scale runs from 1 to 3 by default.
/// </summary>
[System.Serializable]
public class ContentObjects {

    public GameObject source;
    public bool randomize_rotation = false, randomize_scale =false;
    public Vector3 min_rotation = Vector3.zero, max_rotaion = Vector3.one * 360;
    public float minScale=1;
    public float maxScale =3;
}
