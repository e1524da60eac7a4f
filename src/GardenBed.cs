/*
 * Grows a product at the bed. Update adds up time until time_to_grow seconds have passed, then
 * spawns one product through IOCollection and waits, and the product's OnDestroyed callback resets
 * the timer so growing starts again.
 */
using UnityEngine;

public class GardenBed : MonoBehaviour
{
    public InteractableObject product;
    public float time_to_grow = 240;

    bool grown;

    float timer;

	void Update()
    {
        if(grown) {
            return;
        }

        timer += Time.deltaTime;

        if(timer < time_to_grow) {
            return;
        }

        InteractableObject new_product_resource = IOCollection.Create(product.ID).GetComponent<InteractableObject>();
        new_product_resource.OnDestroyed += OnHarvest;

        new_product_resource.transform.position = transform.position;
        grown = true;
    }

    void OnHarvest(InteractableObject io) {
        timer = 0;
        grown = false;
    }
}
