/*
 * Exposes the ActionDirection enum to Lua as a library table named ActionDirection. Lua reads each
 * direction member through its own callback, and IntToEnum turns a Lua number back into the enum.
 * Register must run on a Lua state before scripts can reach any of these entries.
 */
using System;
using LuaInterface;

public class ActionDirectionWrap
{
	/// <summary>
	/// Each entry pairs a name with a callback and is handed to RegisterLib; the names are the keys
	/// Lua scripts index, so renaming one breaks any script that reads it.
	/// </summary>
	private static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("Up", GetUp),
		new LuaMethod("LeftUp", GetLeftUp),
		new LuaMethod("Left", GetLeft),
		new LuaMethod("LeftDown", GetLeftDown),
		new LuaMethod("Down", GetDown),
		new LuaMethod("RightDown", GetRightDown),
		new LuaMethod("Right", GetRight),
		new LuaMethod("RightUp", GetRightUp),
		new LuaMethod("End", GetEnd),
		new LuaMethod("IntToEnum", IntToEnum)
	};

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "ActionDirection", typeof(ActionDirection), enums);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUp(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.Up);
		// Returning 1 tells Lua that the call has one result, the enum value just pushed.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLeftUp(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.LeftUp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLeft(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.Left);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLeftDown(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.LeftDown);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetDown(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.Down);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRightDown(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.RightDown);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRight(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.Right);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetRightUp(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.RightUp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetEnd(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.End);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IntToEnum(IntPtr L)
	{
		// lua_tonumber yields 0 when argument 1 is missing or not numeric, and the int cast
		// truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
		int num = (int)LuaDLL.lua_tonumber(L, 1);
		// The cast does not check that the number matches a named member; any int becomes an
		// ActionDirection value.
		ActionDirection o = (ActionDirection)num;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
