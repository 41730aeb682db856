// Stand-in for the Unity engine (UnityEngine.Debug): messages go to stderr when GAME_LOG=1.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        private static readonly bool toStandardError = Environment.GetEnvironmentVariable("GAME_LOG") == "1";

        public static void Log(object message)
        {
            if (toStandardError)
                Console.Error.WriteLine(message == null ? "Null" : message.ToString());
        }
    }
}
