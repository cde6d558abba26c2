/*
 * Indexes scene nodes by rectangle. Each entry sits in the deepest tree node whose bounds fully
 * contain its rectangle. Entries that straddle a quadrant border, or lie outside the root bounds,
 * stay at a higher node. A node splits into four quadrants once more than MaxCount entries stay at
 * it, as long as it has depth left. Add and Remove route entries with the same GetChild test, so a
 * node must be removed with the same quad it was added with. Query checks every entry at a node
 * and descends only into children whose bounds overlap the query.
 */
using System.Collections.Generic;

/// <summary>
/// 四叉树 按区域存放场景节点
/// </summary>
public class QuadTree
{
    /// <summary>
    /// 矩形区域
    /// </summary>
    public struct Quad
    {
        public float xMin;
        public float yMin;
        public float xMax;
        public float yMax;

        public Quad(float xMin, float yMin, float xMax, float yMax)
        {
            this.xMin = xMin;
            this.yMin = yMin;
            this.xMax = xMax;
            this.yMax = yMax;
        }

        public bool Intersects(ref Quad quad)
        {
            // Shared edges count as overlap because of <=. For example, (0,0,1,1) and (1,0,2,1)
            // intersect because both touch x = 1. Query uses the same test on child bounds.
            return xMin <= quad.xMax && quad.xMin <= xMax && yMin <= quad.yMax && quad.yMin <= yMax;
        }

        public bool Contains(ref Quad quad)
        {
            return xMin <= quad.xMin && quad.xMax <= xMax && yMin <= quad.yMin && quad.yMax <= yMax;
        }
    }

    struct Entry
    {
        public Quad quad;
        public SceneNode node;
    }

    /// <summary>
    /// 一个区域超过这个数量时分成四块
    /// </summary>
    const int MaxCount = 8;

    Quad bounds;
    int depth;
    List<Entry> entries = new List<Entry>();
    QuadTree[] children;

    /// <summary>
    /// depth 为还能再分的层数, 不在bounds内的节点放在根上
    /// </summary>
    public QuadTree(Quad bounds, int depth)
    {
        this.bounds = bounds;
        this.depth = depth;
    }

    public void Add(Quad quad, SceneNode node)
    {
        QuadTree child = GetChild(ref quad);
        if (child != null)
        {
            child.Add(quad, node);
            return;
        }
        entries.Add(new Entry { quad = quad, node = node });
        // A node splits only once, on the ninth entry that stays at it, and only if depth is above
        // 0. After that, entries that fit no quadrant keep accumulating in its list.
        if (children == null && entries.Count > MaxCount && depth > 0)
            Split();
    }

    public void Remove(Quad quad, SceneNode node)
    {
        QuadTree child = GetChild(ref quad);
        if (child != null)
        {
            child.Remove(quad, node);
            return;
        }
        // Removes every entry at this level that holds the node, whatever its quad. An entry
        // stored at another level because its quad differed is not reached.
        entries.RemoveAll(entry => entry.node == node);
    }

    /// <summary>
    /// 找出区域与quad相交的节点
    /// </summary>
    public void Query(Quad quad, List<SceneNode> result)
    {
        foreach (Entry entry in entries)
        {
            if (entry.quad.Intersects(ref quad))
                result.Add(entry.node);
        }
        if (children == null)
            return;
        foreach (QuadTree child in children)
        {
            if (child.bounds.Intersects(ref quad))
                child.Query(quad, result);
        }
    }

    QuadTree GetChild(ref Quad quad)
    {
        if (children == null)
            return null;
        foreach (QuadTree child in children)
        {
            // Children are tried in order, and the first one that fully contains the quad wins. A
            // zero-width quad lying on a midline fits two children and goes to the earlier one.
            if (child.bounds.Contains(ref quad))
                return child;
        }
        return null;
    }

    void Split()
    {
        // Takes the midpoints of the bounds. For Scene's root (-65536..65536), the split falls at
        // x = 0, y = 0, giving quadrants of side 65536, and each level below halves that.
        float x = (bounds.xMin + bounds.xMax) * 0.5f;
        float y = (bounds.yMin + bounds.yMax) * 0.5f;
        children = new QuadTree[]
        {
            new QuadTree(new Quad(bounds.xMin, bounds.yMin, x, y), depth - 1),
            new QuadTree(new Quad(x, bounds.yMin, bounds.xMax, y), depth - 1),
            new QuadTree(new Quad(bounds.xMin, y, x, bounds.yMax), depth - 1),
            new QuadTree(new Quad(x, y, bounds.xMax, bounds.yMax), depth - 1),
        };
        // The children already exist at this point. Re-adding each old entry through Add therefore
        // sends entries that fit a quadrant down a level and puts the rest back in this node's
        // fresh list.
        List<Entry> old = entries;
        entries = new List<Entry>();
        foreach (Entry entry in old)
            Add(entry.quad, entry.node);
    }
}
