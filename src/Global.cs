/*
 * Forwards warnings and exceptions to Unity's Debug log.
 */
using System;
using UnityEngine;

/// <summary>
/// 全局日志
/// </summary>
public class Global
{
    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogException(Exception exception)
    {
        Debug.LogException(exception);
    }
}
