// Stand-in for the ulua binding layer: the raw Lua calls the Wraps make, forwarded to KeraLua (native Lua 5.4).
using System;

namespace LuaInterface
{
    public static class LuaDLL
    {
        // Raises a Lua error with the message; does not return. It is thrown as a C# exception, which the function that
        // Lua called gives back for its Lua wrapper to raise from the calling script's position (LuaScriptMgr.Guard).
        public static int luaL_error(IntPtr L, string message)
        {
            throw new Exception(message);
        }

        public static int lua_gettop(IntPtr L) { return KeraLua.Lua.FromIntPtr(L).GetTop(); }

        public static double lua_tonumber(IntPtr L, int index) { return KeraLua.Lua.FromIntPtr(L).ToNumber(index); }

        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)(int)KeraLua.Lua.FromIntPtr(L).Type(index); }
    }
}
