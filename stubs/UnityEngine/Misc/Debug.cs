// Stand-in for the Unity engine (UnityEngine.Debug): messages are kept in memory, and go to stderr when GAME_LOG=1.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static readonly List<string> Messages = new List<string>();

        private static readonly bool toStandardError = Environment.GetEnvironmentVariable("GAME_LOG") == "1";

        public static void Log(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Messages.Add(text);
            if (toStandardError)
                Console.Error.WriteLine(text);
        }
    }
}
