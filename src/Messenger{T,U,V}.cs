/*
 * Raises string-named events with three typed arguments. Listeners are added and removed through
 * MessengerInternal, either as Actions or as Funcs that return a value. A Broadcast optionally
 * logs the event with its arguments, hands the event and mode to MessengerInternal.OnBroadcasting,
 * and then invokes each delegate in the invocation list with the same three arguments. For Func
 * listeners, every result is passed to returnCall in the order the listeners run.
 */
using System;
using System.Linq;

public static class Messenger<T, U, V>
{
    //3 Args

    public static void AddListener(string eventType, Action<T, U, V> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void AddListener<TReturn>(string eventType, Func<T, U, V, TReturn> handler)
    {
        MessengerInternal.AddListener(eventType, handler);
    }

    public static void RemoveListener(string eventType, Action<T, U, V> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    public static void RemoveListener<TReturn>(string eventType, Func<T, U, V, TReturn> handler)
    {
        MessengerInternal.RemoveListener(eventType, handler);
    }

    //BROADCAST

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        // Without an explicit mode, the call uses MessengerInternal.DEFAULT_MODE.
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, V arg3, Action<TReturn> returnCall)
    {
        Broadcast<TReturn>(eventType, arg1, arg2, arg3, returnCall, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        // The log line joins the event name and all three arguments, separated by spaces.
        if (MessengerInternal.LOG_EVENTS)
            UnityEngine.Debug.Log("BROADCAST MESSAGE ------------------- " + eventType + " " + arg1 + " " + arg2 + " " + arg3);

        MessengerInternal.OnBroadcasting(eventType, mode);

        // The list is requested for the exact Action<T, U, V> type; a null result means no
        // delegate is called.
        Action<T, U, V>[] callback = MessengerInternal.GetInvocationList<Action<T, U, V>>(eventType);
        if (callback != null)
        {
            foreach (Action<T, U, V> cb in callback)
            {
                cb(arg1, arg2, arg3);
            }
        }
    }

    public static void Broadcast<TReturn>(string eventType, T arg1, U arg2, V arg3, Action<TReturn> returnCall, MessengerMode mode)
    {
        if (MessengerInternal.LOG_EVENTS)
            UnityEngine.Debug.Log("BROADCAST MESSAGE ------------------- " + eventType + " " + arg1 + " " + arg2 + " " + arg3);

        MessengerInternal.OnBroadcasting(eventType, mode);

        var dels = MessengerInternal.GetInvocationList<Func<T, U, V, TReturn>>(eventType);
        if (dels != null)
        {
            // The query runs lazily inside the foreach, so each listener is called just before its
            // own result goes to returnCall, not all of them up front.
            var items = from del in dels select del(arg1, arg2, arg3);
            foreach (TReturn item in items)
            {
                returnCall(item);
            }
        }
    }
}
