/*
 * Binds the BasePanel MonoBehaviour to Lua so scripts can call its lifecycle hooks on an existing
 * panel, read its name and compare two panels. Register lists the method callbacks and a single
 * read-only field, then passes them to RegisterLib with MonoBehaviour as the base type. Each
 * method callback checks the exact argument count, takes the panel from slot 1 as self, forwards
 * any PanelData from slot 2, and returns the number of values it pushed. New cannot create a
 * panel; it only raises an error.
 */
using System;
using LuaInterface;
using UnityEngine;

public class BasePanelWrap
{
	private static System.Type classType = typeof(BasePanel);

	public static void Register(System.IntPtr L)
	{
		// The __eq entry routes Lua's == on bound panels to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("OnOpen", OnOpen),
			new LuaMethod("OnActive", OnActive),
			new LuaMethod("CreateData", CreateData),
			new LuaMethod("OnEnter", OnEnter),
			new LuaMethod("OnRecover", OnRecover),
			new LuaMethod("OnSave", OnSave),
			new LuaMethod("OnExit", OnExit),
			new LuaMethod("OnInactive", OnInactive),
			new LuaMethod("OnClose", OnClose),
			new LuaMethod("New", _CreateBasePanel),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("panelName", get_panelName, null),
		};

		LuaScriptMgr.RegisterLib(L, "BasePanel", typeof(BasePanel), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateBasePanel(System.IntPtr L)
	{
		// New never builds an object; every call raises a Lua error.
		LuaDLL.luaL_error(L, "BasePanel class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_panelName(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BasePanel obj = (BasePanel)o;

		if (obj == null)
		{
			// Null handling matches the other getters: a plain table reports an unknown member,
			// and any other value reports indexing nil.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name panelName");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index panelName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.panelName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnOpen(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		obj.OnOpen();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnActive(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		obj.OnActive();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CreateData(System.IntPtr L)
	{
		// A count of 1 means self only. The PanelData that CreateData returns is pushed as an
		// object, the same type that OnEnter, OnRecover and OnSave read from slot 2.
		LuaScriptMgr.CheckArgsCount(L, 1);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		PanelData o = obj.CreateData();
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnEnter(System.IntPtr L)
	{
		// A count of 2 means self in slot 1 and PanelData in slot 2, and the count is checked
		// before either slot is read.
		LuaScriptMgr.CheckArgsCount(L, 2);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		PanelData arg0 = (PanelData)LuaScriptMgr.GetNetObject(L, 2, typeof(PanelData));
		obj.OnEnter(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnRecover(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		PanelData arg0 = (PanelData)LuaScriptMgr.GetNetObject(L, 2, typeof(PanelData));
		obj.OnRecover(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnSave(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		PanelData arg0 = (PanelData)LuaScriptMgr.GetNetObject(L, 2, typeof(PanelData));
		obj.OnSave(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnExit(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		// OnExit returns a System.Action, which is pushed as this callback's single result.
		System.Action o = obj.OnExit();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnInactive(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		obj.OnInactive();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnClose(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BasePanel obj = (BasePanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BasePanel");
		obj.OnClose();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both operands are cast with as, so any value that is not a UnityEngine.Object becomes
		// null. The comparison then uses UnityEngine.Object's == operator, under which a destroyed
		// object equals null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
