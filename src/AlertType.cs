/// <summary>
/// 提示框类型
/// </summary>
public enum AlertType
{
    /// <summary>
    /// Values count from 0 in declared order, so inserting one renumbers every value after it.
    /// </summary>
    Normal,
    BottomNormal,
    Mask,
    Tip,
    Confirmation,
    Select,
    DiamondsSelect,
    SelectCloseAction,
    WorldTip,
}
