using System;
using UnityEngine;

/// <summary>
/// 资源管理器
/// </summary>
public static class ResourceManager
{
    /// <summary>
    /// 同步加载资源
    /// </summary>
    public static UnityEngine.Object LoadSync(string path, Type type)
    {
        return Resources.Load(path, type);
    }
}
