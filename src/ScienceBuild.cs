/*
 * Gives science buildings their own progress bar and help button on top of the shared building
 * behaviour, driving both through Lua items. The progress bar is drawn only while the facility is
 * not upgrading, and the help state is refreshed afterwards either way. Each facility update
 * broadcasts a technology refresh when the state shows producing without upgrading.
 */
using UnityEngine;
using UnityEngine.UI;
using game_def;
using rpc;

public class ScienceBuild : BuildBase
{
    public ScienceBuild(Transform _rect, int _id) : base(_rect, _id)
    {

    }

    public ScienceBuild(Transform _rect, FacilityInfo data) : base(_rect, data)
    {

    }

    public override void ShowProgressBar(int startTime, int total, string tip)
    {
        if (!BuildServerModel.HasState(m_objFacilityInfo.state, FacilityState.FS_Upgrading))//如果没有升级
        {
            base.ShowProgressBar(startTime, total, tip);

            //设置类型和条件
            LuaManager.Call(m_luaUpgradeItem, "SetType", 2);
            // Passes startTime relative to the current second, so startTime 130 at second 100
            // sends 30.
            LuaManager.Call(m_luaUpgradeItem, "SetData", startTime - GameManager.GetSeconds(), total, tip);
        }
        ShowScienceHelp();
    }
    //更新升级信息
    public override void UpdateFacilityInfo(FacilityInfo data)
    {
        base.UpdateFacilityInfo(data);

        if (!BuildServerModel.HasState(m_objFacilityInfo.state, FacilityState.FS_Upgrading) &&
            BuildServerModel.HasState(m_objFacilityInfo.state, FacilityState.FS_Producing))//升级刚刚完成
        {
            //刷新科技
            EventManager.LuaBroadcast("GET_REFRESH_TECHNOLOGY", 1);
        }
    }

    /// <summary>
    /// 科技求助
    /// </summary>
    void ShowScienceHelp()
    {
        // Acts only when no help request is pending; a null facility falls through to hiding the
        // help object.
        if (m_objFacilityInfo == null || !m_objFacilityInfo.needAsk)
        {
            if (m_objFacilityInfo != null && m_objFacilityInfo.remain != 0 &&
                BuildServerModel.HasState(m_objFacilityInfo.state, FacilityState.FS_Producing))
            {
                // Mode 1 shows the remaining count while producing.
                LuaManager.Call(m_luaGetHelp, "SetData", 1, m_objFacilityInfo.remain);
            }
            else
            {
                m_objGetHelp.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 重载求助按钮事件
    /// </summary>
    protected override void ShowHelpButton(bool bl)
    {
        if (m_luaGetHelp != null)
        {
            if (bl && m_objFacilityInfo.needAsk)
            {
                // Mode 0 passes the building's config id to request help.
                LuaManager.Call(m_luaGetHelp, "SetData", 0, m_objCreateConfig.m_uID);
            }
            else
            {
                ShowScienceHelp();
            }
        }
    }
}
