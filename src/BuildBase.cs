/*
 * Ties a building's UI node to two Lua objects. The constructor finds the GetHelp child and
 * creates Lua GetHelp and UpgradeItem instances through LuaManager. UpdateFacilityInfo then stores
 * the server data, shows the upgrade bar while upgrading or producing, and sets the help button
 * from needAsk.
 */
using UnityEngine;
using LuaInterface;
using game_def;
using rpc;

/// <summary>
/// 建筑基类: 升级进度条(Lua模块UpgradeItem)和求助按钮(Lua模块GetHelp)
/// </summary>
public class BuildBase
{
    public class CreateConfig
    {
        public int m_uID;
    }

    public CreateConfig m_objCreateConfig;
    public FacilityInfo m_objFacilityInfo;
    public GameObject m_objGetHelp;
    public LuaTable m_luaGetHelp;
    public LuaTable m_luaUpgradeItem;

    public BuildBase(Transform _rect, int _id)
    {
        m_objCreateConfig = new CreateConfig { m_uID = _id };
        m_objGetHelp = _rect.Find("GetHelp").gameObject;
        // Lua's New returns the instance as its first result. A rect without a GetHelp child makes
        // the constructor throw before any Lua call.
        m_luaGetHelp = (LuaTable)LuaManager.Call("GetHelp", "New", new object[] { m_objGetHelp })[0];
        m_luaUpgradeItem = (LuaTable)LuaManager.Call("UpgradeItem", "New", new object[] { _rect.gameObject })[0];
    }

    public BuildBase(Transform _rect, FacilityInfo data) : this(_rect, data.id)
    {
        UpdateFacilityInfo(data);
    }

    // 显示升级进度条
    public virtual void ShowProgressBar(int startTime, int total, string tip)
    {
        LuaManager.Call(m_luaUpgradeItem, "Show");
    }

    public virtual void UpdateFacilityInfo(FacilityInfo data)
    {
        m_objFacilityInfo = data;
        // state is a bit mask, so both flags can be set at once, and either one shows the bar.
        if (BuildServerModel.HasState(data.state, FacilityState.FS_Upgrading) || BuildServerModel.HasState(data.state, FacilityState.FS_Producing))
            ShowProgressBar(data.startTime, data.totalTime, string.Empty);
        ShowHelpButton(data.needAsk);
    }

    // 显示求助按钮
    protected virtual void ShowHelpButton(bool bl)
    {
        m_objGetHelp.SetActive(bl);
    }
}
