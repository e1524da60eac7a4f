using UnityEngine;

/// <summary>
/// Destroys the object destroy_time seconds after its InteractableObject dies.
/// </summary>
public class IODestructor : MonoBehaviour
{
    public float destroy_time = 5;
    public bool destroyed;

    protected InteractableObject io;

    protected virtual void Start() {
        io = GetComponent<InteractableObject>();

        io.OnDeath += (InteractableObject obj) => {
            destroyed = true;
            Destroy(gameObject, destroy_time);
        };
    }
}
