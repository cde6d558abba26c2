/*
 * Exposes the AlertType enum to Lua as a library table named "AlertType". Register passes the
 * enums array to LuaScriptMgr.RegisterLib, and each entry pairs a Lua name with a static callback
 * that pushes one enum value onto the Lua stack. IntToEnum turns a number passed from Lua into the
 * enum.
 */
using System;
using LuaInterface;

public class AlertTypeWrap
{
	/// <summary>
	/// Holds nine named getters plus IntToEnum; a new enum member needs both an entry here and a
	/// getter.
	/// </summary>
	static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("Normal", GetNormal),
		new LuaMethod("BottomNormal", GetBottomNormal),
		new LuaMethod("Mask", GetMask),
		new LuaMethod("Tip", GetTip),
		new LuaMethod("Confirmation", GetConfirmation),
		new LuaMethod("Select", GetSelect),
		new LuaMethod("DiamondsSelect", GetDiamondsSelect),
		new LuaMethod("SelectCloseAction", GetSelectCloseAction),
		new LuaMethod("WorldTip", GetWorldTip),
		new LuaMethod("IntToEnum", IntToEnum),
     	};

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "AlertType", typeof(AlertType), enums);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNormal(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.Normal);
		// Returning 1 tells Lua that one result was pushed; every getter below follows the same
		// pattern.
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetBottomNormal(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.BottomNormal);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMask(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.Mask);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTip(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.Tip);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetConfirmation(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.Confirmation);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSelect(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.Select);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDiamondsSelect(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.DiamondsSelect);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSelectCloseAction(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.SelectCloseAction);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWorldTip(IntPtr L)
	{
		LuaScriptMgr.Push(L, AlertType.WorldTip);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// Casting the double to int truncates toward zero, so 2.7 becomes 2. Casting to AlertType
		// accepts any int, even one with no named member.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		AlertType o = (AlertType)arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
