/*
 * Starts one Lua state rooted at the main script's folder, registers the C# wrappers and runs the
 * script. C# can then call Lua functions by global module name or on a table. enabled is false
 * while the state starts and becomes true only after the script has run, so it stays false if
 * DoFile throws.
 */
using System;
using System.IO;
using LuaInterface;

/// <summary>
/// Lua 管理：建 Lua 状态，注册所有 Wrap，运行主脚本；从 C# 调用 Lua 函数
/// </summary>
public static class LuaManager
{
    public static bool enabled;
    public static IntPtr L;

    public static void Start(string mainScript)
    {
        enabled = false;
        // Taking the full path first makes a relative script path resolve against the current
        // directory.
        L = LuaScriptMgr.NewState(Path.GetDirectoryName(Path.GetFullPath(mainScript)));
        Bind();
        LuaScriptMgr.DoFile(L, mainScript);
        enabled = true;
    }

    /// <summary>
    /// 绑定：构建中的每个 Wrap 都在这里注册
    /// </summary>
    static void Bind()
    {
        ActionTypeWrap.Register(L);
        ActionDirectionWrap.Register(L);
        AlertTypeWrap.Register(L);
        EventTriggerTypeWrap.Register(L);
        AxisEventDataWrap.Register(L);
        SegmentWrap.Register(L);
        ActorAnimationWrap.Register(L);
        ActorWrap.Register(L);
        AdaptSelfWithParentWrap.Register(L);
        NodeManagerWrap.Register(L);
        NodeMembersWrap.Register(L);
        ScrollTableVerViewWrap.Register(L);
        GameManagerWrap.Register(L);
        MyWWWWrap.Register(L);
        BasePanelWrap.Register(L);
    }

    /// <summary>
    /// 调用全局 module.func(args...)，返回其结果
    /// </summary>
    public static object[] Call(string module, string func, object[] args)
    {
        LuaTable table = (LuaTable)LuaScriptMgr.GetGlobal(L, module);
        // The casts throw if the global is not a table or has no function with that name.
        return ((LuaFunction)table[func]).Call(args);
    }

    /// <summary>
    /// 调用 obj:func(args...)，返回其结果
    /// </summary>
    public static object[] Call(LuaTable obj, string func, params object[] args)
    {
        // The table goes first, as in Lua's colon call; for example, Call(t, "Show") calls
        // t.Show(t).
        object[] all = new object[args.Length + 1];
        all[0] = obj;
        args.CopyTo(all, 1);
        return ((LuaFunction)obj[func]).Call(all);
    }
}
