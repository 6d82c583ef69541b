/*
 * Holds one multicast delegate per event name in a shared instance and calls it with a single
 * object value.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named events with one value each
/// </summary>
public class EventDispatcher
{
    public static EventDispatcher Instance = new EventDispatcher();

    private readonly Dictionary<string, Action<object>> listeners = new Dictionary<string, Action<object>>();

    public void AddListenerTrigger(string eventName, Action<object> listener)
    {
        listeners.TryGetValue(eventName, out var action);
        // A missing name yields null, and null plus the listener is just the listener.
        listeners[eventName] = action + listener;
    }

    public void RemoveListenerTrigger(string eventName, Action<object> listener)
    {
        if (listeners.TryGetValue(eventName, out var action))
        {
            listeners[eventName] = action - listener;
        }
    }

    public void InvokeTrigger(string eventName, object value = null)
    {
        if (listeners.TryGetValue(eventName, out var action))
        {
            // Removing the last listener leaves null under the name, hence the null check.
            action?.Invoke(value);
        }
    }
}
