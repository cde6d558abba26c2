/*
 * Keeps a per-object queue of WWW requests on a component. The static methods find or add the
 * component and append a Request, whose object serves as the handle for SetTimeout and Remove.
 * Each Update first removes and disposes requests that are done or timed out, then calls their
 * callbacks. It then starts the first m_MaxCount requests that have no WWW yet. A new request
 * starts no earlier than the next Update.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 为一个GameObject执行WWW请求: 排队, 限制同时数量, 超时, 完成后回调
/// </summary>
public class MyWWW : MonoBehaviour
{
    class Request
    {
        public string url;
        public string data;
        public Action<WWW> callback;
        public WWW www;
        public float startTime;
        public float timeout;
    }

    static GameObject s_Root;

    List<Request> m_Requests = new List<Request>();
    int m_MaxCount = int.MaxValue;

    // 没有指定GameObject的请求使用MyWWW自己的GameObject
    static GameObject root
    {
        get
        {
            if (s_Root == null)
                s_Root = new GameObject("MyWWW");
            return s_Root;
        }
    }

    static MyWWW Get(GameObject go)
    {
        return MyUtil.GetComponentEnsured<MyWWW>(go);
    }

    public static string AdjustLocalPath(string path)
    {
        return path.Contains("://") ? path : "file://" + path;
    }

    public static object GetRequest(string url, Action<WWW> callback)
    {
        return GetRequest(root, url, callback);
    }

    public static object GetRequest(GameObject go, string url, Action<WWW> callback)
    {
        return Get(go).Add(url, null, callback);
    }

    public static object PostRequest(string url, string data, Action<WWW> callback)
    {
        return PostRequest(root, url, data, callback);
    }

    public static object PostRequest(GameObject go, string url, string data, Action<WWW> callback)
    {
        return Get(go).Add(url, data, callback);
    }

    public static void SetTimeout(object handle, float seconds)
    {
        SetTimeout(root, handle, seconds);
    }

    public static void SetTimeout(GameObject go, object handle, float seconds)
    {
        ((Request)handle).timeout = seconds;
    }

    public static void Remove(object handle)
    {
        Remove(root, handle);
    }

    public static void Remove(GameObject go, object handle)
    {
        var request = handle as Request;
        // A handle that is not a request, or is not in this object's queue, changes nothing.
        if (Get(go).m_Requests.Remove(request) && request.www != null)
            request.www.Dispose();
    }

    public static void Clear()
    {
        Clear(root);
    }

    public static void Clear(GameObject go)
    {
        var self = Get(go);
        // Requests not yet started have no WWW to dispose, and no cleared request gets its
        // callback.
        foreach (var request in self.m_Requests)
        {
            if (request.www != null)
                request.www.Dispose();
        }
        self.m_Requests.Clear();
    }

    public static void SetMaxCount(GameObject go, int count)
    {
        // A count of 0 or less stops new requests from starting.
        Get(go).m_MaxCount = count;
    }

    Request Add(string url, string data, Action<WWW> callback)
    {
        var request = new Request { url = url, data = data, callback = callback };
        m_Requests.Add(request);
        return request;
    }

    void Update()
    {
        // 完成或超时的请求出队并回调
        foreach (var request in m_Requests.ToArray())
        {
            // A snapshot is iterated because callbacks may add or remove requests; the Contains
            // check skips requests already removed earlier in the same pass.
            if (request.www == null || !m_Requests.Contains(request))
                continue;
            // The timeout counts from when the download started, not from Add; for example, a
            // request started at 3.0 with a 5 s timeout ends at Time.time 8.0.
            var timeout = !request.www.isDone && request.timeout > 0 && Time.time - request.startTime >= request.timeout;
            if (request.www.isDone || timeout)
            {
                m_Requests.Remove(request);
                request.www.Dispose();
                if (request.callback != null)
                    request.callback(request.www);
            }
        }

        // 队列前m_MaxCount个请求在执行, 其余等待
        for (int i = 0; i < m_Requests.Count && i < m_MaxCount; ++i)
        {
            var request = m_Requests[i];
            if (request.www == null)
            {
                request.www = request.data == null ? new WWW(request.url) : new WWW(request.url, Encoding.UTF8.GetBytes(request.data));
                request.startTime = Time.time;
            }
        }
    }
}
