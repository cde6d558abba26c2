/*
 * Exposes AxisEventData to Lua. Register builds a table of static functions and a table of
 * property accessors, then passes both to LuaScriptMgr.RegisterLib under the full type name, with
 * BaseEventData given as the base type. Each private callback reads its arguments from the Lua
 * stack and returns how many values it pushed back. The getters and setters all fetch the target
 * from slot 1 and raise a Lua error when it is null, then read or write one property.
 */
using System;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;

public class AxisEventDataWrap
{
	/// <summary>
	/// Cached Type that GetClassType pushes to Lua.
	/// </summary>
	private static System.Type classType = typeof(UnityEngine.EventSystems.AxisEventData);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateAxisEventData),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Both properties get a getter and a setter, so Lua can read and assign them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("moveVector", get_moveVector, set_moveVector),
			new LuaField("moveDir", get_moveDir, set_moveDir),
		};

		LuaScriptMgr.RegisterLib(L, "UnityEngine.EventSystems.AxisEventData", typeof(UnityEngine.EventSystems.AxisEventData), regs, fields, typeof(UnityEngine.EventSystems.BaseEventData));
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateAxisEventData(System.IntPtr L)
	{
		// Only the one-argument form is accepted: AxisEventData.New(es) gives a count of 1 and
		// builds the object from the EventSystem in slot 1. Any other count, zero included, ends
		// in a Lua error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			EventSystem arg0 = (EventSystem)LuaScriptMgr.GetUnityObject(L, 1, typeof(EventSystem));
			UnityEngine.EventSystems.AxisEventData obj = new UnityEngine.EventSystems.AxisEventData(arg0);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: AxisEventData.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_moveVector(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.EventSystems.AxisEventData obj = (UnityEngine.EventSystems.AxisEventData)o;

		if (obj == null)
		{
			// A null target is reported in two ways: a Lua table means the lookup reached a table
			// without this member, and any other value is treated as indexing nil.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name moveVector");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index moveVector on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.moveVector);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_moveDir(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.EventSystems.AxisEventData obj = (UnityEngine.EventSystems.AxisEventData)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name moveDir");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index moveDir on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.moveDir);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_moveVector(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.EventSystems.AxisEventData obj = (UnityEngine.EventSystems.AxisEventData)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name moveVector");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index moveVector on a nil value");
			}
		}

		// The new value is read from slot 3, the target sits in slot 1, and slot 2 is not read.
		obj.moveVector = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_moveDir(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UnityEngine.EventSystems.AxisEventData obj = (UnityEngine.EventSystems.AxisEventData)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name moveDir");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index moveDir on a nil value");
			}
		}

		// The enum value is fetched as a .NET object and cast to MoveDirection.
		obj.moveDir = (UnityEngine.EventSystems.MoveDirection)LuaScriptMgr.GetNetObject(L, 3, typeof(UnityEngine.EventSystems.MoveDirection));
		return 0;
	}
}
