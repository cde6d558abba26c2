// Stand-in for the ulua binding layer: a reference to a Lua table; its fields read by name.
using System;
using KeraLua;

namespace LuaInterface
{
    public class LuaTable
    {
        internal IntPtr L;
        internal int reference;

        public LuaTable(IntPtr L, int reference) { this.L = L; this.reference = reference; }

        public object this[string key]
        {
            get
            {
                Lua lua = Lua.FromIntPtr(L);
                lua.RawGetInteger(LuaRegistry.Index, reference);
                lua.GetField(-1, key);
                object value = LuaScriptMgr.GetVarObject(L, -1);
                lua.Pop(2);
                return value;
            }
        }
    }
}
