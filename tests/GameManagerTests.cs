/*
 * Drives the static `GameManager` and the `MyWWW` requester from Lua, checking both the
 * Lua-visible values and the C# state behind them. The constructor unloads any scene, resets the
 * engine and logs out so that no state carries between tests. It then starts a main.lua in which
 * `CToLuaEvent.Brocast` and every request callback append to a Lua `log` table. `Log` reads that
 * table back joined by ';'. The request test runs a local HTTP server and advances frames with
 * `Pump` until the awaited log entries appear.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LuaInterface;
using UnityEngine;
using Xunit;

// GameManager and MyWWW, driven from Lua through their Wraps.
public class GameManagerTests
{
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public GameManagerTests()
    {
        if (SceneManager.scene != null) SceneManager.UnloadScene();
        Engine.Reset();
        GameManager.Logout();
        var main = Path.Combine(dir, "main.lua");
        // `cb(name)` returns a callback that logs name, response text and `tostring` of the error.
        // A request that succeeds therefore logs "nil" as its error.
        File.WriteAllText(main, "log = {} CToLuaEvent = {} function CToLuaEvent.Brocast(e, a) log[#log + 1] = e .. '=' .. a end\n" +
            "function cb(name) return function(www) log[#log + 1] = name .. '|' .. www.text .. '|' .. tostring(www.error) end end");
        LuaManager.Start(main);
    }

    static object[] Lua(string chunk) => LuaScriptMgr.DoString(LuaManager.L, chunk);

    static string Log() => (string)Lua("return table.concat(log, ';')")[0];

    [Fact]
    public void InitLoadSetVersionAndLuaFields()
    {
        var manifest = Path.Combine(dir, "manifest.txt");
        File.WriteAllText(manifest, "md5=ff\nversion=1.2.3\n");
        GameManager.serverInfo = new ServerSelectVO();
        var r = Lua($@"local G = GameManager G.Init('serviceURL = http://s\nmanifestFile={manifest}\naccountType=guest\nseason=3')
            G.Load()
            local v = {{G.version, G.pkgVersion, G.lastVersion}}
            G.SetVersion('1.2.4', true)
            G.version = 'x' G.userID = 'u1' G.isFocus = true
            G.DirectUplicateState = 'd' G.PlatformFriendSendState = true
            G.serverlist = {{G.serverInfo}}
            return G.serviceURL, G.accountType, G.season, v[1], v[2], v[3], G.configs, G.iapType");
        // `Load` reads version 1.2.3 from the manifest and takes `pkgVersion` as its first two
        // parts, 1.2. `lastVersion` is still nil before `SetVersion`. `configs` reaches Lua as the
        // same C# object.
        Assert.Equal(new object[] { "http://s", "guest", "3", "1.2.3", "1.2", null, GameManager.configs, null }, r);
        // `SetVersion('1.2.4', true)` moves 1.2.3 into `lastVersion` and rewrites the manifest as
        // the single line version=1.2.4, dropping the md5 line. The Lua assignment to `version`
        // leaves the C# value at 1.2.4.
        Assert.Equal(("1.2.4", "1.2.3", "1.2", "version=1.2.4"), (GameManager.version, GameManager.lastVersion, GameManager.pkgVersion, File.ReadAllText(manifest)));
        Assert.Equal(("u1", true, "d", true), (GameManager.userID, GameManager.isFocus, GameManager.DirectUplicateState, GameManager.PlatformFriendSendState));
        Assert.Same(GameManager.serverInfo, Assert.Single(GameManager.serverlist));
    }

    [Fact]
    public void SyncTimeFollowsTheServerClock()
    {
        const long hour = 3600000;
        Lua("GameManager.SyncTime()");
        // `SyncTime` broadcasts SYNC_TIME with the local millisecond time of sending. The test
        // reads that time back from the log.
        var sent = long.Parse(Log().Substring("SYNC_TIME=".Length));
        Thread.Sleep(200);
        // The server (an hour ahead) stamps its clock as it answers; half the round trip is added.
        var r = Lua($"local now = GameManager.GetLocalMilliseconds() GameManager.OnSyncTime(now + {hour})\n" +
            "local G = GameManager return now, G.GetServerMilliseconds(), G.GetMilliseconds(), G.GetSeconds(), G.GetServerSeconds(), G.GetLocalSeconds(), G.ToServerMilliseconds(1000), G.ToServerSeconds(10), G.ToDateTime(86400.5)");
        var now = (double)r[0];
        var offset = (double)r[1] - now - hour;
        // The server estimate should be the stamp plus half the round trip. For example, sent =
        // 1000 and now = 1200 give an estimate of now + hour + 100, so `offset` should be about
        // 100. The range allows timer slack.
        Assert.InRange(offset - (now - sent) / 2, -1, 20);
        Assert.InRange((double)r[2] - (double)r[1], 0, 20);
        // Seconds on the server clock run about an hour, 3600 s, ahead of local seconds.
        Assert.InRange((double)r[3] - (double)r[5], 3599, 3601);
        Assert.Equal(r[3], r[4]);
        // `ToServerMilliseconds` shifts a local time by the same hour plus offset.
        Assert.InRange((double)r[6] - 1000 - hour - offset, -20, 0);
        // `ToServerSeconds(10)` is exactly 3610, so the sub-second part of the shift does not
        // appear there.
        Assert.Equal(3610.0, r[7]);
        // `ToDateTime` counts seconds from the Unix epoch and returns local time. 86400.5 s is one
        // day and half a second.
        Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(500).ToLocalTime(), r[8]);
    }

    [Fact]
    public void ClearLogoutGcUnloadQuit()
    {
        Directory.CreateDirectory(Path.Combine(dir, "Scene"));
        File.WriteAllText(Path.Combine(dir, "Scene", "s.txt"), "tileWidth=100\ntileHeight=50\n");
        Resources.folder = dir;
        SceneManager.Init(new GameObject("R", typeof(RectTransform)).GetComponent<RectTransform>(), new GameObject("C", typeof(Camera)).GetComponent<Camera>());
        SceneManager.LoadScene("s");
        Lua("local G = GameManager G.Init('serviceURL=u') G.userID = 'u1' G.SyncTime() G.OnSyncTime(G.GetLocalMilliseconds() + 3600000)");
        Lua("local G = GameManager G.Clear() G.GC() G.Unload() G.Unload()");
        // `Clear` drops `configs` and `serviceURL` but keeps `userID`.
        Assert.Equal(("u1", null, null), (GameManager.userID, GameManager.configs, GameManager.serviceURL));
        // The hour-long server offset set above is gone after `Clear`.
        Assert.InRange(GameManager.GetServerMilliseconds() - GameManager.GetLocalMilliseconds(), -5, 5);
        // A second `Unload` with no scene left does not raise an error.
        Assert.Null(SceneManager.scene);
        GameManager.serverInfo = new ServerSelectVO();
        Lua("GameManager.Init('a=1') GameManager.Logout()");
        // `Logout`, unlike `Clear`, also drops `userID` and `serverInfo`.
        Assert.Equal((null, null, null), (GameManager.userID, GameManager.serverInfo, GameManager.configs));
        Assert.False(Application.quitRequested);
        Lua("GameManager.Quit()");
        Assert.True(Application.quitRequested);
    }

    static void Pump(Func<bool> until, int frames = 300)
    {
        // The loop stops at the first true `until` or after `frames` steps. The 10 ms sleeps give
        // the server threads time to answer, so a 300-step cap waits at least about 3 s.
        for (int i = 0; i < frames && !until(); i++) { Engine.RunFrame(); Thread.Sleep(10); }
    }

    [Fact]
    public void MyWWWRequests()
    {
        // Listening on port 0 gets a free port from the OS. Stopping the listener frees that port
        // for the `HttpListener`.
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)tcp.LocalEndpoint).Port}/";
        tcp.Stop();
        var http = new HttpListener();
        http.Prefixes.Add(url);
        http.Start();
        var release = new ManualResetEventSlim();
        int hits = 0;
        // get/marker: the path; echo: the posted body; slow: waits for release; hang: never answers.
        Task.Run(() =>
        {
            while (http.IsListening)
            {
                // Each request is counted, then answered on its own task so that a held /slow does
                // not block the others.
                var c = http.GetContext();
                Interlocked.Increment(ref hits);
                Task.Run(() =>
                {
                    var path = c.Request.Url.AbsolutePath;
                    if (path == "/hang") return;
                    if (path == "/slow") release.Wait(5000);
                    var body = path == "/echo" ? "echo:" + new StreamReader(c.Request.InputStream).ReadToEnd() : path.Substring(1);
                    var bytes = Encoding.UTF8.GetBytes(body);
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    c.Response.Close();
                });
            }
        });
        try
        {
            Lua("function start(g, u) go, url = g, u end");
            LuaManager.Call("_G", "start", new object[] { new GameObject("Owner"), url });
            // One `GetRequest` has no owner and one `PostRequest` has an owner. Their answers can
            // arrive in either order, hence the sort.
            Lua("MyWWW.GetRequest(url .. 'get', cb('get')) MyWWW.PostRequest(go, url .. 'echo', 'a=1', cb('post'))");
            Pump(() => Log().Contains(";"));
            Lua("table.sort(log)");
            Assert.Equal("get|get|nil;post|echo:a=1|nil", Log());

            Lua("log = {} MyWWW.SetMaxCount(go, 1) MyWWW.GetRequest(go, url .. 'slow', cb('slow')) MyWWW.GetRequest(go, url .. 'get', cb('second'))");
            // 3 hits counts the two earlier requests plus /slow. With an owner limit of 1, the
            // second /get stays unsent while /slow is open, and the 10 extra frames confirm it.
            Pump(() => hits == 3);
            Pump(() => false, 10);
            Assert.Equal((3, ""), (hits, Log()));
            release.Set();
            Pump(() => Log().Contains("second"));
            Assert.Equal("slow|slow|nil;second|get|nil", Log());

            // After 0.1 s with no answer from /hang, the callback gets empty text and the error
            // "aborted".
            Lua("log = {} MyWWW.SetTimeout(MyWWW.GetRequest(url .. 'hang', cb('hang')), 0.1)");
            Pump(() => Log() != "");
            Assert.Equal("hang||aborted", Log());

            Lua("log = {} removed = MyWWW.GetRequest(url .. 'get', cb('removed')) MyWWW.GetRequest(go, url .. 'get', cb('c1')) MyWWW.GetRequest(go, url .. 'get', cb('c2'))");
            // One frame lets the three requests start before `Remove` and `Clear` act on them.
            Engine.RunFrame();
            Lua("MyWWW.Remove(removed) MyWWW.Clear(go) MyWWW.GetRequest(go, url .. 'marker', cb('marker'))");
            Pump(() => Log() != "");
            Pump(() => false, 10);
            // The removed request and go's two cleared requests never log, so the later marker is
            // the only entry. The extra frames give late answers time to show up.
            Assert.Equal("marker|marker|nil", Log());
            Assert.Equal(new object[] { "file:///tmp/a.txt", "http://x/y" }, Lua("return MyWWW.AdjustLocalPath('/tmp/a.txt'), MyWWW.AdjustLocalPath('http://x/y')"));
        }
        finally { release.Set(); http.Close(); }
    }
}
