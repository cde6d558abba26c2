using System;
using LuaInterface;

/// <summary>
/// Exposes the ActionDirection enum to Lua as a library table. Each entry pushes one value, and
/// IntToEnum converts a number back to a value.
/// </summary>
public class ActionDirectionWrap
{
	/// <summary>
	/// These keys are the names Lua scripts use, so renaming one breaks every script that reads it.
	/// </summary>
	private static LuaMethod[] enums = new LuaMethod[]
	{
		new LuaMethod("Up", new LuaCSFunction(ActionDirectionWrap.GetUp)),
		new LuaMethod("LeftUp", new LuaCSFunction(ActionDirectionWrap.GetLeftUp)),
		new LuaMethod("Left", new LuaCSFunction(ActionDirectionWrap.GetLeft)),
		new LuaMethod("LeftDown", new LuaCSFunction(ActionDirectionWrap.GetLeftDown)),
		new LuaMethod("Down", new LuaCSFunction(ActionDirectionWrap.GetDown)),
		new LuaMethod("RightDown", new LuaCSFunction(ActionDirectionWrap.GetRightDown)),
		new LuaMethod("Right", new LuaCSFunction(ActionDirectionWrap.GetRight)),
		new LuaMethod("RightUp", new LuaCSFunction(ActionDirectionWrap.GetRightUp)),
		new LuaMethod("End", new LuaCSFunction(ActionDirectionWrap.GetEnd)),
		new LuaMethod("IntToEnum", new LuaCSFunction(ActionDirectionWrap.IntToEnum))
	};

	public ActionDirectionWrap()
	{
	}

	public static void Register(IntPtr L)
	{
		LuaScriptMgr.RegisterLib(L, "ActionDirection", typeof(ActionDirection), ActionDirectionWrap.enums);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetUp(IntPtr L)
	{
		LuaScriptMgr.Push(L, ActionDirection.Up);
		// The return value tells Lua how many results were pushed. Every getter here pushes
		// exactly one.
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
		// The cast truncates toward zero, so 2.9 becomes 2, and a non-numeric argument reads as 0.
		// The enum cast accepts any integer, including ones with no named member.
		int num = (int)LuaDLL.lua_tonumber(L, 1);
		ActionDirection o = (ActionDirection)num;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
