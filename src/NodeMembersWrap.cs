/*
 * Binds the NodeMembers component to Lua as a class deriving from MonoBehaviour, with instance
 * methods, an equality metamethod and two read/write fields. Methods are invoked with colon
 * syntax, so the instance sits in stack slot 1 and arguments start at slot 2. The field getters
 * and setters also find the instance in slot 1. The members field crosses as an array of
 * MaskableGraphic in both directions, while stepfather is a Transform.
 */
using System;
using LuaInterface;

public class NodeMembersWrap
{
	private static Type classType = typeof(NodeMembers);
	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("SetParent", SetParent),
			new LuaMethod("DetachParent", DetachParent),
			new LuaMethod("SetActive", SetActive),
			new LuaMethod("New", _CreateNodeMembers),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field pairs a getter with a setter, and assigning the field in Lua calls the
		// setter.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("stepfather", get_stepfather, set_stepfather),
			new LuaField("members", get_members, set_members),
		};

		LuaScriptMgr.RegisterLib(L, "NodeMembers", typeof(NodeMembers), methods, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNodeMembers(IntPtr L)
	{
		LuaDLL.luaL_error(L, "NodeMembers class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stepfather(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		NodeMembers gen_obj = (NodeMembers)obj;

		// A null instance raises one of two errors: a Lua table in slot 1 is reported as an
		// unknown member name, and anything else as indexing nil. luaL_error does not return
		// normally, so the push below only runs for a real instance.
		if (gen_obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name stepfather");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index stepfather on a nil value");
			}
		}

		LuaScriptMgr.Push(L, gen_obj.stepfather);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_members(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		NodeMembers gen_obj = (NodeMembers)obj;

		// Same null check as get_stepfather; the whole array is pushed with PushArray.
		if (gen_obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name members");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index members on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, gen_obj.members);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stepfather(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		NodeMembers gen_obj = (NodeMembers)obj;

		if (gen_obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name stepfather");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index stepfather on a nil value");
			}
		}

		// The new value is read from slot 3, not slot 2, and must convert to a Transform.
		gen_obj.stepfather = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_members(IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		NodeMembers gen_obj = (NodeMembers)obj;

		if (gen_obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name members");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index members on a nil value");
			}
		}

		// The Lua value in slot 3 is converted to a MaskableGraphic array, which replaces the
		// whole field.
		gen_obj.members = LuaScriptMgr.GetArrayObject<UnityEngine.UI.MaskableGraphic>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The receiver is read from slot 1, so node:SetParent(2) has 2 arguments and passes 2 as
		// the int; a fractional number is truncated.
		NodeMembers obj = (NodeMembers)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NodeMembers");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetParent(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DetachParent(IntPtr L)
	{
		// The count includes the receiver: node:DetachParent() gives 1, and
		// node:DetachParent(true) gives 2.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			NodeMembers obj = (NodeMembers)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NodeMembers");
			obj.DetachParent();
			return 0;
		}
		else if (count == 2)
		{
			NodeMembers obj = (NodeMembers)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NodeMembers");
			bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
			obj.DetachParent(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: NodeMembers.DetachParent");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetActive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		NodeMembers obj = (NodeMembers)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NodeMembers");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.SetActive(arg0);
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Same rule as the MyWWW equality: non-Unity operands become null, and destroyed objects
		// compare equal to null.
		UnityEngine.Object lhs = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object rhs = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = lhs == rhs;
		LuaScriptMgr.Push(L, o);
		return 1;
    }
}
