/*
 * A text and icon pair that MessageQueue displays.
 */
using UnityEngine;

public class Message
{
    public string text;
    public Sprite icon;

    public Message(string text, Sprite icon) {
        this.text = text;
        this.icon = icon;
    }
}
