/*
 * Gives a tree its chop and fall behaviour on top of IODestructor. A tree already destroyed at
 * Start is rotated by add_rotation and counts as landed. Otherwise, hits play a chop sound and
 * death builds each drop near the trunk. After destruction, FixedUpdate casts 2 units down from
 * the collider's upper bounds corner until it hits ground, then shakes the camera and plays the
 * fall sound once.
 */
using UnityEngine;

public class Tree_effect : IODestructor
{
    public Vector3 add_rotation;
    public LayerMask ground_mask;
    bool clashed;

    protected override void Start() {
        base.Start();

        if (destroyed) {
            transform.Rotate(add_rotation);
            clashed = true;
        } else {
            io.OnDamageTaken += (InteractableObject obj)=> {
                Sounder.Instance.Play("WoodChop");
            };

            io.OnDeath += (InteractableObject obj) => {

                var values = obj.gather_info.drop;

                for (int i = 0; i < values.Count; i++) {

                    // Each drop is placed at the tree's position plus Aux.RndXZCircle(2), raised 1
                    // unit.
                    IOCollection.Build(values[i], transform.position + Aux.RndXZCircle(2) + Vector3.up);
                }
            };
        }
    }

    void FixedUpdate() {
        if (!destroyed || clashed) {
            return;
        }

        Collider my_col = GetComponent<Collider>();

        Debug.DrawLine(my_col.bounds.max, my_col.bounds.max + Vector3.down * 2);

        // As the tree falls, the top corner of its bounds drops toward the ground, and clashed
        // stops the check after the first hit.
        if (Physics.Raycast(my_col.bounds.max, Vector3.down, 2, ground_mask)) {
            clashed = true;

            MainController.Instance.overlay.ShakeCamera(.5f, 1);

            Sounder.Instance.Play("TreeFall");
        }
    }
}
