// Stand-in for the ulua binding layer: Lua value types as lua_type gives them (Lua 5.4 numbering).
namespace LuaInterface
{
    public enum LuaTypes
    {
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
    }
}
