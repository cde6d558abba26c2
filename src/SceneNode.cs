using UnityEngine;

/// <summary>
/// 场景节点
/// </summary>
public class SceneNode
{
    /// <summary>
    /// 世界坐标区域
    /// </summary>
    public QuadTree.Quad quad;

    /// <summary>
    /// 显示的资源路径
    /// </summary>
    public string resource;

    /// <summary>
    /// 显示时的物体, 不显示时为空
    /// </summary>
    public GameObject gameObject;
}
