/*
 * Gives Lua a library table named ActionType. Its entries push the Null, Idle, Move, Attack and
 * End members, and an IntToEnum entry turns a Lua number into an ActionType.
 */
using System;
using LuaInterface;

public class ActionTypeWrap
{
	private static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("Null", GetNull),
		new LuaMethod("Idle", GetIdle),
		new LuaMethod("Move", GetMove),
		new LuaMethod("Attack", GetAttack),
		new LuaMethod("End", GetEnd),
		new LuaMethod("IntToEnum", IntToEnum)
	};

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "ActionType", typeof(ActionType), enums);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetNull(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionType.Null);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetIdle(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionType.Idle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMove(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionType.Move);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAttack(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionType.Attack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetEnd(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionType.End);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IntToEnum(IntPtr L)
	{
		// An absent or non-numeric argument reads as 0 and fractions are truncated, so 3.5 becomes
		// value 3; the cast below accepts ints outside the named members as well.
		int num = (int)LuaDLL.lua_tonumber(L, 1);
		ActionType o = (ActionType)num;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
