/*
 * Keeps a scene's nodes in a QuadTree keyed by view-space rectangles and shows only the nodes that
 * overlap a given view rectangle. Objects come from SceneObjectPool and go back to it when their
 * node leaves the view. World coordinates are diamond-grid tile coordinates. WorldToView and
 * ViewToWorld convert between the two using the tile size read from the Scene/<name> text asset.
 * Display only finds nodes that went through AddQuadTree. Clear returns every node and object to
 * its pool and starts a fresh tree.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景 世界坐标是菱形格子的坐标, 视图坐标是场景根节点下的坐标
/// </summary>
public class Scene
{
    /// <summary>
    /// 四叉树的范围(视图坐标)和层数, 范围外的节点放在根上
    /// </summary>
    const float QuadTreeSize = 65536;
    const int QuadTreeDepth = 8;

    /// <summary>
    /// Covers every float value, so Clear's Query reaches all entries, including those kept at the
    /// root because they lie outside the tree bounds.
    /// </summary>
    static readonly QuadTree.Quad AllQuad = new QuadTree.Quad(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue);

    float tileWidth;
    float tileHeight;

    QuadTree quadTree;

    /// <summary>
    /// 有物体的节点
    /// </summary>
    HashSet<SceneNode> displayNodes = new HashSet<SceneNode>();

    public Scene(string name)
    {
        TextAsset text = ResourceManager.LoadSync("Scene/" + name, typeof(TextAsset)) as TextAsset;
        var configs = MyUtil.ParseKeyAndValue(text.text, "=");
        tileWidth = float.Parse(configs["tileWidth"]);
        tileHeight = float.Parse(configs["tileHeight"]);
        quadTree = new QuadTree(new QuadTree.Quad(-QuadTreeSize, -QuadTreeSize, QuadTreeSize, QuadTreeSize), QuadTreeDepth);
    }

    public Vector3 WorldToView(Vector3 world)
    {
        // Example with tileWidth 64 and tileHeight 32: world (1,0) gives view (32,16), and world
        // (0,1) gives view (-32,16). Each tile step moves half a tile sideways and half a tile up.
        return new Vector3((world.x - world.y) * tileWidth * 0.5f, (world.x + world.y) * tileHeight * 0.5f, 0);
    }

    public Vector3 ViewToWorld(Vector3 view)
    {
        // Undoes WorldToView. In world terms, a = x - y and b = x + y, so x = (a + b)/2 and y = (b
        // - a)/2. With the tiles above, view (32,16) gives a = 1, b = 1, which is world (1,0).
        float a = view.x / (tileWidth * 0.5f);
        float b = view.y / (tileHeight * 0.5f);
        return new Vector3((b + a) * 0.5f, (b - a) * 0.5f, 0);
    }

    public IntVector2 GetIndex(Vector3 world)
    {
        // FloorToInt rounds toward negative infinity, so world (-0.5, 2.3) falls in tile (-1, 2).
        return new IntVector2(Mathf.FloorToInt(world.x), Mathf.FloorToInt(world.y));
    }

    /// <summary>
    /// 世界区域在视图中的包围区域
    /// </summary>
    public QuadTree.Quad GetViewQuad(QuadTree.Quad quad)
    {
        // Builds the bounding box of the diamond that the world rectangle becomes. View x = (x -
        // y)·w/2 is least at (xMin, yMax) and greatest at (xMax, yMin). View y = (x + y)·h/2 is
        // least at (xMin, yMin) and greatest at (xMax, yMax).
        return new QuadTree.Quad((quad.xMin - quad.yMax) * tileWidth * 0.5f, (quad.xMin + quad.yMin) * tileHeight * 0.5f,
            (quad.xMax - quad.yMin) * tileWidth * 0.5f, (quad.xMax + quad.yMax) * tileHeight * 0.5f);
    }

    public void AddQuadTree(SceneNode node)
    {
        quadTree.Add(GetViewQuad(node.quad), node);
    }

    public void RemoveQuadTree(SceneNode node)
    {
        // Recomputes the view quad from node.quad. node.quad must therefore be unchanged since
        // AddQuadTree, or Remove will not reach the level that holds the entry.
        quadTree.Remove(GetViewQuad(node.quad), node);
    }

    /// <summary>
    /// 显示与quad相交的节点, 收回离开的节点的物体
    /// </summary>
    public void Display(QuadTree.Quad quad)
    {
        List<SceneNode> nodes = new List<SceneNode>();
        quadTree.Query(quad, nodes);
        // Iterates over a copy because RemoveObject removes from displayNodes during the loop.
        // nodes.Contains is a linear search for each displayed node.
        foreach (SceneNode node in new List<SceneNode>(displayNodes))
        {
            if (!nodes.Contains(node))
                RemoveObject(node);
        }
        // AddObject returns early for nodes that already have an object, so nodes that stay in
        // view keep theirs.
        foreach (SceneNode node in nodes)
            AddObject(node);
    }

    /// <summary>
    /// 给节点一个物体, 放在节点中心的视图坐标处
    /// </summary>
    public void AddObject(SceneNode node)
    {
        if (node.gameObject != null)
            return;
        // Takes the center of the node's world rectangle, which WorldToView turns into the
        // position for the object.
        Vector3 center = new Vector3((node.quad.xMin + node.quad.xMax) * 0.5f, (node.quad.yMin + node.quad.yMax) * 0.5f, 0);
        node.gameObject = SceneObjectPool.Get(node.resource, WorldToView(center));
        displayNodes.Add(node);
    }

    public void RemoveObject(SceneNode node)
    {
        if (node.gameObject == null)
            return;
        SceneObjectPool.Release(node.resource, node.gameObject);
        node.gameObject = null;
        displayNodes.Remove(node);
    }

    /// <summary>
    /// 所有物体和节点放回池中
    /// </summary>
    public void Clear()
    {
        List<SceneNode> nodes = new List<SceneNode>();
        quadTree.Query(AllQuad, nodes);
        foreach (SceneNode node in nodes)
        {
            RemoveObject(node);
            SceneNodePool.Release(node);
        }
        // Drops the old tree with its entries; the nodes have just gone to SceneNodePool.
        quadTree = new QuadTree(new QuadTree.Quad(-QuadTreeSize, -QuadTreeSize, QuadTreeSize, QuadTreeSize), QuadTreeDepth);
    }
}
