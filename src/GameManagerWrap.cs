/*
 * Binds the static GameManager class into Lua under the global name GameManager, so scripts can
 * read and write its static fields and call its static methods. Register builds two tables, one of
 * method callbacks and one of field getter/setter pairs, and passes both to
 * LuaScriptMgr.RegisterLib. A null setter leaves that field read-only from Lua. Each callback
 * reads its arguments from the Lua stack by position, forwards them to the matching GameManager
 * member, pushes any result and returns how many values it pushed. Nothing is cached in the
 * wrapper, so every read reflects GameManager's current static state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LuaInterface;

public class GameManagerWrap
{
	/// <summary>
	/// Cached Type that GetClassType hands to Lua, so scripts can refer to the C# type itself.
	/// </summary>
	private static Type classType = typeof(GameManager);

	public static void Register(IntPtr L)
	{
		// These names are what Lua code calls. "New" maps to a callback that only raises an error,
		// because every binding here works through static members.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("Load", Load),
			new LuaMethod("SetVersion", SetVersion),
			new LuaMethod("GetLocalMilliseconds", GetLocalMilliseconds),
			new LuaMethod("GetLocalSeconds", GetLocalSeconds),
			new LuaMethod("GetMilliseconds", GetMilliseconds),
			new LuaMethod("GetSeconds", GetSeconds),
			new LuaMethod("GetServerMilliseconds", GetServerMilliseconds),
			new LuaMethod("GetServerSeconds", GetServerSeconds),
			new LuaMethod("ToServerMilliseconds", ToServerMilliseconds),
			new LuaMethod("ToServerSeconds", ToServerSeconds),
			new LuaMethod("ToDateTime", ToDateTime),
			new LuaMethod("SyncTime", SyncTime),
			new LuaMethod("OnSyncTime", OnSyncTime),
			new LuaMethod("Clear", Clear),
			new LuaMethod("GC", GC),
			new LuaMethod("Unload", Unload),
			new LuaMethod("Logout", Logout),
			new LuaMethod("Quit", Quit),
			new LuaMethod("New", _CreateGameManager),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry is a name, a getter and a setter. Entries with a null setter (manifestFile,
		// serviceURL, the version fields, the account fields, iapType, timer, and the open-server
		// and season times) can be read but not assigned from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("manifestFile", get_manifestFile, null),
			new LuaField("serverlist", get_serverlist, set_serverlist),
			new LuaField("DirectUplicateState", get_DirectUplicateState, set_DirectUplicateState),
			new LuaField("PlatformFriendSendState", get_PlatformFriendSendState, set_PlatformFriendSendState),
			new LuaField("configs", get_configs, set_configs),
			new LuaField("isFocus", get_isFocus, set_isFocus),
			new LuaField("serviceURL", get_serviceURL, null),
			new LuaField("pkgVersion", get_pkgVersion, null),
			new LuaField("lastVersion", get_lastVersion, null),
			new LuaField("version", get_version, null),
			new LuaField("accountType", get_accountType, null),
			new LuaField("accountPrefix", get_accountPrefix, null),
			new LuaField("iapType", get_iapType, null),
			new LuaField("userID", get_userID, set_userID),
			new LuaField("serverInfo", get_serverInfo, set_serverInfo),
			new LuaField("timer", get_timer, null),
            new LuaField("openServerTime", get_openServerTime, null),
            new LuaField("openServerTimeOffset", get_openServerTimeOffset, null),
            new LuaField("SeasonTime", get_SeasonTime, null),
			new LuaField("season", get_season, null),
		};

		LuaScriptMgr.RegisterLib(L, "GameManager", typeof(GameManager), regs, fields, null);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGameManager(IntPtr L)
	{
		// Raises a Lua error, so a script calling GameManager.New() fails instead of receiving an
		// instance.
		LuaDLL.luaL_error(L, "GameManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the Type object held in classType, not a GameManager value.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_manifestFile(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.manifestFile);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverlist(IntPtr L)
	{
		// PushArray sends the ServerSelectVO array as an array rather than a single object. This
		// mirrors set_serverlist, which reads an array back with GetArrayObject.
		LuaScriptMgr.PushArray(L, GameManager.serverlist);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DirectUplicateState(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.DirectUplicateState);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PlatformFriendSendState(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.PlatformFriendSendState);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_configs(IntPtr L)
	{
		// The Dictionary is pushed with PushObject, the same call used for serverInfo and timer.
		// set_configs expects a value of exactly Dictionary<string, string> in return.
		LuaScriptMgr.PushObject(L, GameManager.configs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isFocus(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.isFocus);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serviceURL(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.serviceURL);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pkgVersion(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.pkgVersion);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lastVersion(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.lastVersion);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_version(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.version);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_accountType(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.accountType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_accountPrefix(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.accountPrefix);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_iapType(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.iapType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_userID(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.userID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverInfo(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, GameManager.serverInfo);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_timer(IntPtr L)
	{
		LuaScriptMgr.PushObject(L, GameManager.timer);
		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_openServerTime(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameManager.openServerTime);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_openServerTimeOffset(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameManager.openServerTimeOffset);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_SeasonTime(IntPtr L)
    {
        LuaScriptMgr.Push(L, GameManager.SeasonTime);
        return 1;
    }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_season(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameManager.season);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_serverlist(IntPtr L)
	{
		// The setters read the assigned value from Lua stack slot 3 and leave slots 1 and 2
		// unread. They push nothing and return 0.
		GameManager.serverlist = LuaScriptMgr.GetArrayObject<ServerSelectVO>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DirectUplicateState(IntPtr L)
	{
		GameManager.DirectUplicateState = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PlatformFriendSendState(IntPtr L)
	{
		GameManager.PlatformFriendSendState = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_configs(IntPtr L)
	{
		// GetNetObject is given the expected type, so the Lua value must hold a Dictionary<string,
		// string> object. The result is then cast to that type before it is stored in the static
		// field.
		GameManager.configs = (System.Collections.Generic.Dictionary<string, string>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<string, string>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isFocus(IntPtr L)
	{
		GameManager.isFocus = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_userID(IntPtr L)
	{
		GameManager.userID = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_serverInfo(IntPtr L)
	{
		// Same pattern as set_configs. Slot 3 must hold a ServerSelectVO object, which replaces
		// the current serverInfo.
		GameManager.serverInfo = (ServerSelectVO)LuaScriptMgr.GetNetObject(L, 3, typeof(ServerSelectVO));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// The argument count is checked before slot 1 is read as a string, so Init takes exactly
		// one argument.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		GameManager.Init(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameManager.Load();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVersion(IntPtr L)
	{
		// SetVersion takes exactly two arguments in fixed order: the string in slot 1 and the
		// boolean in slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		GameManager.SetVersion(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLocalMilliseconds(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The long result is pushed as a Lua number. The Local, plain and Server time getters
		// below have the same shape and differ only in which GameManager method they call.
		long o = GameManager.GetLocalMilliseconds();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLocalSeconds(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		long o = GameManager.GetLocalSeconds();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMilliseconds(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		long o = GameManager.GetMilliseconds();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSeconds(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		long o = GameManager.GetSeconds();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetServerMilliseconds(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		long o = GameManager.GetServerMilliseconds();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetServerSeconds(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		long o = GameManager.GetServerSeconds();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ToServerMilliseconds(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The long cast drops any fraction toward zero, so 1500.9 is passed to
		// ToServerMilliseconds as 1500. ToServerSeconds below truncates the same way.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		long o = GameManager.ToServerMilliseconds(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ToServerSeconds(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		long o = GameManager.ToServerSeconds(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ToDateTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Unlike the ToServer conversions, the argument keeps its fraction as a double. The
		// DateTime result is pushed with PushValue, the call this file uses for that struct.
		double arg0 = (double)LuaScriptMgr.GetNumber(L, 1);
		System.DateTime o = GameManager.ToDateTime(arg0);
		LuaScriptMgr.PushValue(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SyncTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// SyncTime takes no arguments and pushes nothing. OnSyncTime is bound separately and takes
		// one argument.
		GameManager.SyncTime();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSyncTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetVarObject accepts any Lua value in slot 1 and passes it on as object, so this wrapper
		// does no type check before calling OnSyncTime.
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		GameManager.OnSyncTime(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Clear(IntPtr L)
	{
		// Clear, GC, Unload, Logout and Quit all share one shape. Each checks for zero arguments,
		// calls the static method, pushes nothing and returns 0.
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameManager.Clear();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GC(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameManager.GC();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Unload(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameManager.Unload();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Logout(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameManager.Logout();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Quit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameManager.Quit();
		return 0;
	}
}
