/*
 * Holds process-wide game state in static fields. Init parses key=value config text into the
 * fields and creates a host object with a MyTimer. Load and SetVersion track the version stored in
 * the manifest file. The time functions turn local Unix milliseconds into server time using an
 * offset measured by SyncTime and OnSyncTime. Init must run before Load, because Load reads the
 * manifest path that Init sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏全局状态: 配置, 版本, 时间同步, 登录信息
/// </summary>
public static class GameManager
{
    public static Dictionary<string, string> configs;
    public static string serviceURL;
    public static string manifestFile;
    public static string accountType;
    public static string accountPrefix;
    public static string iapType;
    public static string openServerTime;
    public static string openServerTimeOffset;
    public static string SeasonTime;
    public static string season;

    public static string version;
    public static string lastVersion;
    public static string pkgVersion;

    public static ServerSelectVO[] serverlist;
    public static ServerSelectVO serverInfo;
    public static string userID;
    public static string DirectUplicateState;
    public static bool PlatformFriendSendState;
    public static bool isFocus;

    public static MyTimer timer;

    // 服务器时间与本地时间之差(毫秒), 发起同步时的本地时间
    private static long timeOffset;
    private static long syncSendTime;

    public static void Init(string text)
    {
        configs = MyUtil.ParseKeyAndValue(text, "=");
        // TryGetValue leaves a field null when its key is absent, so a missing config key reads as
        // null.
        configs.TryGetValue("serviceURL", out serviceURL);
        configs.TryGetValue("manifestFile", out manifestFile);
        configs.TryGetValue("accountType", out accountType);
        configs.TryGetValue("accountPrefix", out accountPrefix);
        configs.TryGetValue("iapType", out iapType);
        configs.TryGetValue("openServerTime", out openServerTime);
        configs.TryGetValue("openServerTimeOffset", out openServerTimeOffset);
        configs.TryGetValue("SeasonTime", out SeasonTime);
        configs.TryGetValue("season", out season);
        // The timer object is created only once; later Init calls reuse it.
        if (timer == null)
            timer = new GameObject("GameManager").AddComponent<MyTimer>();
    }

    // 读取清单文件中的版本号
    public static void Load()
    {
        // Throws if the manifest has no version key. Passing save as false leaves the file
        // unchanged.
        SetVersion(MyUtil.ParseKeyAndValue(MyFile.ReadText(manifestFile), "=")["version"], false);
    }

    public static void SetVersion(string v, bool save)
    {
        // lastVersion receives the previous value, so after two calls it holds the version before
        // the latest.
        lastVersion = version;
        version = v;
        pkgVersion = MyUtil.GetPkgVersion(v);
        if (save)
            MyFile.WriteText(manifestFile, "version=" + v);
    }

    //------------------------------------ 时间
    public static long GetLocalMilliseconds()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public static long GetLocalSeconds()
    {
        return GetLocalMilliseconds() / 1000;
    }

    public static long GetServerMilliseconds()
    {
        return ToServerMilliseconds(GetLocalMilliseconds());
    }

    public static long GetServerSeconds()
    {
        return GetServerMilliseconds() / 1000;
    }

    // 游戏时钟即服务器时钟
    public static long GetMilliseconds()
    {
        return GetServerMilliseconds();
    }

    public static long GetSeconds()
    {
        return GetServerSeconds();
    }

    public static long ToServerMilliseconds(long localMilliseconds)
    {
        // Until OnSyncTime runs, the offset is 0 and server time equals local time.
        return localMilliseconds + timeOffset;
    }

    public static long ToServerSeconds(long localSeconds)
    {
        // The offset is truncated to whole seconds first; for example, an offset of 1999 ms adds 1
        // s.
        return localSeconds + timeOffset / 1000;
    }

    public static DateTime ToDateTime(double seconds)
    {
        // The seconds are added to the Unix epoch in UTC, then converted to the device's local
        // time zone.
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
    }

    public static void SyncTime()
    {
        syncSendTime = GetLocalMilliseconds();
        // OnSyncTime measures the round trip from syncSendTime, so this must run before the reply
        // is handled.
        EventManager.LuaBroadcast("SYNC_TIME", syncSendTime);
    }

    // 服务器回应的时间加上半个往返时间即为此刻的服务器时间
    public static void OnSyncTime(object serverMs)
    {
        var now = GetLocalMilliseconds();
        // Example: a request sent at local 1000 gets the reply 5000 at local 1200. The offset is
        // 5000 + 100 - 1200 = 3900, so local 1200 maps to server 5100.
        timeOffset = Convert.ToInt64(serverMs) + (now - syncSendTime) / 2 - now;
    }

    //------------------------------------ 状态
    public static void Clear()
    {
        // Clear leaves version, lastVersion, pkgVersion, userID, serverInfo, isFocus and the timer
        // unchanged; Logout also drops userID and serverInfo.
        configs = null;
        serviceURL = null;
        manifestFile = null;
        accountType = null;
        accountPrefix = null;
        iapType = null;
        openServerTime = null;
        openServerTimeOffset = null;
        SeasonTime = null;
        season = null;
        timeOffset = 0;
        syncSendTime = 0;
        serverlist = null;
        DirectUplicateState = null;
        PlatformFriendSendState = false;
    }

    public static void GC()
    {
        // Managed memory is collected first, so assets referenced only by collected objects count
        // as unused.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public static void Unload()
    {
        // Unloads only when a scene is loaded.
        if (SceneManager.scene != null)
            SceneManager.UnloadScene();
    }

    public static void Logout()
    {
        userID = null;
        serverInfo = null;
        Clear();
    }

    public static void Quit()
    {
        Application.Quit();
    }
}
