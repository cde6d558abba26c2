/*
 * Tests one FacilityState bit in a state mask; for example, state 3 with FS_Producing gives true.
 */
using game_def;

/// <summary>
/// 建筑服务器数据
/// </summary>
public class BuildServerModel
{
    // 状态中是否有此标志
    public static bool HasState(int state, FacilityState flag)
    {
        return (state & (int)flag) != 0;
    }
}
