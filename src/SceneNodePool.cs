/*
 * Recycles SceneNode instances. Get reuses a released node, or makes a new one, and overwrites its
 * quad and resource. Get leaves gameObject as it was, which is why Scene.Clear removes a node's
 * object before releasing the node.
 */
using System.Collections.Generic;

/// <summary>
/// 场景节点池
/// </summary>
public static class SceneNodePool
{
    static Stack<SceneNode> pool = new Stack<SceneNode>();

    public static SceneNode Get(QuadTree.Quad quad, string resource)
    {
        SceneNode node = pool.Count > 0 ? pool.Pop() : new SceneNode();
        node.quad = quad;
        node.resource = resource;
        return node;
    }

    public static void Release(SceneNode node)
    {
        pool.Push(node);
    }

    public static void Clear()
    {
        pool.Clear();
    }
}
