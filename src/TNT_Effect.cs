/*
 * Handles two kinds of object. One with an InteractableObject spawns the exlosive prefab at its
 * position when it dies and removes itself. One without an InteractableObject counts down
 * time_to_explode seconds, then BOOM shows the explosion effect for 2 seconds and damages each
 * IDamagable collider within radius, with damage falling off linearly from nearest_damage to
 * farest_damage. BOOM then plays a sound and destroys the object.
 */
using UnityEngine;

public class TNT_Effect : MonoBehaviour
{
    public GameObject exlosive;
    public GameObject explosion;
    public float time_to_explode;
    public float radius = 5f;
    public float nearest_damage = 100, farest_damage = 10;

    bool exploding;
    InteractableObject tnt_io;

    float timer;

    void Start() {
        tnt_io = GetComponent<InteractableObject>();

        if(tnt_io != null) {
            tnt_io.OnDeath += (InteractableObject obj)=> {
                GameObject boom = Instantiate(exlosive);
                boom.transform.position = transform.position;
                Destroy(gameObject);
            };
        } else {
            // With no InteractableObject, the countdown starts at once.
            exploding = true;
        }
    }

    void Update()
    {
        if (!exploding) {
            return;
        }

        timer += Time.deltaTime;

        if(timer < time_to_explode) {
            return;
        }

        BOOM();
    }

    void BOOM() {
        GameObject boom = Instantiate(explosion);
        Destroy(boom, 2);
        boom.transform.position = transform.position;

        // exploding is cleared so Update cannot call BOOM again before the deferred Destroy takes
        // effect.
        exploding = false;

        Collider[] others = Physics.OverlapSphere(transform.position, radius);

        for (int i = 0; i < others.Length; i++) {
            // Damage is applied per collider, so an object with several colliders in range takes
            // damage once for each.
            IDamagable damaged = others[i].GetComponent<IDamagable>();

            if (damaged != null) {
                // Distance is measured to the collider's transform position, not to its closest
                // surface.
                float dist = Vector3.Distance(transform.position, others[i].transform.position);
                float falloff = Mathf.Clamp(1 - dist / radius, 0, 1);

                // Linear falloff: with radius 5 and a distance of 2, falloff is 0.6 and damage is
                // 90*0.6+10 = 64.
                float damage = (nearest_damage - farest_damage) * falloff + farest_damage;
                damaged.TakeDamage(damage);
            }
        }

        Sounder.Instance.Play("Explosion");

        Destroy(gameObject);
    }
}
