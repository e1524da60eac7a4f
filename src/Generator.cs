/*
 * Keeps the object's height on the ground every frame, including in the editor. It first tries a
 * ray down from 40 units above, then a ray up from the object in case the object sits below the
 * ground.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Generator : MonoBehaviour
{
    public LayerMask ground;
    public bool attach = true;

    void LateUpdate() {
        
        if (attach) { 
            RaycastHit hit;
            if (Physics.Raycast(transform.position + Vector3.up * 40, -transform.up, out hit, Mathf.Infinity, ground) ||
                Physics.Raycast(transform.position, Vector3.up, out hit, Mathf.Infinity, ground)) {
                transform.position = new Vector3(transform.position.x, hit.point.y, transform.position.z);
            }
        }
    }
}
