/*
 * Holds the player's Backpack reference.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public Backpack backpack;
}
