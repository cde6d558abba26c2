using System.IO;
using System.Linq;
using LuaInterface;
using rpc;
using UnityEngine;
using Xunit;

// ScienceBuild with Lua modules UpgradeItem and GetHelp that record each call they get.
public class ScienceBuildTests
{
    readonly Transform build;

    public ScienceBuildTests()
    {
        Engine.Reset();
        GameManager.Logout();
        build = new GameObject("Build").transform;
        new GameObject("GetHelp").transform.SetParent(build, false);
        var main = Path.Combine(Directory.CreateTempSubdirectory().FullName, "main.lua");
        File.WriteAllText(main, @"calls = {}
            local function rec(kind, name) return function(self, ...) calls[#calls + 1] = kind .. '.' .. name .. '(' .. table.concat({...}, ',') .. ')' end end
            local function module(kind) return {New = function(go) return {Show = rec(kind, 'Show'), SetType = rec(kind, 'SetType'), SetData = rec(kind, 'SetData')} end} end
            UpgradeItem, GetHelp = module('UpgradeItem'), module('GetHelp')
            CToLuaEvent = {Brocast = function(...) rec('Event', 'Brocast')(nil, ...) end}");
        LuaManager.Start(main);
    }

    static string Calls() => (string)LuaScriptMgr.DoString(LuaManager.L, "local s = table.concat(calls, ' ') calls = {} return s")[0];

    GameObject help => build.Find("GetHelp").gameObject;

    // id 7 (field 1), then the state (2), needAsk (3) and remain (4) given as protobuf fields.
    static FacilityInfo Info(params byte[] fields) => MyUtil.ProtoBufDeserialize<FacilityInfo>(new byte[] { 8, 7 }.Concat(fields).ToArray());

    [Fact]
    public void HelpFollowsTheDecodedInfo()
    {
        new ScienceBuild(build, Info(16, 2, 32, 30));
        Assert.Contains("GetHelp.SetData(1,30) GetHelp.SetData(1,30) Event.Brocast(GET_REFRESH_TECHNOLOGY,1)", Calls());
        new ScienceBuild(build, Info(24, 1));
        Assert.Equal("GetHelp.SetData(0,7)", Calls());
        Assert.True(help.activeSelf);
        new ScienceBuild(build, Info());
        Assert.Equal("", Calls());
        Assert.False(help.activeSelf);
    }

    [Fact]
    public void ProgressBarOnlyWhenNotUpgrading()
    {
        var b = new ScienceBuild(build, Info());
        var before = GameManager.GetSeconds();
        b.ShowProgressBar(1000, 60, "t");
        var calls = Calls();
        var after = GameManager.GetSeconds();
        Assert.True(calls == $"UpgradeItem.Show() UpgradeItem.SetType(2) UpgradeItem.SetData({1000 - before},60,t)" || calls.Contains($"({1000 - after},"), calls);
        b.UpdateFacilityInfo(Info(16, 3, 32, 20));
        Assert.Equal("GetHelp.SetData(1,20) GetHelp.SetData(1,20)", Calls());
        b.ShowProgressBar(1000, 60, "t");
        Assert.Equal("GetHelp.SetData(1,20)", Calls());
    }

    [Fact]
    public void LeavingUpgradeWhileProducingRefreshesTechnology()
    {
        var b = new ScienceBuild(build, Info(16, 3));
        b.UpdateFacilityInfo(Info(16, 3));
        Assert.DoesNotContain("GET_REFRESH_TECHNOLOGY", Calls());
        b.UpdateFacilityInfo(Info(16, 2));
        Assert.EndsWith("Event.Brocast(GET_REFRESH_TECHNOLOGY,1)", Calls());
    }
}
