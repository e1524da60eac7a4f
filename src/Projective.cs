/*
 * Flies toward a target transform at speed units per second after Init, turning to face it each
 * frame. Once within one frame's step, it runs the collision callback and destroys itself. Update
 * does nothing until Init has run.
 */
using UnityEngine;

public class Projective : MonoBehaviour {

    Transform target;
    float speed;
    System.Action collision_action;
    
    bool inited;

    public void Init(Vector3 start, Transform target, float speed, System.Action collision_action) {
        transform.position = start;

        this.target = target;
        this.speed = speed;
        this.collision_action = collision_action;

        transform.LookAt(target);

        gameObject.SetActive(true);

        inited = true;
    }
	
	void Update () {
        if(!inited) {
            return;
        }

        transform.position = Vector3.MoveTowards(transform.position, target.position, speed*Time.deltaTime);
        transform.LookAt(target);

        // The threshold equals one frame's step; at speed 10 and 0.02 seconds a frame, the
        // callback fires within 0.2 units.
        if(Vector3.Distance(transform.position, target.position) <= speed * Time.deltaTime) {
            collision_action();

            Destroy(gameObject);
        }
    }
}
