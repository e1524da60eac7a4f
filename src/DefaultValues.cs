/*
 * On Awake, indexes the sprite list by name into a shared static dictionary; a repeated name keeps
 * the last sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefaultValues : MonoBehaviour
{
    public static Dictionary<string, Sprite> Sprites;
    public List<Sprite> sprites;

    void Awake() {
        Sprites = new Dictionary<string, Sprite>();

        foreach (Sprite sprite in sprites) {
            Sprites[sprite.name] = sprite;
        }
    }
}
