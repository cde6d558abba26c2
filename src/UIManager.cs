/*
 * Holds two root transforms set by Init and creates prefab instances under one of them, so Init
 * must run before any create call; otherwise the instance is parented to null. CreateUI and
 * CreateSceneUI only choose the root, while Create loads the prefab by path, clones it and resets
 * its local transform.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板管理器
/// </summary>
public static class UIManager
{
    /// <summary>
    /// 界面的根节点，方便存取
    /// </summary>
    public static RectTransform uiRoot
    {
        get;
        private set;
    }

    /// <summary>
    /// 场景UI的根节点，场景UI是指挂在场景根节点下的，它的大小不是缩小到1的，目的要保证依附物体的比例依然是一样的
    /// </summary>
    public static RectTransform sceneUIRoot
    {
        get;
        private set;
    }

    public static void Init(RectTransform uiRoot, RectTransform sceneUIRoot)
    {
        UIManager.uiRoot = uiRoot;
        UIManager.sceneUIRoot = sceneUIRoot;
    }

    /// <summary>
    /// 创建UI，设置相应的节点
    /// </summary>
    public static GameObject CreateUI(string path)
    {
        return Create(path, uiRoot);
    }
    
    /// <summary>
    /// 创建场景UI，设置相应的节点（场景里面的UI，比较小，需要处理）
    /// </summary>
    public static GameObject CreateSceneUI(string path)
    {
        return Create(path, sceneUIRoot);
    }

    /// <summary>
    /// 创建一个界面
    /// </summary>
    public static GameObject Create(string path, Transform parent)
    {
        Object prefab = ResourceManager.LoadSync(path, typeof(GameObject));
        GameObject panel = Object.Instantiate(prefab) as GameObject;
        panel.transform.SetParent(parent);
        // SetParent keeps the world placement by default, so position, scale and rotation are
        // reset to sit exactly on the parent, and moving it to last sibling draws it above earlier
        // siblings.
        panel.transform.localPosition = Vector3.zero;
        panel.transform.localScale = Vector3.one;
        panel.transform.localRotation = Quaternion.identity;
        panel.transform.SetAsLastSibling();
        return panel;
    }
}
