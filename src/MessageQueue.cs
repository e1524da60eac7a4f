/*
 * Add pushes onto the queue of the one instance recorded in Awake. Update counts the timer down
 * and, when it runs out, shows the next message, or blanks the text and icon if none is waiting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the queued messages in turn, each for show_time seconds.
/// </summary>
public class MessageQueue : MonoBehaviour
{
    public Text text;
    public Image image;
    public float show_time = 2;

    static MessageQueue instance;
    Queue<Message> messages = new Queue<Message>();
    float timer;

    void Awake() {
        instance = this;
    }

    public static void Add(Message message) {
        instance.messages.Enqueue(message);
    }

    void Update() {
        timer -= Time.deltaTime;

        // While idle the timer keeps falling below zero, so a message added later appears on the
        // very next frame.
        if (timer > 0) {
            return;
        }

        if (messages.Count == 0) {
            text.text = "";
            image.sprite = null;
            return;
        }

        Message message = messages.Dequeue();
        text.text = message.text;
        image.sprite = message.icon;
        timer = show_time;
    }
}
