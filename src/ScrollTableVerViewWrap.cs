/*
 * Exposes ScrollTableVerView components to Lua by binding a fixed set of C# callbacks under the
 * Lua name ScrollTableVerView. Register builds a method table and a property table, where each
 * property pairs a getter with a setter, and hands both to LuaScriptMgr with MonoBehaviour as the
 * parent type. Every accessor follows the same path: it fetches the instance from Lua stack slot 1
 * and raises a Lua error if it is missing, then pushes the member or assigns it from slot 3. The
 * onItemRender setter is the one place that can turn a Lua function into a C# delegate.
 */
using System;
using LuaInterface;

public class ScrollTableVerViewWrap {
	/// <summary>
	/// Cached Type that GetClassType pushes, so scripts can reach the C# type behind the wrapper.
	/// </summary>
	private static Type classType = typeof(ScrollTableVerView);

	public static void Register( nint L ) {
		// Static functions reachable as ScrollTableVerView.New and so on; __eq is the metamethod
		// Lua consults for == between two wrapped values.
		LuaMethod[] regs = new LuaMethod[] {
		new LuaMethod( "New" , _CreateScrollTableVerView ),
		new LuaMethod( "GetClassType" , GetClassType ),
		new LuaMethod( "__eq" , Lua_Eq ),
	};

		// Each entry names a property and its getter and setter, so reading obj.direction in Lua
		// runs get_direction and assigning to it runs set_direction.
		LuaField[] fields = new LuaField[] {
		new LuaField( "direction" , get_direction , set_direction ),
		new LuaField( "startItemCount" , get_startItemCount , set_startItemCount ),
		new LuaField( "curCamera" , get_curCamera , set_curCamera ),
		new LuaField( "onItemRender" , get_onItemRender , set_onItemRender ),

	};
		LuaScriptMgr.RegisterLib( L , "ScrollTableVerView" , typeof( ScrollTableVerView ) , regs , fields , typeof( UnityEngine.MonoBehaviour ) );
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int _CreateScrollTableVerView( nint L ) {
		// Lua code cannot create this component: calling New raises a Lua error.
		LuaDLL.luaL_error( L , "ScrollTableVerView class does not have a constructor function" );
		return 0;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int GetClassType( nint L ) {
		LuaScriptMgr.Push( L , classType );
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int get_direction( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		ScrollTableVerView obj = (ScrollTableVerView)o;
		// A null here covers two cases, told apart by the Lua type of slot 1: a plain table gets
		// an unknown-member message, and anything else gets an indexing-nil message.
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name direction" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index direction on a nil value" );
			}
		}
		LuaScriptMgr.Push( L , obj.direction );
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int get_startItemCount( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		ScrollTableVerView obj = (ScrollTableVerView)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name startItemCount" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index startItemCount on a nil value" );
			}
		}
		LuaScriptMgr.Push( L , obj.startItemCount );
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int get_curCamera( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		ScrollTableVerView obj = (ScrollTableVerView)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name curCamera" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index curCamera on a nil value" );
			}
		}
		LuaScriptMgr.Push( L , obj.curCamera );
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int get_onItemRender( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		ScrollTableVerView obj = (ScrollTableVerView)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name onItemRender" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index onItemRender on a nil value" );
			}
		}
		LuaScriptMgr.Push( L , obj.onItemRender );
		return 1;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int set_direction( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		ScrollTableVerView obj = (ScrollTableVerView)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name direction" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index direction on a nil value" );
			}
		}
		// On a property assignment Lua passes the object, the key and the new value, so the value
		// sits in slot 3; here it is converted to the Direction enum.
		obj.direction = (ScrollTableVerView.Direction)LuaScriptMgr.GetNetObject( L , 3 , typeof( ScrollTableVerView.Direction ) );
		return 0;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int set_startItemCount( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		ScrollTableVerView obj = (ScrollTableVerView)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name startItemCount" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index startItemCount on a nil value" );
			}
		}
		// The Lua number is truncated toward zero by the int cast, so assigning 2.9 stores 2.
		obj.startItemCount = (int)LuaScriptMgr.GetNumber( L , 3 );
		return 0;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int set_curCamera( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		ScrollTableVerView obj = (ScrollTableVerView)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name curCamera" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index curCamera on a nil value" );
			}
		}
		// Slot 3 is fetched as a UnityEngine.Camera, the type the property holds.
		obj.curCamera = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject( L , 3 , typeof( UnityEngine.Camera ) );
		return 0;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int set_onItemRender( nint L ) {
		object o = LuaScriptMgr.GetLuaObject( L , 1 );
		ScrollTableVerView obj = (ScrollTableVerView)o;
		if( obj == null ) {
			LuaTypes types = LuaDLL.lua_type( L , 1 );

			if( types == LuaTypes.LUA_TTABLE ) {
				LuaDLL.luaL_error( L , "unknown member name onItemRender" );
			} else {
				LuaDLL.luaL_error( L , "attempt to index onItemRender on a nil value" );
			}
		}

		// The Lua type of the assigned value decides how it becomes a RenderFunc delegate.
		LuaTypes funcType3 = LuaDLL.lua_type( L , 3 );

		if( funcType3 != LuaTypes.LUA_TFUNCTION ) {
			// A value that is not a Lua function, such as a delegate already made in C#, is
			// fetched as a .NET object and cast.
			obj.onItemRender = (ScrollTableVerView.RenderFunc)LuaScriptMgr.GetNetObject( L , 3 , typeof( ScrollTableVerView.RenderFunc ) );
		} else {
			LuaFunction func = LuaScriptMgr.ToLuaFunction( L , 3 );
			// The wrapper captures func and this call's state L. Each invocation pushes both
			// arguments and calls the Lua function with 2 arguments. It then collects the results
			// above top and casts the first to RectTransform, dropping any others.
			obj.onItemRender = ( param0 , param1 ) => {
				int top = func.BeginPCall();
				LuaScriptMgr.Push( L , param0 );
				LuaScriptMgr.Push( L , param1 );
				func.PCall( top , 2 );
				object[] objs2 = func.PopValues( top );
				// Closes the call begun by BeginPCall using the same top mark, after the results
				// have been read.
				func.EndPCall( top );
				return (UnityEngine.RectTransform)objs2[0];
			};
		}

		return 0;
	}

	[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
	static int Lua_Eq( nint L ) {
		LuaScriptMgr.CheckArgsCount( L , 2 );
		// Both sides are read as UnityEngine.Object so Unity's own == applies; a value of any
		// other type becomes null, so two such values compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject( L , 1 ) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject( L , 2 ) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push( L , o );
		return 1;
	}
}
