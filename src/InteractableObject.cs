/*
 * A damageable world object with an ID, icon, hit points and drop list, which reports damage,
 * death and destruction through events.
 */
using UnityEngine;

public class InteractableObject : MonoBehaviour, IDamagable
{
    public int ID;
    public Sprite icon;
    public float HP = 100, MaxHP = 100;
    public GatherInfo gather_info;

    public event System.Action<InteractableObject> OnDamageTaken, OnDeath, OnDestroyed;

    public void TakeDamage(float damage) {
        // Once HP is zero or below, hits are ignored, so a dead object takes no more damage and
        // does not raise OnDeath again.
        if (HP <= 0) {
            return;
        }

        HP -= damage;

        if (OnDamageTaken != null) OnDamageTaken(this);

        if (HP <= 0 && OnDeath != null) OnDeath(this);
    }

    void OnDestroy() {
        if (OnDestroyed != null) OnDestroyed(this);
    }
}
