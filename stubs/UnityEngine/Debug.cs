// Stand-in for Unity's UnityEngine.Debug: the log goes to standard output (headless engine stand-in).
using System;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class Debug
    {
        // "at Type.Method(args) in file:line N", as .NET writes a stack frame.
        static readonly Regex Frame = new Regex(@"^at (.+?)\((.*)\)(?: in (.+):line (\d+))?$");

        public static void Log(object message)
        {
            Console.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(Mathf.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Log("Warning: " + (message ?? "Null"));
        }

        public static void LogError(object message)
        {
            Log("Error: " + (message ?? "Null"));
        }

        /// <summary>
        /// As Unity prints it: "Type: message", then a line a stack frame, "Type.Method (args) (at file:line)".
        /// </summary>
        public static void LogException(Exception exception)
        {
            while (exception is TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            Log(exception.GetType().Name + ": " + exception.Message);
            foreach (string line in (exception.StackTrace ?? string.Empty).Split('\n'))
            {
                Match m = Frame.Match(line.Trim());
                if (m.Success)
                {
                    Log(m.Groups[1].Value + " (" + m.Groups[2].Value + ")" + (m.Groups[3].Success ? " (at " + m.Groups[3].Value + ":" + m.Groups[4].Value + ")" : string.Empty));
                }
            }
        }
    }
}
