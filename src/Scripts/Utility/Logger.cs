using UnityEngine;

public static class Logger
{
    /// <summary>
    /// Comprehensive logging method.
    /// Logs to the Unity console, and custom save logic.
    /// </summary>
    /// <param name="message">Message.</param>
    [System.Diagnostics.Conditional("DEV")]
    [System.Diagnostics.Conditional("TEST")]
    public static void Log(string message)
    {
        //Unity's debug console only outputs 10000 character at a time at most, and this
        //messes with seeing our full output.  Print in chunks of 10000.
        //NOTE: This may fail if there are \0 escape characters, which you don't want anyway.
        int msgLength = message.Length;

        if (msgLength > 10000)
        {
            int differential = 10000;

            for (int i = 0; i < msgLength; i += differential)
            {
                if (i + differential > msgLength)
                {
                    differential = msgLength - i;
                }

                Debug.Log(message.Substring(i, differential));
            }
        }
        else
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Error method.  Converts to <c>Unity Debug.LogError.</c>
    /// Allows breakpoints to be triggered.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="halt">If set to <c>true</c> halts.</param>
    public static void Error(string message, bool halt = false)
    {
        Debug.LogError(message);

        if (halt)
        {
            Debug.Break();
        }
    }

    [System.Diagnostics.Conditional("DEV")]
    [System.Diagnostics.Conditional("TEST")]
    public static void Warning(string message)
    {
        Debug.LogWarning(message);
    }
}
