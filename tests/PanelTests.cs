using System;
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
    public static List<string> log = new List<string>();

    public class TestPanel : BasePanel
    {
        public PanelData data;
        public override void OnOpen() { log.Add("OnOpen"); }
        public override void OnActive() { log.Add("OnActive"); }
        public override void OnEnter(PanelData d) { log.Add("OnEnter"); data = d; }
        public override void OnSave(PanelData d) { log.Add("OnSave"); }
        public override void OnRecover(PanelData d) { log.Add("OnRecover"); }
        public override Action OnExit() { log.Add("OnExit"); return () => log.Add("action"); }
        public override void OnInactive() { log.Add("OnInactive"); }
        public override void OnClose() { log.Add("OnClose"); }
    }

    public class OtherPanel : TestPanel { }

    RectTransform uiRoot, sceneUIRoot;

    public PanelTests()
    {
        Engine.Reset();
        log.Clear();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        uiRoot = new GameObject("UIRoot", typeof(RectTransform)).GetComponent<RectTransform>();
        sceneUIRoot = new GameObject("SceneUIRoot", typeof(RectTransform)).GetComponent<RectTransform>();
        uiRoot.SetParent(canvas.transform, false);
        sceneUIRoot.SetParent(canvas.transform, false);
        UIManager.Init(uiRoot, sceneUIRoot);
    }

    // A panel with a TestPanel under uiRoot, built inactive so that fields are set before Awake.
    GameObject Panel<T>(string name, Action<GameObject> prep) where T : BasePanel
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(uiRoot, false);
        go.AddComponent<T>();
        prep(go);
        go.SetActive(true);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    [Fact]
    public void CreateUIPutsThePrefabOnTopOfItsRootAtLocalZero()
    {
        Child(uiRoot.gameObject, "Old");
        uiRoot.localPosition = new Vector3(100, 50, 0);
        uiRoot.localScale = new Vector3(2, 2, 1);
        sceneUIRoot.localScale = new Vector3(0.5f, 0.5f, 1);
        var ui = UIManager.CreateUI("UI/Shop");
        var sceneUI = UIManager.CreateSceneUI("UI/Bubble");
        Assert.Equal((Transform)uiRoot, ui.transform.parent);
        Assert.Equal((Transform)sceneUIRoot, sceneUI.transform.parent);
        Assert.StartsWith("Shop", ui.name);
        foreach (var go in new[] { ui, sceneUI })
        {
            Assert.Equal(Vector3.zero, go.transform.localPosition);
            Assert.Equal(Vector3.one, go.transform.localScale);
            Assert.Equal(go.transform.parent.childCount - 1, go.transform.GetSiblingIndex());
        }
    }

    [Fact]
    public void BackButtonExitsAndClosesThePanel()
    {
        GameObject back = null;
        var panel = Panel<TestPanel>("Shop", go => back = Child(Child(Child(go, "BG0"), "BG1"), "BtnBack"));
        panel.AddComponent<ClosePanelSelf>();
        back.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { "OnExit", "action", "OnInactive", "OnClose" }, log);
        Assert.True(panel != null);
        Engine.RunFrame();
        Assert.True(panel == null);
        Assert.Equal(0, uiRoot.childCount);
    }

    [Fact]
    public void ColliderClosesOnlyItsOwnPanel()
    {
        GameObject collider = null;
        var panel = Panel<TestPanel>("Shop", go =>
        {
            collider = Child(go, "Mask");
            go.AddComponent<ClosePanelSelf>().m_Collider = collider;
        });
        var other = Panel<OtherPanel>("Other", go => { });
        Assert.Null(panel.transform.Find("BG0"));
        collider.GetComponent<Button>().onClick.Invoke();
        Engine.RunFrame();
        Assert.True(panel == null);
        Assert.True(other != null);
        Assert.Equal(new[] { "OnExit", "action", "OnInactive", "OnClose" }, log);
    }

    [Fact]
    public void CloseSelfWithoutColliderClosesOnItsOwnClick()
    {
        var go = new GameObject("Tip", typeof(RectTransform));
        go.AddComponent<CloseSelf>();
        go.GetComponent<Button>().onClick.Invoke();
        Engine.RunFrame();
        Assert.True(go == null);
    }

    [Fact]
    public void PanelNameIsTheClassName()
    {
        Assert.Equal("TestPanel", BasePanel.GetName<TestPanel>());
        Assert.Equal("OtherPanel", Panel<OtherPanel>("Shop", go => { }).GetComponent<BasePanel>().panelName);
    }

    [Fact]
    public void LuaDrivesAPanel()
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "main.lua");
        File.WriteAllText(path, @"Test = {}
function Test.Drive(p, q)
    p:OnOpen() p:OnActive()
    local data = p:CreateData()
    p:OnEnter(data) p:OnSave(data) p:OnRecover(data)
    local action = p:OnExit()
    action()
    p:OnInactive() p:OnClose()
    return p.panelName, data, action, p == q, q.panelName
end");
        LuaManager.Start(path);
        var panel = Panel<TestPanel>("Shop", go => { }).GetComponent<TestPanel>();
        var other = Panel<OtherPanel>("Other", go => { }).GetComponent<TestPanel>();
        var r = LuaManager.Call("Test", "Drive", new object[] { panel, other });
        Assert.Equal(new[] { "OnOpen", "OnActive", "OnEnter", "OnSave", "OnRecover", "OnExit", "action", "OnInactive", "OnClose" }, log);
        Assert.Equal(new object[] { "TestPanel", panel.data, r[2], false, "OtherPanel" }, r);
        Assert.IsType<PanelData>(r[1]);
        var error = Assert.Throws<Exception>(() => LuaScriptMgr.DoString(LuaManager.L, "BasePanel.New()"));
        Assert.Contains("BasePanel class does not have a constructor function", error.Message);
    }
}
