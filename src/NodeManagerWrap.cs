/*
 * Exposes the static NodeManager methods SetParent and DetachParent to Lua under the name
 * NodeManager. Unlike the instance wrappers, it registers a plain library with no type, fields or
 * __eq, so Lua calls these as functions on the table.
 */
using System;
using LuaInterface;

public class NodeManagerWrap
{
	private static Type classType = typeof(NodeManager);
	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("SetParent", SetParent),
			new LuaMethod("DetachParent", DetachParent),
			new LuaMethod("New", _CreateNodeManager),
			new LuaMethod("GetClassType", GetClassType),
		};
		LuaScriptMgr.RegisterLib(L, "NodeManager", methods);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateNodeManager(IntPtr L)
	{
		// New raises a Lua error, so Lua cannot create a NodeManager.
		LuaDLL.luaL_error(L, "NodeManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParent(IntPtr L)
	{
		// Exactly four arguments: a UI Graphic, a Transform and two numbers, each truncated to
		// int, so 3.7 becomes 3.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UnityEngine.UI.Graphic arg0 = (UnityEngine.UI.Graphic)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.UI.Graphic));
		UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		NodeManager.SetParent(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DetachParent(IntPtr L)
	{
		// One argument calls DetachParent(graphic); a second argument is read as a boolean and
		// chooses the two-parameter overload.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			UnityEngine.UI.Graphic arg0 = (UnityEngine.UI.Graphic)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.UI.Graphic));
			NodeManager.DetachParent(arg0);
			return 0;
		}
		else if (count == 2)
		{
			UnityEngine.UI.Graphic arg0 = (UnityEngine.UI.Graphic)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.UI.Graphic));
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			NodeManager.DetachParent(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: NodeManager.DetachParent");
		}

		return 0;
	}
}
