using System.Reflection;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// 函数操作
/// </summary>
public class MyFunction
{
    /// <summary>
    /// 默认委托
    /// </summary>
    public static void DefaultDelegate()
    {

    }

    /// <summary>
    /// 委托
    /// </summary>
    public static void DefaultDelegate<T>(T param)
    {

    }

    /// <summary>
    /// 委托
    /// </summary>
    public static void DefaultDelegate<T1, T2>(T1 param1, T2 param2)
    {

    }

    /// <summary>
    /// 委托
    /// </summary>
    public static void DefaultDelegate<T1, T2, T3>(T1 param1, T2 param2, T3 param3)
    {

    }

    /// <summary>
    /// 委托
    /// </summary>
    public static void DefaultDelegate<T1, T2, T3, T4>(T1 param1, T2 param2, T3 param3, T4 param4)
    {

    }

    /// <summary>
    /// 获取方法名称
    /// </summary>
    public static string GetMethodName()
    {
        // Empty only when no caller frame exists.
        string name = string.Empty;

        StackTrace stackTrace = new StackTrace();
        // Frame 0 is this method, so frame 1 is the method that called it.
        if (stackTrace.FrameCount > 1)
        {
            // Inlining or a Release build may drop frames, so the name returned may not be the
            // direct caller.
            name = stackTrace.GetFrame(1).GetMethod().Name;
        }

        return name;
    }
}
