/*
 * Plays the player's sounds through three audio sources. The walk source's volume follows Speed.
 * PlayAction picks a clip by action name for the action source, and TakeDamage plays a random hurt
 * clip unless one is still playing, so hurt sounds never overlap.
 */
using UnityEngine;

public class PlayerSounds : MonoBehaviour
{
    [Header("Clips")]
    public AudioClip walk;
    public AudioClip[] take_damage;
    public ActionSounds[] action_sounds;

    [Header("Sources")]
    public AudioSource walk_src;
    public AudioSource action_src, take_damage_src;

    float speed;

    void Start() {
        walk_src.clip = walk;
    }

    public float Speed {
        get {
            return speed;
        }
        set {
            speed = value;
            walk_src.volume = speed;
        }
    }

    public void PlayAction(string action_name) {
        foreach (ActionSounds sound in action_sounds) {
            if (sound.ActionName == action_name) {
                action_src.clip = sound.Clip;
                break;
            }
        }

        // If no name matches, the clip set last time stays, and that clip plays again.
        action_src.Play();
    }

    public void TakeDamage() {
        if (take_damage_src.isPlaying) {
            return;
        }

        // The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
        // be picked.
        take_damage_src.clip = take_damage[Random.Range(0, take_damage.Length)];
        take_damage_src.Play();
    }

    [System.Serializable]
    public class ActionSounds {
        public string ActionName;
        public AudioClip Clip;
    }
}
