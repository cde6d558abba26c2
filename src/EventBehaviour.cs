/*
 * Dispatches named callbacks: RegisterEvent keeps one handler per name, and Unity's Update,
 * LateUpdate and FixedUpdate run the handler registered under their own name, if any.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventBehaviour : MyBehaviour
{
    Dictionary<string, Action> events = new Dictionary<string, Action>();

    public void RegisterEvent(string name, Action handle)
    {
        // Replaces any earlier handler; null stores MyFunction.DefaultDelegate.
        events[name] = handle == null ? MyFunction.DefaultDelegate : handle;
    }

    protected override void _Notify(string name)
    {
        if (events.ContainsKey(name))
            events[name]();
    }

    void Update()
    {
        _Notify("Update");
    }
    void LateUpdate()
    {
        _Notify("LateUpdate");
    }
    void FixedUpdate()
    {
        _Notify("FixedUpdate");
    }
}
