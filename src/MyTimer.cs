/*
 * Runs one-shot callbacks after a delay, using a component added to the target object. SetTimeout
 * stores the due Time.time, and Update runs and removes every entry that is due.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时器（挂在GameObject上，随其销毁）
/// </summary>
public class MyTimer : MonoBehaviour
{
    private class Timeout
    {
        public float time;
        public Action action;
    }

    private List<Timeout> timeouts = new List<Timeout>();

    // seconds秒后执行一次action
    public static void SetTimeout(GameObject go, float seconds, Action action)
    {
        var timer = MyUtil.GetComponentEnsured<MyTimer>(go);
        timer.timeouts.Add(new Timeout { time = Time.time + seconds, action = action });
    }

    void Update()
    {
        // Due entries are copied first, so an action can add timeouts safely; one added with 0
        // seconds runs on the next Update.
        var due = timeouts.FindAll(t => Time.time >= t.time);
        foreach (var timeout in due)
        {
            timeouts.Remove(timeout);
            timeout.action();
        }
    }
}
