/*
 * Holds up to capacity item references and raises OnAdd or OnRemove only after a change succeeds;
 * adding when full returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class Backpack : MonoBehaviour
{
    public int capacity = 10;
    public event System.Action<IORef> OnAdd, OnRemove;

    List<IORef> container = new List<IORef>();

    public List<IORef> GetContainer() {
        return container;
    }

    public bool Add(IORef item) {
        if (container.Count >= capacity) {
            return false;
        }

        container.Add(item);

        if (OnAdd != null) OnAdd(item);
        return true;
    }

    public void Remove(IORef item) {
        // Removes the first entry with the same id, not necessarily the instance passed. When none
        // matches, nothing is removed and no event fires.
        IORef held = container.Find(x => x.id == item.id);

        if (container.Remove(held) && OnRemove != null) OnRemove(held);
    }
}
