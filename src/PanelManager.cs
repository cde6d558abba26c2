/*
 * Shuts down open panels found by name among UIManager.uiRoot's children. Exit runs the action
 * returned by the panel's OnExit, then calls OnInactive, and keeps the panel. Close calls OnClose
 * and destroys the panel's GameObject.
 */
using UnityEngine;

/// <summary>
/// 面板管理器, 面板是UIManager.uiRoot下的BasePanel
/// </summary>
public static class PanelManager
{
    /// <summary>
    /// 退出面板
    /// </summary>
    public static void Exit(string name)
    {
        BasePanel panel = Find(name);
        System.Action action = panel.OnExit();
        action();
        panel.OnInactive();
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public static void Close(string name)
    {
        BasePanel panel = Find(name);
        panel.OnClose();
        Object.Destroy(panel.gameObject);
    }

    /// <summary>
    /// 查找打开的面板, 从最上层开始
    /// </summary>
    static BasePanel Find(string name)
    {
        // Searches from the last child backwards, since later siblings draw on top, so when two
        // panels share a name the topmost one is used.
        for (int i = UIManager.uiRoot.childCount - 1; i >= 0; i--)
        {
            BasePanel panel = UIManager.uiRoot.GetChild(i).GetComponent<BasePanel>();
            if (panel != null && panel.panelName == name)
                return panel;
        }
        return null;
    }
}
