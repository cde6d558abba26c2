// Stand-in for the ulua binding layer: the Lua state, the Wraps' libraries, and C# values moved to and from Lua (objects live behind userdata).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public static class LuaScriptMgr
    {
        class Lib
        {
            public string name;
            public Type baseType;
            public Dictionary<string, LuaCSFunction> getters = new Dictionary<string, LuaCSFunction>();
            public Dictionary<string, LuaCSFunction> setters = new Dictionary<string, LuaCSFunction>();
        }

        const int Registry = (int)LuaRegistry.Index;
        const string Cache = "LuaInterface.cache", Generic = "LuaInterface.object", Marker = "LuaInterface.error", Wrapper = "LuaInterface.wrap";
        // Makes the Lua function that stands for a C# one: it raises, from the caller's position, the error that the C# side
        // gives back behind the marker (so no Lua error unwinds through a C# frame).
        const string WrapperChunk = @"local marker, pack, unpack, rawequal, error = ..., table.pack, table.unpack, rawequal, error
return function(f) return function(...)
    local r = pack(f(...))
    if rawequal(r[1], marker) then error(r[2], 2) end
    return unpack(r, 1, r.n)
end end";
        static readonly List<Lua> states = new List<Lua>();
        // Every function handed to Lua stays here, so the GC never collects a delegate native code still calls.
        static readonly Dictionary<Delegate, KeraLua.LuaFunction> alive = new Dictionary<Delegate, KeraLua.LuaFunction>();
        static readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        static readonly Dictionary<object, int> ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<Type, Lib> libs = new Dictionary<Type, Lib>();
        static readonly Dictionary<IntPtr, Lib> libTables = new Dictionary<IntPtr, Lib>();
        static int nextId;

        // A new state with the standard libraries; require also looks in folder.
        public static IntPtr NewState(string folder)
        {
            Lua lua = new Lua();
            states.Add(lua);
            lua.NewTable();
            lua.NewTable();
            lua.PushString("v");
            lua.SetField(-2, "__mode");
            lua.SetMetaTable(-2);
            lua.SetField(Registry, Cache);
            lua.LoadString(WrapperChunk, "=LuaInterface");
            lua.NewTable();
            lua.PushCopy(-1);
            lua.SetField(Registry, Marker);
            lua.Call(1, 1);
            lua.SetField(Registry, Wrapper);
            lua.NewMetaTable(Generic);
            SetMeta(lua);
            lua.Pop(1);
            if (folder != null)
            {
                lua.GetGlobal("package");
                lua.PushString(Path.Combine(folder, "?.lua") + ";");
                lua.GetField(-2, "path");
                lua.Concat(2);
                lua.SetField(-2, "path");
                lua.Pop(1);
            }
            return lua.Handle;
        }

        // Runs a chunk; gives back what it returns. A Lua error is thrown as an Exception with its message.
        public static object[] DoString(IntPtr L, string chunk, string name = "chunk")
        {
            Lua lua = Lua.FromIntPtr(L);
            int top = lua.GetTop();
            if (lua.LoadString(chunk, name) != LuaStatus.OK || lua.PCall(0, -1, 0) != LuaStatus.OK)
            {
                string error = lua.ToString(-1, false);
                lua.SetTop(top);
                throw new Exception(error);
            }
            object[] values = GetValues(L, top);
            lua.SetTop(top);
            return values;
        }

        public static object[] DoFile(IntPtr L, string path) { return DoString(L, File.ReadAllText(path), "@" + path); }

        public static object GetGlobal(IntPtr L, string name)
        {
            Lua lua = Lua.FromIntPtr(L);
            lua.GetGlobal(name);
            object value = GetVarObject(L, -1);
            lua.Pop(1);
            return value;
        }

        internal static object[] GetValues(IntPtr L, int top)
        {
            object[] values = new object[Lua.FromIntPtr(L).GetTop() - top];
            for (int i = 0; i < values.Length; i++)
                values[i] = GetVarObject(L, top + 1 + i);
            return values;
        }

        // ---- libraries ----

        // The global table libName (dotted names nest) holds the methods and is the metatable of the instances:
        // __index finds a method, then a field getter, then looks in the base type's library; __newindex calls setters.
        public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] regs, LuaField[] fields, Type baseType)
        {
            Lua lua = Lua.FromIntPtr(L);
            Lib lib = new Lib { name = libName, baseType = baseType };
            foreach (LuaField f in fields)
            {
                lib.getters[f.name] = f.getter;
                if (f.setter != null)
                    lib.setters[f.name] = f.setter;
            }
            lua.PushGlobalTable();
            foreach (string part in libName.Split('.'))
            {
                if (lua.GetField(-1, part) != LuaType.Table)
                {
                    lua.Pop(1);
                    lua.NewTable();
                    lua.PushCopy(-1);
                    lua.SetField(-3, part);
                }
                lua.Remove(-2);
            }
            foreach (LuaMethod m in regs)
            {
                PushFunction(lua, m.func);
                lua.SetField(-2, m.name);
            }
            libTables[lua.ToPointer(-1)] = lib;
            lua.NewTable();
            PushFunction(lua, StaticIndex);
            lua.SetField(-2, "__index");
            PushFunction(lua, StaticNewIndex);
            lua.SetField(-2, "__newindex");
            lua.GetField(-2, "__tostring");
            lua.SetField(-2, "__tostring");
            lua.SetMetaTable(-2);
            if (t != null)
            {
                libs[t] = lib;
                SetMeta(lua);
                lua.PushCopy(-1);
                lua.SetField(Registry, libName);
            }
            lua.Pop(1);
        }

        // An enum library: each enum name reads as its value (ActionType.Move), the other entries are functions.
        public static void RegisterLib(IntPtr L, string libName, Type t, LuaMethod[] enums)
        {
            List<LuaMethod> regs = new List<LuaMethod>();
            List<LuaField> fields = new List<LuaField>();
            foreach (LuaMethod m in enums)
            {
                if (Enum.IsDefined(t, m.name))
                    fields.Add(new LuaField(m.name, m.func, null));
                else
                    regs.Add(m);
            }
            RegisterLib(L, libName, t, regs.ToArray(), fields.ToArray(), null);
        }

        public static void RegisterLib(IntPtr L, string libName, LuaMethod[] regs)
        {
            RegisterLib(L, libName, null, regs, new LuaField[0], null);
        }

        // Pushes a C# function for Lua, reached through the wrapper: a C# exception becomes a Lua error with its message.
        static void PushFunction(Lua lua, LuaCSFunction f)
        {
            lua.GetField(Registry, Wrapper);
            lua.PushCFunction(Guard(f));
            lua.Call(1, 1);
        }

        // Catches every exception and gives back the marker and its message, for the wrapper to raise.
        static KeraLua.LuaFunction Guard(LuaCSFunction f)
        {
            KeraLua.LuaFunction g;
            if (alive.TryGetValue(f, out g))
                return g;
            g = L =>
            {
                try { return f(L); }
                catch (Exception e)
                {
                    Lua lua = Lua.FromIntPtr(L);
                    lua.GetField(Registry, Marker);
                    lua.PushString(e.GetBaseException().Message);
                    return 2;
                }
            };
            alive[f] = g;
            return g;
        }

        static void SetMeta(Lua lua)
        {
            Put(lua, "__index", Index);
            Put(lua, "__newindex", NewIndex);
            Put(lua, "__gc", Gc);
            Put(lua, "__eq", Eq);
            Put(lua, "__tostring", ToText);
            Put(lua, "__call", Call);
        }

        static void Put(Lua lua, string key, LuaCSFunction f)
        {
            lua.PushString(key);
            if (lua.RawGet(-2) == LuaType.Nil)
            {
                PushFunction(lua, f);
                lua.SetField(-3, key);
            }
            lua.Pop(1);
        }

        static Lib LibOf(Type t)
        {
            Lib lib;
            for (; t != null; t = t.BaseType)
                if (libs.TryGetValue(t, out lib))
                    return lib;
            return null;
        }

        static int Index(IntPtr L)
        {
            Lua lua = Lua.FromIntPtr(L);
            object o = GetLuaObject(L, 1);
            string key = lua.ToString(2, false);
            Lib lib = LibOf(o.GetType());
            if (lib == null)
            {
                // No Wrap for this type: its public properties and fields are readable by name.
                PropertyInfo p = o.GetType().GetProperty(key);
                FieldInfo f = o.GetType().GetField(key);
                Push(L, p != null ? p.GetValue(o) : f != null ? f.GetValue(o) : null);
                return 1;
            }
            for (; lib != null; lib = lib.baseType == null ? null : LibOf(lib.baseType))
            {
                if (lua.GetField(Registry, lib.name) == LuaType.Table)
                {
                    lua.PushString(key);
                    if (lua.RawGet(-2) == LuaType.Function)
                        return 1;
                    lua.Pop(1);
                }
                lua.Pop(1);
                LuaCSFunction getter;
                if (lib.getters.TryGetValue(key, out getter))
                    return getter(L);
            }
            return 0;
        }

        static int NewIndex(IntPtr L)
        {
            object o = GetLuaObject(L, 1);
            string key = Lua.FromIntPtr(L).ToString(2, false);
            for (Lib lib = LibOf(o.GetType()); lib != null; lib = lib.baseType == null ? null : LibOf(lib.baseType))
            {
                LuaCSFunction setter;
                if (lib.setters.TryGetValue(key, out setter))
                    return setter(L);
            }
            return LuaDLL.luaL_error(L, "field or property " + key + " can not be set");
        }

        static int StaticIndex(IntPtr L)
        {
            Lua lua = Lua.FromIntPtr(L);
            LuaCSFunction getter;
            if (libTables[lua.ToPointer(1)].getters.TryGetValue(lua.ToString(2, false), out getter))
                return getter(L);
            return 0;
        }

        static int StaticNewIndex(IntPtr L)
        {
            Lua lua = Lua.FromIntPtr(L);
            LuaCSFunction setter;
            if (libTables[lua.ToPointer(1)].setters.TryGetValue(lua.ToString(2, false), out setter))
                return setter(L);
            lua.RawSet(1);
            return 0;
        }

        static int Gc(IntPtr L)
        {
            int id = Marshal.ReadInt32(Lua.FromIntPtr(L).ToUserData(1));
            object o;
            int current;
            if (objects.Remove(id, out o) && !o.GetType().IsValueType && ids.TryGetValue(o, out current) && current == id)
                ids.Remove(o);
            return 0;
        }

        static int Eq(IntPtr L)
        {
            Push(L, Equals(GetLuaObject(L, 1), GetLuaObject(L, 2)));
            return 1;
        }

        // A delegate is called with its arguments, as its parameters' types; it gives back its result.
        static int Call(IntPtr L)
        {
            object o = GetLuaObject(L, 1);
            Delegate d = o as Delegate;
            if (d == null)
                return LuaDLL.luaL_error(L, "attempt to call a " + o.GetType().Name + " value");
            MethodInfo invoke = d.GetType().GetMethod("Invoke");
            ParameterInfo[] ps = invoke.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < args.Length; i++)
                args[i] = GetNetObject(L, i + 2, ps[i].ParameterType);
            object result = d.DynamicInvoke(args);
            if (invoke.ReturnType == typeof(void))
                return 0;
            Push(L, result);
            return 1;
        }

        static int ToText(IntPtr L)
        {
            Push(L, GetLuaObject(L, 1).ToString());
            return 1;
        }

        // ---- C# to Lua ----

        // null, strings, booleans and numbers as Lua values; Vector2/Vector3 as tables {x, y[, z]}; arrays as
        // sequences; LuaTable/LuaFunction as what they refer to; anything else (enums, Type, delegates, structs,
        // objects) as userdata.
        public static void Push(IntPtr L, object o)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (o == null)
                lua.PushNil();
            else if (o is string)
                lua.PushString((string)o);
            else if (o is bool)
                lua.PushBoolean((bool)o);
            else if (o is int || o is long || o is short || o is byte || o is uint || o is sbyte || o is ushort)
                lua.PushInteger(Convert.ToInt64(o));
            else if (o is float || o is double || o is decimal || o is ulong)
                lua.PushNumber(Convert.ToDouble(o));
            else if (o is Vector2)
                PushVector(lua, ((Vector2)o).x, ((Vector2)o).y, null);
            else if (o is Vector3)
                PushVector(lua, ((Vector3)o).x, ((Vector3)o).y, ((Vector3)o).z);
            else if (o is LuaTable)
                lua.RawGetInteger(LuaRegistry.Index, ((LuaTable)o).reference);
            else if (o is LuaFunction)
                lua.RawGetInteger(LuaRegistry.Index, ((LuaFunction)o).reference);
            else if (o is Array)
            {
                lua.NewTable();
                int i = 1;
                foreach (object item in (Array)o)
                {
                    Push(L, item);
                    lua.RawSetInteger(-2, i++);
                }
            }
            else
                PushUserData(lua, o);
        }

        public static void PushObject(IntPtr L, object o) { Push(L, o); }

        public static void PushValue(IntPtr L, object o) { Push(L, o); }

        public static void PushVarObject(IntPtr L, object o) { Push(L, o); }

        public static void PushArray(IntPtr L, Array array) { Push(L, array); }

        static void PushVector(Lua lua, float x, float y, float? z)
        {
            lua.NewTable();
            lua.PushNumber(x);
            lua.SetField(-2, "x");
            lua.PushNumber(y);
            lua.SetField(-2, "y");
            if (z != null)
            {
                lua.PushNumber(z.Value);
                lua.SetField(-2, "z");
            }
        }

        // One userdata per living object (kept in a weak table), so the same object pushed twice is the same Lua value.
        static void PushUserData(Lua lua, object o)
        {
            bool byRef = !o.GetType().IsValueType;
            int id;
            if (byRef && ids.TryGetValue(o, out id))
            {
                lua.GetField(Registry, Cache);
                if (lua.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    lua.Remove(-2);
                    return;
                }
                lua.Pop(2);
            }
            id = ++nextId;
            objects[id] = o;
            if (byRef)
                ids[o] = id;
            Marshal.WriteInt32(lua.NewUserData(4), id);
            Lib lib = LibOf(o.GetType());
            if (lib == null || lua.GetField(Registry, lib.name) != LuaType.Table)
            {
                if (lib != null)
                    lua.Pop(1);
                lua.GetField(Registry, Generic);
            }
            lua.SetMetaTable(-2);
            lua.GetField(Registry, Cache);
            lua.PushCopy(-2);
            lua.RawSetInteger(-2, id);
            lua.Pop(1);
        }

        // ---- Lua to C# ----

        // Numbers (as double), strings, booleans and the objects behind userdata; null for anything else.
        public static object GetLuaObject(IntPtr L, int index)
        {
            Lua lua = Lua.FromIntPtr(L);
            switch (lua.Type(index))
            {
                case LuaType.Number: return lua.ToNumber(index);
                case LuaType.String: return lua.ToString(index, false);
                case LuaType.Boolean: return lua.ToBoolean(index);
                case LuaType.UserData:
                    object o;
                    objects.TryGetValue(Marshal.ReadInt32(lua.ToUserData(index)), out o);
                    return o;
            }
            return null;
        }

        // As GetLuaObject, and tables and functions as LuaTable and LuaFunction references.
        public static object GetVarObject(IntPtr L, int index)
        {
            Lua lua = Lua.FromIntPtr(L);
            LuaType type = lua.Type(index);
            if (type != LuaType.Table && type != LuaType.Function)
                return GetLuaObject(L, index);
            lua.PushCopy(index);
            int reference = lua.Ref(LuaRegistry.Index);
            return type == LuaType.Table ? (object)new LuaTable(L, reference) : new LuaFunction(L, reference);
        }

        public static object GetNetObject(IntPtr L, int index, Type t) { return ToType(GetVarObject(L, index), t); }

        /// <summary>
        /// Ignores t, so any object behind a userdata, or any number or string, comes back
        /// unchecked. ulua's GetUnityObject raises a Lua argument error for a value of another
        /// type.
        /// </summary>
        public static object GetUnityObject(IntPtr L, int index, Type t) { return GetLuaObject(L, index); }

        static object ToType(object value, Type t)
        {
            if (value is double && t.IsEnum)
                return Enum.ToObject(t, (long)(double)value);
            if (value is double && t.IsPrimitive)
                return Convert.ChangeType(value, t);
            return value;
        }

        /// <summary>
        /// Gives 0 for a value that is neither a number nor a numeric string, where ulua's
        /// GetNumber raises a Lua type error.
        /// </summary>
        public static double GetNumber(IntPtr L, int index) { return Lua.FromIntPtr(L).ToNumber(index); }

        /// <summary>
        /// Gives true for any value other than nil and false, where ulua's GetBoolean raises a Lua
        /// type error for a non-boolean.
        /// </summary>
        public static bool GetBoolean(IntPtr L, int index) { return Lua.FromIntPtr(L).ToBoolean(index); }

        public static string GetLuaString(IntPtr L, int index)
        {
            Lua lua = Lua.FromIntPtr(L);
            return lua.IsStringOrNumber(index) ? lua.ToString(index, false) : null;
        }

        public static string GetString(IntPtr L, int index) { return GetLuaString(L, index); }

        public static Vector2 GetVector2(IntPtr L, int index)
        {
            return new Vector2(Field(L, index, "x"), Field(L, index, "y"));
        }

        public static Vector3 GetVector3(IntPtr L, int index)
        {
            return new Vector3(Field(L, index, "x"), Field(L, index, "y"), Field(L, index, "z"));
        }

        static float Field(IntPtr L, int index, string key)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (lua.Type(index) != LuaType.Table)
                LuaDLL.luaL_error(L, "attempt to index a " + lua.TypeName(index) + " value");
            lua.GetField(index, key);
            float value = (float)lua.ToNumber(-1);
            lua.Pop(1);
            return value;
        }

        public static T[] GetArrayObject<T>(IntPtr L, int index)
        {
            Lua lua = Lua.FromIntPtr(L);
            if (lua.Type(index) != LuaType.Table)
                return null;
            index = lua.AbsIndex(index);
            T[] array = new T[lua.RawLen(index)];
            for (int i = 0; i < array.Length; i++)
            {
                lua.RawGetInteger(index, i + 1);
                array[i] = (T)ToType(GetVarObject(L, -1), typeof(T));
                lua.Pop(1);
            }
            return array;
        }

        public static LuaFunction GetLuaFunction(IntPtr L, int index) { return (LuaFunction)GetVarObject(L, index); }

        public static LuaFunction ToLuaFunction(IntPtr L, int index) { return (LuaFunction)GetVarObject(L, index); }

        // ---- argument checks (a Lua error on a wrong argument) ----

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int top = LuaDLL.lua_gettop(L);
            if (top != count)
                LuaDLL.luaL_error(L, "invalid arguments count: expected " + count + ", got " + top);
        }

        // True when the values from index begin on are of these types (LuaTable: a table; others: the object's type).
        public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
        {
            Lua lua = Lua.FromIntPtr(L);
            for (int i = 0; i < types.Length; i++)
            {
                LuaType type = lua.Type(begin + i);
                bool ok = types[i] == typeof(LuaTable) ? type == LuaType.Table
                    : types[i] == typeof(LuaFunction) ? type == LuaType.Function
                    : types[i].IsInstanceOfType(GetLuaObject(L, begin + i));
                if (!ok)
                    return false;
            }
            return true;
        }

        public static object GetNetObjectSelf(IntPtr L, int index, string name)
        {
            object o = GetLuaObject(L, index);
            if (!IsA(o, name))
                LuaDLL.luaL_error(L, name + " expected at argument " + index + ", got " + Lua.FromIntPtr(L).TypeName(index));
            return o;
        }

        // As GetNetObjectSelf; a destroyed object is refused too.
        public static object GetUnityObjectSelf(IntPtr L, int index, string name)
        {
            object o = GetLuaObject(L, index);
            if (!IsA(o, name) || (o as UnityEngine.Object) == null)
                LuaDLL.luaL_error(L, name + " expected at argument " + index + ", got " + Lua.FromIntPtr(L).TypeName(index));
            return o;
        }

        static bool IsA(object o, string name)
        {
            for (Type t = o == null ? null : o.GetType(); t != null; t = t.BaseType)
                if (t.Name == name)
                    return true;
            return false;
        }
    }
}
