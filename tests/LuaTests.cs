using System;
using System.IO;
using LuaInterface;
using UnityEngine;
using Xunit;

public class LuaTests
{
    public LuaTests() { Engine.Reset(); }

    static object[] Run(string chunk) { return LuaScriptMgr.DoString(LuaManager.L, chunk); }

    static void StartLua(string main)
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "main.lua");
        File.WriteAllText(path, main);
        LuaManager.Start(path);
    }

    [Fact]
    public void Smoke()
    {
        StartLua("x = 41");
        Assert.Equal(42.0, Run("return x + 1")[0]);
        object[] r = Run("local s = Segment.New({x=1,y=2},{x=3,y=4}); s.endPoint = {x=5,y=6}; return s.startPoint.x, s.endPoint.y, tostring(s), s:ToString(), ActionType.Move, tostring(Segment)");
        Assert.Equal(1.0, r[0]);
        Assert.Equal(6.0, r[1]);
        Assert.Equal("Segment((1.0, 2.0), (5.0, 6.0))", r[2]);
        Assert.Equal(r[2], r[3]);
        Assert.Equal(ActionType.Move, r[4]);
        Assert.Equal("Table: Segment", r[5]);
        var e = Assert.Throws<Exception>(() => Run("Segment.New(1)"));
        Assert.Contains("invalid arguments to method: Segment.New", e.Message);
        e = Assert.Throws<Exception>(() => Run("Segment.ToString(1)"));
        Assert.Contains("Segment expected", e.Message);
        for (int i = 0; i < 3; i++) Assert.Throws<Exception>(() => Run("local s = Segment.New({x=1,y=2},{x=3,y=4}); s:ToString(5)"));
        Run("collectgarbage()");
    }
}
