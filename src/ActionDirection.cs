/// <summary>
/// 角色朝向，从上开始逆时针
/// </summary>
public enum ActionDirection
{
    Up,
    LeftUp,
    Left,
    LeftDown,
    Down,
    RightDown,
    Right,
    RightUp,
    /// <summary>
    /// End equals 8, the number of real directions; the modulo 8 in ToDirectionEnum never yields
    /// it.
    /// </summary>
    End,
}
