/*
 * Lets callers raise string-named events whose listeners take no arguments; registration and
 * lookup go through MessengerInternal. Each Broadcast first logs if logging is on, then passes the
 * event and mode to MessengerInternal.OnBroadcasting, and then calls each registered delegate in
 * list order. Listeners registered as Funcs return values, and each value is handed in turn to the
 * caller's returnCall.
 */
using System;
using System.Linq;

public static class Messenger
{
    //NULL Arg

    public static void AddListener(string eventType, Action handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void AddListener<TReturn>(string eventType, Func<TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    //BROADCAST

    public static void Broadcast(string eventType)
    {
        // The overloads without a mode forward to the full overload with
        // MessengerInternal.DEFAULT_MODE.
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall)
    {
        Broadcast<TReturn>(eventType, returnCall, MessengerInternal.DEFAULT_MODE);
    }


    public static void Broadcast(string eventType, MessengerMode mode)
    {
        if (MessengerInternal.LOG_EVENTS)
            UnityEngine.Debug.Log("BROADCAST MESSAGE ------------------- " + eventType);

        // OnBroadcasting receives the mode before any listener runs, so any check tied to the mode
        // happens ahead of the calls.
        MessengerInternal.OnBroadcasting(eventType, mode);

        Action[] callback = MessengerInternal.GetInvocationList<Action>(eventType);
        // A null list is skipped, so the broadcast then ends without calling anything.
        if (callback != null)
        {
            foreach (Action cb in callback)
            {
                cb();
            }
        }
    }

    public static void Broadcast<TReturn>(string eventType, Action<TReturn> returnCall, MessengerMode mode)
    {
        if (MessengerInternal.LOG_EVENTS)
            UnityEngine.Debug.Log("BROADCAST MESSAGE ------------------- " + eventType);

        MessengerInternal.OnBroadcasting(eventType, mode);

        var dels = MessengerInternal.GetInvocationList<Func<TReturn>>(eventType);
        if (dels != null)
        {
            // Select is lazy, so each listener runs just before its result reaches returnCall:
            // with listeners A and B the order is A, returnCall(a), B, returnCall(b).
            foreach (TReturn item in dels.Select(del => del()))
            {
                returnCall(item);
            }
        }
    }
}
