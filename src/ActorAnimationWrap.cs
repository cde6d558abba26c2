/*
 * Binds ActorAnimation to Lua as a library table. Each entry unpacks arguments from the Lua stack,
 * calls the matching static or instance member, and pushes any result back. RegisterLib receives
 * SpriteAnimation as the base type, and no fields are exposed. Play chooses between two overloads
 * by checking argument types, and New always raises an error, so scripts get instances through
 * Create or Construct.
 */
using System;
using LuaInterface;
using UnityEngine;

public class ActorAnimationWrap
{
	private static Type classType = typeof(ActorAnimation);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Create", Create),
			new LuaMethod("Construct", Construct),
			new LuaMethod("ToDirectionEnum", ToDirectionEnum),
			new LuaMethod("Parse", Parse),
			new LuaMethod("Play", Play),
			new LuaMethod("New", _CreateActorAnimation),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		// With an empty field list, no ActorAnimation properties can be read or written from Lua
		// through this table.
		LuaField[] fields = new LuaField[0];
		LuaScriptMgr.RegisterLib(L, "ActorAnimation", typeof(ActorAnimation), regs, fields, typeof(SpriteAnimation));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateActorAnimation(IntPtr L)
	{
		// luaL_error raises a Lua error, so Lua code that calls ActorAnimation.New fails with this
		// message.
		LuaDLL.luaL_error(L, "ActorAnimation class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Create(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The string at slot 1 is passed unchanged to the static ActorAnimation.Create, and the
		// returned instance is pushed as the single result.
		string luaString = LuaScriptMgr.GetLuaString(L, 1);
		ActorAnimation actorAnimation = ActorAnimation.Create(luaString);
		LuaScriptMgr.Push(L, actorAnimation);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Construct(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string resName = LuaScriptMgr.GetLuaString(L, 1);
		GameObject target = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		ActorAnimation o = ActorAnimation.Construct(resName, target);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ToDirectionEnum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Vector3 vector = LuaScriptMgr.GetVector3(L, 1);
		ActionDirection o = ActorAnimation.ToDirectionEnum(vector);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Parse(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Slot 1 holds the receiver, so Lua calls this with method syntax, as
		// anim:Parse(textAsset); nothing is pushed back.
		ActorAnimation actorAnimation = (ActorAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ActorAnimation");
		TextAsset textAsset = (TextAsset)LuaScriptMgr.GetUnityObject(L, 2, typeof(TextAsset));
		actorAnimation.Parse(textAsset);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Play(IntPtr L)
	{
		int num = LuaDLL.lua_gettop(L);
		// A Vector3 reaches this binding as a Lua table, so a table in slot 3 selects the
		// Play(ActionType, Vector3) overload; this test runs before the ActionDirection test.
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(ActorAnimation), typeof(ActionType), typeof(LuaTable)))
		{
			ActorAnimation actorAnimation = (ActorAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ActorAnimation");
			// GetLuaObject returns an object, which is cast to int and then to ActionType.
			ActionType action = (ActionType)((int)LuaScriptMgr.GetLuaObject(L, 2));
			Vector3 euler = LuaScriptMgr.GetVector3(L, 3);
			actorAnimation.Play(action, euler);
			return 0;
		}
		else if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(ActorAnimation), typeof(ActionType), typeof(ActionDirection)))
		{
			ActorAnimation actorAnimation = (ActorAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "ActorAnimation");
			ActionType action = (ActionType)((int)LuaScriptMgr.GetLuaObject(L, 2));
			// Here slot 3 passed the ActionDirection type check, so the direction overload runs
			// instead of the Euler-angle one.
			ActionDirection direction = (ActionDirection)((int)LuaScriptMgr.GetLuaObject(L, 3));
			actorAnimation.Play(action, direction);
			return 0;
		}
		else
		{
			// Any other argument count or mix of types, such as a call with two arguments, ends in
			// this Lua error.
			LuaDLL.luaL_error(L, "invalid arguments to method: ActorAnimation.Play");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object x = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object y = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object overloads ==, so a destroyed object compares equal to null; a value
		// that is not a UnityEngine.Object becomes null through the as cast, so two such values
		// compare as equal.
		bool flag = x == y;
		LuaScriptMgr.Push(L, flag);
		return 1;
	}
}
