// Stand-in for UnityEngine.Debug: messages go to standard output.
using System;

namespace UnityEngine
{
    public class Debug
    {
        /// <summary>
        /// Null prints an empty line here; Unity logs "Null".
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + message); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Console.WriteLine("Exception" + (ReferenceEquals(context, null) ? "" : " in " + context.GetType().Name) + ": " + exception);
        }

        // Pauses the editor; a player goes on.
        public static void Break() { }
    }
}
