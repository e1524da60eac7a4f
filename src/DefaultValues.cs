using System.Collections.Generic;
using UnityEngine;

public class DefaultValues : MonoBehaviour
{
    /// <summary>
    /// Keyed by sprite name.
    /// </summary>
    public static Dictionary<string, Sprite> Sprites;
    public List<Sprite> sprites;

    void Awake() {
        Sprites = new Dictionary<string, Sprite>();

        foreach (Sprite sprite in sprites) {
            Sprites[sprite.name] = sprite;
        }
    }
}
