/*
 * Binds the AdaptSelfWithParent MonoBehaviour to Lua. The parent, ignoreX and ignoreY fields get
 * getter and setter callbacks, Reflash is an instance method, and AdaptPos and CalculateOffset are
 * static helpers that take two RectTransforms. Field getters read the component from stack slot 1
 * and push the field value. Setters read the component from slot 1 and the new value from slot 3.
 * When slot 1 resolves to null, both raise a Lua error whose wording depends on whether slot 1 is
 * a table.
 */
using System;
using LuaInterface;
using UnityEngine;

public class AdaptSelfWithParentWrap
{
	private static Type classType = typeof(AdaptSelfWithParent);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Reflash", Reflash),
			new LuaMethod("AdaptPos", AdaptPos),
			new LuaMethod("CalculateOffset", CalculateOffset),
			new LuaMethod("New", _CreateAdaptSelfWithParent),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		// Each entry pairs a Lua-visible field name with its getter and setter; a field left out
		// of this list cannot be reached from Lua through this table.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("parent", get_parent, set_parent),
			new LuaField("ignoreX", get_ignoreX, set_ignoreX),
			new LuaField("ignoreY", get_ignoreY, set_ignoreY)
		};
		LuaScriptMgr.RegisterLib(L, "AdaptSelfWithParent", typeof(AdaptSelfWithParent), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateAdaptSelfWithParent(IntPtr L)
	{
		LuaDLL.luaL_error(L, "AdaptSelfWithParent class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_parent(IntPtr L)
	{
		// Slot 1 is the object being indexed; if it resolves to null, the branch below chooses
		// which error message to raise.
		AdaptSelfWithParent adaptSelfWithParent = (AdaptSelfWithParent)LuaScriptMgr.GetLuaObject(L, 1);
		if (adaptSelfWithParent == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			// A table in slot 1 is reported as an unknown member name, and any other type, such as
			// nil, as an attempt to index a nil value.
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name parent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index parent on a nil value");
			}
		}
		// The field value is pushed as the single result.
		LuaScriptMgr.Push(L, adaptSelfWithParent.parent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ignoreX(IntPtr L)
	{
		AdaptSelfWithParent adaptSelfWithParent = (AdaptSelfWithParent)LuaScriptMgr.GetLuaObject(L, 1);
		if (adaptSelfWithParent == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ignoreX");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ignoreX on a nil value");
			}
		}
		LuaScriptMgr.Push(L, adaptSelfWithParent.ignoreX);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ignoreY(IntPtr L)
	{
		AdaptSelfWithParent adaptSelfWithParent = (AdaptSelfWithParent)LuaScriptMgr.GetLuaObject(L, 1);
		if (adaptSelfWithParent == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ignoreY");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ignoreY on a nil value");
			}
		}
		LuaScriptMgr.Push(L, adaptSelfWithParent.ignoreY);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_parent(IntPtr L)
	{
		// Setters use the same null check as the getters, so a bad receiver raises the same two
		// messages.
		AdaptSelfWithParent adaptSelfWithParent = (AdaptSelfWithParent)LuaScriptMgr.GetLuaObject(L, 1);
		if (adaptSelfWithParent == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name parent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index parent on a nil value");
			}
		}
		// Setters follow the object, key, value stack order, so the new value is at slot 3 and the
		// field name at slot 2 is not read; GetUnityObject reads that value as a RectTransform.
		adaptSelfWithParent.parent = (RectTransform)LuaScriptMgr.GetUnityObject(L, 3, typeof(RectTransform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ignoreX(IntPtr L)
	{
		AdaptSelfWithParent adaptSelfWithParent = (AdaptSelfWithParent)LuaScriptMgr.GetLuaObject(L, 1);
		if (adaptSelfWithParent == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ignoreX");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ignoreX on a nil value");
			}
		}
		// GetBoolean reads slot 3 as the new flag value.
		adaptSelfWithParent.ignoreX = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ignoreY(IntPtr L)
	{
		AdaptSelfWithParent adaptSelfWithParent = (AdaptSelfWithParent)LuaScriptMgr.GetLuaObject(L, 1);
		if (adaptSelfWithParent == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ignoreY");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ignoreY on a nil value");
			}
		}
		adaptSelfWithParent.ignoreY = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Reflash(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reflash takes only the receiver and returns nothing to Lua.
		AdaptSelfWithParent adaptSelfWithParent = (AdaptSelfWithParent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "AdaptSelfWithParent");
		adaptSelfWithParent.Reflash();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AdaptPos(IntPtr L)
	{
		// AdaptPos is chosen by argument count alone: two RectTransforms (self, parent), or those
		// two plus the ignoreX and ignoreY flags; unlike typed overloads, no CheckTypes call runs
		// first.
		int num = LuaDLL.lua_gettop(L);
		if (num == 2)
		{
			RectTransform self = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
			RectTransform parent = (RectTransform)LuaScriptMgr.GetUnityObject(L, 2, typeof(RectTransform));
			AdaptSelfWithParent.AdaptPos(self, parent);
			return 0;
		}
		if (num == 4)
		{
			RectTransform self = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
			RectTransform parent = (RectTransform)LuaScriptMgr.GetUnityObject(L, 2, typeof(RectTransform));
			bool ignoreX = LuaScriptMgr.GetBoolean(L, 3);
			bool ignoreY = LuaScriptMgr.GetBoolean(L, 4);
			// The four-argument form passes the flags through in order, so AdaptPos(a, b, true,
			// false) forwards ignoreX true and ignoreY false.
			AdaptSelfWithParent.AdaptPos(self, parent, ignoreX, ignoreY);
			return 0;
		}
		// Argument counts of 0, 1, 3, or more than 4 end here.
		LuaDLL.luaL_error(L, "invalid arguments to method: AdaptSelfWithParent.AdaptPos");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CalculateOffset(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		RectTransform self = (RectTransform)LuaScriptMgr.GetUnityObject(L, 1, typeof(RectTransform));
		RectTransform parent = (RectTransform)LuaScriptMgr.GetUnityObject(L, 2, typeof(RectTransform));
		// The static CalculateOffset computes a Vector3 from self and parent, and that vector is
		// pushed as the single result.
		Vector3 v = AdaptSelfWithParent.CalculateOffset(self, parent);
		LuaScriptMgr.Push(L, v);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object x = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object y = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == treats a destroyed component as null, and non-Unity values become
		// null through the as cast, so either case can compare true.
		bool flag = x == y;
		LuaScriptMgr.Push(L, flag);
		return 1;
	}
}
