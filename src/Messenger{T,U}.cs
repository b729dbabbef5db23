/*
 * Handles string-named events that carry two typed arguments, with the same flow as the other
 * Messenger classes. Add and remove calls go to MessengerInternal. A broadcast logs when enabled,
 * calls MessengerInternal.OnBroadcasting with the mode, and then calls every delegate in the
 * returned list with arg1 and arg2. Func listeners also return values, and each value is forwarded
 * to returnCall as soon as it is produced.
 */
using System;
using System.Linq;

public static class Messenger<T, U>
{
    //2 Args

    public static void AddListener(string eventType, Action<T, U> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void AddListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T, U> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<T, U, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    //BROADCAST

    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        // Forwards with MessengerInternal.DEFAULT_MODE, so callers only pass a mode when they need
        // a different one.
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall)
    {
        Broadcast<TReturn>(eventType, arg1, arg2, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        // Logging shows the event name followed by both arguments.
        if (MessengerInternal.LOG_EVENTS)
            UnityEngine.Debug.Log("BROADCAST MESSAGE ------------------- " + eventType + " " + arg1 + " " + arg2);

        MessengerInternal.OnBroadcasting(eventType, mode);

        Action<T, U>[] callback = MessengerInternal.GetInvocationList<Action<T, U>>(eventType);
        // A null invocation list is skipped, so broadcasting with no matching delegates does
        // nothing beyond the log and OnBroadcasting.
        if (callback != null)
        {
            foreach (Action<T, U> cb in callback)
            {
                cb(arg1, arg2);
            }
        }
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, Action<TReturn> returnCall, MessengerMode mode)
    {
        if (MessengerInternal.LOG_EVENTS)
            UnityEngine.Debug.Log("BROADCAST MESSAGE ------------------- " + eventType + " " + arg1 + " " + arg2);

        MessengerInternal.OnBroadcasting(eventType, mode);

        var dels = MessengerInternal.GetInvocationList<Func<T, U, TReturn>>(eventType);
        if (dels != null)
        {
            // Because the query is lazy, listener calls and returnCall calls interleave: the first
            // listener, its callback, then the second listener, and so on.
            var items = from del in dels select del(arg1, arg2);
            foreach (TReturn item in items)
            {
                returnCall(item);
            }
        }
    }
}
