/*
 * Reuses prefab instances by path. Get pops a hidden instance stored under the path, or else
 * instantiates the prefab from ResourceSharePool. Release hides an instance and pushes it back.
 * Pop and Push take the dictionary as a parameter, so another pool can use the same logic.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 共享的物体池 按路径存放预设的实例 以便重用
/// </summary>
public static class GameObjectSharePool
{
    static Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();

    public static GameObject Get(string path)
    {
        // A pooled object comes back inactive, as Push left it, while a new instance keeps the
        // prefab's active state.
        return Pop(pool, path) ?? Object.Instantiate(ResourceSharePool.Get(path)) as GameObject;
    }

    public static void Release(string path, GameObject go)
    {
        Push(pool, path, go);
    }

    /// <summary>
    /// 取出一个按路径存放的物体, 没有时为空 (SceneObjectPool 也用它)
    /// </summary>
    internal static GameObject Pop(Dictionary<string, Stack<GameObject>> pool, string path)
    {
        Stack<GameObject> stack;
        // An unknown path and an empty stack both give null.
        return pool.TryGetValue(path, out stack) && stack.Count > 0 ? stack.Pop() : null;
    }

    /// <summary>
    /// 隐藏物体并按路径存放 (SceneObjectPool 也用它)
    /// </summary>
    internal static void Push(Dictionary<string, Stack<GameObject>> pool, string path, GameObject go)
    {
        Stack<GameObject> stack;
        if (!pool.TryGetValue(path, out stack))
        {
            stack = new Stack<GameObject>();
            pool[path] = stack;
        }
        go.SetActive(false);
        stack.Push(go);
    }

    /// <summary>
    /// 销毁池中所有物体
    /// </summary>
    public static void Clear()
    {
        // Only objects currently in the pool are destroyed; instances handed out by Get are
        // untouched.
        foreach (Stack<GameObject> stack in pool.Values)
        {
            foreach (GameObject go in stack)
                Object.Destroy(go);
        }
        pool.Clear();
    }
}
