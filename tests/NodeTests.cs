using System;
using System.IO;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NodeTests
{
    public NodeTests()
    {
        Engine.Reset();
        string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "main.lua");
        File.WriteAllText(path, "T = {}");
        LuaManager.Start(path);
        home = new GameObject("home").transform;
        stepfather = new GameObject("s").transform;
        stepfather.position = new Vector3(100, 0, 0);
    }

    Transform home, stepfather;

    static object[] Run(string body, params object[] args)
    {
        LuaScriptMgr.DoString(LuaManager.L, "function T.run(a, b, c, d) " + body + " end");
        return LuaManager.Call("T", "run", args);
    }

    static RectTransform Rect(Transform parent, float x, float y, float w, float h)
    {
        var rt = new GameObject("r").AddComponent<RectTransform>();
        rt.SetParent(parent, false);
        rt.sizeDelta = new Vector2(w, h); rt.anchoredPosition = new Vector2(x, y);
        return rt;
    }

    static Image Img(string name, Transform parent)
    {
        var image = new GameObject(name, typeof(Image)).GetComponent<Image>();
        image.transform.SetParent(parent);
        return image;
    }

    [Fact]
    public void AdaptSelfWithParentMovesTheRectInsideItsParent()
    {
        var parent = Rect(null, 0, 0, 100, 100);
        var outside = Rect(parent, 50, 55, 20, 20);
        var inside = Rect(parent, 0, 0, 20, 20);
        object[] r = Run("local o, z = AdaptSelfWithParent.CalculateOffset(a, c), AdaptSelfWithParent.CalculateOffset(b, c); return o.x, o.y, z.x, z.y",
            outside, inside, parent);
        Assert.Equal(new object[] { -10.0, -15.0, 0.0, 0.0 }, r);
        Run("AdaptSelfWithParent.AdaptPos(a, b, true, false)", outside, parent);
        Assert.Equal(new Vector2(50, 40), outside.anchoredPosition);
        Run("AdaptSelfWithParent.AdaptPos(a, b)", outside, parent);
        Assert.Equal(new Vector2(40, 40), outside.anchoredPosition);

        var self = Rect(parent, -70, -60, 20, 20);
        var adapt = self.gameObject.AddComponent<AdaptSelfWithParent>();
        r = Run("a.parent = b; a.ignoreY = true; a:Reflash(); return a.parent == b, a.ignoreX, a.ignoreY", adapt, parent);
        Assert.Equal(new object[] { true, false, true }, r);
        Assert.Equal(new Vector2(-40, -60), self.anchoredPosition);
        adapt.ignoreY = false;
        Engine.RunFrame();
        Assert.Equal(new Vector2(-40, -40), self.anchoredPosition);
    }

    [Fact]
    public void NodeManagerSetsAndDetachesTheParent()
    {
        new GameObject("a").transform.SetParent(home);
        Image g = Img("g", home), other = Img("other", null);
        new GameObject("b").transform.SetParent(home);
        g.transform.position = new Vector3(10, 20, 0);

        Run("NodeManager.SetParent(b, c, 2, 0); NodeManager.SetParent(a, c, 2, 0)", g, other, stepfather);
        Transform layer = stepfather.GetComponent<LayerGroup>().GetLayer(2);
        Assert.True(g.transform.parent == layer && g.transform.GetSiblingIndex() == 0 && other.transform.GetSiblingIndex() == 1);
        Assert.Equal(new Vector3(10, 20, 0), g.transform.position);

        Run("NodeManager.DetachParent(a)", g);
        Assert.True(g.transform.parent == home && g.transform.GetSiblingIndex() == 1);
        Assert.Equal(new Vector3(10, 20, 0), g.transform.position);
        Assert.Contains("invalid arguments count",
            Assert.Throws<Exception>(() => Run("NodeManager.SetParent(a, b, 2)", g, stepfather)).Message);
    }

    [Fact]
    public void NodeMembersMoveAllTheirMembers()
    {
        Image bg = Img("bg", home), g1 = Img("g1", home), g2 = Img("g2", home);
        g2.transform.localPosition = new Vector3(5, 0, 0);
        var members = new GameObject("m").AddComponent<NodeMembers>();

        object[] r = Run("a.stepfather = b; a.members = {c, d}; a:SetParent(1); return a.stepfather == b, #a.members", members, stepfather, g1, g2);
        Assert.Equal(new object[] { true, 2.0 }, r);
        Transform layer = stepfather.GetComponent<LayerGroup>().GetLayer(1);
        Assert.True(g1.transform.parent == layer && g2.transform.parent == layer);
        Assert.Equal(1, g2.transform.GetSiblingIndex());
        Assert.Equal(new Vector3(-95, 0, 0), g2.transform.localPosition);

        Run("a:SetActive(false)", members);
        Assert.False(g1.gameObject.activeSelf || g2.gameObject.activeSelf);
        Run("a:DetachParent(false); a:SetActive(true)", members);
        Assert.True(g1.transform.parent == home && g2.transform.parent == home && g2.gameObject.activeSelf);
        Assert.Equal(new[] { "bg", "g1", "g2" }, new[] { home.GetChild(0).name, home.GetChild(1).name, home.GetChild(2).name });
        Assert.Equal(new Vector3(-95, 0, 0), g2.transform.localPosition);
    }

    [Fact]
    public void ScrollTableVerViewStacksTheRenderedRows()
    {
        var camera = new GameObject("c").AddComponent<Camera>();
        foreach (var (dir, expected) in new[] { (1, new float[] { 0, 30, 80, 100 }), (0, new float[] { 0, -30, -80, -100 }) })
        {
            var view = new GameObject("v", typeof(RectTransform), typeof(ScrollRect));
            var content = Rect(view.transform, 0, 0, 100, 300);
            content.pivot = new Vector2(0.5f, 1 - dir);
            view.GetComponent<ScrollRect>().content = content;
            var rows = new[] { Rect(content, 0, 0, 100, 30), Rect(content, 0, 0, 100, 50), Rect(content, 0, 0, 100, 20), Rect(content, 0, 0, 100, 40) };
            var table = view.AddComponent<ScrollTableVerView>();
            object[] r = Run(@"T.seen = {}
a.direction = b; a.startItemCount = 3; a.curCamera = c
a.onItemRender = function(i, content) T.seen[#T.seen + 1] = i; return d[i + 1] end
return a.direction, a.startItemCount, a.curCamera == c", table, dir, camera, rows);
            Assert.Equal(new object[] { (ScrollTableVerView.Direction)dir, 3.0, true }, r);
            Engine.RunFrame();
            Assert.Equal(new object[] { 0.0, 1.0, 2.0 }, LuaScriptMgr.DoString(LuaManager.L, "return table.unpack(T.seen)"));
            Assert.Equal(100, content.rect.height);
            // viewport -50..50: the last row's far edge comes inside at 60 (row 3, 40 high, then outside), at 160 (nil ends it)
            foreach (var (y, n) in new[] { (60, 4.0), (160, 5.0), (160, 5.0) })
            {
                content.anchoredPosition = new Vector2(0, (1 - 2 * dir) * y);
                view.GetComponent<ScrollRect>().onValueChanged.Invoke(Vector2.zero);
                Assert.Equal(new object[] { n, n - 1 }, LuaScriptMgr.DoString(LuaManager.L, "return #T.seen, T.seen[#T.seen]"));
            }
            Assert.Equal(expected, Array.ConvertAll(rows, row => row.anchoredPosition.y));
            Assert.Equal(140, content.rect.height);
            Assert.Equal(dir == 0 ? 1 : 0, rows[2].pivot.y);
        }
    }
}
