// Stand-in for the ulua binding layer: a reference to a Lua function, called from C# with a protected call.
using System;
using KeraLua;

namespace LuaInterface
{
    public class LuaFunction
    {
        internal IntPtr L;
        internal int reference;

        public LuaFunction(IntPtr L, int reference) { this.L = L; this.reference = reference; }

        // Pushes the function; gives back the stack top to hand to PCall, PopValues and EndPCall.
        public int BeginPCall()
        {
            Lua lua = Lua.FromIntPtr(L);
            int top = lua.GetTop();
            lua.RawGetInteger(LuaRegistry.Index, reference);
            return top;
        }

        // Calls with the args pushed since BeginPCall; a Lua error is thrown as an Exception with its message.
        public void PCall(int top, int args)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (lua.PCall(args, -1, 0) != LuaStatus.OK)
            {
                string error = lua.ToString(-1, false);
                lua.SetTop(top);
                throw new Exception(error);
            }
        }

        public object[] PopValues(int top) { return LuaScriptMgr.GetValues(L, top); }

        public void EndPCall(int top) { Lua.FromIntPtr(L).SetTop(top); }

        public object[] Call(params object[] args)
        {
            int top = BeginPCall();
            foreach (object arg in args)
                LuaScriptMgr.Push(L, arg);
            PCall(top, args.Length);
            object[] values = PopValues(top);
            EndPCall(top);
            return values;
        }
    }
}
