/*
 * Exposes each member of the EventSystems EventTriggerType enum to Lua as a named function that
 * pushes that member, plus an IntToEnum function that turns a Lua number into the enum. Register
 * hands the name-to-callback table to LuaScriptMgr.RegisterLib under the full enum type name, so
 * every entry becomes reachable from Lua once Register has run against a Lua state. The getters
 * take no arguments and leave exactly one value on the stack.
 */
using System;
using LuaInterface;
using UnityEngine.EventSystems;

public class EventTriggerTypeWrap
{
	/// <summary>
	/// Pairs each Lua-visible name with its callback. The table is static and built once, and only
	/// Register makes it reachable, so adding a member needs both a getter below and an entry here.
	/// </summary>
	private static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("PointerEnter", GetPointerEnter), 
		new LuaMethod("PointerExit", GetPointerExit), 
		new LuaMethod("PointerDown", GetPointerDown), 
		new LuaMethod("PointerUp", GetPointerUp), 
		new LuaMethod("PointerClick", GetPointerClick), 
		new LuaMethod("Drag", GetDrag), 
		new LuaMethod("Drop", GetDrop), 
		new LuaMethod("Scroll", GetScroll), 
		new LuaMethod("UpdateSelected", GetUpdateSelected), 
		new LuaMethod("Select", GetSelect), 
		new LuaMethod("Deselect", GetDeselect), 
		new LuaMethod("Move", GetMove), 
		new LuaMethod("InitializePotentialDrag", GetInitializePotentialDrag), 
		new LuaMethod("BeginDrag", GetBeginDrag), 
		new LuaMethod("EndDrag", GetEndDrag), 
		new LuaMethod("Submit", GetSubmit), 
		new LuaMethod("Cancel", GetCancel), 
		new LuaMethod("IntToEnum", IntToEnum)
	};

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "UnityEngine.EventSystems.EventTriggerType", typeof(EventTriggerType), enums);
	}

	/// <summary>
	/// MonoPInvokeCallback marks this static method as a callback that native Lua code may invoke,
	/// which ahead-of-time compiled builds require. Each getter pushes one enum value and returns
	/// 1, the count of results it left on the Lua stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPointerEnter(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.PointerEnter);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPointerExit(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.PointerExit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPointerDown(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.PointerDown);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPointerUp(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.PointerUp);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetPointerClick(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.PointerClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetDrag(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.Drag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetDrop(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.Drop);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetScroll(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.Scroll);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUpdateSelected(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.UpdateSelected);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSelect(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.Select);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetDeselect(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.Deselect);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMove(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.Move);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInitializePotentialDrag(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.InitializePotentialDrag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBeginDrag(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.BeginDrag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetEndDrag(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.EndDrag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetSubmit(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.Submit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCancel(IntPtr L)
	{
		LuaScriptMgr.Push(L, EventTriggerType.Cancel);
		return 1;
	}

	/// <summary>
	/// Converts a Lua number back into the enum for scripts that hold raw integers instead of the
	/// named values above.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IntToEnum(IntPtr L)
	{
		// lua_tonumber yields a double and the int cast drops the fraction toward zero, so 2.9
		// becomes 2 and -1.5 becomes -1. Under standard Lua a non-numeric argument reads as 0, and
		// nothing here rejects it.
		int num = (int)LuaDLL.lua_tonumber(L, 1);
		// A C# enum cast does not check that the integer names a member, so an out-of-range number
		// still produces an EventTriggerType value and is pushed as is.
		EventTriggerType eventTriggerType = (EventTriggerType)num;
		LuaScriptMgr.Push(L, eventTriggerType);
		return 1;
	}
}
