using System;

/// <summary>
/// 服务器选择列表中的一项
/// </summary>
[Serializable]
public class ServerSelectVO
{
}
