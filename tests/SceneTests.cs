using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    RectTransform root;
    Dictionary<SceneNode, (int i, int j)> nodes = new Dictionary<SceneNode, (int, int)>();

    // A 1000x500 scene root with the camera under it, and Scene/<name> with tiles of 100x50.
    public SceneTests()
    {
        if (SceneManager.scene != null) SceneManager.UnloadScene();
        Engine.Reset();
        var folder = Path.Combine(Path.GetTempPath(), "SceneTests");
        Directory.CreateDirectory(Path.Combine(folder, "Scene"));
        File.WriteAllText(Path.Combine(folder, "Scene", "grass.txt"), "tileWidth=100\ntileHeight=50\n");
        Resources.folder = folder;
        root = new GameObject("SceneRoot", typeof(RectTransform)).GetComponent<RectTransform>();
        root.sizeDelta = new Vector2(1000, 500);
        var camera = new GameObject("Camera", typeof(Camera));
        camera.transform.SetParent(root, false);
        SceneManager.Init(root, camera.GetComponent<Camera>());
        SceneManager.scale = 1;
        SceneManager.LoadScene("grass");
    }

    // One node per tile (i, j), -10..10 on both axes, each a unit world quad.
    void AddNodes()
    {
        for (int i = -10; i <= 10; i++)
            for (int j = -10; j <= 10; j++)
            {
                var node = SceneNodePool.Get(new QuadTree.Quad(i, j, i + 1, j + 1), "Scene/Tree");
                nodes[node] = (i, j);
                SceneManager.Add(node);
            }
    }

    // Each node has an object exactly when its diamond meets the display area (i - j and i + j in range),
    // placed under the root at the view position of the tile's centre; returns the count.
    int CheckShown(int minDiff, int maxDiff, int minSum, int maxSum)
    {
        int count = 0;
        foreach (var (node, (i, j)) in nodes)
        {
            bool inside = i - j >= minDiff && i - j <= maxDiff && i + j >= minSum && i + j <= maxSum;
            Assert.True(inside == (node.gameObject != null), $"{i},{j}");
            if (!inside) continue;
            count++;
            Assert.Equal((Transform)root, node.gameObject.transform.parent);
            Assert.True(node.gameObject.activeSelf);
            Assert.Equal(new Vector3((i - j) * 50, (i + j + 1) * 25, 0), node.gameObject.transform.localPosition);
        }
        return count;
    }

    int ActiveChildren()
    {
        int count = 0;
        foreach (Transform child in root) if (child.gameObject.activeSelf && child.name != "Camera") count++;
        return count;
    }

    [Fact]
    public void DisplayFollowsTheCamera()
    {
        SceneManager.Display();
        AddNodes();
        int shown = CheckShown(-11, 11, -12, 10);
        Assert.Equal(shown, ActiveChildren());
        int objects = root.childCount;

        SceneManager.currentViewPos = new Vector3(1000, 0, 0);
        SceneManager.Display();
        shown = CheckShown(9, 31, -12, 10);
        Assert.Equal(shown, ActiveChildren());
        Assert.True(root.childCount < objects + shown, "objects are reused");

        var gone = nodes.First(p => p.Value == (5, -5)).Key;
        var obj = gone.gameObject;
        SceneManager.Remove(gone);
        nodes.Remove(gone);
        Assert.Null(gone.gameObject);
        Assert.False(obj.activeSelf);
        SceneManager.Display();
        Assert.Null(gone.gameObject);
        Assert.Equal(shown - 1, CheckShown(9, 31, -12, 10));
    }

    static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 1e-4f, actual.ToString()); }

    [Fact]
    public void ScaleAndScreenPointsMapToTiles()
    {
        SceneManager.scale = 0.5f;
        SceneManager.Display();
        var quad = SceneManager.displayQuad;
        Assert.Equal((-1000f, -500f, 1000f, 500f), (quad.xMin, quad.yMin, quad.xMax, quad.yMax));
        AddNodes();
        CheckShown(-21, 21, -22, 20);

        Screen.width = 2000; Screen.height = 1000;
        SceneManager.scale = 2;
        SceneManager.currentViewPos = new Vector3(-30, -40, 0);
        Near(new Vector3(-1.1f, -0.5f, 0), SceneManager.GetCurrentWorldPos());
        Assert.Equal(new IntVector2(-2, -1), SceneManager.GetCurrentIndex());
        // (1300, 500) on screen: root point (650, 250), 150 right of centre, 75 view units at scale 2.
        Near(new Vector3(45, -40, 0), SceneManager.ScreenToView(new Vector2(1300, 500)));
        Near(new Vector3(-0.35f, -1.25f, 0), SceneManager.ScreenToWorld(new Vector2(1300, 500)));
    }

    [Fact]
    public void UnloadDestroysEverythingAndReloadStartsClean()
    {
        SceneManager.Display();
        AddNodes();
        SceneManager.currentViewPos = new Vector3(1000, 0, 0);
        SceneManager.Display();
        SceneManager.UnloadScene();
        Assert.Null(SceneManager.scene);
        Assert.All(nodes.Keys, node => Assert.Null(node.gameObject));
        Engine.RunFrame();
        Assert.Equal(1, root.childCount);

        SceneManager.LoadScene("grass");
        SceneManager.currentViewPos = Vector3.zero;
        SceneManager.Display();
        Assert.Equal(1, root.childCount);
        var node = SceneNodePool.Get(new QuadTree.Quad(0, 0, 1, 1), "Scene/Tree");
        SceneManager.Add(node);
        Assert.True(node.gameObject != null && node.gameObject.activeSelf);
        Assert.Equal(2, root.childCount);
    }

    [Fact]
    public void QuadTreeQueryFindsMeetingQuadsAcrossCells()
    {
        var tree = new QuadTree(new QuadTree.Quad(0, 0, 1000, 1000), 4);
        var all = new Dictionary<SceneNode, QuadTree.Quad>();
        void Add(float x0, float y0, float x1, float y1)
        {
            var q = new QuadTree.Quad(x0, y0, x1, y1);
            var n = new SceneNode { quad = q };
            all[n] = q;
            tree.Add(q, n);
        }
        for (int i = 0; i < 10; i++)
            for (int j = 0; j < 10; j++) Add(i * 100 + 10, j * 100 + 10, i * 100 + 60, j * 100 + 60);
        Add(400, 400, 600, 600);
        Add(-50, -50, -10, -10);

        // Small quads with i and j in 1..4, plus the big centre one.
        Func<SceneNode, bool> expected = n => n.quad.xMax == 600 && n.quad.xMin == 400
            || n.quad.xMin >= 110 && n.quad.xMin <= 410 && n.quad.yMin >= 110 && n.quad.yMin <= 410 && n.quad.xMax - n.quad.xMin == 50;
        var found = new List<SceneNode>();
        tree.Query(new QuadTree.Quad(150, 150, 420, 450), found);
        Assert.Equal(all.Keys.Where(expected).ToHashSet(), found.ToHashSet());
        Assert.Equal(17, found.Count);

        foreach (var n in found) tree.Remove(n.quad, n);
        found.Clear();
        tree.Query(new QuadTree.Quad(-100, -100, 2000, 2000), found);
        Assert.Equal(102 - 17, found.Count);
        Assert.Contains(all.Keys.First(n => n.quad.xMin == -50), found);
    }
}
