/*
 * Keeps a stack of idle scene objects for each path. Get reuses one from the path's stack or makes
 * one through GameObjectSharePool, then places it under the root at the view position and
 * activates it. Release pushes an object back onto its path's stack. Clear hands every idle object
 * back to GameObjectSharePool. Init has to set root before Get is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景物体池 物体放在场景根节点下, 不用时隐藏以便场景重用
/// </summary>
public static class SceneObjectPool
{
    static RectTransform root;

    static Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();

    public static void Init(RectTransform root)
    {
        SceneObjectPool.root = root;
    }

    /// <summary>
    /// 取一个物体 放在根节点下的视图坐标处
    /// </summary>
    public static GameObject Get(string path, Vector3 viewPos)
    {
        GameObject go = GameObjectSharePool.Pop(pool, path) ?? GameObjectSharePool.Get(path);
        // With worldPositionStays set to false, local values are kept, so the localPosition set
        // next is in the root's view space.
        go.transform.SetParent(root, false);
        go.transform.localPosition = viewPos;
        go.SetActive(true);
        return go;
    }

    public static void Release(string path, GameObject go)
    {
        GameObjectSharePool.Push(pool, path, go);
    }

    /// <summary>
    /// 池中物体都还给共享物体池
    /// </summary>
    public static void Clear()
    {
        foreach (KeyValuePair<string, Stack<GameObject>> pair in pool)
        {
            foreach (GameObject go in pair.Value)
                GameObjectSharePool.Release(pair.Key, go);
        }
        pool.Clear();
    }
}
