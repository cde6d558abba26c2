/*
 * Bit flags for FacilityInfo.state; the values are powers of two so they can combine.
 */
namespace game_def
{
    /// <summary>
    /// 建筑状态位
    /// </summary>
    public enum FacilityState
    {
        FS_Upgrading = 1,
        FS_Producing = 2,
    }
}
