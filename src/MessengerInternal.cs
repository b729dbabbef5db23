/*
 * Keeps one combined delegate per event name for the Messenger classes. AddListener chains a
 * callback after checking that it has the same delegate type as the listeners already there.
 * RemoveListener unchains it and drops the name once it is empty. GetInvocationList hands the
 * chain back for broadcasting. OnBroadcasting raises an error in REQUIRE_LISTENER mode when the
 * name has no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER
}

/// <summary>
/// The one table of listeners behind Messenger, Messenger&lt;T&gt;, &lt;T,U&gt; and &lt;T,U,V&gt;,
/// by event name.
/// </summary>
static internal class MessengerInternal
{
    static public readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();
    static public readonly MessengerMode DEFAULT_MODE = MessengerMode.REQUIRE_LISTENER;
    static public bool LOG_EVENTS = false;

    static public void AddListener(string eventType, Delegate callback)
    {
        Delegate existing;
        eventTable.TryGetValue(eventType, out existing);
        if (existing != null && existing.GetType() != callback.GetType())
        {
            throw new InvalidOperationException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}",
                eventType, existing.GetType().Name, callback.GetType().Name));
        }
        // Delegate.Combine with a null existing gives the callback itself, so the first listener
        // of a name needs no special case.
        eventTable[eventType] = Delegate.Combine(existing, callback);
    }

    static public void RemoveListener(string eventType, Delegate handler)
    {
        Delegate existing;
        if (eventTable.TryGetValue(eventType, out existing))
        {
            existing = Delegate.Remove(existing, handler);
            // Delegate.Remove gives null once the last handler goes, and the entry is then dropped
            // so that OnBroadcasting sees the event as having no listener.
            if (existing == null)
                eventTable.Remove(eventType);
            else
                eventTable[eventType] = existing;
        }
    }

    /// <summary>
    /// The listeners of eventType in the order they were added, or null when it has none. Listeners
    /// of other argument types raise an error.
    /// </summary>
    static public T[] GetInvocationList<T>(string eventType)
    {
        Delegate d;
        if (!eventTable.TryGetValue(eventType, out d))
            return null;

        // OfType keeps only listeners of type T. AddListener allows one delegate type per name, so
        // this gives all or none, and none raises the error below.
        T[] list = d.GetInvocationList().OfType<T>().ToArray();
        if (list.Length == 0)
        {
            throw new InvalidOperationException(string.Format("Broadcasting message {0} with type {1} but its listeners have type {2}",
                eventType, typeof(T).Name, d.GetType().Name));
        }
        return list;
    }

    static public void OnBroadcasting(string eventType, MessengerMode mode)
    {
        if (mode == MessengerMode.REQUIRE_LISTENER && !eventTable.ContainsKey(eventType))
        {
            throw new InvalidOperationException(string.Format("Broadcasting message {0} but no listener found.", eventType));
        }
    }
}
