/*
 * Binds Actor to Lua as a library table and registers ActorAnimation as its base type. Each
 * callback checks or counts its arguments, reads the Actor receiver from stack slot 1, forwards
 * the remaining arguments to the instance and pushes any return value. The callbacks cover the
 * effect methods, Play, Clear and TakeoverEffect. New raises an error instead of building an
 * Actor, and __eq compares wrapped Unity objects.
 */
using System;
using LuaInterface;
using UnityEngine;

public class ActorWrap
{
	private static Type classType = typeof(Actor);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("PlayShortEffect", PlayShortEffect),
			new LuaMethod("PlayRemoteEffect", PlayRemoteEffect),
			new LuaMethod("PlayIdleEffect", PlayIdleEffect),
			new LuaMethod("Play", Play),
			new LuaMethod("ClearEffects", ClearEffects),
			new LuaMethod("TakeoverEffect", TakeoverEffect),
			new LuaMethod("Clear", Clear),
			new LuaMethod("New", _CreateActor),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		LuaField[] fields = new LuaField[0];
		// The last argument makes ActorAnimation the base type, which extends the chain that
		// ActorAnimationWrap registers with SpriteAnimation as its base.
		LuaScriptMgr.RegisterLib(L, "Actor", typeof(Actor), regs, fields, typeof(ActorAnimation));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateActor(IntPtr L)
	{
		LuaDLL.luaL_error(L, "Actor class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayShortEffect(IntPtr L)
	{
		// Two arguments: the Actor receiver at slot 1 and the effect name string at slot 2.
		// PlayShortEffect, PlayRemoteEffect and PlayIdleEffect each forward that name unchanged.
		LuaScriptMgr.CheckArgsCount(L, 2);
		Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		actor.PlayShortEffect(luaString);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayRemoteEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		actor.PlayRemoteEffect(luaString);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayIdleEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		actor.PlayIdleEffect(luaString);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Play(IntPtr L)
	{
		// lua_gettop gives the argument count, which selects the overload: 1 for the parameterless
		// Play and 3 for the two typed overloads.
		int num = LuaDLL.lua_gettop(L);
		// With one argument only the receiver is read, and no CheckTypes call precedes it, unlike
		// the three-argument branches.
		if (num == 1)
		{
			Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
			actor.Play();
			return 0;
		}
		// A table in slot 3 carries a Vector3 of Euler angles, and this branch is tried before the
		// ActionDirection branch below.
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Actor), typeof(ActionType), typeof(LuaTable)))
		{
			Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
			ActionType action = (ActionType)((int)LuaScriptMgr.GetLuaObject(L, 2));
			Vector3 euler = LuaScriptMgr.GetVector3(L, 3);
			actor.Play(action, euler);
			return 0;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(Actor), typeof(ActionType), typeof(ActionDirection)))
		{
			Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
			ActionType action = (ActionType)((int)LuaScriptMgr.GetLuaObject(L, 2));
			ActionDirection direction = (ActionDirection)((int)LuaScriptMgr.GetLuaObject(L, 3));
			actor.Play(action, direction);
			return 0;
		}
		// Reached for 0 or 2 arguments, more than 3, or 3 arguments of other types.
		LuaDLL.luaL_error(L, "invalid arguments to method: Actor.Play");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearEffects(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
		actor.ClearEffects();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TakeoverEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
		// The GameObject array that TakeoverEffect returns goes back to Lua through PushArray as
		// the single result.
		GameObject[] array = actor.TakeoverEffect();
		LuaScriptMgr.PushArray(L, array);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Clear(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Actor actor = (Actor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Actor");
		actor.Clear();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object x = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object y = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == counts a destroyed object as null, and non-Unity values become
		// null through the as cast, so such pairs compare true.
		bool flag = x == y;
		LuaScriptMgr.Push(L, flag);
		return 1;
	}
}
