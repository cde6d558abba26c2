/*
 * Exposes the Segment type to Lua under the name Segment, with a two-point constructor, startPoint
 * and endPoint properties and two string conversions. Register passes plain object as the parent
 * type. Each accessor fetches the instance from stack slot 1 and raises a Lua error when it is
 * absent, then reads or writes a Vector2. Setters take the new value from slot 3, where Lua places
 * it on assignment.
 */
using System;
using LuaInterface;

public class SegmentWrap {
	private static Type classType = typeof(Segment);

	public static void Register( nint L ) {
		LuaMethod[] regs = new LuaMethod[] {
		new LuaMethod( "ToString" , ToString ),
		new LuaMethod( "New" , _CreateSegment ),
		new LuaMethod( "GetClassType" , GetClassType ),
		new LuaMethod( "__tostring" , Lua_ToString ),
	};

		LuaField[] fields = new LuaField[] {
		new LuaField( "startPoint" , get_startPoint , set_startPoint ),
		new LuaField( "endPoint" , get_endPoint , set_endPoint ),
	};
		LuaScriptMgr.RegisterLib( L , "Segment" , typeof( Segment ) , regs , fields , typeof( object ) );
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int _CreateSegment( nint L ) {
		// lua_gettop gives the argument count. Only a call with exactly two arguments, as in
		// Segment.New(a, b), builds a Segment, with both read as Vector2; any other count raises
		// an error.
		int count = LuaDLL.lua_gettop( L );

		if( count == 2 ) {
			UnityEngine.Vector2 arg0 = LuaScriptMgr.GetVector2( L , 1 );
			UnityEngine.Vector2 arg1 = LuaScriptMgr.GetVector2( L , 2 );
			Segment obj = new Segment( arg0 , arg1 );
			// The new Segment is pushed as a wrapped object and returned as the single result.
			LuaScriptMgr.PushObject( L , obj );
			return 1;
		}
		LuaDLL.luaL_error( L , "invalid arguments to method: Segment.New" );
		return 0;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int GetClassType( nint L ) {
		LuaScriptMgr.Push( L , classType );
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int get_startPoint( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		Segment obj = (Segment)o;
		// A null here is reported as an unknown member when slot 1 is a table, and as indexing nil
		// otherwise.
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name startPoint" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index startPoint on a nil value" );
			}
		}
		LuaScriptMgr.Push( L , obj.startPoint );
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int get_endPoint( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		Segment obj = (Segment)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name endPoint" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index endPoint on a nil value" );
			}
		}
		LuaScriptMgr.Push( L , obj.endPoint );
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int set_startPoint( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		Segment obj = (Segment)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name startPoint" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index startPoint on a nil value" );
			}
		}
		// Slot 3 holds the assigned value, read as a Vector2.
		obj.startPoint = LuaScriptMgr.GetVector2( L , 3 );
		return 0;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int set_endPoint( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		Segment obj = (Segment)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name endPoint" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index endPoint on a nil value" );
			}
		}
		obj.endPoint = LuaScriptMgr.GetVector2( L , 3 );
		return 0;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int Lua_ToString( nint L ) {
		// Runs for tostring(x) in Lua. When slot 1 holds no .NET object, for example a plain
		// table, the fixed text "Table: Segment" is returned instead.
		object obj = LuaScriptMgr.GetLuaObject( L , 1 );

		if( obj != null ) {
			LuaScriptMgr.Push( L , obj.ToString() );
		} else {
			LuaScriptMgr.Push( L , "Table: Segment" );
		}
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int ToString( nint L ) {
		// Called as seg:ToString(), so exactly one argument, the instance, is required;
		// GetNetObjectSelf fetches it under the name Segment.
		LuaScriptMgr.CheckArgsCount( L , 1 );
		Segment obj = (Segment)LuaScriptMgr.GetNetObjectSelf( L , 1 , "Segment" );
		string o = obj.ToString();
		LuaScriptMgr.Push( L , o );
		return 1;
	}
}
