/*
 * Singleton that finds a clip by action name and plays it on one shared AudioSource.
 */
using UnityEngine;

public class Sounder : MonoBehaviour
{
    public static Sounder Instance;

    public AudioSource source;
    public PlayerSounds.ActionSounds[] sounds;

    void Awake() {
        Instance = this;
    }

    public void Play(string sound_name) {
        PlayerSounds.ActionSounds sound = System.Array.Find(sounds, x => x.ActionName == sound_name);

        // An unknown name leaves the previous clip set, and that clip is played again.
        if (sound != null) source.clip = sound.Clip;

        source.Play();
    }
}
