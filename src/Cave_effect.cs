/*
 * Holds a level tag and an entrance number as inspector data, with no behaviour of its own.
 */
using UnityEngine;

public class Cave_effect : MonoBehaviour
{
    public string level_tag;
    public int entrance;
}
