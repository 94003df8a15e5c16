using UnityEngine;

/// <summary>
/// Debug, warning and error lines of the game, through Unity's console.
/// </summary>
public static class Log
{
    public static void LogD(string message)
    {
        Debug.Log(message);
    }

    public static void LogW(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogE(string message)
    {
        Debug.LogError(message);
    }
}
