/*
 * Tests the C#–Lua bridge from both sides: running the example project as a separate process, the
 * `Main` component's startup and per-frame queue, enums and wrapped types used from Lua, recovery
 * after C# errors, and `EventManager` delivery to C# listeners and to Lua. The constructor resets
 * the engine and clears every listener. `Script` writes a main.lua into a fresh temporary folder
 * and returns its path. `Run` and `Error` execute a chunk and return its results or the message of
 * the exception it throws.
 */
using System;
using System.Diagnostics;
using System.IO;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class LuaTests
{
    public LuaTests() { Engine.Reset(); EventManager.ClearAll(); }

    static object[] Run(string chunk) { return LuaScriptMgr.DoString(LuaManager.L, chunk); }

    static string Error(string chunk) { return Assert.Throws<Exception>(() => Run(chunk)).Message; }

    static string Script(string text)
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "main.lua");
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>
    /// `Example` climbs from the test output folder to the first ancestor that holds
    /// example/main.lua and runs dotnet there. It captures standard output and requires exit code
    /// 0. If no ancestor has the file, `GetDirectoryName` reaches null and `Path.Combine` throws.
    /// </summary>
    static string Example(string args)
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "example", "main.lua")))
            root = Path.GetDirectoryName(root);
        using Process p = Process.Start(new ProcessStartInfo("dotnet", args) { WorkingDirectory = root, RedirectStandardOutput = true });
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        Assert.Equal(0, p.ExitCode);
        return output;
    }

    [Fact]
    public void ReadmeCommandRunsMainLuaUntilItQuitsOrTheFramesGiven()
    {
        // The trailing number is a frame limit. It is large here so that the script ends by
        // quitting.
        string output = Example("run --project example -- example/main.lua 10000000");
        Assert.Contains("ActionType.Move = Move, ActionDirection.IntToEnum(2) = Left", output);
        Assert.Contains("Segment: Segment((0.0, 0.0), (3.0, 4.0))", output);
        Assert.Contains("MyWWW answered: ", output);
        Assert.Matches("frames run: [1-9][0-9]*, quit by the script", output);
        // An empty script stops at its limit of 3 frames. --no-build reuses the build from the
        // first run.
        Assert.Contains("frames run: 3", Example("run --no-build --project example -- " + Script("") + " 3"));
    }

    [Fact]
    public void MainStartsTheScriptOnAwakeAndHandlesTheQueueEachFrame()
    {
        GameObject host = new GameObject("Main");
        // `Main` is set up while its host is inactive, so its awake step sees the script path and
        // both roots.
        host.SetActive(false);
        Main main = host.AddComponent<Main>();
        main.luaScript = Script("started = (started or 0) + 1");
        main.uiRoot = new GameObject("UIRoot", typeof(RectTransform)).GetComponent<RectTransform>();
        main.sceneRoot = new GameObject("SceneRoot", typeof(RectTransform)).GetComponent<RectTransform>();
        LuaManager.enabled = false;
        host.SetActive(true);
        Assert.True(LuaManager.enabled);
        Assert.Same(main.uiRoot, UIManager.uiRoot);
        Assert.Same(main.sceneRoot, SceneManager.root);
        // `started` is 1, so the script ran exactly once on activation, and Lua returns the number
        // as a double.
        Assert.Equal(1.0, LuaScriptMgr.GetGlobal(LuaManager.L, "started"));
        int handled = 0;
        HandlerQueue.main.Add(() => handled++);
        Engine.RunFrame();
        Engine.RunFrame();
        // The queued handler runs once in two frames, so it is not run again on the second frame.
        Assert.Equal(1, handled);
    }

    [Fact]
    public void LuaReadsEnumsEqualToThoseFromCSharp()
    {
        LuaManager.Start(Script("T = {} function T.Same(a, d, t, e) return a == ActionType.Move, d == ActionDirection.IntToEnum(2), t == AlertType.Tip, e == UnityEngine.EventSystems.EventTriggerType.PointerClick, a == ActionType.Idle end"));
        Assert.Equal(new object[] { true, true, true, true, false }, LuaManager.Call("T", "Same", new object[] { ActionType.Move, ActionDirection.Left, AlertType.Tip, EventTriggerType.PointerClick }));
        // `IntToEnum` accepts a fractional number, and 4.9 gives `ActionType.End`.
        Assert.Equal(new object[] { ActionType.Move, ActionDirection.Left, AlertType.Tip, EventTriggerType.PointerClick, ActionType.End },
            Run("return ActionType.Move, ActionDirection.IntToEnum(2), AlertType.Tip, UnityEngine.EventSystems.EventTriggerType.PointerClick, ActionType.IntToEnum(4.9)"));
    }

    [Fact]
    public void LuaMakesAndUsesASegment()
    {
        LuaManager.Start(Script(""));
        // `Segment.New` takes tables with x and y. Its fields read and write through Lua tables,
        // `tostring` matches `ToString`, and the class table itself prints as "Table: Segment".
        object[] r = Run("local s = Segment.New({x = 1, y = 2}, {x = 3, y = 4}) local x = s.startPoint.x s.endPoint = {x = 5, y = 6} return s, x, s.endPoint.y, tostring(s), s:ToString(), tostring(Segment)");
        Assert.Equal(new Vector2(5, 6), ((Segment)r[0]).endPoint);
        Assert.Equal(new object[] { 1.0, 6.0, r[0].ToString(), r[0].ToString(), "Table: Segment" }, r[1..]);
        // An error raised by a chunk carries the chunk name and line before the C# message.
        Assert.StartsWith("[string \"chunk\"]:1: invalid arguments to method: Segment.New", Error("Segment.New({x = 1, y = 2})"));
        Assert.Contains("Segment expected at argument 1", Error("Segment.ToString({})"));
        Assert.Contains("unknown member name startPoint", Error("return Segment.startPoint"));
    }

    [Fact]
    public void LuaGoesOnAfterOneCSharpErrorAfterAnother()
    {
        LuaManager.Start(Script(""));
        object[] r = Run("local a, b = pcall(Segment.New, {x = 1}) local c, d = pcall(GameManager.OnSyncTime, 'x') return a, b, c, d, 'after both'");
        // Under `pcall`, each C# failure comes back as a plain message without location, and the
        // chunk runs on to its end.
        Assert.Equal(new object[] { false, "invalid arguments to method: Segment.New", false, "The input string 'x' was not in a correct format.", "after both" }, r);
    }

    [Fact]
    public void LuaMakesAnAxisEventDataAndSetsItsMove()
    {
        // `moveDir` takes a plain number, and 3 becomes `MoveDirection.Down`. Copying it to a
        // second object passes the enum value.
        LuaManager.Start(Script("T = {} function T.Make(es) local e = UnityEngine.EventSystems.AxisEventData.New(es) e.moveVector = {x = 1, y = -1} e.moveDir = 3 local c = UnityEngine.EventSystems.AxisEventData.New(es) c.moveDir = e.moveDir return e, e.moveVector.y, c.moveDir end"));
        object[] r = LuaManager.Call("T", "Make", new object[] { new GameObject("es").AddComponent<EventSystem>() });
        AxisEventData e = (AxisEventData)r[0];
        Assert.Equal(new Vector2(1, -1), e.moveVector);
        Assert.Equal(MoveDirection.Down, e.moveDir);
        Assert.Equal(new object[] { -1.0, MoveDirection.Down }, r[1..]);
        Assert.Contains("invalid arguments to method: AxisEventData.New", Error("UnityEngine.EventSystems.AxisEventData.New()"));
    }

    [Fact]
    public void EventManagerCallsListenersAndLuaBroadcastReachesLua()
    {
        string got = "";
        Action a0 = () => got += "0";
        EventManager.AddListener("e0", a0);
        // Adding the same delegate twice still calls it once per broadcast, as the single "0"
        // shows.
        EventManager.AddListener("e0", a0);
        EventManager.AddListener<int>("e1", x => got += x);
        EventManager.AddListener<int, string>("e2", (x, y) => got += x + y);
        EventManager.AddListener<int, string, bool>("e3", (x, y, z) => got += x + y + z);
        EventManager.Broadcast("e0");
        EventManager.Broadcast("e1", 1);
        // A broadcast whose argument type does not match the listener is passed over without
        // calling it.
        EventManager.Broadcast("e1", "other type");
        EventManager.Broadcast("e2", 2, "b");
        EventManager.Broadcast("e3", 3, "c", true);
        Assert.Equal("012b3cTrue", got);
        // Adding a listener with a different parameter type under an existing key throws.
        Assert.Throws<Exception>(() => EventManager.AddListener<string>("e1", s => { }));
        EventManager.RemoveListener("e0", a0);
        TextWriter stderr = Console.Error;
        StringWriter warnings = new StringWriter();
        Console.SetError(warnings);
        // Standard error is captured and restored even if a broadcast throws. After its only
        // listener is removed, e0 counts as an unknown key and is warned about.
        try { EventManager.Broadcast("e0"); EventManager.Broadcast("none", 1); } finally { Console.SetError(stderr); }
        Assert.Contains("Broadcast has not evt key:e0", warnings.ToString());
        Assert.Contains("Broadcast has not evt key:none", warnings.ToString());
        Assert.Equal("012b3cTrue", got);

        LuaManager.Start(Script("got = {} CToLuaEvent = {} function CToLuaEvent.Brocast(name, arg) got[#got + 1] = name .. '=' .. tostring(arg) end"));
        // Only the first argument reaches Lua, so "dropped" is never seen. With no argument, Lua
        // gets nil. While `LuaManager` is disabled nothing is delivered.
        EventManager.LuaBroadcast("SYNC_TIME", 12, "dropped");
        EventManager.LuaBroadcast("NO_ARGS");
        LuaManager.enabled = false;
        EventManager.LuaBroadcast("OFF", 1);
        Assert.Equal("SYNC_TIME=12,NO_ARGS=nil", Run("return table.concat(got, ',')")[0]);
    }
}
