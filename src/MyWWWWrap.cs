/*
 * Exposes the static MyWWW API to Lua as a library named MyWWW, registered with MonoBehaviour as
 * its base type. Each Lua-callable function reads its arguments from the Lua stack, picks a C#
 * overload by argument count, calls MyWWW and returns how many results it pushed. GetRequest and
 * PostRequest turn a Lua function into an Action<WWW> that re-enters Lua when it is invoked, and
 * they push back the object MyWWW returns. SetTimeout and Remove read their first non-GameObject
 * argument with the matching GetVarObject, so Lua can hand that value back. Register must run on a
 * Lua state before scripts can reach any of these functions.
 */
using System;
using LuaInterface;

public class MyWWWWrap
{
	/// <summary>
	/// Cached Type pushed by GetClassType, so each call reuses the same Type object.
	/// </summary>
	private static Type classType = typeof(MyWWW);
	public static void Register(IntPtr L)
	{
		// Maps Lua-visible names to the callbacks below; "New" gives Lua a constructor that always
		// errors and "__eq" supplies the equality metamethod.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("AdjustLocalPath", AdjustLocalPath),
			new LuaMethod("GetRequest", GetRequest),
			new LuaMethod("PostRequest", PostRequest),
			new LuaMethod("SetTimeout", SetTimeout),
			new LuaMethod("Remove", Remove),
			new LuaMethod("Clear", Clear),
			new LuaMethod("SetMaxCount", SetMaxCount),
			new LuaMethod("New", _CreateMyWWW),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};
		LuaField[] fields = new LuaField[]
		{
		};
		LuaScriptMgr.RegisterLib(L, "MyWWW", typeof(MyWWW), methods, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateMyWWW(IntPtr L)
	{
		// Raises a Lua error for every MyWWW.New call, so scripts cannot construct a MyWWW. Under
		// Lua's error rules luaL_error does not return normally, and the return 0 only satisfies
		// the C# signature.
		LuaDLL.luaL_error(L, "MyWWW class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AdjustLocalPath(IntPtr L)
	{
		// Exactly one argument is required, the path string; the adjusted string is the single
		// result.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string szUrl = LuaScriptMgr.GetLuaString(L, 1);
		string o = MyWWW.AdjustLocalPath(szUrl);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetRequest(IntPtr L)
	{
		// lua_gettop gives the argument count, which selects the overload: MyWWW.GetRequest(s, fn)
		// has 2 and takes the first branch, while MyWWW.GetRequest(go, s, fn) has 3 and also
		// passes a GameObject.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			System.Action<UnityEngine.WWW> arg1 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);
			// A callback that is not a Lua function is read as a .NET object and cast to
			// Action<WWW>.
			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				arg1 = (System.Action<UnityEngine.WWW>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<UnityEngine.WWW>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				// The lambda captures func and the state L from this call. When MyWWW invokes it
				// later, it pushes the WWW it receives and calls the Lua function in protected
				// mode; the value from BeginPCall must be passed to both PCall and EndPCall.
				arg1 = (param0) => 
				{
					int error = func.BeginPCall();
					LuaScriptMgr.PushObject(L, param0);
					func.PCall(error, 1);
					func.EndPCall(error);
				};
			}

			object o = MyWWW.GetRequest(arg0, arg1);
			// PushVarObject pushes the returned object without this code needing its exact type.
			LuaScriptMgr.PushVarObject(L, o);
			return 1;
		}
		else if (count == 3)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			System.Action<UnityEngine.WWW> arg2 = null;
			LuaTypes funcType3 = LuaDLL.lua_type(L, 3);
			if (funcType3 != LuaTypes.LUA_TFUNCTION)
			{
				arg2 = (System.Action<UnityEngine.WWW>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<UnityEngine.WWW>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
				arg2 = (param0) => 
				{
					int error = func.BeginPCall();
					LuaScriptMgr.PushObject(L, param0);
					func.PCall(error, 1);
					func.EndPCall(error);
				};
			}

			object o = MyWWW.GetRequest(arg0, arg1, arg2);
			LuaScriptMgr.PushVarObject(L, o);
			return 1;
		}
		else
		{
			// Any other count raises a Lua error that names the method, so the return 0 below is
			// not reached normally.
			LuaDLL.luaL_error(L, "invalid arguments to method: MyWWW.GetRequest");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PostRequest(IntPtr L)
	{
		// Same scheme as GetRequest, shifted by one argument: 3 arguments are two strings and a
		// callback, and 4 prepend a GameObject.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			System.Action<UnityEngine.WWW> arg2 = null;
			LuaTypes funcType3 = LuaDLL.lua_type(L, 3);
			if (funcType3 != LuaTypes.LUA_TFUNCTION)
			{
				arg2 = (System.Action<UnityEngine.WWW>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<UnityEngine.WWW>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
				arg2 = (param0) => 
				{
					int error = func.BeginPCall();
					LuaScriptMgr.PushObject(L, param0);
					func.PCall(error, 1);
					func.EndPCall(error);
				};
			}

			object o = MyWWW.PostRequest(arg0, arg1, arg2);
			LuaScriptMgr.PushVarObject(L, o);
			return 1;
		}
		else if (count == 4)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			string arg2 = LuaScriptMgr.GetLuaString(L, 3);
			System.Action<UnityEngine.WWW> arg3 = null;
			LuaTypes funcType4 = LuaDLL.lua_type(L, 4);
			if (funcType4 != LuaTypes.LUA_TFUNCTION)
			{
				arg3 = (System.Action<UnityEngine.WWW>)LuaScriptMgr.GetNetObject(L, 4, typeof(System.Action<UnityEngine.WWW>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
				arg3 = (param0) => 
				{
					int error = func.BeginPCall();
					LuaScriptMgr.PushObject(L, param0);
					func.PCall(error, 1);
					func.EndPCall(error);
				};
			}

			object o = MyWWW.PostRequest(arg0, arg1, arg2, arg3);
			LuaScriptMgr.PushVarObject(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: MyWWW.PostRequest");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTimeout(IntPtr L)
	{
		// Accepts SetTimeout(handle, n) with 2 arguments or SetTimeout(go, handle, n) with 3. The
		// number is narrowed from double to float, and nothing is pushed, so the Lua call returns
		// no value.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
			MyWWW.SetTimeout(arg0, arg1);
			return 0;
		}
		else if (count == 3)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			object arg1 = LuaScriptMgr.GetVarObject(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			MyWWW.SetTimeout(arg0, arg1, arg2);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: MyWWW.SetTimeout");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Remove(IntPtr L)
	{
		// One argument passes the handle alone; two put a GameObject before it.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			MyWWW.Remove(arg0);
			return 0;
		}
		else if (count == 2)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			object arg1 = LuaScriptMgr.GetVarObject(L, 2);
			MyWWW.Remove(arg0, arg1);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: MyWWW.Remove");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		// Zero arguments call the parameterless Clear; one argument must be a GameObject and
		// selects the per-object overload.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			MyWWW.Clear();
			return 0;
		}
		else if (count == 1)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			MyWWW.Clear(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: MyWWW.Clear");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMaxCount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		var arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// The cast to int truncates toward zero, so 2.9 from Lua becomes 2 and -0.5 becomes 0.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		MyWWW.SetMaxCount(arg0, arg1);
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(IntPtr L)
    {
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Operands that are not UnityEngine.Object become null through as. Unity's overloaded ==
		// treats a destroyed object as equal to null, so a destroyed component compares equal to a
		// non-Unity operand.
		UnityEngine.Object lhs = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object rhs = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = lhs == rhs;
		LuaScriptMgr.Push(L, o);
		return 1;
    }
}
