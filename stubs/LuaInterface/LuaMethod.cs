// Stand-in for the ulua binding layer: the C function type of the Wraps and their method/field entries.
using System;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr L);

    public class LuaMethod
    {
        public string name;
        public LuaCSFunction func;

        public LuaMethod(string name, LuaCSFunction func) { this.name = name; this.func = func; }
    }

    public class LuaField
    {
        public string name;
        public LuaCSFunction getter;
        public LuaCSFunction setter;

        public LuaField(string name, LuaCSFunction getter, LuaCSFunction setter) { this.name = name; this.getter = getter; this.setter = setter; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
