/*
 * Caches loaded GameObject prefabs by path, so each path is loaded at most once until Clear. A
 * load that gives null is cached too, and later calls return that null without loading again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 共享的资源池 按路径存放加载过的预设
/// </summary>
public static class ResourceSharePool
{
    static Dictionary<string, Object> pool = new Dictionary<string, Object>();

    public static Object Get(string path)
    {
        Object res;
        if (!pool.TryGetValue(path, out res))
        {
            res = ResourceManager.LoadSync(path, typeof(GameObject));
            pool[path] = res;
        }
        return res;
    }

    public static void Clear()
    {
        pool.Clear();
    }
}
