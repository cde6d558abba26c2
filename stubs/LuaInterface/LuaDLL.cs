// Stand-in for the ulua binding layer: the raw Lua calls the Wraps make, forwarded to KeraLua (native Lua 5.4).
using System;

namespace LuaInterface
{
    public static class LuaDLL
    {
        // Raises a Lua error: the calling script's position, then the message; does not return (the error unwinds to
        // the protected call).
        public static int luaL_error(IntPtr L, string message)
        {
            KeraLua.Lua lua = KeraLua.Lua.FromIntPtr(L);
            lua.Where(1);
            lua.PushString(message);
            lua.Concat(2);
            return lua.Error();
        }

        public static int lua_gettop(IntPtr L) { return KeraLua.Lua.FromIntPtr(L).GetTop(); }

        public static double lua_tonumber(IntPtr L, int index) { return KeraLua.Lua.FromIntPtr(L).ToNumber(index); }

        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)(int)KeraLua.Lua.FromIntPtr(L).Type(index); }
    }
}
