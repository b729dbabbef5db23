/*
 * Handles string-named events that take one typed argument. Listeners are registered through
 * MessengerInternal as Action<T>, or as Func<T, TReturn> when the broadcaster wants their answers.
 * Broadcast logs the event and argument when logging is on, calls
 * MessengerInternal.OnBroadcasting, and then invokes each delegate in the list with arg1. Returned
 * values are passed one at a time to returnCall.
 */
using System;
using System.Linq;

public static class Messenger<T>
{
    //1 Arg

    public static void AddListener(string eventType, Action<T> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void AddListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<T, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    //BROADCAST

    public static void Broadcast(string eventType, T arg1)
    {
        // The overloads without a mode use MessengerInternal.DEFAULT_MODE.
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall)
    {
        Broadcast<TReturn>(eventType, arg1, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        if (MessengerInternal.LOG_EVENTS)
            UnityEngine.Debug.Log("BROADCAST MESSAGE ------------------- " + eventType + " " + arg1);

        // The mode goes to OnBroadcasting before the invocation list is read.
        MessengerInternal.OnBroadcasting(eventType, mode);

        Action<T>[] callback = MessengerInternal.GetInvocationList<Action<T>>(eventType);
        // A null list is skipped, so no delegate runs.
        if (callback != null)
        {
            foreach (Action<T> cb in callback)
            {
                cb(arg1);
            }
        }
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, Action<TReturn> returnCall, MessengerMode mode)
    {
        if (MessengerInternal.LOG_EVENTS)
            UnityEngine.Debug.Log("BROADCAST MESSAGE ------------------- " + eventType + " " + arg1);

        MessengerInternal.OnBroadcasting(eventType, mode);

        var dels = MessengerInternal.GetInvocationList<Func<T, TReturn>>(eventType);
        if (dels != null)
        {
            // The Select is evaluated lazily by the foreach below, so each listener runs right
            // before its result is handed to returnCall.
            var items = dels.Select(del => del(arg1));
            foreach (TReturn item in items)
            {
                returnCall(item);
            }
        }
    }
}
