/*
 * Routes string-named events to registered handlers through one shared static table that keeps a
 * combined delegate per event name. AddListener first removes the same handler and then checks
 * that its delegate type matches the one already stored. RemoveListener subtracts the handler and
 * deletes the name once no handler is left, so a name is kept only while it has listeners.
 * Broadcast looks the name up and calls the stored delegate only when its type matches the
 * argument types given.
 */
using System;
using System.Collections.Generic;

public static class EventManager
{
    /// <summary>
    /// The runtime type of each stored delegate fixes the handler signature for that name until its
    /// last handler is removed.
    /// </summary>
    private static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

    public static void AddListener(string evtType, Action handler)
    {
        // Removing first means adding the same handler twice leaves it once in the invocation
        // list, not twice.
        RemoveListener(evtType, handler);
        if (OnListenerAdding(evtType, handler))
            eventTable[evtType] = (Action)eventTable[evtType] + handler;
    }

    public static void AddListener<T>(string evtType, Action<T> handler)
    {
        RemoveListener<T>(evtType, handler);
        if (OnListenerAdding(evtType, handler))
            eventTable[evtType] = (Action<T>)eventTable[evtType] + handler;
    }

    public static void AddListener<T, U>(string evtType, Action<T, U> handler)
    {
        RemoveListener<T, U>(evtType, handler);
        if (OnListenerAdding(evtType, handler))
			eventTable[evtType] = (Action<T, U>)eventTable[evtType] + handler;
    }

    public static void AddListener<T, U, V>(string evtType, Action<T, U, V> handler)
    {
        RemoveListener<T, U, V>(evtType, handler);
        if (OnListenerAdding(evtType, handler))
			eventTable[evtType] = (Action<T, U, V>)eventTable[evtType] + handler;
    }

    /// <summary>
    /// A missing name is stored with a null value, so the caller's cast and combine gives just the
    /// new handler. A stored delegate of another type throws, for example an Action&lt;int&gt;
    /// handler for a name that already holds Action&lt;string&gt; handlers.
    /// </summary>
    private static bool OnListenerAdding(string evtType, Delegate handler)
    {
        bool retValue = true;
        if (!eventTable.ContainsKey(evtType))
            eventTable.Add(evtType, null);
        Delegate d = eventTable[evtType];
        if (d != null && d.GetType() != handler.GetType())
        {
            retValue = false;
            throw new Exception("this event has been registed :" + evtType);
        }
        return retValue;
    }

    public static void RemoveListener(string evtType, Action handler)
    {
        if (OnListenerRemoving(evtType, handler))
        {
            eventTable[evtType] = (Action)eventTable[evtType] - handler;
            OnListenerRemoved(evtType);
        }
    }

    public static void RemoveListener<T>(string evtType, Action<T> handler)
    {
        if (OnListenerRemoving(evtType, handler))
        {
            eventTable[evtType] = (Action<T>)eventTable[evtType] - handler;
            OnListenerRemoved(evtType);
        }
    }

    public static void RemoveListener<T, U>(string evtType, Action<T, U> handler)
    {
        if (OnListenerRemoving(evtType, handler))
        {
            eventTable[evtType] = (Action<T, U>)eventTable[evtType] - handler;
            OnListenerRemoved(evtType);
        }
    }

    public static void RemoveListener<T, U, V>(string evtType, Action<T, U, V> handler)
    {
        if (OnListenerRemoving(evtType, handler))
        {
            eventTable[evtType] = (Action<T, U, V>)eventTable[evtType] - handler;
            OnListenerRemoved(evtType);
        }
    }

    private static bool OnListenerRemoving(string evtType, Delegate handler)
    {
        // False when the name is unknown, its delegate is null or the signature differs, so
        // removing with the wrong handler type does nothing.
        bool retValue = eventTable.ContainsKey(evtType);
        if (retValue)
        {
            Delegate d = eventTable[evtType];
            if (d == null || d.GetType() != handler.GetType())
                retValue = false;
        }
        return retValue;
    }

    private static void OnListenerRemoved(string evtType)
    {
        // Delegate subtraction gives null once the last handler is gone. Dropping the key then
        // lets the name be registered again with another signature, and makes Broadcast warn.
        if (eventTable[evtType] == null)
            eventTable.Remove(evtType);
    }

    public static void Broadcast(string evtType)
    {
        if (OnBroadcast(evtType))
        {
            Delegate d;
            if (eventTable.TryGetValue(evtType, out d))
            {
                // On a type mismatch, `as` gives null and nothing runs, with no warning. For
                // example, Broadcast() on a name that holds Action<int> handlers calls none of
                // them.
                Action callback = d as Action;
                if (callback != null)
                    callback();
            }
        }
        else
        {
            // Reached only when no handler is registered under this name.
            Global.LogWarning("Broadcast has not evt key:" + evtType);
        }
    }

    public static void Broadcast<T>(string evtType, T t)
    {
        if (OnBroadcast(evtType))
        {
            Delegate d;
            if (eventTable.TryGetValue(evtType, out d))
            {
                // Same rule here: a call such as Broadcast<string> on a name that holds
                // Action<int> handlers is ignored.
                Action<T> callback = d as Action<T>;
                if (callback != null)
                    callback(t);
            }
        }
        else
        {
            Global.LogWarning("Broadcast has not evt key:" + evtType);
        }
    }

    public static void Broadcast<T, U>(string evtType, T t, U u)
    {
        if (OnBroadcast(evtType))
        {
            Delegate d;
            if (eventTable.TryGetValue(evtType, out d))
            {
                Action<T, U> callback = d as Action<T, U>;
                if (callback != null)
                    callback(t, u);
            }
        }
        else
        {
            Global.LogWarning("Broadcast has not evt key:" + evtType);
        }
    }

    public static void Broadcast<T, U, V>(string evtType, T t, U u, V v)
    {
        if (OnBroadcast(evtType))
        {
            Delegate d;
            if (eventTable.TryGetValue(evtType, out d))
            {
                Action<T, U, V> callback = d as Action<T, U, V>;
                if (callback != null)
                    callback(t, u, v);
            }
        }
        else
        {
            Global.LogWarning("Broadcast has not evt key:" + evtType);
        }
    }

    /// <summary>
    /// A present key always has at least one handler, because keys whose delegate becomes null are
    /// removed.
    /// </summary>
    private static bool OnBroadcast(string evtType)
    {
        return eventTable.ContainsKey(evtType);
    }

    public static void LuaBroadcast(string evtType, params object[] args)
    {
        // When this flag is false, the call has no effect.
        if (LuaManager.enabled)
        {
            // Only the first of the params values (nil when none is given) is forwarded to the
            // scripting side, alongside the event name.
            LuaManager.Call("CToLuaEvent", "Brocast", new object[] { evtType, args.Length > 0 ? args[0] : null });
        }
    }

    public static void ClearAll()
    {
        // Drops every name and its handlers, so broadcasts warn until listeners are added again.
        eventTable.Clear();
    }
}
