using UnityEngine;

/// <summary>
/// The game's log switch: Log and LogWarning print only while useLog is on (GameSystem sets it
/// from isDebugger); errors always print.
/// </summary>
public static class Debugger
{
    public static bool useLog = false;

    public static void Log(string message)
    {
        if (useLog)
            Debug.Log(message);
    }

    public static void LogWarning(string message)
    {
        if (useLog)
            Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void LogError(string format, params object[] args)
    {
        Debug.LogError(string.Format(format, args));
    }
}
