// Stand-in for UnityEngine.Debug (log lines go to a settable writer, by default the console).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        private static TextWriter s_Output;

        /// <summary>Where log lines go (default Console.Out). Warnings start with "Warning: ", errors with "Error: ".</summary>
        public static TextWriter Output
        {
            get { return s_Output ?? Console.Out; }
            set { s_Output = value; }
        }

        public static void Log(object message)
        {
            Output.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Output.WriteLine("Warning: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            Output.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
